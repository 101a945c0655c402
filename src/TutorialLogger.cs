/*
 * Logs tutorial steps as events while the old tutorial is active. One lazily created instance is
 * bound to a TutorialModel by Init. Each LogEvent sends a tutorial event and a miss-click count,
 * both tagged with the current quest id. Event ids repeated within one quest state get numbered
 * suffixes. Each OnStateAccepted from the model clears those counters, and Reset unhooks the
 * model.
 */
using Garsatia.SocialManagement;
using System.Collections.Generic;

public class TutorialLogger : ServiceBase, IResettable
{
    private const string ID_WITH_POSTFIX_TEMPLATE = "{0}_{1}";

    private static TutorialLogger mLogger; 
    private TutorialModel mTutorialModel;
    private Dictionary<string, int> mEvents = new Dictionary<string, int>(); 

    private TutorialLogger(){}

    public static TutorialLogger Instance
    {
        get
        {
            if (mLogger == null)
            {
                mLogger = new TutorialLogger();
            }
            return mLogger;
        }
    }

    public void Init(TutorialModel _tutorialModel)
    {
        if (_tutorialModel == null)
            return;

        mTutorialModel = _tutorialModel;
        mTutorialModel.OnStateAccepted += HandleStateAccepted;
    }

    void HandleStateAccepted(QuestModel.Quest _quest)
    {
        mEvents.Clear();
    }

    public bool LogEvent(string _eventId)
    {
        if (mTutorialModel == null || mTutorialModel.CurrentQuest == null || !TutorialModel.InTutorialOld)
            return false;

        UserEventLog.LogEvent(UserEventType.tutorial_events, null, mTutorialModel.CurrentQuest.Id, GetTutorialEventId(_eventId));

        // The miss-click count is reduced by one and floored at zero, so 3 gives 2, while 1 or 0
        // gives 0.
        int missClicks = mTutorialModel.TutorialHelper.MissClicks - 1;
        UserEventLog.LogEvent(UserEventType.tutorial_miss_clicks, missClicks > 0? missClicks : 0, mTutorialModel.CurrentQuest.Id, GetTutorialEventId(_eventId + "_miss_click"));
        return true;
    }

    /// <summary>
    /// The first use of an id returns it unchanged and stores 1. Later uses append the stored count
    /// and then increment it, so the sequence is "tap", "tap_1", "tap_2".
    /// </summary>
    private string GetTutorialEventId(string _eventId)
    {
        if (!mEvents.ContainsKey(_eventId))
        {
            mEvents.Add(_eventId, 1);
            return _eventId;
        }

        return string.Format(ID_WITH_POSTFIX_TEMPLATE, _eventId, mEvents[_eventId]++);
    }

    /// <summary>
    /// The overloads step from view to model to definition. A null at any step fills the template
    /// with an empty string instead of a type id.
    /// </summary>
    public static string GetEventId(string template, IObjectView view)
    {
        return GetEventId(template, view == null ? null : view.Model);
    }

    public static string GetEventId(string template, IObjectModel model)
    {
        return GetEventId(template, model == null ? null : model.DefinitionBase);
    }

    public static string GetEventId(string template, BaseDefinition def)
    {
        var definitionId = string.Empty;

        if (def != null)
        {
            definitionId = def.TypeId;
        }

        return string.Format(template, definitionId);
    }

    public void Reset()
    {
        if (mTutorialModel != null)
        {
            mTutorialModel.OnStateAccepted -= HandleStateAccepted;
        }
        mTutorialModel = null;
    }
}
