/*
 * Drives a UIScrollBar from two step buttons and, when given an IScrollerProvider, keeps the bar
 * in sync with that provider. Init subscribes to the buttons' MouseHandlers and, if there is a
 * provider, hides the bar and buttons until the provider's onMove calls ResizeScroll. A press
 * moves the bar by half its size, and holding one button for more than 500 ms scrolls it every
 * frame in Update. OnChanged is raised after button moves and when a drag ends.
 */
using System;
using System.Diagnostics;
using UnityEngine;

/// <summary>
/// Represents a vertical scrollbar implementation
/// </summary>
public class ScrollBarWithBtnMediator : EventController
{
	/// <summary>
	/// Sets the hold speed in bar sizes per second: with barSize 0.2 the value moves 1.6 per
	/// second.
	/// </summary>
	private const float SCROLLING_SPEED_MULTIPLIER = 8f;

	/// <summary>
	/// Raised when the scroll position changes (due to drag or clicking one of the buttons);
	/// </summary>
	public Action OnChanged;

	[SerializeField]
	private UIButton mStartButton;

	[SerializeField]
	private UIButton mEndButton;

	[SerializeField]
	private UIScrollBar mScrollBar;

	[SerializeField] private bool mHideButtons;
	
	[SerializeField] private float mAlpha = .6f;

	private IScrollerProvider mScrollerProvider;

	private bool mFirstResize;

	private bool mInited;

	private MouseHandler mStartHandler;
	private MouseHandler mEndHandler;

	/// <summary>
	/// Gets the size of the scroll bar in 0.0 to 1.0 value range.
	/// </summary>
	public float ScrollBarSize
	{
		get { return mScrollBar.barSize; }
	}

	void Awake()
	{
		// Init may already have created the handlers, and this check keeps a second pair of
		// MouseHandlers off the buttons.
		if(mStartHandler == null) 
		{
			CreateMouseHandlers();
		}
	}

	int mScrollDirection = 0;
	private Stopwatch mScrollTimer;

	public override void Update()
	{
		if (disposed) return;
		int dir = 0;
		if(mStartHandler.IsPressed) {
			dir += 1;
		}
		if(mEndHandler.IsPressed) {
			dir -= 1;
		}
		// Each change of direction restarts the timer, so scrolling only begins after one
		// direction has been held for 500 ms. A release leaves the timer reset and stopped.
		if(dir != mScrollDirection) {
			mScrollDirection = dir;
			mScrollTimer.Reset();
			if(mScrollDirection != 0) {
				mScrollTimer.Start();
			}
		}
		if(mScrollTimer.ElapsedMilliseconds > 500) {
			// The start button (+1) lowers the value, matching its -1 tap step. For example,
			// barSize 0.25 at 60 fps moves the value by about 0.033 per frame.
			mScrollBar.value -= dir * Time.deltaTime * mScrollBar.barSize * SCROLLING_SPEED_MULTIPLIER;

			if (OnChanged != null)
			{
				OnChanged();
			}
		}
	}

	/// <summary>
	/// Initialize the scrollbar
	/// </summary>
	public void Init(IScrollerProvider _scrollerProvider = null)
	{
		if(mStartHandler == null) 
		{
			CreateMouseHandlers();
		}
		mEndButton.disabledColor.a = mStartButton.disabledColor.a = mAlpha;

		mStartHandler.OnPressed += OnButtonPressed;
		mEndHandler.OnPressed += OnButtonPressed;

		if (_scrollerProvider != null)
		{
			mScrollBar.alpha = 0;
			SetButtonsVisibility(false);
			mScrollerProvider = _scrollerProvider;
			mScrollerProvider.DraggablePanel.dragEffect = UIScrollView.DragEffect.None;
			mScrollerProvider.onMove += ResizeScroll;
		}
		mInited = true;
	}

	private void OnButtonPressed(MouseHandler _handler)
	{
		if (!_handler.IsPressed) return;
		// Acts only on press-down, not release. Start steps by -1 and end by +1, half a bar each
		// time, so barSize 0.4 moves the value by 0.2.
		int dir = _handler == mStartHandler ? -1 : (_handler == mEndHandler ? 1 : 0);
		mScrollBar.value += dir * mScrollBar.barSize / 2;
		
		if (OnChanged != null)
		{
			OnChanged();
		}
	}

