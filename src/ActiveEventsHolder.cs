/*
 * Keeps read-only snapshots of the current events and of the player's hidden-event models, with
 * the models split into active and inactive by the current time. When the container is set, it
 * subscribes to time-ranged event notifications and fills all four collections with empty lists,
 * so readers never get null before the first update. Each notification calls UpdateCurrentEvents.
 * That method reads definitions and the player model from the data center and replaces every
 * collection. It then passes this holder to the claw preference cleanup.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Assets.Scripts.GameData;
using Assets.Scripts.GameData.Definitions;
#pragma warning disable 67

[InstantiateAtRegisterAttribute]
public class ActiveEventsHolder : ServiceBase, IActiveEventsHolder
{
    public override void OnContainerSet()
    {
        base.OnContainerSet();
        Init();
    }

    public ReadOnlyCollection<HiddenEventDefinition> ActiveHiddenEvents { get; private set; }
    public ReadOnlyCollection<HiddenEventModel> ActiveHiddenModels { get; private set; }
    public ReadOnlyCollection<HiddenEventModel> InactiveHiddenModels { get; private set; }
    public ReadOnlyCollection<EventDefinition> ActiveEvents { get; private set; }

    private void Init()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, typeof (ITimeRangedEventListener));

        ActiveHiddenEvents = new ReadOnlyCollection<HiddenEventDefinition>(new HiddenEventDefinition[0]);
        ActiveEvents = new ReadOnlyCollection<EventDefinition>(new EventDefinition[0]);
        ActiveHiddenModels = new ReadOnlyCollection<HiddenEventModel>(new HiddenEventModel[0]);
        InactiveHiddenModels = new ReadOnlyCollection<HiddenEventModel>(new HiddenEventModel[0]);

        DebugLogs.D.Log("Events", "Event observer subscribed");
    }

    public void Notify(NotificationCenter.Notification notification)
    {
        UpdateCurrentEvents();
    }


    public void UpdateCurrentEvents()
    {
        DebugLogs.D.Log("Events", "Update current events...");

        var dataCenter = Container.Use<IDataCenter>();

        var actualDefinition = dataCenter.Definitions;
        // The time is read once, so ActiveEvents and the active/inactive split of the models are
        // judged against the same instant.
        var unixTime = Use<ITimeProvider>().GetTime();

        ActiveHiddenEvents = new ReadOnlyCollection<HiddenEventDefinition>(
            actualDefinition.HiddenEventTable.GetActiveEvents().ToList());

        ActiveEvents = new ReadOnlyCollection<EventDefinition>(
            actualDefinition.GetEvents(unixTime).ToList());

        // This second query of the hidden event table only supplies the count written to the log
        // below.
        var activeEvents = actualDefinition.HiddenEventTable.GetActiveEvents().ToList();
        var models = dataCenter.PlayerModel.HiddenEvents.Values.ToList();

        DebugLogs.D.Log("Events",
            string.Format("PlayerModel.GetCurrentEvent: Active hidden events count '{0}', claws count '{1}'",
                activeEvents.Count, models.Count));

        var activeModels = new List<HiddenEventModel>();
        var inactiveModels = new List<HiddenEventModel>();

        foreach (var playerEvent in models)
        {
            // A model that does not implement ITimeRanged goes into neither list, so it is missing
            // from both ActiveHiddenModels and InactiveHiddenModels.
            if (playerEvent as ITimeRanged != null)
            {
                if (((ITimeRanged)playerEvent).IsActive(unixTime))
                    activeModels.Add(playerEvent);
                else
                    inactiveModels.Add(playerEvent);
            }
        }

        ActiveHiddenModels =
            new ReadOnlyCollection<HiddenEventModel>(activeModels);
        InactiveHiddenModels =
            new ReadOnlyCollection<HiddenEventModel>(inactiveModels);
        // This runs after both model collections have been replaced, so the cleanup receives a
        // holder whose lists already match the new time.
        PlayerPreferences.GetClawPreference(Use<ISocialUser>()).CleanClawPreference(this);
    }

 }
