/*
 * Runs the mobile market dialog on top of DialogMarketMediatorBase. RegisterTutorialObject builds
 * one category mediator per _data entry, wires its click and tutorial ids, and refreshes the
 * counters. SetState switches between the category-selection root (mState0) and the product root
 * (mState1) and repositions the bottom bar. Tab selection fills the shared carousel, so
 * InitCarousel must have set _carouselHandler before GoToElementWhenSelectTab or GotoElement runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garsatia.Core;
using Garsatia.Core.Config;
using Garsatia.Core.Log;
using Garsatia.Gui;
using Newtonsoft.Json.Linq;
using Tools;
using UnityEngine;
using UnityEngine.Advertisements;

[PlatformSpecificView(RunPlatform.Develop | RunPlatform.Android | RunPlatform.iOS | RunPlatform.Amazon | RunPlatform.Wp, typeof(DialogMarketMediatorBase), "DialogMarket")]

public class MobileDialogMarketMediator : DialogMarketMediatorBase {
	public MobileDialogMarketMediator() {
	}
	
	protected override void RegisterTutorialObject(bool backButtonToStage = true) {
		// A restricted back, or a false backButtonToStage, sends the back button to
		// OnCloseByBackClick instead of OnBackClick.
		if (!ViewModel.RestrictBack && backButtonToStage) {
			EventDelegate.Add(mBackButton.onClick, OnBackClick);
		}
		else {
			EventDelegate.Add(mBackButton.onClick, OnCloseByBackClick);
		}
		
		// Move the category grid up when the bottom bar is shown
		if (ShowBottomBar) {
			var pos = mCategoryGrid.gameObject.transform.localPosition;
			mCategoryGrid.gameObject.transform.localPosition = new Vector3(pos.x, pos.y + 50);
		}
		
		// Update mask
		var panel = mScrollerPanel.gameObject.GetComponent<UIPanel>();
		var clip = panel.baseClipRegion;
		// The clip width converts screen pixels to UI units, e.g. 1920 px with a YRate of 2 gives
		// 960.
		clip.z = Screen.width / GuiManager.I.YRate;
		panel.baseClipRegion = clip;

		// Category items
		_data.ForEach(data => {
			// The cell is picked by the data's position; a prefab without that many cells gets a new
			// one in the category grid.
			var index = Array.IndexOf(_data, data);
			var catInfo = data;
			var catMediator = CreateCategoryMediator(index < mCategoryCells.Length ? mCategoryCells[index] : NGUITools.AddChild(mCategoryGrid.gameObject))
				.Init(catInfo.CategoryId, catInfo.Name, catInfo.IconId);
			_categoryMediators.Add(catMediator);
			RegisterTutorialObject(GetCellElementId("MarketCategoryCell", catInfo.CategoryId), catMediator.gameObject);
			RegisterTutorialObject(GetCellElementId("MarketCategoryCellButton", catInfo.CategoryId),
				catMediator.Button.gameObject);
			catMediator.OnClicked += OnCategoryClick;
		});
		UpdateNewItemCounters();
	}

	protected override void InitCarousel() {
		_carouselHandler = new CarouselHandler<BaseDefinition>(mScrollerPanel, mScrollerGrid, this, true, true);
		_carouselHandler.AlignIfFits = CarouselAlign.CENTER;
	}

	protected override void UpdateNewItemCounters() {
		foreach (var categoryMediator in _categoryMediators) {
			var infoMessage = string.Empty;
			if (categoryMediator.CategoryId == MarketCategories.Treasures) {
				// An empty ad list makes Any false, so no label is shown.
				var readyAds = _container.Use<IDataCenter>().UnityAds.MarketAds.Any(p => p.TimeToWait <= 0);
				if (readyAds) {
					infoMessage = Locale.Get("free_available");
				}
			}
			// First throws if no entry matches, but every mediator was built from a _data entry,
			// so a match exists while _data is unchanged.
			var catInfo = _data.First(obj => obj.CategoryId == categoryMediator.CategoryId);
			categoryMediator.SetupCounter(infoMessage, GetNewCounter(catInfo));
		}
	}

	protected override void SelectCategory(string categoryId) {
		base.SelectCategory(categoryId);
		if (categoryId == MarketCategories.Treasures) {
			EventTracker.SendCheckoutEvent();
		}
	}

	protected override void SetTabPrefab() {
		_tabPrefabName = "IconTab";
	}

	protected override void GoToElementWhenSelectTab(bool gotoZero, BaseDefinition[] items, string tabId) {
		_carouselHandler.SetItems(items, true);
		if (gotoZero) {
			// On the Dragons "all" tab during an egg sale, the carousel scrolls to the first
			// dragon with a -100 offset instead of the start.
			if (_currentCategory.CategoryId == MarketCategories.Dragons && tabId == "all" && ViewModel.AnyEggSale()) {
				_carouselHandler.GotoElement(ViewModel.FindFirstDragonIndex(items), 0, -100);
			}
			else {
				_carouselHandler.GotoElement(0, 0, 0);
			}
		}
	}
	
	protected override void SetState(MarketState state){
		var barItemsCache = new List<Component>();
		// Start is re-sent to every stretch and anchor, inactive ones included, so they recompute
		// layout; DontRequireReceiver avoids errors where no Start exists.
		barItemsCache.AddRange(gameObject.GetComponentsInChildren<UIStretch>(true));
		barItemsCache.AddRange(gameObject.GetComponentsInChildren<UIAnchor>(true));
		foreach (var go in barItemsCache) {
			go.SendMessage("Start", SendMessageOptions.DontRequireReceiver);
		}
		_state = state;
		var yRate = GuiManager.I.YRate;
		if (state == MarketState.CategorySelect) {
			NGUITools.SetActive(mState0, true);
			NGUITools.SetActive(mState1, false);
			mTabGroup.Clear();
			NGUIHelper.RemoveAllTweens(mState0);
			// The offset scales with YRate: at a rate of 2 it is -770 px here and -654 px in the
			// product state.
			mBottomBar.pixelOffset.y = -385f * yRate;
			_currentTab = null;
			_currentCategory = null;
		}
		else if (state == MarketState.ChooseProduct) {
			NGUITools.SetActive(mState0, false);
			NGUITools.SetActive(mState1, true);
			mBottomBar.pixelOffset.y = -327f * yRate;
		}
		else {
			// _state is already set when this throws, and the bottom bar is left untouched.
			throw new Exception("Unknown market state " + state);
		}

		// The bar is always shown while choosing a product, but in category selection only if
		// ShowBottomBar is true.
		NGUITools.SetActive(mBottomBar.gameObject, ShowBottomBar || state == MarketState.ChooseProduct);
	}

	protected override void GotoElement(BaseDefinition item, float str) {
		_carouselHandler.GotoElement(item, str);
	}
	
}
