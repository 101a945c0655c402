/*
 * Base for drop-down dialog views: it holds the three background sprites that subclasses anchor,
 * reports the DropDownDialog view type, and closes on the back button.
 */
using UnityEngine;

public class DropDownDialogMediatorBase<T> : ViewBaseForViewModel<T>, IBackButtonHandler where T : DropDownDialogViewModel
{
	[SerializeField] protected UISprite BackgroundTop;
	[SerializeField] protected UISprite BackgroundBottom;
	[SerializeField] protected UISprite BackgroundArrow;

	public override ViewType ViewType
    {
		get { return ViewType.DropDownDialog; }
	}

	public virtual void OnBackButton()
	{
		Close();
	}
}
