/*
 * Pages an NGUI scroll view horizontally, one grid cell per page. The page is worked out from the
 * panel's offset from its starting position, and onPageChanged fires whenever it differs from the
 * last one seen. Unless a drag has switched it off, Update steps back one page every
 * delayToAutoScroll seconds, wrapping to the last page.
 */
using UnityEngine;

public class PageHorisontalScrollList : MonoBehaviour 
{
	[SerializeField]
	float springStrength = 8f;

	[SerializeField]
	float delayToAutoScroll = 10;

	[SerializeField]
	public UIScrollView scrollView;

	[SerializeField]
	public UIGrid grid;

	Vector3 startingScrollPosition;
	float deltaTime;
	/// <summary>
	/// Starts at -1, so the first CheckPage always reports a page.
	/// </summary>
	int prevuisePage = -1;

    public event System.Action<int> onPageChanged = a => { };                  // delegate (int pageNum)


    public bool AutoScroll { get; set; }

	/// <summary>
	/// Page from the panel x: with a cell width of 200 and x at -350, (350 + 100) / 200 = 2.25
	/// rounds down to page 2, clamped to the valid pages.
	/// </summary>
	public int CurrentPage 
	{
        get
        {
            Vector3 pos = scrollView.panel.cachedTransform.localPosition;
            int page = Mathf.FloorToInt((-pos.x + grid.cellWidth / 2) / grid.cellWidth);
            page = Mathf.Clamp(page, 0, ItemCount - 1);
            return page;
        }
    }
	
	public int ItemCount
	{
        get { return grid.transform.childCount; }
	}
	
	void Awake()
	{
		startingScrollPosition = scrollView.panel.cachedTransform.localPosition;
		scrollView.onDragStarted += OnDragStarted;
		scrollView.onDragFinished += CheckPage;
        // Awake needs scrollView and grid assigned, and it records the rest position that every
        // page target is measured from.
        AutoScroll = true;
	}
	
	/// <summary>
	/// Wraps from the last page to the first.
	/// </summary>
	public void Next()
	{
		int page = CurrentPage + 1;
		if (page >= ItemCount)
		{
			page = 0;
		}

        Goto(page);
	}
	
	/// <summary>
	/// Wraps from the first page to the last.
	/// </summary>
	public void Prev()
	{
		int page = CurrentPage - 1;
		if (page < 0)
		{
			page = ItemCount - 1;
		}

        Goto(page);
	}
	
	public void Goto(int _page, bool instantly = false)
	{
		int page = Mathf.Clamp(_page, 0, ItemCount - 1);
		// Page 3 with 200-wide cells targets an offset of 600 from the starting position.
		float posX = grid.cellWidth * page;
		Vector3 destination = new Vector3(posX, 0, 0);

		MoveTo(destination, instantly);
	}
	
	void MoveTo(Vector3 target, bool instantly = false)
	{
		if (instantly)
		{
			// Moves by the offset from the current position to the target measured from startingScrollPosition.
			scrollView.MoveRelative(startingScrollPosition - target - scrollView.panel.cachedTransform.localPosition);
		}
		else
		{
			// Animates the panel to the target with the configured spring strength.
			SpringPanel.Begin(scrollView.panel.cachedGameObject, startingScrollPosition - target, springStrength);
		}

		// Any move restarts the auto-scroll delay.
		deltaTime = 0f;

		CheckPage();
	}

	void OnDragStarted()
	{
		AutoScroll = false;
	}

	/// <summary>
	/// Calling this every frame as well as after moves and drags means each change is reported
	/// exactly once.
	/// </summary>
	void CheckPage()
	{
		int nextPage = CurrentPage;
		if (nextPage != prevuisePage)
		{
			prevuisePage = nextPage;
            onPageChanged(nextPage);
		}
	}

	/// <summary>
	/// Once a drag has set AutoScroll to false, it stays off until it is set again.
	/// </summary>
	void Update()
	{
        CheckPage();

        if (!AutoScroll)
        {
		    return;
        }

		deltaTime += UnityEngine.Time.deltaTime;

		if (deltaTime < delayToAutoScroll)
		{
			return;
		}

		deltaTime = 0f;
		// Auto-scroll moves backwards through the pages.
		Prev();
	}
}
