/*
 * Shows a two-page spread and replaces it either at once or through a page-turn animation on the
 * listed page. Without NeedShowListAnimation, Flip calls SetView, which destroys the old spread's
 * content. With it, the next spread waits in NextSpread while the page turns, and the
 * OnCompleteFlip callback from Awake fills the last static page and destroys the old content.
 * OnFlipChangeState passes false when an animation starts and true when it ends.
 */
using System;
using UnityEngine;

public class BookWidget : MonoBehaviour
{
	[SerializeField]
	private PageMediator leftPage;

	[SerializeField]
	private PageMediator rightPage;

	[SerializeField]
	private ListedPageMediator listedPage;

	[SerializeField]
	public GameObject bookmarkRoot;

	[SerializeField]
	public UIButton buttonListLeft;

	[SerializeField]
	public UIButton buttonListRight;

	[SerializeField]
	public UIButton buttonClose;

	private void Awake()
	{
		listedPage.OnCompleteFlip += CompleteFlip;
	}

	private BookSpreadViewModel CurrentSpread { get; set; }

	private BookSpreadViewModel NextSpread { get; set; }

	public bool IsFlipping => listedPage.IsFlipping;

	public bool NeedShowListAnimation { get; set; }

	public event Action<bool> OnFlipChangeState;

	public void SetView(BookSpreadViewModel spread)
	{
		if (CurrentSpread != null)
		{
			CurrentSpread.DestroyContent();
		}
		CurrentSpread = spread;
		leftPage.SetContent(spread.leftContent);
		rightPage.SetContent(spread.rightContent);
	}

	public void Flip(BookSpreadViewModel nextSpread, BookInputManager.Direction listDirection)
	{
		if (!NeedShowListAnimation)
		{
			SetView(nextSpread);
			return;
		}
		// Each call uses up the flag, so every animated flip has to request it again.
		NeedShowListAnimation = false;
		NextSpread = nextSpread;
		StartList(listDirection);
	}

	private void StartList(BookInputManager.Direction listDirection)
	{
		BookSpreadViewModel spreadData;
		if (listDirection == BookInputManager.Direction.Right)
		{
			// Turning right, the moving sheet shows the current right page on its front and the
			// next left page on its back. The next right page goes underneath at once, and
			// CompleteFlip fills the left page afterwards.
			spreadData = new BookSpreadViewModel(CurrentSpread.rightContent, NextSpread.leftContent);
			rightPage.SetContent(NextSpread.rightContent);
		}
		else
		{
			spreadData = new BookSpreadViewModel(NextSpread.rightContent, CurrentSpread.leftContent);
			leftPage.SetContent(NextSpread.leftContent);
		}
		listedPage.SetViewData(spreadData);
		listedPage.StartList(listDirection == BookInputManager.Direction.Right);
		if (this.OnFlipChangeState != null)
		{
			this.OnFlipChangeState(false);
		}
	}

	private void CompleteFlip(bool right)
	{
		if (right)
		{
			leftPage.SetContent(NextSpread.leftContent);
		}
		else
		{
			rightPage.SetContent(NextSpread.rightContent);
		}
		// StartList dereferences CurrentSpread, so SetView must have set a spread before any
		// animated flip.
		CurrentSpread.DestroyContent();
		CurrentSpread = NextSpread;
		NextSpread = null;
		if (this.OnFlipChangeState != null)
		{
			this.OnFlipChangeState(true);
		}
	}
}
