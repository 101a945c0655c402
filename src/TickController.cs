/*
 * Wires game models to four dispatchers that share one task scheduler, so timed server commands,
 * view changes, upgrade ticks and time-ranged notifications fire on time. OnContainerSet must run
 * before Init or Reset, because it creates the dispatchers they subscribe to. Tickables from the
 * player model are added only after the shared controller reports UnusedServicesProcessed; later
 * models are added and removed as the models pool creates and removes them. Whenever a model's
 * state, view state, time or tickable state changes, its tasks are removed and added again, so
 * every schedule is recomputed from current data. Reset undoes the subscriptions and cancels the
 * tasks for every tracked tickable.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core.TickManger.Dispatcher;
using Assets.Scripts.GameData.Definitions;


public class TickController : ServiceBase, ITickController
{
    #region Members

    private TickableDispatcher _tickableDispatcher;
    private ViewStateTickDispatcher _viewStateTickDispatcher;
    private UpgradeDispatcher _upgradeDispatcher;
    private TimeRangedDispatcher _timeRangedDispatcher;
    
    /// <summary>
    /// Every tickable passed to AddTasks is recorded here, even when AddTasks returned early, so
    /// Reset can remove them all.
    /// </summary>
    private List<ITickable>_taskList = new List<ITickable>();
    #endregion

    #region Public

    public override void OnContainerSet()
    {
        base.OnContainerSet();
        
        _tickableDispatcher = new TickableDispatcher(Use<ITaskScheduler>(), Use<ISharedController>(), Use<ISharedLogicQuery>());
        _viewStateTickDispatcher = new ViewStateTickDispatcher(Use<ITaskScheduler>());
        _upgradeDispatcher = new UpgradeDispatcher(Use<ITaskScheduler>(), Use<ISharedController>());
        _timeRangedDispatcher = new TimeRangedDispatcher(Use<ITaskScheduler>());
    }

    public void Init()
    {
        var controller = Use<ISharedController>();
        controller.UnusedServicesProcessed += UnusedServicesProcessed;

        var pool = Use<IDataCenter>().ModelsPool;
        pool.OnObjectCreated += OnObjectModelCreated;
        pool.OnObjectRemoved += OnObjectModelRemoved;

        _upgradeDispatcher.OnTaskFinished += OnUpdateTaskFinished;
        _timeRangedDispatcher.StateChanged += OnRangedStateChanged;
    }

    public void RegisterTimeRanged(params ITimeRanged[] timeRanged)
    {
        double now = Use<ITimeProvider>().GetTime();
        
        // Objects already past their expiry are skipped entirely: they are neither scheduled nor
        // announced.
        foreach (ITimeRanged ranged in timeRanged.Where(ranged => now < ranged.ExpiresDate))
        {
            // NotifyStateChanged schedules the same object again; TickDispatcher.Schedule cancels
            // the earlier task first, so one task stays per object.
            _timeRangedDispatcher.Schedule(ranged);
            NotifyStateChanged(ranged);
        }
    }

    public void UnregisterTimeRanged(params ITimeRanged[] timeRanged)
    {
        foreach (ITimeRanged ranged in timeRanged)
        {
            // NotifyStateChanged schedules again, so the cancel comes after it.
            NotifyStateChanged(ranged);
            _timeRangedDispatcher.Cancel(ranged);
        }
    }

    /// <summary>
    /// Runs when a time-ranged task fires. Example: start 100, expiry 200. At 100 the task fires
    /// and NotifyStateChanged reschedules it for 200. At 200 it fires again, and because now is no
    /// longer before the expiry, nothing is scheduled, so the cycle ends.
    /// </summary>
    private void OnRangedStateChanged(ITimeRanged timeRanged)
    {
        SharedLogicCommands.UpdateEvent();
        NotifyStateChanged(timeRanged);
    }

    public void NotifyStateChanged(ITimeRanged timeRanged)
    {
        double now = TimeProvider.Instance.GetTime();
        var parameters = new UWP.Hashtable {{"obj", timeRanged}};

        // At or after the expiry no task is scheduled, but listeners are still notified.
        if (now < timeRanged.ExpiresDate)
        {
            _timeRangedDispatcher.Schedule(timeRanged);
        }

        DebugLogs.D.Log("Events", "Post notification OnTimeRangedChanged");

        NotificationCenter.DefaultCenter.PostNotification(new NotificationCenter.Notification(typeof(ITimeRangedEventListener), parameters));
    }

    public void StartScheduler()
    {
        Use<ITaskScheduler>().StartScheduler();
    }

    public void StopScheduler()
    {
        Use<ITaskScheduler>().StopScheduler();
    }

    #endregion

    #region Calculate State


    private void AddTasks(ITickable tickable)
    {
        // Outside the local map nothing is subscribed or scheduled for the tickable.
        if (SocialManager.Instance.MapState != MapSocialState.LOCAL_MAP)
        {
            return;
        }

        if (tickable == null)
        {
            return;
        }

        TickableHelper.SubscribeOnTimeChanged(tickable, OnTimeChanged);

        var objectModel = tickable as IObjectModel;
        if (objectModel != null)
        {
            objectModel.OnStateIdChanged += OnStateIdChanged;
            objectModel.OnViewStateIdChanged += OnViewStateIdChanged;   
        }

        var mapObjectModel = tickable as MapObjectModel;
        if (mapObjectModel != null)
        {
            mapObjectModel.OnUpgradeStarted += OnUpgradeStarted;

            // An upgrade is scheduled only when its expiry is nonzero and not earlier than its
            // start; for example, start 100 with expiry 0 or 90 is skipped.
            if (mapObjectModel.UpgradeExpiresDate >= mapObjectModel.UpgradeStartDate && mapObjectModel.UpgradeExpiresDate != 0)
            {
                _upgradeDispatcher.Schedule(mapObjectModel);
            }
        }

        TickableHelper.SubscribeOnStateStarted(tickable, OnNewTickableStateRequested);

        // Only ticking models get a command tick and, for object models, a view-state tick.
        if (TickableHelper.GetIsTicking(tickable))
        {
            if (objectModel != null)
            {
                _viewStateTickDispatcher.Schedule(objectModel);
            }

            _tickableDispatcher.Schedule(tickable);
        }
    }

    // This method cancle the task for GameModelTick 
    private void RemoveTasks(ITickable tickable)
    {
        if (tickable == null)
        {
            return;
        }

        // Undoes AddTasks subscription by subscription and cancels on all three model dispatchers;
        // TickDispatcher.Cancel returns early for objects it never scheduled.
        TickableHelper.UnsubscribeOnTimeChanged(tickable, OnTimeChanged);

        var objectModel = tickable as IObjectModel;
        if (objectModel != null)
        {
            objectModel.OnViewStateIdChanged -= OnViewStateIdChanged;
            objectModel.OnStateIdChanged -= OnStateIdChanged;
            _viewStateTickDispatcher.Cancel(objectModel);
        }

        var mapObjectModel = tickable as MapObjectModel;
        if (mapObjectModel != null)
        {
            mapObjectModel.OnUpgradeStarted -= OnUpgradeStarted;
            _upgradeDispatcher.Cancel(mapObjectModel);
        }
        TickableHelper.UnsubscribeOnStateStarted(tickable, OnNewTickableStateRequested);

        _tickableDispatcher.Cancel(tickable);
    }

    #endregion

    #region Listeners
    private void OnUpdateTaskFinished(UpgradeDispatcher source, MapObjectModel model)
    {
        // Once the upgrade tick has been sent, the model's pending command and view-state ticks
        // are dropped.
        _tickableDispatcher.Cancel(model);
        _viewStateTickDispatcher.Cancel(model);
    }

    // We can start timers only after server is ok with it - hence the handler
    private void UnusedServicesProcessed()
    {
        // Unsubscribes first so the player's tickables are added only once.
        Use<ISharedController>().UnusedServicesProcessed -= UnusedServicesProcessed;

        foreach (ITickable tickable in Use<IDataCenter>().PlayerModel.TickableParameters)
        {
            AddTasks(tickable);
            _taskList.Add(tickable);
        }
    }

    private void OnObjectModelCreated(GameModelEvent _event)
    {
        AddTasks(_event.Model);
        _taskList.Add(_event.Model);
    }

    private void OnObjectModelRemoved(GameModelEvent _event)
    {
        RemoveTasks(_event.Model);
        _taskList.Remove(_event.Model);
    }

    private void OnUpgradeStarted(MapObjectModelEvent _event)
    {
        var model = _event.Model as MapObjectModel;

        if (model == null || model.UpgradeExpiresDate < model.UpgradeStartDate || model.UpgradeExpiresDate == 0)
        {
            return;
        }

        _upgradeDispatcher.Cancel(model);
        _upgradeDispatcher.Schedule(model);
    }

    private void OnStateIdChanged(ObjectModelEvent _event)
    {
        ITickable tickable = _event.Model;

        if (tickable == null)
        {
            return;
        }

        // Remove then add rebuilds the subscriptions and recomputes due times from the new state;
        // the same pattern recurs in the handlers below.
        RemoveTasks(tickable);
        AddTasks(tickable);
    }

    private void OnViewStateIdChanged(ObjectModelEvent _event)
    {
        ITickable tickable = _event.Model;

        if (tickable == null)
        {
            return;
        }

        RemoveTasks(tickable);
        AddTasks(tickable);
    }

    private void OnNewTickableStateRequested(ITickable tickableParameter)
    {
        if (tickableParameter == null)
        {
            return;
        }

        RemoveTasks(tickableParameter);
        AddTasks(tickableParameter); // New tick will be renewed at new state start
    }

    private void OnTimeChanged(ITickable source)
    {
        if (source == null)
            return;
            
        RemoveTasks(source);
        AddTasks(source);
    }

    public void Reset()
    {
        // Use is called only when the service is still registered in the container.
        if (Container.IsRegistred<ISharedController>())
        {
            Use<ISharedController>().UnusedServicesProcessed -= UnusedServicesProcessed;
        }

        if (Container.IsRegistred<IDataCenter>())
        {
            var pool = Use<IDataCenter>().ModelsPool;
            pool.OnObjectCreated -= OnObjectModelCreated;
            pool.OnObjectRemoved -= OnObjectModelRemoved;
        }

        _upgradeDispatcher.OnTaskFinished -= OnUpdateTaskFinished;
        _timeRangedDispatcher.StateChanged -= OnRangedStateChanged;

        // Every tracked tickable is removed before the list is cleared, including ones AddTasks
        // skipped outside the local map.
        foreach (ITickable ticked in _taskList)
        {
            RemoveTasks(ticked);
        }

        _taskList.Clear();
    }

    #endregion
}
