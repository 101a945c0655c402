/*
 * Drives a button for the first active event definition. The button is visible while such a
 * definition exists, and its timer counts down to that definition's ExpiresDate. A click opens the
 * news dialog for that event. IsVisible and IconKey query Locator.Def, while TimeLeft and OnClick
 * query the definitions of the IDataCenter service.
 */
using System;
using System.Linq;
using UnityEngine;

public class EventButtonViewModel : TimeRangedButtonViewModel
{
  public EventButtonViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory) { }

  override protected string IconKey
  {
    get
    {
      EventDefinition firstActiveEventDefinition = Locator.Def.GetFirstActiveEvent();
      if (firstActiveEventDefinition != null)
      {
        // This key is used only when IconId is null; "first" follows the dictionary's enumeration
        // order.
        string key = firstActiveEventDefinition.MapItemOverrides.Keys.FirstOrDefault();
        if (firstActiveEventDefinition.IconId != null)
        {
          return firstActiveEventDefinition.IconId;
        }
        else
        {
          BaseDefinition itemDefinition = key != null ? Locator.Def.GetDefinition(key) : null;
          // A dragon definition supplies IconNameId and an object definition supplies IconId; any
          // other definition, or a missing key, falls through to null.
          if (itemDefinition is DragonDefinition)
            return (itemDefinition as DragonDefinition).IconNameId;
          else if (itemDefinition is ObjectDefinition)
            return (itemDefinition as ObjectDefinition).IconId;
        }
      }

      return null;
    }
  }

  public override bool IsVisible
  {
    get
    {
      EventDefinition firstActiveEventDefinition = Locator.Def.GetFirstActiveEvent();

      return firstActiveEventDefinition != null;
    }
  }

  protected override bool LoadIcon
  {
    get { return true; }
  }

  public override string Title
  {
    get { return Locale.Instance.GetString("pack_offer_button"); }
  }

  public override string TimeLeft
  {
    get
    {
      double currentTime = Use<ITimeProvider>().GetTime();
      // With no active event, TimeLeft returns null; otherwise the remaining time is rounded by
      // Convert.ToInt64 before formatting.
      var firstActiveEventDefinition = Use<IDataCenter>().Definitions.GetFirstActiveEvent();
      if (firstActiveEventDefinition != null)
        return ToolHelper.StringifyTime(Convert.ToInt64(firstActiveEventDefinition.ExpiresDate - currentTime), ToolHelper.SHORT_TIME_SCHEMA, 2);

      return null;
    }
  }

  public override void OnClick()
  {
    // The active event is looked up again at click time, so the dialog receives whatever is active
    // then.
    EventDefinition firstActiveEventDefinition = Use<IDataCenter>().Definitions.GetFirstActiveEvent();
	Debug.Log ("eventDefinition "+firstActiveEventDefinition);
    // The child view model gets the event before the view is created, so the view is built with it
    // already set.
    var newsVm = CreateChildViewModel<DialogNewsViewModel>();
    newsVm.ActiveEventId = firstActiveEventDefinition;
    GuiManager.I.CreateView<DialogNewsMediator>(null, null, newsVm);
  }
}
