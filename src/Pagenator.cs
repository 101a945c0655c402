/*
 * Pages through an item array in fixed-size pages and moves a carousel to the first item of the
 * current page, keeping the arrow, start/end buttons and page label in step. Init stores the items
 * and page size, resets the page to -1 and calls Reposition, which hands the items to the
 * carousel. Page moves then go through Curpage and UpdateCurrentPage. Each supplied button gets an
 * Autoclicker that calls its handler once on press and repeats it through an Autocaller while
 * held. Dispose releases those autoclickers.
 */
using System;
using UnityEngine;
using System.Diagnostics;

public class Pagenator<T>
{
	/// <summary>
	/// -1 means no page is selected, and UpdateCurrentPage then leaves the carousel where it is.
	/// </summary>
	private int mCurpage = -1;
	
	/// <summary>
	/// Raised from the Curpage setter only when the value actually changes; OnDragFinished writes
	/// mCurpage directly and does not raise it.
	/// </summary>
	public Action<int> OnPageChanged;

	private CarouselHandler<T> mCarouselHandler;
	
	private UILabel mCurrentPageLabel;
	
	private UIButton mLeftButton;
	private UIButton mRigntButton;
	private UIButton mStartButton;
	private UIButton mEndButton;
	
	private UILabel mPageLabel;
	private string mPageLabelTemplate;
	
	private T[] mItems;
	private T[] mAdditionalItems;
	private int mPageSize;
	private int mEndButtonsDelta;
	
	/// <summary>
	/// When set, back and forward are always allowed, and page moves wrap around instead of
	/// stopping at the ends.
	/// </summary>
	private bool mRoundChangePage;
	
	/// <summary>
	/// Feeds the visual enable state in SetEnabled, while isEnabled follows only the page position.
	/// </summary>
	public bool ActiveButtons { get; set; } 
	
	public bool mDisableButtons = false;
	public bool mHideButtons = false;

    /// <summary>
    /// True once Init has supplied an item array.
    /// </summary>
    public bool IsInitialized
    {
        get { return mItems != null; }
    }
	

    private DisposeMap toDispose = null;

    public Pagenator(
        UIButton _leftButton = null,
        UIButton _rightButton = null,
        UIButton _startButton = null,
        UIButton _endButton = null,
        UILabel _pageLabel = null,
        string _pageLabelTemplate = "",
        bool _roundChangePage = false,
		bool _disableButtons = true,
		bool _hideButtons = false)
    {
        ActiveButtons = true;

        mDisableButtons = _disableButtons;
        mHideButtons = _hideButtons;

		mRoundChangePage = _roundChangePage;

        mLeftButton = _leftButton;
        mRigntButton = _rightButton;
        mStartButton = _startButton;
        mEndButton = _endButton;
		
        mPageLabel = _pageLabel;
        mPageLabelTemplate = _pageLabelTemplate;

        toDispose = new DisposeMap();
		
		ManageButtons();

    }

    private void ManageButtons()
    {
        CreateAutoclicker(mLeftButton, OnLeftClick);
        CreateAutoclicker(mRigntButton, OnRightClick);
        CreateAutoclicker(mStartButton, OnStartClick);
        CreateAutoclicker(mEndButton, OnEndClick);
    }

    /// <summary>
    /// Returns null for a missing button; otherwise the autoclicker is kept in toDispose so Dispose
    /// can unhook it.
    /// </summary>
    private Autoclicker CreateAutoclicker(UIButton _button, Action _callback)
    {
        if (!_button)
            return null;

        var autoclicker = new Autoclicker(_button.gameObject, new Autocaller(_callback));
        toDispose.Add(autoclicker);
        return autoclicker;
    }

    /// <summary>
    /// Additional items are appended after the main items for the carousel only, while page counts
    /// and page targets still use mItems alone. If the current page still starts inside mItems, the
    /// carousel is moved back to it; otherwise only the button states are refreshed.
    /// </summary>
    public void Reposition()
    {
        if (mCarouselHandler != null)
        {
            if (mAdditionalItems != null)
            {
                var items = new T[mItems.Length + mAdditionalItems.Length];
                mItems.CopyTo(items, 0);
                mAdditionalItems.CopyTo(items, mItems.Length);
                mCarouselHandler.SetItems(items);
            }
            else
            {
                mCarouselHandler.SetItems(mItems);
            }

            if(Curpage != -1 && mPageSize * Curpage < mItems.Length)
            {
                UpdateCurrentPage();
            }
            else
            {
                UpdateButtons();
            }
        }
    }

    /// <summary>
    /// Array.IndexOf yields -1 for an item not in mItems, which floors to page -1 and leaves the
    /// carousel where it is.
    /// </summary>
    public void GotoElement(T _item)
    {
        GotoElement(Array.IndexOf(mItems, _item));
    }

    public void GotoElement(int _index)
    {
        // Example: page size 4 and index 9 give 9 / 4 = 2.25, floored to page 2.
        var newPage = Mathf.FloorToInt(_index / (float)mPageSize);
        
        if (Curpage != newPage)
        {
            Curpage = newPage;
            UpdateCurrentPage();
        }
    }

