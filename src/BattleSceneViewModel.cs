/*
 * Builds and runs the task queues that load the battle scene, and keeps the current queue so it
 * can be checked, force-stopped or disposed. Load and UpdateLeague each get a new queue from the
 * ScenesController, add tasks together with the task types they are declared to follow, and then
 * start it. Load runs the full chain, from preparing the scene to the ads step, while UpdateLeague
 * reruns only the league, resource and initialization steps between showing and closing a loading
 * dialog.
 */
using System;

public class BattleSceneViewModel : IDisposable, ISceneViewModel
{
    private readonly ScenesController _scenesController;
    /// <summary>
    /// Replaced on each Load or UpdateLeague call and cleared by Dispose.
    /// </summary>
    private ContainerQueue _queue;

    public BattleSceneViewModel(ScenesController scenesController)
    {
        _scenesController = scenesController;
    }

    /// <summary>
    /// Reads the stored queue, so Load or UpdateLeague must have run first; true only when the
    /// queue has stopped and has no queued or running tasks.
    /// </summary>
    public bool IsWorkFinished
    {
        get { return !_queue.IsRunning && _queue.QueuedTasksCount == 0 && _queue.RunningTasksCount == 0; }
    }

    public void ForceStopLoading()
    {
        if (_queue != null) {
            _queue.ForceStop();
        }
        else {
            DebugLogs.D.Log("Loading", "Scene is not loading " + GetType().Name);
        }
    }

    public void Load()
    {
        _queue = _scenesController.CreateLoadingTaskQueue(QueueType.WaitsForUpdate);
        _queue.AddTask(new PrepareBattleSceneTask());
        _queue.AddTask(new BattleShowScreenTask(), typeof(PrepareBattleSceneTask));
        _queue.AddTask(new DebugMemoryChartTask(), typeof(BattleShowScreenTask));

        _queue.AddTask(new AsyncServerCheckTask(), typeof(DebugMemoryChartTask));
        _queue.AddTask(new UpdateLigueTask(), typeof(AsyncServerCheckTask));
        _queue.AddTask(new LoadResourcesBattleSceneTask(), typeof(UpdateLigueTask));
        // Declared after both the resource task and LoadingResourceSubTask, so it follows the
        // resource loading and its sub-task type.
        _queue.AddTask(new ContinueInitializeBattleSceneTask(), typeof(LoadResourcesBattleSceneTask), typeof(LoadingResourceSubTask));
        _queue.AddTask(new CloseLoadingDialogTask(), typeof(ContinueInitializeBattleSceneTask));

        // Here WakeUnlockTask follows ContinueInitializeBattleSceneTask directly rather than
        // CloseLoadingDialogTask as in UpdateLeague, so it does not depend on the dialog closing.
        _queue.AddTask(new WakeUnlockTask(), typeof(ContinueInitializeBattleSceneTask));
        _queue.AddTask(new Assets.Scripts.Infrastracture.Initializing.UnityAdsTask(), typeof(WakeUnlockTask));

        _queue.Start();
    }

    public void UpdateLeague()
    {
        _queue = _scenesController.CreateLoadingTaskQueue(QueueType.Stackable);
        _queue.AddTask(new ShowLoadingDialogTask());
        _queue.AddTask(new UpdateLigueTask(), typeof(ShowLoadingDialogTask));
        _queue.AddTask(new LoadResourcesBattleSceneTask(), typeof(UpdateLigueTask));
        _queue.AddTask(new ContinueInitializeBattleSceneTask(), typeof(LoadResourcesBattleSceneTask), typeof(LoadingResourceSubTask));
        _queue.AddTask(new CloseLoadingDialogTask(), typeof(ContinueInitializeBattleSceneTask));
        _queue.AddTask(new WakeUnlockTask(), typeof(CloseLoadingDialogTask));
        _queue.Start();
    }

    public void Dispose()
    {
        if (_queue != null) {
            _queue.ForceStop();
            _queue = null;
        }
    }
}
