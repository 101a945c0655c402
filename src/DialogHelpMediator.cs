/*
 * Shows a help dialog with a header and a description taken from the view model, and a single
 * close button.
 */
using Assets.Scripts.GameData.ViewModels;
using Garsatia;
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;

[PlatformSpecificView(RunPlatform.All, typeof(DialogHelpMediator), "DialogHelp")]
public class DialogHelpMediator : ViewBaseForViewModel<DialogHelpViewModel>, IInfoView
{
    [SerializeField]
    private UILabel mHeaderLabel;

    [SerializeField]
    private UILabel mDscriptionLabel;

    [SerializeField]
    private UILabel mButtonLabel;

    [SerializeField]
    private UIButton mCloseButton;

    /// <summary>
    /// Both arguments go to the view model, whose Header and Description then fill the labels.
    /// </summary>
    public void Init(string headerKey, string descriptionKey)
    {
        ViewModel.Init(headerKey, descriptionKey);

        mButtonLabel.text = Locale.Instance.GetString("close");
        mDscriptionLabel.text = ViewModel.Description;
        mHeaderLabel.text = ViewModel.Header;
    }

    public override ViewType ViewType
    {
        get { return ViewType.Dialog; }
    }

    public override void OnCreate()
    {
        base.OnCreate();
        Events.Map(mCloseButton.onClick, Close);
    }

    public void InitForInfo(IObjectDefinitionDescription def)
    {
        // Reuses Init, passing the definition's Name and Description as the header and description
        // keys.
        Init(def.Name, def.Description);
    }
}