    public void Init(
        CarouselHandler<T> _carouselHandler,
        int _pageSize,
        T[] _items,
        int endButtonsDelta = 0,
        T[] _additionalItems = null,
		bool _updateButtonsOnDragFinish = false)
    {
        mCarouselHandler = _carouselHandler;
        
        mPageSize = _pageSize;
        mEndButtonsDelta = endButtonsDelta;

        mItems = _items;
        mAdditionalItems = _additionalItems;

        // Reset through the setter so OnPageChanged fires if a page had been selected, and so
        // Reposition only refreshes buttons instead of navigating to a stale page.
        Curpage = -1;

        Reposition();

		// Optional: re-derives the page and button states from carousel progress after the user
		// drags the panel.
		if (_updateButtonsOnDragFinish)
		{
	        mCarouselHandler.DraggablePanel.onDragFinished += OnDragFinished;
		}
    }

    void UpdateButtons()
    {
		// With mDisableButtons set, button states are never changed here.
		if (mDisableButtons)
			return;
			
		var canGoBack = CanGoBack();
		var canGoForward = CanGoForward();
		
        if (mLeftButton != null)
        {
            SetEnabled(mLeftButton, canGoBack);
        }

        if (mStartButton != null)
        {
            SetEnabled(mStartButton, canGoBack);
        }
		
        if (mRigntButton != null)
        {
            SetEnabled(mRigntButton, canGoForward);
        }

        if (mEndButton != null)
        {
            SetEnabled(mEndButton, canGoForward);
        }
		
		// Both arrows share one visibility flag: they are shown while either arrow's collider is
		// enabled and hidden together otherwise.
		if(mLeftButton != null && mRigntButton != null && mHideButtons)
		{
			bool activeFlag = mLeftButton.GetComponent<Collider>().enabled || mRigntButton.GetComponent<Collider>().enabled;
			NGUITools.SetActive(mLeftButton.gameObject, activeFlag);
			NGUITools.SetActive(mRigntButton.gameObject, activeFlag);
		}
    }
	/// <summary>
	/// Back is possible when the carousel is past its start and there is more than one page, or
	/// always in wrap-around mode.
	/// </summary>
	bool CanGoBack()
	{
        return (mCarouselHandler.GetProgress() > 0f && MaxPages > 1) || mRoundChangePage;
	}
	
	bool CanGoForward()
	{
        return (mCarouselHandler.GetProgress() < 1f && MaxPages > 1) || mRoundChangePage;
	}

    void SetEnabled(UIButton _button, bool _enabled)
    {
        // The helper gets ActiveButtons combined with the flag, but isEnabled receives the
        // page-based flag alone.
        NGUIHelper.ButtonEnable(_button, ActiveButtons && _enabled);
        _button.isEnabled = _enabled;
    }

    void OnStartClick()
    {
		if(CanGoBack())
		{
			// A delta of 0 jumps to the first item. Otherwise it moves back mEndButtonsDelta items
			// from the current page start, wrapping around the array.
			GotoElement(mEndButtonsDelta == 0 ? 0 : GetNextItemIndex(-mEndButtonsDelta));
		}
    }

    void OnEndClick()
    {
		if(CanGoForward())
		{
			GotoElement(mEndButtonsDelta == 0 ? mItems.Length - 1 : GetNextItemIndex(mEndButtonsDelta));
		}
    }

    /// <summary>
    /// Offsets the current page's first index by delta and wraps the result into 0..Length-1.
    /// Example: 10 items, page size 4, page 2 and delta 5 give 8 + 5 = 13, wrapped to 3. An empty
    /// array returns the unwrapped start index.
    /// </summary>
    int GetNextItemIndex(int delta)
    {
        var startIndex = Curpage * mPageSize;
        
        var arrayLength = mItems.Length;
        
        if(arrayLength <= 0)
            return startIndex;
        
        var index = startIndex + delta;
        
        while(index >= arrayLength)
        {
            index = index - arrayLength;
        }
        
        while(index < 0)
        {
            index = index + arrayLength;
        }

        return index;
    }
	
	/// <summary>
	/// Repeats single page steps. Each step still checks CanGoBack or CanGoForward, so steps past
	/// an end are dropped unless wrap-around is on.
	/// </summary>
	public void Move(int _count)
	{
		if (_count > 0)
		{
			while (_count-- > 0)
			{
				OnRightClick();
			}
		}
		else if (_count < 0)
		{
			while (_count++ < 0)
			{
				OnLeftClick();
			}
		}
	}
	
	public void OnLeftClick()
	{
		if(CanGoBack())
		{
			Curpage--;
			
			// Example: with 3 pages, page 0 steps to -1 and wraps to 2.
			if(mRoundChangePage && MaxPages > 0)
	        {
	            while(Curpage < 0)
	            {
	                Curpage += MaxPages;
	            }
	        }
	        
			UpdateCurrentPage();
		}
	}

	public void OnRightClick()
	{
		if(CanGoForward())
		{
			Curpage++;
			
	        if(mRoundChangePage && MaxPages > 0)
	        {
	            while(Curpage >= MaxPages)
	            {
	                Curpage -= MaxPages;
	            }
	        }
	        
	        UpdateCurrentPage();
		}
	}

