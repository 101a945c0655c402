using System;
using UnityEngine;

/// <summary>
/// One dragon slot of a preview row (evolution temple, obstacle cleaning): empty, holding the
/// chosen dragon, or holding a dragon bought for the slot. A click on the slot asks for a dragon;
/// the info button shows the dragon's details.
/// </summary>
public class DragonPeviewElementMediator : MonoBehaviour
{
	public enum PreviewState
	{
		Empty,
		Selected,
		Bought
	}

	/// <summary>
	/// What a slot shows.
	/// </summary>
	public interface IDragonPreviewElementData
	{
		int Element { get; }

		string Icon { get; }

		string TypeId { get; }

		int DragonId { get; }

		int Level { get; }

		bool HaveInfo { get; }

		PreviewState State { get; }
	}

	[SerializeField]
	private TextureLoaderMediator mIcon;

	[SerializeField]
	private CarouselElementList mElementListManager;

	[SerializeField]
	private UILabel mTypeLabel;

	[SerializeField]
	private UILabel mLevelLabel;

	[SerializeField]
	private GameObject mEmptyState;

	[SerializeField]
	private GameObject mSelectedState;

	[SerializeField]
	private GameObject mBoughtState;

	[SerializeField]
	private UIButton mSelectButton;

	[SerializeField]
	private UIButton mInfoButton;

	private bool mIsDisabled;

	public event Action<DragonPeviewElementMediator> OnSelectChanged;

	public event Action<DragonPeviewElementMediator> OnInfoClicked;

	public IDragonPreviewElementData Data { get; private set; }

	private void Awake()
	{
		if (mSelectButton != null)
		{
			EventDelegate.Add(mSelectButton.onClick, OnSelectClick);
		}
		if (mInfoButton != null)
		{
			EventDelegate.Add(mInfoButton.onClick, OnInfoClick);
		}
	}

	/// <summary>
	/// A disabled slot shows its dragon but takes no clicks.
	/// </summary>
	public void Init(IDragonPreviewElementData data, bool isDisabled)
	{
		Data = data;
		mIsDisabled = isDisabled;
		Disabler.SetActive(mEmptyState, data.State == PreviewState.Empty);
		Disabler.SetActive(mSelectedState, data.State == PreviewState.Selected);
		Disabler.SetActive(mBoughtState, data.State == PreviewState.Bought);
		bool hasIcon = !string.IsNullOrEmpty(data.Icon);
		Disabler.SetActive(mIcon, hasIcon);
		if (hasIcon)
		{
			mIcon.LoadTexture(data.Icon, false);
		}
		if (mElementListManager != null)
		{
			mElementListManager.SetElements(data.Element, ElementIconType.DragonIcon);
		}
		if (mTypeLabel != null)
		{
			mTypeLabel.text = string.IsNullOrEmpty(data.TypeId) ? string.Empty : Locale.Instance.GetString(data.TypeId);
		}
		Disabler.SetActive(mLevelLabel, data.Level > 0);
		if (mLevelLabel != null && data.Level > 0)
		{
			mLevelLabel.text = data.Level.ToString();
		}
		Disabler.SetActive(mInfoButton, data.HaveInfo);
		if (mSelectButton != null)
		{
			mSelectButton.isEnabled = !isDisabled;
		}
	}

	private void OnSelectClick()
	{
		if (!mIsDisabled && Data != null && OnSelectChanged != null)
		{
			OnSelectChanged(this);
		}
	}

	private void OnInfoClick()
	{
		if (Data != null && OnInfoClicked != null)
		{
			OnInfoClicked(this);
		}
	}
}
