using System;
using UnityEngine;

/// <summary>
/// The gift chosen for sending in the gifts dialog: its icon and name, or an empty slot while none
/// is chosen, and a button to choose another.
/// </summary>
public class SelectGiftItemMediator : MonoBehaviour
{
	[SerializeField]
	private TextureLoaderMediator mGiftIcon;

	[SerializeField]
	private UILabel mGiftNameLabel;

	[SerializeField]
	private GameObject mEmptyState;

	[SerializeField]
	private GameObject mSelectedMark;

	[SerializeField]
	private UIButton mSelectButton;

	private GiftsDefinition.Gift mGift;
	private Action<GiftsDefinition.Gift> mOnSelectClick;

	private void Awake()
	{
		EventDelegate.Add(mSelectButton.onClick, OnSelectButton);
	}

	public void Init(GiftsDefinition.Gift gift, bool isSelected, bool showSelectButton, Action<GiftsDefinition.Gift> onSelectClick)
	{
		mGift = gift;
		mOnSelectClick = onSelectClick;
		bool hasGift = gift != null;
		Disabler.SetActive(mEmptyState, !hasGift);
		Disabler.SetActive(mGiftIcon, hasGift);
		Disabler.SetActive(mSelectedMark, isSelected);
		NGUITools.SetActive(mSelectButton.gameObject, showSelectButton);
		mGiftNameLabel.text = hasGift ? Locale.Instance.GetString(gift.GiftDesc) : string.Empty;
		if (hasGift && !string.IsNullOrEmpty(gift.IconId))
		{
			mGiftIcon.LoadTexture(gift.IconId, false);
		}
	}

	private void OnSelectButton()
	{
		if (mOnSelectClick != null)
		{
			mOnSelectClick(mGift);
		}
	}
}
