/*
 * Drives a claw-offer button. It is visible while the active hidden models include a
 * ClawEventModel, and its timer counts down to that event's ExpiresDate. A click opens the market
 * dialog on the treasures category with the reals filter.
 */
using System;
using System.Linq;

public class ClawButtonViewModel : TimeRangedButtonViewModel
{
  public ClawButtonViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory) { }

  override protected string IconKey
  {
    get { return "icon_actions_clow"; }
  }

  public override string Title
  {
    get { return Locale.Instance.GetString("claw_offer_title"); }
  }

  public override string TimeLeft
  {
    get
    {
      var eventHolder = Use<IActiveEventsHolder>();
      if (eventHolder.ActiveHiddenModels != null && eventHolder.ActiveHiddenModels.Count > 0)
      {
        double currentTime = Use<ITimeProvider>().GetTime();
        ClawEventModel event_ = eventHolder.ActiveHiddenModels.OfType<ClawEventModel>().FirstOrDefault();
        // The difference between ExpiresDate and the current time is rounded by Convert.ToInt64
        // before it is formatted; with no claw event, TimeLeft returns null.
        if (event_ != null)
          return ToolHelper.StringifyTime(Convert.ToInt64(event_.ExpiresDate - currentTime), ToolHelper.SHORT_TIME_SCHEMA, 2);
      }
      return null;
    }
  }

  public override bool IsVisible
  {
    get
    {
      var model = Use<IActiveEventsHolder>().ActiveHiddenModels.OfType<ClawEventModel>().FirstOrDefault();
      return model != null;
    }
  }

  public override void OnClick()
  {
    GuiManager.I.ShowDialog<DialogMarketMediatorBase>().Init(MarketCategories.Treasures, MarketCategoriesFilters.Reals);
  }
}
