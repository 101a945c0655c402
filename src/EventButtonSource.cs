/*
 * Drives the event-offer button from the first active event definition. Update sets visibility and
 * picks an icon. TimeLeft counts down to the event's expiry. A tap opens the news dialog for that
 * event. LoadIcon returns true, so the icon key names something to be loaded.
 */
using System;
using UnityEngine;
using System.Text;
#region using

using System.Linq;

#endregion using

public class EventButtonSource : BaseButtonSource
{
    #region Constructors
    public EventButtonSource()
    {
        
    }
    #endregion Constructors

    #region Properties

    public override bool LoadIcon 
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
            // Returns null when no event is active. Otherwise it returns ExpiresDate minus the
            // current time, rounded by Convert.ToInt64 and formatted with the short schema to two
            // parts.
            double currentTime = TimeProvider.Instance.GetTime();
            EventDefinition eventDefinition = Locator.Def.GetFirstActiveEvent();
            if (eventDefinition != null)
            {
                return ToolHelper.StringifyTime(Convert.ToInt64(eventDefinition.ExpiresDate - currentTime), ToolHelper.SHORT_TIME_SCHEMA, 2);
            }
            return null;
        }
    }

    public override void Update()
    {
        EventDefinition eventDefinition = Locator.Def.GetFirstActiveEvent();
        IsVisible = (eventDefinition != null);
        if (eventDefinition != null)
        {
            // The key is null if the event has no map item overrides.
            var eventItemId = eventDefinition.MapItemOverrides.Keys.FirstOrDefault();
            // An explicit IconId on the event wins. Otherwise the icon comes from the definition
            // of the first map item override, with DragonDefinition tested before
            // ObjectDefinition.
            if (eventDefinition.IconId != null)
            {
                IconKey = eventDefinition.IconId;
            }
            else
            {
                // If there is no override, or its definition is neither type, IconKey is not
                // assigned and keeps whatever value it had before.
                BaseDefinition baseDefinition = eventItemId != null ? Locator.Def.GetDefinition(eventItemId) : null;
                if (baseDefinition is DragonDefinition)
                {
                    IconKey = (baseDefinition as DragonDefinition).IconNameId;
                }
                else if (baseDefinition is ObjectDefinition)
                {
                    IconKey = (baseDefinition as ObjectDefinition).IconId;
                }

            }
        }
        else
        {
            // Clearing the icon when no event is active keeps a stale icon from lingering on the
            // hidden button.
            IconKey = null;
        }
    }

    public override void OnClick()
    {
        Debug.Log("Locator.Def "+Locator.Def);
        EventDefinition eventDefinition = Locator.Def.GetFirstActiveEvent();
        Debug.Log("eventDefinition " + eventDefinition);
        // The view model comes from the container's factory. The event definition itself is
        // assigned to ActiveEventId before the view is created with that model.
        var newsVm = GuiManager.I.Container.Use<IViewModelFactory>().CreateViewModel<DialogNewsViewModel>();
        newsVm.ActiveEventId = eventDefinition;
        GuiManager.I.CreateView<DialogNewsMediator>(null, null, newsVm);
    }

    #endregion Properties
}
