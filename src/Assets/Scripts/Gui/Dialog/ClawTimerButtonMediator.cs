/*
 * A timer button whose click opens the market dialog at the Treasures category, filtered to Reals.
 */
using Garsatia.Core.Config;
using Garsatia.Gui;

namespace Assets.Scripts.Gui.Dialog
{
	[PlatformSpecificView(RunPlatform.All, typeof(ClawTimerButtonMediator), "ClawTimerButton")]
	class ClawTimerButtonMediator : TimerButtonMediatorBase<ClawTimerButtonViewModel>
	{
		public override void OnClick()
		{
			Use<IGuiManager>().ShowDialog<DialogMarketMediatorBase>().Init(MarketCategories.Treasures, MarketCategoriesFilters.Reals);
		}
	}
}