	public void SetButtonsVisibility(bool _active)
	{
		if(NGUITools.GetActive(mEndButton.gameObject) != _active)
			NGUITools.SetActive(mEndButton.gameObject, _active);
		if(NGUITools.GetActive(mStartButton.gameObject) != _active)
			NGUITools.SetActive(mStartButton.gameObject, _active);
	}

	private void ResizeScroll()
	{
		// The bar's change and drag-end callbacks are wired on the first provider move only, so
		// they are not mapped twice.
		if (!mFirstResize)
		{
			Events.Map(mScrollBar.onChange, VerticalBarValueChanged);
            mScrollBar.onDragFinished += OnScrollDragFinished;
			mFirstResize = true;
		}

		var progress = mScrollerProvider.GetProgress();
		mScrollBar.value = progress;
		// Out-of-range progress is written back from the bar's value so the provider matches the
		// bar.
		if (progress < 0f || progress > 1f)
		{
			mScrollerProvider.SetProgress(mScrollBar.value);
		}
		mScrollBar.barSize = mScrollerProvider.GetBarSize();
		// A size of exactly 1 means all the content fits, so the bar and buttons hide. A later,
		// smaller size shows a hidden bar again.
		if (mScrollBar.barSize == 1f)
		{
			mScrollBar.alpha = 0f;
			mEndButton.isEnabled = mStartButton.isEnabled = false;
			SetButtonsVisibility(false);
		}
		else if (mScrollBar.alpha == 0)
		{
			mScrollBar.alpha = 1f;
			SetButtonsVisibility(true);
		}
		UpdateButtons();
	}

	private void UpdateButtons()
	{
		// LateUpdate can reach this before Init has run, so Init then runs without a provider.
		if (!mInited)
		{
			Init();
		}

		if (mScrollBar.alpha != 0)
		{
			SetButtonsVisibility(true);
			mEndButton.isEnabled = !(mScrollBar.value == 1f);
			mStartButton.isEnabled = !(mScrollBar.value == 0f);
		}
	}

    private void OnScrollDragFinished()
    {
        if (OnChanged != null)
        {
            OnChanged();
        }
    }

    private void VerticalBarValueChanged()
    {
        if (mScrollerProvider != null)
        {
            mScrollerProvider.SetProgress(mScrollBar.value);
            UpdateButtons();
        }
    }

	public void SetScrollBarValue(float _value)
	{
		mScrollBar.value = _value;
	}
	
	public override void LateUpdate()
    {
        base.LateUpdate();

		// Without a provider, a bar that is not fully opaque disables both buttons, and also
		// deactivates them when mHideButtons is set.
		if (mScrollerProvider == null)
		{
			if (mScrollBar.alpha != 1f)
			{
				mEndButton.isEnabled = mStartButton.isEnabled = false;
				if (mHideButtons)
				{
					NGUITools.SetActive(mEndButton.gameObject, false);
					NGUITools.SetActive(mStartButton.gameObject, false);
				}
			}
			else
			{
				UpdateButtons();
			}
		}
    }
	bool disposed = false;
	protected override void OnDispose()
    {
		disposed = true;
		if(mStartHandler != null) {
			mStartHandler.OnPressed -= OnButtonPressed;
			mStartHandler = null;
		}

		if(mEndHandler) {
			mEndHandler.OnPressed -= OnButtonPressed;
			mEndHandler = null;
		}

		if (mScrollBar != null)
		{
			mScrollBar.onDragFinished -= OnScrollDragFinished;
			mScrollBar = null;
		}

		if (mScrollerProvider != null)
		{
			mScrollerProvider.onMove -= ResizeScroll;
			mScrollerProvider = null;
		}
        base.OnDispose();
    }
	
	private void CreateMouseHandlers()
	{
		mStartHandler = mStartButton.gameObject.AddComponent<MouseHandler>();
		mEndHandler = mEndButton.gameObject.AddComponent<MouseHandler>();
		// The hold timer is created here as well, so Update needs Awake or Init to have run first.
		mScrollTimer = new Stopwatch();
	}
}