    void UpdateCurrentPage()
    {
        // Navigates only when the page start lies inside mItems, so page -1 or an overshooting
        // page just refreshes the buttons and label.
        if (mItems.Length > 0 && mPageSize * Curpage >= 0 && mPageSize * Curpage < mItems.Length)
        {
            mCarouselHandler.GotoElement(mItems[mPageSize * Curpage]);
        }

        UpdateButtons();
        UpdatePageNumber();
    }

    void UpdatePageNumber()
    {
        if (mPageLabel != null)
        {
            // The template gets the one-based page and the page count: Curpage 1 with 3 pages
            // passes 2 and 3.
            mPageLabel.text = string.Format(mPageLabelTemplate, Curpage + 1, MaxPages);
        }
    }
	
	public int Curpage
	{
		get	{ return mCurpage; }
		set
		{
			if (mCurpage != value)
			{
				mCurpage = value;
				
				if (OnPageChanged != null)
					OnPageChanged(mCurpage);
			}
		}
	}

    int MaxPages
    {
        // Example: 10 items at 4 per page give ceil(2.5) = 3 pages.
        get { return Mathf.CeilToInt(mItems.Length / (float)mPageSize); }
    }
	
	void OnDragFinished()
	{
		var progress = mCarouselHandler.GetProgress();
		
		// Maps clamped progress onto MaxPages minus the carousel's own mPageSize, then adjusts it.
		// Any progress off the start forces at least page 1, and landing exactly on that span's
		// end adds one. Example: 5 pages, carousel page size 2 and progress 0.5 give (int)1.5 = 1.
		mCurpage = (int)((MaxPages - mCarouselHandler.mPageSize) * Mathf.Clamp01(progress));
		
		if (Mathf.Clamp01(progress) > 0f && mCurpage == 0)
			mCurpage = 1;
		else if (mCurpage == MaxPages - mCarouselHandler.mPageSize)
			mCurpage++;
		
		UpdateButtons();
	}

    public void Dispose()
    {
        if (toDispose != null)
        {
            toDispose.Dispose();
            toDispose = null;
        }
    }

}

/// <summary>
/// Reuses or adds a MouseHandler on the button object. A press calls the action once and starts
/// repeating, and a release stops it.
/// </summary>
public class Autoclicker : IDisposable
{
    private MouseHandler mouseHandler;
    private Autocaller autocaller;

    public Autoclicker(GameObject _go, Autocaller _autocaller)
    {
        if (_autocaller == null)
            throw new ArgumentNullException("_autocaller");

        if (!_go)
            throw new NullReferenceException("_go");

        mouseHandler = _go.GetComponent<MouseHandler>();
        if (!mouseHandler)
        {
            mouseHandler = _go.AddComponent<MouseHandler>();
        }

        autocaller = _autocaller;

        mouseHandler.OnPressed += OnPressed;
    }

    private void OnPressed(MouseHandler _handler)
    {
        if (_handler.IsPressed)
        {
            autocaller.Call();

            if (autocaller != null)
            {
                autocaller.Start();
            }
        }
        else
        {
            autocaller.Stop();
        }
    }

    public void Dispose()
    {
        mouseHandler.OnPressed -= OnPressed;
        mouseHandler = null;

        autocaller.Dispose();
        autocaller = null;
    }
}

/// <summary>
/// After Start, waits delay milliseconds and then calls the action once per interval, catching up
/// with several calls when updates arrive late.
/// </summary>
public class Autocaller : IDisposable
{
    private Action action;
    private long interval;
    private long delay;
    private Stopwatch timer;
    private long callCounter;

    public Autocaller(Action _action, long _delay = 500, long _interval = 100)
    {
        if (_action == null)
            throw new ArgumentNullException("_action");

        action = _action;
        delay = _delay;
        interval = _interval;

        timer = new Stopwatch();
    }

    public void Start()
    {
        if (timer.IsRunning)
            return;

        // -1 makes the first due tick (elapsed equal to delay, tick 0) produce exactly one call.
        callCounter = -1;
        timer.Reset();
        timer.Start();

        UpdateEventProvider.Add(Update);
    }

    /// <summary>
    /// The stopwatch is paused, not reset; Start resets it before the next run.
    /// </summary>
    public void Stop()
    {
        timer.Stop();
        UpdateEventProvider.Remove(Update);
    }

    public void Call()
    {
        action();
    }

    void Update()
    {
        // Example with delay 500 and interval 100: at 750 ms ticks is 2, so if callCounter is
        // still -1, delta is 3 and the action runs three times.
        long initialCounter = timer.ElapsedMilliseconds - delay;
        if (initialCounter >= 0)
        {
            long ticks = initialCounter / interval;

            long delta = ticks - callCounter;
            if (delta > 0)
            {
                callCounter = ticks;

                while (delta-- > 0)
                {
                    action();
                }
            }
        }
    }

    public void Dispose()
    {
        Stop();
        timer = null;
        action = null;
    }
}
