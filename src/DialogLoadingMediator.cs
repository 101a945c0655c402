/*
 * A persistent loading dialog that turns a TaskQueue's progress into a progress bar and cycles
 * localized hints on a timer. SetProgressProvider hooks the queue's complete and fail events and
 * starts loading hints. Once the hints are ready, a repeating timer shows the next one every
 * HintTime seconds. Each hint is measured, and a printed width under 100 marks the current locale
 * as unsupported and brings up a reload notice. OnDispose unhooks the queue and the timer.
 */
using Garsatia;
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;

[ResourcePath("Content/Prefabs/GUI/Loading/DialogLoading", true)]
public class DialogLoadingMediator : ViewBase, ILoadingDialog, IBackButtonHandler
{
    private const float HintTime = 3f;

    [SerializeField] private UILabel mHintLabel;
    [SerializeField] private ClippedProgressbar mProgressBar;
    [SerializeField] private UITexture mBackground;

    private TaskQueue _taskQueue;
    /// <summary>
    /// The largest number of outstanding tasks seen so far; used as the denominator for progress.
    /// </summary>
    private float _taskCount;
    private Timer _hintTimer;

    private readonly HintsTable _hintsTable = new HintsTable();

    public float Progress { get { return mProgressBar.Progress; } set { mProgressBar.Progress = value; } }

    public void Awake()
    {
        // Keeps the dialog alive across scene loads while loading is under way.
        DontDestroyOnLoad(gameObject);
    }

    public void Start()
    {
        GetComponent<UIPanel>().Update();
    }

    private void HintTimerUp(Timer obj = null)
    {
        mHintLabel.text = _hintsTable.NextHint;
        if(string.IsNullOrEmpty(mHintLabel.text) || mHintLabel.trueTypeFont == null) return;

        //calculate string length
        var dynamicFont = NGUIText.dynamicFont;
        var bitmapFont = NGUIText.bitmapFont;
        var rectWidth = NGUIText.rectWidth;
        var regionWidth = NGUIText.regionWidth;

        // NGUIText holds static shared state, so its font and width settings are saved, replaced
        // for an unbounded measurement, and then restored.
        NGUIText.dynamicFont = mHintLabel.trueTypeFont;
        NGUIText.bitmapFont = mHintLabel.bitmapFont;
        NGUIText.rectWidth = int.MaxValue;
        NGUIText.regionWidth = int.MaxValue;
        var size = NGUIText.CalculatePrintedSize(mHintLabel.text);
        
        NGUIText.dynamicFont = dynamicFont;
        NGUIText.bitmapFont = bitmapFont;
        NGUIText.rectWidth = rectWidth;
        NGUIText.regionWidth = regionWidth;
        // A hint this narrow is treated as unsupported text for the current locale. Hint cycling
        // stops and a reload notice is shown.
        if (size.x < 100)
        {
            Locator.ShouldReloadAfterLoaded = true;
            Locale.Instance.AddUnsupportedLocale(Locale.Instance.CurrentLanguage.Name);
            UserEventLog.LogEvent(UserEventType.custom_evt, null, "not_supported_locale", Locale.Instance.CurrentLanguage.Name);
            _hintTimer.OnTimeIsUp -= HintTimerUp;
            Locator.DialogManager.ActionListener.ShowOkDialog(string.Empty,
                "Unfortunately, selected localization is not supported, the game will be reloaded.", "OK", null);
        }

    }

    private float MaxCount
    {
        get
        {
            // _taskCount = finished + queued + running tasks
            var queuedTasksCount = _taskQueue.QueuedTasksCount + _taskQueue.RunningTasksCount;
            // The value only grows. For example, if 10 tasks are outstanding at first, the
            // denominator stays at 10 as tasks finish.
            if (queuedTasksCount > _taskCount) _taskCount = queuedTasksCount;
            return _taskCount;
        }
    }

    private void OnTaskFinished(ATask task)
    {
        // With MaxCount at 10 and 7 tasks still outstanding, progress is 1 - 7/10 = 0.3. The bar
        // never moves backwards.
        var pro = 1f - (_taskQueue.QueuedTasksCount + _taskQueue.RunningTasksCount) / MaxCount;
        if (pro > mProgressBar.Progress)
            mProgressBar.Progress = pro;
    }

    public void SetProgressProvider(TaskQueue taskQueue)
    {
        _taskQueue = taskQueue;
        _taskQueue.TaskComplete += OnTaskFinished;
        // Failed tasks also advance the bar, so a failure does not stall it.
        _taskQueue.TaskFail += OnTaskFinished;
        mProgressBar.gameObject.SetActive(true);
        
        _hintsTable.OnInitialized += OnHintsInitialized;
        _hintsTable.Init();
    }

    private void OnHintsInitialized()
    {
        _hintsTable.OnInitialized -= OnHintsInitialized;
        _hintTimer = Timer.Create<DummyTimer>(gameObject);
        _hintTimer.OnTimeIsUp += HintTimerUp;
        _hintTimer.SetTime(HintTime, 0);

        // Shows the first hint immediately instead of waiting for the first timer tick.
        HintTimerUp();
    }

    public override ViewType ViewType { get { return ViewType.Dialog; } }

    protected override void OnDispose()
    {
        // The queue and the hints are hooked only in SetProgressProvider, so without a queue there
        // is nothing to unhook.
        if (_taskQueue != null)
        {
            _taskQueue.TaskComplete -= OnTaskFinished;
            _taskQueue.TaskFail -= OnTaskFinished;
            _hintsTable.OnInitialized -= OnHintsInitialized;
            
            UninitHints();
        }
        base.OnDispose();
    }

    public void UninitHints()
    {
        if (_hintTimer != null)
        {
            _hintTimer.Stop();
            _hintTimer.OnTimeIsUp -= HintTimerUp;
        }
    }

    public void OnBackButton()
    {
        
    }

}
