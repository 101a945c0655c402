/*
 * On click, an island that is still being built opens the market dialog for its type; otherwise
 * the island is bought directly through MarketController.
 */
using Assets.Scripts.Gui.Dialog;
using Garsatia;
using Garsatia.Core.Config;
using Garsatia.Gui;


[PlatformSpecificView(RunPlatform.All, typeof (IslandTimerButtonView),"IslandTimerButton")]
internal class IslandTimerButtonView : GridTimerButtonMediator<IslandTimerButtonViewModel>
{
    #region Unity handlers
    
    public override void OnClick()
    {
        var islandType = ViewModel.IslandType;
        if (ViewModel.IslandBeingBuilt)
            Use<IGuiManager>()
                .ShowDialog<DialogMarketMediatorBase>()
                .Init(null, null, islandType);
        else
            MarketController.I.BuyItem(islandType);
    }

    #endregion
}
