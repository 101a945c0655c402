/*
 * Shows one item from a list of event items in a child view, with left and right buttons to page
 * through the list and an action button. Awake sends the three button clicks to the view model.
 * PrepareBindings ties each view-model property to a setter below, so changes in the view model
 * reach the labels, toggles, page indicator and item texture. The setters do the visual work: the
 * cost and sale labels ask the layout to reposition, the index setter turns the paging buttons off
 * at either end, and the texture key clears the old image before loading the new one.
 */
using System.Linq;

using UnityEngine;


using Garsatia;
using Garsatia.Core;
using Garsatia.Core.Config;
using Garsatia.Gui;

[PlatformSpecificView(RunPlatform.All, typeof(EventItemsMediator), "EventItem")]
class EventItemsMediator : ViewBaseForViewModel<EventItemsViewModel>
{
	[SerializeField]
	protected UILabel _itemLabel;
	[SerializeField]
	protected UILabel _salePercentLabel;
	[SerializeField]
	protected GameObject _saleGameObjectEnable;
	[SerializeField]
	protected UILabel _realCostLabel;
	[SerializeField]
	protected Layout _realCostLayout;
	[SerializeField]
	protected UILabel _eventTimeLeftLabel;
	[SerializeField]
	protected UIButton _rightButton;
	[SerializeField]
	protected UIButton _leftButton;
	[SerializeField]
	protected UIButton _actionButton;
	[SerializeField]
	protected DialogNewsPageseIndicatorElement _pageIndicator;
	[SerializeField]
	protected GameObject _frameBackgroundObjectEnable;

	[SerializeField]
	protected TextureLoaderMediator _itemTexture;

	/// <summary>
	/// Holds the last key pushed in through the binding; it is kept only so the getter can return
	/// it.
	/// </summary>
	private string _textureKey;

	public EventItemsMediator() {}

	public override ViewType ViewType
	{
		get { return ViewType.ChildComponent; }
	}

	/// <summary>
	/// The clicks are only passed on to the view model; this view changes nothing itself when a
	/// button is pressed.
	/// </summary>
	public void Awake()
	{
		Events.Map(_rightButton.onClick, () => ViewModel.MoveRight());
		Events.Map(_leftButton.onClick, () => ViewModel.MoveLeft());
		Events.Map(_actionButton.onClick, () => ViewModel.ActionButtonClick());
	}

	protected override void PrepareBindings()
	{ 
		// текст названия предмета
		Bind(() => ItemLabel,
		     vm => vm.ItemLabel);

		// цена скидки
		Bind(() => RealCostLabel,
		     vm => vm.RealCostLabel);

		Bind(() => ItemIndex,
		     vm => vm.ItemIndex);

		Bind(() => SalePercentLabel,
		     vm => vm.SalePercentLabel);

		Bind(() => SaleGameObjectEnable,
		     vm => vm.SaleGameObjectEnable);

		Bind(() => EventTimeLeftLabel,
		     vm => vm.EventTimeLeftLabel);

		Bind(() => TextureKey,
		     vm => vm.TextureKey);

		// The page count binds to EventItemsCount, and its setter rebuilds the indicator using the
		// view model's current index.
		Bind(() => PageIndicatorItemCount,
		     vm => vm.EventItemsCount);
		     
		
		Bind(() => FrameBackgroundObjectEnable,
		     vm => vm.FrameBackgroundObjectEnable);
	}

	public bool FrameBackgroundObjectEnable
	{
		get 
		{ 
			return _frameBackgroundObjectEnable.activeSelf;
		}
		set
		{
			// The frame and both paging buttons show or hide together, so hiding the frame also
			// removes paging.
			_frameBackgroundObjectEnable.SetActive(value);
			_leftButton.gameObject.SetActive(value);
			_rightButton.gameObject.SetActive(value);

		}
	}

	public int PageIndicatorItemCount
	{
		get
		{
			return ViewModel.EventItemsCount;
		}

		set
		{
			// Init reads ViewModel.ItemIndex at the moment of the call, so the indicator starts on
			// whatever index the view model holds then.
			_pageIndicator.Init(value, ViewModel.ItemIndex);
		}
	}



	private int ItemIndex
	{
		get
		{
			return ViewModel.ItemIndex;
		}

		set
		{

			// The two end checks are independent: with one item (count 1, index 0) both buttons
			// are disabled. Each BoxCollider is switched along with the visual state, so a
			// disabled button also stops taking clicks.
			if (value == 0)
			{
				_leftButton.SetState(UIButtonColor.State.Disabled, true);
				_leftButton.GetComponent<BoxCollider>().enabled = false;
			}
			else
			{
				_leftButton.SetState(UIButtonColor.State.Normal, true);
				_leftButton.GetComponent<BoxCollider>().enabled = true;
			}

			if (value == ViewModel.EventItemsCount - 1)
			{
				_rightButton.SetState(UIButtonColor.State.Disabled, true);
				_rightButton.GetComponent<BoxCollider>().enabled = false;
			}
			else
			{
				_rightButton.SetState(UIButtonColor.State.Normal, true);
				_rightButton.GetComponent<BoxCollider>().enabled = true;
			}

			_pageIndicator.SetPage(value);
		}
	}


	private string SalePercentLabel
	{
		get 
		{ 
			return _salePercentLabel.text;
		}
		set
		{
			_salePercentLabel.text = value;
			// Changing the label text can change its width, so the real-cost layout is marked to
			// reposition; the real-cost setter does the same.
			_realCostLayout.repositionNow = true;
		}
	}

	private bool SaleGameObjectEnable
	{
		get 
		{ 
			return _saleGameObjectEnable.activeSelf;
		}
		set
		{
			_saleGameObjectEnable.SetActive(value);
		}
	}

	private string RealCostLabel
	{
		get 
		{ 
			return _realCostLabel.text;
		}
		set
		{
			_realCostLabel.text = value;
			_realCostLayout.repositionNow = true;
		}
	}

	private string ItemLabel
	{
		get 
		{ 
			return _itemLabel.text;
		}
		set
		{
			_itemLabel.text = value;
		}
	}

	private string TextureKey
	{
		get 
		{ 
			return _textureKey;
		}
		set 
		{
			_textureKey = value;
			// The old texture is cleared and the widget marked as changed before loading, so the
			// previous item's image does not stay on screen.
			_itemTexture.Texture.mainTexture = null;
			_itemTexture.Texture.MarkAsChanged();
			_itemTexture.LoadTexture(value, false);
		}
	}

	private string EventTimeLeftLabel
	{
		get 
		{ 
			return _eventTimeLeftLabel.text;
		}
		set
		{
			_eventTimeLeftLabel.text = value;
		}
	}
	
}
