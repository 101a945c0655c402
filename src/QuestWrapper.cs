/*
 * Holds one quest and its model, keeps a cached display state in step with model events, and
 * raises OnUpdate only when that state changes. The constructor computes the initial state before
 * subscribing; Dispose clears listeners and unsubscribes, after which the wrapper holds no quest.
 */
using System;

public class QuestWrapper : IDisposable
{
    public bool ShouldShowBack;

    private QuestModel _QuestModel;
    private QuestModel.Quest _Quest;
    private QuestData.State _State;

    public event Action OnUpdate;

    public QuestWrapper(QuestModel.Quest quest, QuestModel questModel)
    {
        _Quest = quest;
        _QuestModel = questModel;
        // Runs before any listener can attach, so the initial state is set without raising
        // OnUpdate.
        UpdateQuestState();

        _Quest.OnProgress += OnQuestProgress;
        _QuestModel.OnQuestSeen += OnQuestSeen;
        _QuestModel.OnKnowAboutProgressChanged += OnKnowAboutProgressChanged;
    }

    public QuestModel QuestModel
    {
        get { return _QuestModel; }
    }

    public QuestModel.Quest Quest
    {
        get { return _Quest; }
    }

    public QuestData.State State
    {
        get { return _State; }
    }

    private void OnQuestProgress()
    {
        SetState(QuestData.State.PROGRESS);
    }

    private void OnKnowAboutProgressChanged()
    {
        // Only PROGRESS drops to NONE; any other state is left unchanged by this event.
        if (_State == QuestData.State.PROGRESS)
            SetState(QuestData.State.NONE);
    }

    private void OnQuestSeen()
    {
        UpdateQuestState();
    }

    private void UpdateQuestState()
    {
        var newState = QuestData.GetQuestState(_QuestModel, _Quest);
        SetState(newState);
    }

    private void SetState(QuestData.State state)
    {
        // Skipping equal states means repeated events, such as several progress ticks, raise
        // OnUpdate once.
        if (_State == state)
            return;

        _State = state;
        if (OnUpdate != null)
            OnUpdate();
    }

    public void Dispose()
    {
        OnUpdate = null;
        if (_QuestModel != null)
        {
            _QuestModel.OnQuestSeen -= OnQuestSeen;
            _QuestModel.OnKnowAboutProgressChanged -= OnKnowAboutProgressChanged;
            _QuestModel = null;
            _Quest.OnProgress -= OnQuestProgress;
            _Quest = null;
        }
    }
}
