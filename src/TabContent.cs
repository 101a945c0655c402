/*
 * Base for a tab page that shows items of T in a scrollable carousel. Subclasses override Resume,
 * ApplySearch and CreateElementMediator. The carousel uses this tab as its item factory, so it
 * calls back into CreateElementMediator for each cell. The carousel is created once on demand and
 * disposed with the tab.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

public class TabContent<T> : ViewBaseForViewModel<TabContentViewModel>, IDisposable, ITabContent, ICarouselItemFactory<T>
{
	[HideInInspector]
	private List<EventDelegate> mOnResumeComplete;

	[SerializeField]
	protected UIScrollView mDraggablePanel;

	[SerializeField]
	protected UIGrid mGrid;

	protected CarouselHandler<T> mCarouselHandler;

	protected string mLastSearchPattern;

	/// <summary>
	/// Created on first access, so callers can add delegates without a null check.
	/// </summary>
	public List<EventDelegate> onResumeComplete
	{
		get
		{
			if (this.mOnResumeComplete == null)
			{
				this.mOnResumeComplete = new List<EventDelegate>();
			}
			return this.mOnResumeComplete;
		}
	}

	public virtual void Resume()
	{
		this.NotifyInitComplete();
	}

	public virtual void Suspend()
	{
	}

	public virtual string LastSearchPattern
	{
		get
		{
			return this.mLastSearchPattern;
		}
		set
		{
			this.mLastSearchPattern = value;
		}
	}

	public virtual void ApplySearch(string searchText)
	{
	}

	public bool Visible
	{
		get
		{
			return base.gameObject.activeSelf;
		}
		set
		{
			base.gameObject.SetActive(value);
		}
	}

	protected void NotifyInitComplete()
	{
		if (EventDelegate.IsValid(this.onResumeComplete))
		{
			EventDelegate.Execute(this.onResumeComplete);
		}
	}

	/// <summary>
	/// Case-insensitive through ToUpper. A null or empty value on either side counts as a match,
	/// e.g. ("Anna", "AN") and ("Anna", "") both return true.
	/// </summary>
	protected bool ContainsText(string source, string value)
	{
		return string.IsNullOrEmpty(source) || string.IsNullOrEmpty(value) || source.ToUpper().Contains(value.ToUpper());
	}

	public override ViewType ViewType
	{
		get
		{
			return ViewType.ChildComponent;
		}
	}

	protected override void OnDispose()
	{
		base.OnDispose();
		if (this.mCarouselHandler != null)
		{
			this.mCarouselHandler.Dispose();
		}
	}

	/// <summary>
	/// Returns when a carousel already exists, so arguments passed on later calls have no effect.
	/// </summary>
	protected void CreateCarousel([Optional] [DefaultParameterValue(4)] int elemsPerLine, [Optional] [DefaultParameterValue(ScrollType.Vertical)] ScrollType scrollType, bool reversDirection = true)
	{
		if (this.mCarouselHandler != null)
		{
			return;
		}
		this.mCarouselHandler = new CarouselHandler<T>(this.mDraggablePanel, this.mGrid, this, true, true);
		this.mCarouselHandler.ScrollType = scrollType;
		this.mCarouselHandler.ReverseDirection = reversDirection;
		this.mCarouselHandler.MaxPerLine = elemsPerLine;
		// Grid children are sorted by the IsBlocked value of their FriendItemMediator component,
		// with false before true.
		this.mGrid.onCustomSort = ((Transform a, Transform b) => a.gameObject.GetComponent<FriendItemMediator>().IsBlocked().CompareTo(b.gameObject.GetComponent<FriendItemMediator>().IsBlocked()));
	}

	/// <summary>
	/// Returns null here; subclasses supply the real cells.
	/// </summary>
	public virtual ICarouselItem<T> CreateElementMediator(GameObject parent, T item, GameObject pref = null)
	{
		return null;
	}
}
