/*
 * A dialog view whose close button and cross button both call Close. Both handlers are mapped
 * once, when the view is created.
 */
using Garsatia.Gui;
using UnityEngine;

[PlatformSpecificView(Garsatia.Core.Config.RunPlatform.All, typeof(DLFDialogElementsInteractionMediator), "DLFDialogElementsInteraction")]
public class DLFDialogElementsInteractionMediator : ViewBase
{
    #region [Serialized API]

    [SerializeField]
    private UIButton CloseButton;
    [SerializeField]
    private UIButton CrossCloseButton;

    #endregion

    #region [GUI Manager]

    public override ViewType ViewType
    {
        get
        {
            return ViewType.Dialog;
        }
    }

    #endregion

    #region [From View Base]

    public override void OnCreate()
    {
        base.OnCreate();

        // Both buttons map to the same Close, so they behave identically.
        Events.Map(CloseButton.onClick, Close);
        Events.Map(CrossCloseButton.onClick, Close);
    }
    #endregion
}
