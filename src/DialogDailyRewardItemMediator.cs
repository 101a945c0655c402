/*
 * A single daily-reward entry bound to a DialogDailyRewardViewModel. The icon, name and count
 * strings are copied into a texture loader and two labels, and the receive handler claims the
 * reward through the view model and then closes.
 */
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;

[PlatformSpecificView(RunPlatform.Develop | RunPlatform.Android | RunPlatform.iOS | RunPlatform.Amazon| RunPlatform.Wp, typeof(DialogDailyRewardItemMediator), "DialogDailyRewardItem")]
public class DialogDailyRewardItemMediator : ViewBaseForViewModel<DialogDailyRewardViewModel>
{
    [SerializeField]
    private TextureLoaderMediator textureLoader;
    [SerializeField]
    private UILabel nameLabel;
    [SerializeField]
    private UILabel countLabel;
    [SerializeField]
    private UIButton receiveButton;

    private string icon;

    public override ViewType ViewType
    {
        get { return ViewType.Dialog; }
    }

    protected override void PrepareBindings()
    {
        base.PrepareBindings();
        Bind(() => Icon, vm => vm.Icon);
        Bind(() => NameLabel, vm => vm.NameLabel);
        Bind(() => CountLabel, vm => vm.CountLabel);
    }

    public string CountLabel
    {
        get { return countLabel.text; }
        set { countLabel.text = value; }
    }    
    
    public string NameLabel
    {
        get { return nameLabel.text; }
        set { nameLabel.text = value; }
    }

    /// <summary>
    /// Storing the key also starts a texture load for it, so every icon value pushed by binding
    /// triggers a new load.
    /// </summary>
    public string Icon
    {
        get { return icon; }
        set
        {
            icon = value;
            textureLoader.LoadTexture(value);
        }
    }

    /// <summary>
    /// ReceiveReward runs before Close, so the claim is issued while this dialog is still open.
    /// </summary>
    public void OnRewardReceiveButtonHandler()
    {
        ViewModel.ReceiveReward();
        Close();
    }
}
