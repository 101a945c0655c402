/*
 * Drives a loading bar for three tasks while showing hint text. Each OnTaskFinished lifts progress
 * to finished/3 and hides the bar after the third task. Meanwhile Update moves the bar forward at
 * INITIAL_SPEED per second but never past the share of the next unfinished task. Initialize shows
 * the bar and loads hints, and once they are ready a timer set to HINTS_TIME calls HintTimerUp.
 */
using UnityEngine;

public class DLFTrainingCenterLoadingBar : MonoBehaviour
{
    private const int TASKS_COUNT = 3;
    private const float HINTS_TIME = 3.0f;
    private const float INITIAL_SPEED = 0.3f;
    [SerializeField]
    private UILabel mHintLabel;
    [SerializeField]
    private ClippedProgressbar mProgressBar;

    /// <summary>
    /// Kept as float so dividing by TASKS_COUNT is not integer division; one finished task gives
    /// 1/3, about 0.333.
    /// </summary>
    private float mFinishedTaskCount;
    private Timer mHintTimer;

    private HintsTable mHintsTable = new HintsTable();

    private float mProgressBarSpeed = INITIAL_SPEED;

    public float Progress
    {
        get
        {
            return mProgressBar.Progress;
        }
        set
        {
            mProgressBar.Progress = value;
        }
    }

    private void HintTimerUp(Timer obj = null)
    {
        if (mHintLabel != null)
        {
            mHintLabel.text = mHintsTable.NextHint;
        }
    }

    public void OnTaskFinished()
    {
        ++mFinishedTaskCount;
        float calculatedProgress = mFinishedTaskCount / TASKS_COUNT;
        // Only ever raises progress, because Update may already have moved the bar past
        // finished/3.
        if (calculatedProgress > mProgressBar.Progress)
        {
            mProgressBar.Progress = calculatedProgress;
        }
        if (mFinishedTaskCount == TASKS_COUNT && gameObject != null)
        {
            gameObject.SetActive(false);
        }
    }

    public void OnStopTasks()
    {
        gameObject.SetActive(false);
    }

    public void Initialize()
    {
        gameObject.SetActive(true);
        mHintsTable.OnInitialized += OnHintsInitialized;
        mHintsTable.Init();
    }

    private void OnHintsInitialized()
    {
        mHintsTable.OnInitialized -= OnHintsInitialized;
        // The timer lives on this game object, and HintTimerUp is also called directly so the
        // first hint appears without waiting.
        mHintTimer = Timer.Create<DummyTimer>(gameObject);
        mHintTimer.OnTimeIsUp += HintTimerUp;
        mHintTimer.SetTime(HINTS_TIME);
        HintTimerUp();
    }

    void Update()
    {
        // The cap is the share of one more task than finished. For example, after one task the cap
        // is 2/3, and climbing from 0.333 at 0.3 per second takes about 1.1 s; after all three
        // tasks min(1, 4/3) caps it at 1.
        float estimatedTime = Mathf.Min(1.0f, (mFinishedTaskCount + 1) / TASKS_COUNT);
        float realTime = mProgressBar.Progress;
        realTime += mProgressBarSpeed * Time.deltaTime;
        mProgressBar.Progress = Mathf.Min(estimatedTime, realTime);
    }

    private void OnDestroy()
    {
        // The timer is stopped and unsubscribed so it cannot update the label after destruction.
        if (mHintTimer != null)
        {
            mHintTimer.Stop();
            mHintTimer.OnTimeIsUp -= HintTimerUp;
        }
    }
}
