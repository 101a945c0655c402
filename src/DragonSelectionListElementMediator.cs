/*
 * Shows one dragon in a selection list. It keeps its selected frame in step with the dragon's
 * Selected flag by subscribing to OnSelectedChange. SetItem rebinds the card to another dragon and
 * moves the subscription with it, so one card can be reused. Clear and OnDestroy drop the
 * subscription. The goto and perks buttons pass their clicks on to the list and to the dragon.
 */
using System;
using Scripts.Gui.Dialog.Wrappers;
using UnityEngine;

/// <summary>
/// One dragon card of a selection list: icon, name, level, rank, elements and a mark when it can't be
/// picked. A click toggles the dragon's Selected flag; the list reacts to that flag.
/// </summary>
public class DragonSelectionListElementMediator : MonoBehaviour
{
	[SerializeField]
	public UISprite mBackground;

	[SerializeField]
	private GameObject mSelectedFrame;

	[SerializeField]
	private UILabel mName;

	[SerializeField]
	private UILabel mLevel;

	[SerializeField]
	private GameObject mUnavailableMark;

	[SerializeField]
	private TextureLoaderMediator mIcon;

	[SerializeField]
	private CarouselElementList mElementListManager;

	[SerializeField]
	private DragonRankLabel mRankLabel;

	[SerializeField]
	private UIButton mGotoButton;

	[SerializeField]
	private UIButton mPerksButton;

	public bool isShowElemets = true;

	public bool isShowGotoButton = false;

	private bool mIsRankLabelVisible;

	public event Action<DragonSelectionListElementMediator> ClickGotoButton;

	public IDragonElementData DragonData { get; private set; }

	private void Awake()
	{
		// Either button may be absent from the prefab, so each is wired only when it is set.
		if (mGotoButton != null)
		{
			EventDelegate.Add(mGotoButton.onClick, OnGotoClick);
		}
		if (mPerksButton != null)
		{
			EventDelegate.Add(mPerksButton.onClick, OnPerksClick);
		}
	}

	public void SetItem(IDragonElementData dragon, bool isOptimizationCall = false)
	{
		// Detaches from the previous dragon first, so its changes no longer redraw this card.
		if (DragonData != null)
		{
			DragonData.OnSelectedChange -= OnSelectedChange;
		}
		DragonData = dragon;
		DragonData.OnSelectedChange += OnSelectedChange;
		mName.text = dragon.Name;
		mLevel.text = dragon.Level.ToString();
		// An optimization call keeps the icon already loaded and refreshes only the rest.
		if (!isOptimizationCall)
		{
			mIcon.LoadTexture(dragon.Icon, false);
		}
		Disabler.SetActive(mElementListManager, isShowElemets);
		if (isShowElemets)
		{
			mElementListManager.SetElements(dragon.Elements, ElementIconType.DragonIcon);
		}
		// Uses the flag from SetIsRankLabelVisible, so the rank label's state survives a change of
		// dragon.
		Disabler.SetActive(mRankLabel, mIsRankLabelVisible);
		if (mIsRankLabelVisible)
		{
			mRankLabel.Setup(dragon.Rank);
		}
		Disabler.SetActive(mGotoButton, isShowGotoButton);
		Disabler.SetActive(mPerksButton, dragon.HasPerksToShow);
		Disabler.SetActive(mUnavailableMark, dragon.Availability != DragonAvailability.Available);
		UpdateSelected();
	}

	public void SetWidth(int width)
	{
		mBackground.width = width;
		// Refits the collider to the new width so the whole card stays clickable.
		NGUITools.UpdateWidgetCollider(gameObject);
	}

	public void SetIsRankLabelVisible(bool isVisible)
	{
		mIsRankLabelVisible = isVisible;
		Disabler.SetActive(mRankLabel, isVisible);
	}

	public void StartBlinking()
	{
		NGUIHelper.Highlight(gameObject);
	}

	public void Clear()
	{
		if (DragonData != null)
		{
			DragonData.OnSelectedChange -= OnSelectedChange;
			DragonData = null;
		}
		// Removes any WidgetBlinker component from the card along with the binding.
		Destroy(GetComponent<WidgetBlinker>());
		Disabler.SetActive(mSelectedFrame, false);
	}

	/// <summary>
	/// Only an available dragon can be picked; a picked one can always be let go.
	/// </summary>
	public void OnClick()
	{
		if (DragonData == null)
		{
			return;
		}
		// Example: a click on an unavailable, unselected dragon is ignored, and an unavailable,
		// selected one is deselected. An available dragon toggles either way.
		if (DragonData.Selected || DragonData.Availability == DragonAvailability.Available)
		{
			DragonData.Selected = !DragonData.Selected;
		}
	}

	private void OnSelectedChange(IDragonElementData dragon)
	{
		UpdateSelected();
	}

	private void UpdateSelected()
	{
		// The frame is off whenever no dragon is bound.
		Disabler.SetActive(mSelectedFrame, DragonData != null && DragonData.Selected);
	}

	private void OnGotoClick()
	{
		// The event fires only while a dragon is bound, so listeners can read DragonData from the
		// card.
		if (ClickGotoButton != null && DragonData != null)
		{
			ClickGotoButton(this);
		}
	}

	private void OnPerksClick()
	{
		if (DragonData != null)
		{
			DragonData.OnShowPerks();
		}
	}

	private void OnDestroy()
	{
		if (DragonData != null)
		{
			DragonData.OnSelectedChange -= OnSelectedChange;
		}
	}
}
