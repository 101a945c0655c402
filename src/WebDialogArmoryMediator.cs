/*
 * Web version of the armory dialog, registered through PlatformSpecificView as the DialogArmory
 * view for DialogArmoryMediatorBase. Each Init override runs the base setup and then trims the
 * layout for its mode. InitCommon adds page navigation to the list, and RefreshNow switches
 * between the item list and an empty-storage panel.
 */
using Garsatia.Gui;
using Garsatia.Core.Config;
using UnityEngine;

[PlatformSpecificView(RunPlatform.Web, typeof(DialogArmoryMediatorBase), "DialogArmory")]
public class WebDialogArmoryMediator : DialogArmoryMediatorBase
{
	[SerializeField]
	UIPanel mNothingInStoragePanel;
	[SerializeField]
	UILabel mCurrentPageLabel;
	[SerializeField]
	GameObject mPagenatorBack;
	[SerializeField]
	UIButton mLeftButton;
	[SerializeField]
	UIButton mRigntButton;
	[SerializeField]
	UISprite mProgressBarBack;
	[SerializeField]
	UISprite mBorder;
	[SerializeField]
	UISprite mTopPanel;
	[SerializeField]
	UISprite mTopDecor;
	
	/// <summary>
	/// A new Pagenator is created by every InitCommon call and handed to the list, which must be a
	/// WebArmorSelectionListMediator for the cast there to work.
	/// </summary>
	Pagenator<CarouselItemDataWithContext<ForgeItemData>> mPagenator;
	
	public override DialogArmoryMediatorBase InitCraft(ForgeMapObjectModel forge, ForgeItemTypes type, int selectedElement = 0, bool deactivateOtherTabs=false, ForgeItemPicker picker = null, ForgeItemFilter filter = null)
	{
		ForgeItemPicker _picker = picker;
		base.InitCraft(forge, type, selectedElement, deactivateOtherTabs, _picker, filter);
		HideUnnecessaryCraft();
		return this;
	}

	public override DialogArmoryMediatorBase InitStorageToPickArmor(DragonObjectModel dragonModel, ForgeMapObjectModel forge)
	{
		base.InitStorageToPickArmor(dragonModel, forge);
		HideUnnecessaryPick();
		return this;
	}

	/// <summary>
	/// Storage picking limited to the given type: the armor and amulet tabs are hidden after the
	/// base setup.
	/// </summary>
	public DialogArmoryMediatorBase InitStorageToPick(ForgeMapObjectModel forge, ForgeItemTypes type, int selectedElement = 0,
	                                      ForgeItemPicker picker = null, ForgeItemFilter filter = null, bool deactivateOtherTabs=false)
	{
		base.InitStorage(forge, type, selectedElement, picker, filter, deactivateOtherTabs);
		HideUnnecessaryPick();
		NGUITools.SetActive(ArmorTab.gameObject, false);
		NGUITools.SetActive(AmuletTab.gameObject, false);
		return this;
	}

	protected override void RefreshNow()
	{
		base.RefreshNow();
		// An empty list shows the empty-storage panel and the container label and hides the page
		// controls; a non-empty list does the reverse.
		if (mList.CountItems() == 0)
		{
			mNothingInStoragePanel.enabled = true;
			NGUITools.SetActive(mPagenatorBack, false);
		}
		else
		{	
			mNothingInStoragePanel.enabled = false;
			NGUITools.SetActive(mPagenatorBack, true);
		}
		
		mContainerLabel.gameObject.SetActive(mList.CountItems() == 0);
	}
	
	protected override void InitCommon(ForgeMapObjectModel forge, ForgeItemTypes forgeItemType, int selectedElement = 0, ForgeItemPicker picker = null, ForgeItemFilter filter = null)
	{
		base.InitCommon(forge, forgeItemType, selectedElement, picker, filter);
		// The page buttons and page label are wired here, and the label uses the localized
		// web_market_page text.
		mPagenator = new Pagenator<CarouselItemDataWithContext<ForgeItemData>>(mLeftButton, mRigntButton, null, null, mCurrentPageLabel, Locale.Instance.GetString("web_market_page"), false, false, false);
		(mList as WebArmorSelectionListMediator).addPagenator(mPagenator);
	}

	/// <summary>
	/// All size and position changes here are relative (+= and -=), so they add up if this runs
	/// more than once on the same view instance.
	/// </summary>
	private void HideUnnecessaryCraft()
	{
		mCapacityIndicator.Hide();
		mInfoText.enabled = false;
		mProgressBarBack.enabled = false;
		mBorder.height += 50;
		mTopPanel.height -= 50;
		mTopDecor.enabled = false;
		mList.mGrid.transform.localPosition += Vector3.up * 36;
	}

	/// <summary>
	/// Same hiding as the craft layout, but with different offsets. The whole list moves up 35
	/// units here, instead of only its grid.
	/// </summary>
	private void HideUnnecessaryPick()
	{
		mCapacityIndicator.Hide();
		mInfoText.enabled = false;
		mProgressBarBack.enabled = false;
		mTopPanel.height -= 70;
		mTopPanel.transform.localPosition += Vector3.down * 30;
		mBorder.transform.localPosition += Vector3.up * 30;
		mBorder.height += 10;
		mList.transform.localPosition += Vector3.up * 35;
		mTopDecor.enabled = false;
	}
}
