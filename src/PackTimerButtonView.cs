/*
 * On click, opens the packs dialog when ViewModel.IsHaveIap is true, and otherwise opens the
 * market dialog with ViewModel.FirstDiscont.
 */
using Assets.Scripts.Gui.Dialog;
using Garsatia.Core.Config;
using Garsatia.Gui;


[PlatformSpecificView(RunPlatform.All, typeof (PackTimerButtonView), "PackTimerButton")]
internal class PackTimerButtonView : GridTimerButtonMediator<PackTimerButtonViewModel>
{
    #region Unity handlers
    
    public override void OnClick()
    {
        if (ViewModel.IsHaveIap)
            Use<IGuiManager>().ShowDialog<DialogPacksMediator>().Init();
        else
            Use<IGuiManager>()
                .ShowDialog<DialogMarketMediatorBase>()
                .Init(null, null, ViewModel.FirstDiscont);
    }

    #endregion
}
