/*
 * Drives a room switch: it records which user is visited, shows a loading dialog whose progress
 * comes from a task queue, and asks the shared controller to perform the switch. The queue holds
 * timed placeholder tasks plus, when the switch returns a task, a manual task that
 * OnSwitchRoomComplete stops once the shared controller reports completion. When the queue first
 * finishes, one more placeholder is queued and the queue is restarted; when that finishes, dialogs
 * are closed, the main screen is shown and unused resources are released.
 */
using System;
using UnityEngine;

public class SwitchRoomController : ServiceBase, ISwitchRoomController
{
    #region Loading queues

    private readonly TaskQueue _loadingQueue = new TaskQueue();
    private DialogLoadingMediator _loadingDialog;
    private ManualTaskCompleter _manualTask;
    private ServerLoaderTask _switchTask;

    #endregion

    private IGuiManager guiManager
    {
        get
        {
            return Use<IGuiManager>();
        }
    }

    public SwitchRoomController() : base()
    {
    }

    public void SwitchRoom(Guilds.Models.UserId hybridId)
    {
        // Visiting one's own id stores UserId.Empty, so only another user's id is kept as the
        // visited one.
        Locator.VisitUserHybridId = hybridId != Container.Use<IConfig>().UserId
            ? hybridId
            : Guilds.Models.UserId.Empty;

        IGuiManager gui = Use<IGuiManager>();
        gui.OnSwitchRoom();

        // The loading dialog, the placeholder tasks and the queue start happen only when a dialog
        // manager exists; otherwise the queue is not started here.
        if (gui.Dialog != null)
        {
            _loadingDialog = gui.CreateLoadingDialog<DialogLoadingMediator>();
            // fake tasks
            for (int i = 0; i < 10; i++)
            {
                _loadingQueue.AddTask(new FakeTask(), false);
            }
            _loadingDialog.SetProgressProvider(_loadingQueue);
            _loadingQueue.Start();
            _loadingQueue.QueueComlete += OnLoadSwitchRoomCompleteFirstTime;
        }

        Use<ICameraPlaneMover>().ResetState();

        _switchTask = Use<ISharedController>().SwitchRoom(hybridId);
        if (_switchTask != null)
        {
            _manualTask = new ManualTaskCompleter();
            _loadingQueue.AddTask(_manualTask, false);

            // The handler unsubscribes itself on its first call, so each switch gets one
            // completion callback.
            Use<ISharedController>().OnSwitchRoomCompleted += new Action(OnSwitchRoomComplete);
        }
    }

    private void OnSwitchRoomComplete()
    {
        Use<ISharedController>().OnSwitchRoomCompleted -= new Action(OnSwitchRoomComplete);

        if (_manualTask != null)
        {
            _manualTask.Stop();
        }
        
        _manualTask = null;
    }

    private void OnLoadSwitchRoomCompleteFirstTime()
    {
        if (_loadingDialog != null)
        {
            _loadingDialog.Progress = 1f;
        }
        // The handlers are swapped so that the next QueueComlete goes to OnLoadSwitchRoomComplete
        // instead of repeating this step.
        _loadingQueue.QueueComlete -= OnLoadSwitchRoomCompleteFirstTime;
        _loadingQueue.AddTask(new FakeTask(), false);
        _loadingQueue.QueueComlete += OnLoadSwitchRoomComplete;
        _loadingQueue.Start();
    }

    private void OnLoadSwitchRoomComplete()
    {
        _loadingQueue.QueueComlete -= OnLoadSwitchRoomComplete;

        if (_loadingDialog != null && guiManager.Dialog != null)
        {
            guiManager.Dialog.CloseDialog(_loadingDialog);
            _loadingDialog = null;
            guiManager.Dialog.CloseAll(true);
        }

        guiManager.Screen.ShowMainScreen();

        // Resource cleanup runs after the main screen is shown, and the GUI is told last that the
        // switch is done.
        ResourceStorage.Instance.ClearUnused();
        UWP.UWPWrapper.UnloadUnusedAssets(this);
        System.GC.Collect();
        guiManager.SwitchRoomCompleted();
    }

    private class FakeTask : AAsyncTask
    {
        private DummyTimer _timer;

        public FakeTask()
        {
        }

        public override void Start()
        {
            base.Start();
            _timer = Timer.Create<DummyTimer>();
            _timer.OnTimeIsUp += TimeIsUpHandler;
            _timer.SetTime(0.2f, 0f);
        }

        private void TimeIsUpHandler(Timer timer)
        {
            Stop();
        }

        public override int Priority
        {
            get
            {
                return 1;
            }
        }

        public override void Stop()
        {
            _timer.OnTimeIsUp -= TimeIsUpHandler;
            _timer.Stop();
            CallComplete();
        }
    }
}
