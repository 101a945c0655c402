/*
 * Shows one friend row in a selection carousel: SetItem binds an ItemData, looks up that user's
 * friend info and redraws the row, which then redraws itself whenever the item raises
 * DisabledChanged. A disabled item hides the checkbox, ignores hover and click, and may show a
 * hint or timer text, while an enabled one shows its checkbox and passes clicks to Selected.
 * Clear, also run on destroy, drops the hint and the event subscription.
 */
using UnityEngine;
using System;

public class FriendSelectionElementMediator : MonoBehaviour, ICarouselItem<FriendSelectionElementMediator.ItemData>
{
	public class ItemData
	{
		public UserInfo user;
		public bool selected;
		public bool isForWishes;

		public event Action DisabledChanged;
		DisabledType mDisabled;
		/// <summary>
		/// Equality here is by reference, so assigning a new DisabledType with identical fields
		/// still raises DisabledChanged.
		/// </summary>
		public DisabledType disabled
		{
			get {return mDisabled;}
			set
			{
				if (mDisabled != value)
				{
					mDisabled = value;
					if (DisabledChanged != null) DisabledChanged();
				}
			}
		}
	}
	public class DisabledType
	{
		public enum type
		{
			unavailable,
			waiting,
			maxSelected,
			cantReceive
		}

		public type Type;
		public string Reason;
	}

	public UILabel label;
	public UILabel timerLabel;
	public GameObject check;
	public GameObject hoverBG;
	public GameObject hourglass;
	public GameObject checkbox;

	ItemData mItem;
	FriendInfo friend;
	public bool cantSend = false;

	public event Action<ItemData> Selected;

	public void SetItem(ItemData item, bool isOptimizationCall = false)
	{
		// Unsubscribing from the previous item keeps a reused row from redrawing on another item's
		// changes.
		if (mItem != null)
		{
			mItem.DisabledChanged -= UpdateItem;
		}
		mItem = item;
		label.text = mItem.user.UserName;
		friend = Locator.Player.GetFriendInfo(mItem.user.UserId);
		UpdateItem();
		mItem.DisabledChanged += UpdateItem;
	}

	void UpdateItem()
	{
		// Unbinding first removes the previous state's hint, since a new state with no Reason
		// binds none.
		HintManager.Instance.UnbindHint(this);
		if (mItem.disabled != null)
		{
			switch (mItem.disabled.Type)
			{
				case DisabledType.type.cantReceive:
					checkbox.SetActive(false);
					check.SetActive(false);
					hourglass.SetActive(false);
					timerLabel.gameObject.SetActive(true);
					timerLabel.text = mItem.disabled.Reason;
					cantSend = true;
					break;
				case DisabledType.type.unavailable:
				case DisabledType.type.maxSelected:
					checkbox.SetActive(false);
					check.SetActive(false);
					hourglass.SetActive(false);
					timerLabel.gameObject.SetActive(false);
					cantSend = true;
					break;
				case DisabledType.type.waiting:
					checkbox.SetActive(false);
					check.SetActive(false);
					hourglass.SetActive(true);
					// Update keeps this label's text current with the friend's countdown while
					// waiting.
					timerLabel.gameObject.SetActive(true);
					cantSend = true;
					break;
			}
			if (mItem.disabled.Reason != null)
			{
				HintManager.Instance.BindHint(this, new TextHintData
				{
					Text = mItem.disabled.Reason
				});
			}
		}
		else
		{
			checkbox.SetActive(true);
			hourglass.SetActive(false);
			check.SetActive(mItem.selected);
			timerLabel.gameObject.SetActive(false);
			cantSend = false;
		}
	}

	void Update()
	{
		// The activeSelf check skips formatting when the label is hidden; isForWishes picks the
		// wish or gift countdown.
		if (timerLabel.gameObject.activeSelf && mItem.disabled != null && mItem.disabled.Type == DisabledType.type.waiting)
		{
			timerLabel.text = ToolHelper.StringifyTime(mItem.isForWishes ? friend.TimeTillNextWish() : friend.TimeTillNextGift());
		}
	}

	void OnDestroy()
	{
		Clear();
	}

	public void OnHover(bool _isOver)
	{
		if (mItem.disabled == null)
		{
			hoverBG.SetActive(_isOver);
		}
	}

	public void OnClick()
	{
		if (mItem.disabled == null && Selected != null)
		{
			Selected(mItem);
		}
	}

	public void Clear()
	{
		HintManager.Instance.UnbindHint(this);
		if (mItem != null) mItem.DisabledChanged -= UpdateItem;
	}

	public bool IsVisible(Bounds inBounds, Transform relativeTo) {
		// Reporting true means the carousel treats every row as on screen.
		return true;
	}
}
