/*
 * Runs the in-game market dialog: a category grid that opens into a tabbed carousel of products,
 * plus balance labels, new-item counters and a timed bonus panel. Init builds one category cell
 * per market category and hooks controller, model and notification events, then routes the start
 * request through ChangeTab. SelectCategory fills the tab strip and SelectTab fills the carousel;
 * both depend on mCurrentCategory and mCurrentTab, which SetState clears when returning to the
 * category grid. Purchases, info and gift clicks from carousel elements go to other dialogs or the
 * market controller, and OnDispose removes every subscription Init added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garsatia.Core.Log;
using UnityEngine;

public class DialogMarketMediator : GuiMediatorBaseVM<DialogMarketViewModel>, INotifiable, ICarouselItemFactory<BaseDefinition>
{
	public enum MarketState
	{
		ChooseCategory = 0,
		ChooseProduct = 1,
	}

	private const string REAL_BALANCE_ID = "real_balance";

	private const string EMPTY_FORMATER = "{0}";

	private const string CATEGORY_NAME_TEMPLATE = "{0}_{1}";

	private const string MARKET_CATEGORY_CELL_BUTTON_NAME = "MarketCategoryCellButton";

	private const string MARKET_CATEGORY_CELL_NAME = "MarketCategoryCell";

	private const string MARKET_ELEMENT_NAME = "MarketElement";

	public const string MARKET_DIALOG_ID = "DialogMarket";

	/// <summary>
	/// Category data from the market initializer; it drives both the category cells and the tabs
	/// and items within each category.
	/// </summary>
	private MarketCategoryData[] mData;

	[SerializeField]
	private UIScrollView mScrollerPanel;

	[SerializeField]
	private UIGrid mScrollerGrid;

	[SerializeField]
	private UIGrid mCategoryGrid;

	[SerializeField]
	private TabGroupMediator mTabGroup;

	[SerializeField]
	private UIButton[] mCloseButton;

	[SerializeField]
	private GameObject[] mCategoryCells;

	[SerializeField]
	private UIButton mBackButton;

	/// <summary>
	/// Root object shown only in the ChooseCategory state; mState1 is its counterpart for
	/// ChooseProduct.
	/// </summary>
	[SerializeField]
	private GameObject mState0;

	[SerializeField]
	private GameObject mState1;

	[SerializeField]
	private UILabel[] mHeader;

	[SerializeField]
	private MarketBalanceMediator mGameBalance;

	[SerializeField]
	private MarketBalanceMediator mRealBalance;

	[SerializeField]
	private MarketBalanceMediator mFoodBalance;

	[SerializeField]
	private UISprite mClippingBoundsProvider;

	[SerializeField]
	private UIAnchor mBottomBar;

	[SerializeField]
	private UIButton mInfoButton;

	[SerializeField]
	private Layout mButtons;

	[SerializeField]
	private UISprite mBonusPanel;

	[SerializeField]
	private TimerMediator mTimerMediator;

	private List<MarketCategoryMediator> mCategoryMediators = new List<MarketCategoryMediator>();

	private IMarketNewLabelHandler mNewLabelHandler;

	/// <summary>
	/// Current category and tab selection; the Select methods compare against them to skip
	/// redundant rebuilds, and both are null while the category grid is shown.
	/// </summary>
	private MarketCategoryData mCurrentCategory;

	private MarketTabData mCurrentTab;

	private MarketState mState;

	private CarouselHandler<BaseDefinition> mCarouselHandler;

	/// <summary>
	/// True when the back action should close the dialog rather than return to the category grid;
	/// read by onSurrenderPressed.
	/// </summary>
	private bool mBackButtonIsClose;

	/// <summary>
	/// When false, SwitchCamera leaves the NGUI fall-through object untouched.
	/// </summary>
	private bool mControlCamera;

	private IMarketFilter mFilter;

	/// <summary>
	/// Set once in Init from the screen aspect ratio; keeps the bottom bar visible even in the
	/// category grid.
	/// </summary>
	private bool mShowBottomBar;

	/// <summary>
	/// The order matters: the carousel handler and category mediators must exist before ChangeTab
	/// runs, and the new-label handler must be resolved before UpdateNewItemCounters.
	/// </summary>
	public void Init(string _gotoCaregory = null, string _gotoTab = null, string _selectItem = null, bool _backButtonToStage0 = true, bool _controlCamera = true, IMarketFilter filter = null)
	{
		mFilter = filter;
		mControlCamera = _controlCamera;
		MarketController.I.CloseDialog += Close;
		MarketController.I.ChangeShopTab += ChangeTab;
		mData = _container.Use<IMarketInitializer>().Data;
		UILabel[] headers = mHeader;
		foreach (UILabel header in headers)
		{
			header.text = Locale.Instance.GetString("market_label");
		}
		mNewLabelHandler = _container.Use<IMarketNewLabelHandler>();
		UIButton[] closeButtons = mCloseButton;
		foreach (UIButton closeButton in closeButtons)
		{
			EventDelegate.Add(closeButton.onClick, Close);
		}
		EventDelegate.Add(mInfoButton.onClick, OnInfoButtonClick);
		// mBackButtonIsClose follows only the parameter; a restricted view model still wires the
		// button to Close below without changing this flag.
		mBackButtonIsClose = !_backButtonToStage0;
		if (!ViewModel.RestrictBack && _backButtonToStage0)
		{
			EventDelegate.Add(mBackButton.onClick, OnBackClick);
		}
		else
		{
			EventDelegate.Add(mBackButton.onClick, Close);
		}
		// Height over width above 2/3 enables the bottom bar, e.g. 1024x768 gives 0.75 (shown)
		// while 1920x1080 gives 0.5625 (hidden); the category grid then moves up by 50 to make
		// room.
		mShowBottomBar = (float)Screen.height / Screen.width > 0.6666667f;
		if (mShowBottomBar)
		{
			Vector3 localPosition = mCategoryGrid.gameObject.transform.localPosition;
			mCategoryGrid.gameObject.transform.localPosition = new Vector3(localPosition.x, localPosition.y + 50f);
		}
		UIPanel panel = mScrollerPanel.gameObject.GetComponent<UIPanel>();
		Vector4 baseClipRegion = panel.baseClipRegion;
		// Clip width is the screen width in UI units, e.g. 1920 pixels with a YRate of 1.5 gives
		// 1280.
		baseClipRegion.z = Screen.width / GuiManager.I.YRate;
		panel.baseClipRegion = baseClipRegion;
		// Category cells are paired with data by index, so mCategoryCells needs at least as many
		// placeholders as mData has categories.
		for (int j = 0; j < mData.Length; j++)
		{
			MarketCategoryData marketCategoryData = mData[j];
			MarketCategoryMediator marketCategoryMediator = CreateCategoryMediator(mCategoryCells[j]).Init(marketCategoryData.CategoryId, marketCategoryData.Name, marketCategoryData.IconId);
			mCategoryMediators.Add(marketCategoryMediator);
			RegisterTutorialObject(GetCellElementId("MarketCategoryCell", marketCategoryData.CategoryId), marketCategoryMediator.gameObject);
			RegisterTutorialObject(GetCellElementId("MarketCategoryCellButton", marketCategoryData.CategoryId), marketCategoryMediator.Button.gameObject);
			marketCategoryMediator.OnClicked += OnCategoryClick;
		}
		UpdateNewItemCounters();
		NotificationCenter.DefaultCenter.AddObserver(this, typeof(ITimeRangedEventListener));
		Locator.GlobalModel.PlayerModel.OnValueChanged += HandleOnValueChanged;
		UpdateBalance();
		mEvents.Map(mGameBalance.mButton.onClick, OnGameBalanceClick);
		mEvents.Map(mRealBalance.mButton.onClick, OnRealBalanceClick);
		mEvents.Map(mFoodBalance.mButton.onClick, OnFoodBalanceClick);
		mNewLabelHandler.Updated += UpdateNewItemCounters;
		mCarouselHandler = new CarouselHandler<BaseDefinition>(mScrollerPanel, mScrollerGrid, this, true, true);
		mCarouselHandler.AlignIfFits = CarouselAlign.CENTER;
		mCarouselHandler.UsePrefabOptimization = true;
		ChangeTab(_gotoCaregory, _gotoTab, _selectItem);
		RegisterTutorialObject(string.Empty, base.gameObject);
		// Deactivates the fall-through object while the dialog is open; Close and OnDispose turn
		// it back on.
		SwitchCamera(false);
	}

	/// <summary>
	/// The bonus panel replaces the food and game balances only when a claw event exists and the
	/// Treasures category with the real_balance tab is open.
	/// </summary>
	private void UpdateClawUi()
	{
		ClawEventModel clawEventModel = ViewModel.Use<IActiveEnentHolder>().ActiveHiddenModels.OfType<ClawEventModel>().FirstOrDefault();
		bool hasClawEvent = clawEventModel != null;
		bool isTreasuresCategory = mCurrentCategory != null && mCurrentCategory.CategoryId == MarketCategories.Treasures;
		bool isRealBalanceTab = mCurrentTab != null && mCurrentTab.FilterId == "real_balance";
		if (hasClawEvent && isTreasuresCategory && isRealBalanceTab)
		{
			mFoodBalance.gameObject.SetActive(false);
			mGameBalance.gameObject.SetActive(false);
			mBonusPanel.gameObject.SetActive(true);
			// Remaining time is the pick date plus the claw duration minus now, e.g. 1000 + 3600 -
			// 2000 = 2600.
			mTimerMediator.SetTime(clawEventModel.PickDate + clawEventModel.Definition.ClawDuration - TimeProvider.Instance.GetTime());
		}
		else
		{
			mFoodBalance.gameObject.SetActive(true);
			mGameBalance.gameObject.SetActive(true);
			mBonusPanel.gameObject.SetActive(false);
		}
		if (mButtons != null)
		{
			mButtons.Reposition();
		}
	}

	public void HideClawBonusPanel()
	{
		mFoodBalance.gameObject.SetActive(true);
		mGameBalance.gameObject.SetActive(true);
		mBonusPanel.gameObject.SetActive(false);
	}

	private void OnInfoButtonClick()
	{
		GuiManager.I.Dialog.ShowDialog<DialogRarityTypesMediator>(this, ShowMethod.AddFront, null);
	}

	private void Awake()
	{
		// Scales every non-zero pixel offset of container-less anchors by YRate, e.g. (10, -20)
		// with YRate 1.5 becomes (15, -30); anchors with zero offset are skipped.
		float yRate = GuiManager.I.YRate;
		UIAnchor[] anchors = base.gameObject.GetComponentsInChildren<UIAnchor>(true);
		foreach (UIAnchor anchor in anchors)
		{
			if (anchor.pixelOffset.sqrMagnitude > 0f && anchor.container == null)
			{
				anchor.pixelOffset = new Vector2(yRate * anchor.pixelOffset.x, yRate * anchor.pixelOffset.y);
			}
		}
	}

	private string GetCellElementId(string _prefix, string _id)
	{
		return string.Format("{0}_{1}", _prefix, _id);
	}

	/// <summary>
	/// Carousel factory callback: instantiates a market element under the given parent, using the
	/// shared MarketElement prefab when none is passed.
	/// </summary>
	public ICarouselItem<BaseDefinition> CreateElementMediator(GameObject _parent, BaseDefinition _item, GameObject _prefab = null)
	{
		GameObject prefab = _prefab ?? ResourceStorage.Instance.Get<GameObject>("MarketElement");
		GameObject elementObject = NGUITools.AddChild(_parent, prefab);
		MarketElementMediator element = elementObject.GetComponent<MarketElementMediator>();
		GuiMediatorBase.Registrator registrator = CreateRegistrator();
		// The literal "{0}" is passed as an argument, so the added prefix is "MarketElement_{0}"
		// with the placeholder kept.
		registrator.AddToKeyPrefix(string.Format("{0}_{1}", "MarketElement", "{0}"));
		element.Init(Locator.GlobalModel, mNewLabelHandler, registrator, mFilter);
		element.OnBuyClick += ElementBuyClick;
		element.OnInfoClick += ElementInfoClick;
		element.OnPresentClick += ElementPresentClick;
		return element;
	}

	/// <summary>
	/// Items flagged TryingKeepingSelectedTab stay in the current tab if they are in it; otherwise
	/// categories are searched in order and the first tab holding the type ID wins. Throws when no
	/// tab contains it.
	/// </summary>
	public void ShowItem(string tyoeId, bool shouldBlinking, bool fastRedirect)
	{
		BaseDefinition definition = mDataCenter.Definitions.GetDefinition(tyoeId);
		if (mCurrentTab != null && mCurrentCategory != null)
		{
			BaseDefinition currentTabItem = mCurrentTab.Items.FirstOrDefault((BaseDefinition i) => i.TypeId == tyoeId);
			if (currentTabItem != null && currentTabItem.TryingKeepingSelectedTab)
			{
				GoToItem(currentTabItem, mCurrentTab, mCurrentCategory, fastRedirect, shouldBlinking);
				return;
			}
		}
		MarketCategoryData[] categories = mData;
		foreach (MarketCategoryData marketCategoryData in categories)
		{
			MarketTabData[] tabs = marketCategoryData.Tabs;
			// When the definition asks for descending lookup, tabs are searched last to first, so
			// a later tab that also lists the item is preferred.
			if (definition != null && definition.LookingDescendingSelectedTab)
			{
				tabs = tabs.Reverse().ToArray();
			}
			MarketTabData[] orderedTabs = tabs;
			foreach (MarketTabData marketTabData in orderedTabs)
			{
				IEnumerator<BaseDefinition> enumerator = ((IEnumerable<BaseDefinition>)marketTabData.Items).GetEnumerator();
				while (enumerator.MoveNext())
				{
					BaseDefinition current = enumerator.Current;
					if (current.TypeId == tyoeId)
					{
						GoToItem(current, marketTabData, marketCategoryData, fastRedirect, shouldBlinking);
						return;
					}
				}
			}
		}
		throw new Exception("Element not found: " + tyoeId);
	}

	/// <summary>
	/// Staying on the same tab without fastRedirect passes strength 10 to the carousel; any switch
	/// rebuilds category and tab and passes 0.
	/// </summary>
	private void GoToItem(BaseDefinition item, MarketTabData tab, MarketCategoryData category, bool fastRedirect, bool shouldBlinking)
	{
		float strength = 0f;
		if (!fastRedirect && tab == mCurrentTab && category == mCurrentCategory)
		{
			strength = 10f;
		}
		else
		{
			SelectCategory(category.CategoryId);
			// gotoZero is false so the carousel is not reset to the first element before
			// GotoElement moves to the item.
			SelectTab(tab.FilterId, false, false);
		}
		// The handler is declared first so the lambda can unsubscribe itself; it runs once, on the
		// next CenterOnItem, and starts blinking only if the item's element is visible.
		Action<BaseDefinition> centerOnItem = null;
		centerOnItem = delegate(BaseDefinition _def)
		{
			mCarouselHandler.CenterOnItem -= centerOnItem;
			if (shouldBlinking)
			{
				MarketElementMediator marketElementMediator = mCarouselHandler.GetVisibleItem(item) as MarketElementMediator;
				if (marketElementMediator != null)
				{
					marketElementMediator.StartBlinking();
				}
			}
		};
		mCarouselHandler.CenterOnItem += centerOnItem;
		GotoElement(item, strength);
	}

	private void ElementPresentClick(BaseDefinition definition)
	{
		MarketItemDefinition marketItemDefinition = definition as MarketItemDefinition;
		// Opens the packs dialog with the item's Filter; a definition that is not a
		// MarketItemDefinition yields null from the cast.
		GuiManager.I.Dialog.ShowDialog<DialogPacksMediator>(null, ShowMethod.AddFront, null).Init(marketItemDefinition.Filter);
	}

	private void ElementInfoClick(BaseDefinition _productDef)
	{
		// Dragons and map objects open their own info dialogs; other definition types do nothing.
		if (_productDef is DragonDefinition)
		{
			GuiManager.I.Dialog.ShowDialog<DialogDragonInfoMediator>(null, ShowMethod.AddFront, null).Init(_productDef as DragonDefinition, DialogDragonInfoMediator.Tab.Info, true, false, false);
		}
		else if (_productDef is MapObjectDefinition)
		{
			GuiManager.I.Dialog.ShowDialog<DialogMapObjectInfoMediator>(null, ShowMethod.AddFront, null).Init(_productDef as MapObjectDefinition);
		}
	}

	private void UpdateNewItemCounters()
	{
		// Copied into an outer local so the First lambda reads the mediator of the current
		// iteration.
		MarketCategoryMediator categoryMediator;
		foreach (MarketCategoryMediator mCategoryMediator in mCategoryMediators)
		{
			categoryMediator = mCategoryMediator;
			// First throws if a mediator's category ID is missing from mData.
			MarketCategoryData marketCategoryData = mData.First((MarketCategoryData data) => data.CategoryId == categoryMediator.CategoryId);
			categoryMediator.SetupCounter(string.Empty, GetNewCounter(marketCategoryData));
		}
	}

	private void UpdateBalance()
	{
		mGameBalance.mLabel.text = ToolHelper.StringifyValue(Locator.GlobalModel.PlayerModel.GameBalance, null);
		mRealBalance.mLabel.text = ToolHelper.StringifyValue(Locator.GlobalModel.PlayerModel.RealBalance, null);
		mFoodBalance.mLabel.text = ToolHelper.StringifyValue(Locator.GlobalModel.PlayerModel.Food, null);
	}

	private void HandleOnValueChanged(PlayerModelEvent obj)
	{
		UpdateBalance();
	}

	/// <summary>
	/// An invalid category/tab pair closes the dialog and logs an error unless an item is
	/// requested, in which case it only warns and ShowItem searches all categories anyway. With
	/// neither item nor category, the category grid is shown.
	/// </summary>
	private void ChangeTab(string _gotoCaregory = null, string _gotoTab = null, string _selectItem = null)
	{
		if (!IsTabValid(_gotoCaregory, _gotoTab))
		{
			string message = string.Format("Category/Tab combination is not valid, category:{0}, tab: {1}", _gotoCaregory, _gotoTab);
			if (_selectItem == null)
			{
				Close();
				DebugLogs.D.LogError(message);
				return;
			}
			DebugLogs.D.LogWarning(message);
		}
		if (_selectItem != null)
		{
			ShowItem(_selectItem, true, true);
		}
		else if (_gotoCaregory != null)
		{
			SelectCategory(_gotoCaregory);
			SelectTab(_gotoTab);
		}
		else
		{
			SetState(MarketState.ChooseCategory);
		}
	}

	/// <summary>
	/// Both null is valid (show the grid); a tab without a category is not. A category that matches
	/// but lacks the tab does not end the loop, so a later entry with the same ID can still match.
	/// </summary>
	private bool IsTabValid(string _gotoCaregory = null, string _gotoTab = null)
	{
		if (_gotoCaregory == null && _gotoTab == null)
		{
			return true;
		}
		if (_gotoCaregory == null && _gotoTab != null)
		{
			return false;
		}
		if (mData == null || !mData.Any())
		{
			DebugLogs.D.LogError("Не проинициализирован маркет. Нет категорий и разделов маркета.");
			return false;
		}
		MarketCategoryData[] categories = mData;
		foreach (MarketCategoryData marketCategoryData in categories)
		{
			if (marketCategoryData.CategoryId != _gotoCaregory)
			{
				continue;
			}
			if (_gotoTab != null)
			{
				MarketTabData[] tabs = marketCategoryData.Tabs;
				foreach (MarketTabData marketTabData in tabs)
				{
					if (marketTabData.FilterId == _gotoTab)
					{
						return true;
					}
				}
				continue;
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Logs a tutorial event and hands the purchase to the market controller.
	/// </summary>
	private void ElementBuyClick(BaseDefinition _productDef)
	{
		TutorialLogger.Instance.LogEvent(TutorialLogger.GetEventId("buy_{0}", _productDef));
		MarketController.I.BuyItem(_productDef, false);
	}

	/// <summary>
	/// Each balance button jumps to the Treasures category and the tab for that currency.
	/// </summary>
	private void OnGameBalanceClick()
	{
		SelectCategory(MarketCategories.Treasures);
		SelectTab(MarketCategoriesFilters.Gold);
	}

	private void OnRealBalanceClick()
	{
		SelectCategory(MarketCategories.Treasures);
		SelectTab(MarketCategoriesFilters.Reals);
	}

	private void OnFoodBalanceClick()
	{
		SelectCategory(MarketCategories.Treasures);
		SelectTab(MarketCategoriesFilters.Food);
	}

	/// <summary>
	/// Ignores tab clicks arriving after the dialog is disposed.
	/// </summary>
	private void OnTabClick(TabMediator tab)
	{
		if (!IsDisposed)
		{
			SelectTab(tab.TabId);
		}
	}

	/// <summary>
	/// Marks the open tab's items as seen and persists it; with no open tab nothing is saved.
	/// </summary>
	private void MarkElementsKhown()
	{
		if (mCurrentTab != null)
		{
			MarkTabElementsKnown(mCurrentTab);
			mNewLabelHandler.Save();
		}
	}

	private void MarkTabElementsKnown(MarketTabData _tabData)
	{
		// Only ObjectDefinition items are marked; other definition kinds keep their new state.
		IEnumerator<BaseDefinition> enumerator = ((IEnumerable<BaseDefinition>)_tabData.Items).GetEnumerator();
		while (enumerator.MoveNext())
		{
			BaseDefinition current = enumerator.Current;
			if (current is ObjectDefinition)
			{
				mNewLabelHandler.MarkElementKnown(current as ObjectDefinition);
			}
		}
	}

	private void MarkCategoryElementsKhown(MarketCategoryData _categoryData)
	{
		MarketTabData[] tabs = _categoryData.Tabs;
		foreach (MarketTabData tabData in tabs)
		{
			MarkTabElementsKnown(tabData);
		}
		mNewLabelHandler.Save();
	}

	/// <summary>
	/// Marks the tab seen before SetState clears mCurrentTab, then refreshes the claw UI for the
	/// cleared selection.
	/// </summary>
	private void OnBackClick()
	{
		MarkElementsKhown();
		SetState(MarketState.ChooseCategory);
		UpdateClawUi();
	}

	private void OnCategoryClick(MarketCategoryMediator category)
	{
		TutorialLogger.Instance.LogEvent(GetCategoryEventId(category.CategoryId));
		SelectCategory(category.CategoryId);
		// No tab ID, so SelectTab falls back to the All filter.
		SelectTab();
	}

	private string GetCategoryEventId(string _id)
	{
		return string.Format("select_category_{0}", _id);
	}

	private void SelectCategory(string _categoryId)
	{
		// Reselecting the current category does nothing; otherwise the tab strip is rebuilt from
		// scratch.
		if (mCurrentCategory == null || !(mCurrentCategory.CategoryId == _categoryId))
		{
			if (_categoryId == MarketCategories.Treasures)
			{
				EventTracker.SendCheckoutEvent();
			}
			NGUITools.SetActive(mInfoButton.gameObject, _categoryId == MarketCategories.Dragons);
			mTabGroup.Clear();
			// Switching to ChooseProduct does not clear the selection, so the assignments below
			// stick; mCurrentTab is nulled so the next SelectTab always rebuilds.
			SetState(MarketState.ChooseProduct);
			MarketCategoryData marketCategoryData = mData.First((MarketCategoryData data) => data.CategoryId == _categoryId);
			string templateName = "IconTab";
			mCurrentCategory = marketCategoryData;
			mCurrentTab = null;
			MarketTabData[] tabs = marketCategoryData.Tabs;
			foreach (MarketTabData marketTabData in tabs)
			{
				TabMediator tabMediator = mTabGroup.AddTab(CreateTabMediator(templateName, mTabGroup.gameObject).Init(marketTabData.FilterId, marketTabData.IconId, marketTabData.Name, 1, !marketTabData.HideLabel));
				tabMediator.OnTabSelected += OnTabClick;
			}
			mTabGroup.Resize();
			UpdateClawUi();
		}
	}

	/// <summary>
	/// A null tab ID means the All filter. _force rebuilds even the current tab, which Notify uses
	/// after data changes. First throws if the category has no such tab.
	/// </summary>
	private void SelectTab(string _tabId = null, bool _gotoZero = true, bool _force = false)
	{
		if (_force || mCurrentTab == null || !(mCurrentTab.FilterId == _tabId))
		{
			_tabId = _tabId ?? MarketCategoriesFilters.All;
			SetTabSelected(_tabId);
			mCurrentTab = mCurrentCategory.Tabs.First((MarketTabData tab) => tab.FilterId == _tabId);
			// Non-object definitions are always kept; object definitions appear only when the data
			// center reports their type as buyable.
			BaseDefinition[] items = mCurrentTab.Items.Where((BaseDefinition _definition) => !(_definition is ObjectDefinition) || mDataCenter.Definitions.IsBuyable(_definition.TypeId)).ToArray();
			_container.Use<IMarketInitializer>().Resort(items);
			mCarouselHandler.SetItems(items);
			if (_gotoZero)
			{
				mCarouselHandler.GotoElement(0, 0f);
			}
			UpdateClawUi();
		}
	}

	/// <summary>
	/// The tab's handler is removed around Select so selecting it in code does not re-enter
	/// SelectTab through OnTabClick.
	/// </summary>
	private void SetTabSelected(string _tabName)
	{
		TabMediator tab = mTabGroup.GetTab(_tabName);
		tab.OnTabSelected -= OnTabClick;
		tab.Select();
		tab.OnTabSelected += OnTabClick;
	}

	private void SetState(MarketState _state)
	{
		// Sends Start to every stretch and anchor, including inactive ones, so they recompute
		// layout for the new state.
		List<Component> components = new List<Component>();
		components.AddRange(base.gameObject.GetComponentsInChildren<UIStretch>(true));
		components.AddRange(base.gameObject.GetComponentsInChildren<UIAnchor>(true));
		foreach (Component item in components)
		{
			item.SendMessage("Start", SendMessageOptions.DontRequireReceiver);
		}
		mState = _state;
		float yRate = GuiManager.I.YRate;
		if (_state == MarketState.ChooseCategory)
		{
			NGUITools.SetActive(mState0, true);
			NGUITools.SetActive(mState1, false);
			mTabGroup.Clear();
			NGUIHelper.RemoveAllTweens(mState0);
			// The bottom bar sits at -385 scaled units in the grid and -327 in product view, e.g.
			// YRate 2 gives -770 and -654.
			mBottomBar.pixelOffset.y = -385f * yRate;
			mCurrentTab = null;
			mCurrentCategory = null;
		}
		else if (_state == MarketState.ChooseProduct)
		{
			NGUITools.SetActive(mState0, false);
			NGUITools.SetActive(mState1, true);
			mBottomBar.pixelOffset.y = -327f * yRate;
		}
		else
		{
			Exception ex = new Exception("Unknown market state " + _state);
			throw ex;
		}
		// The bar always shows in product view, and in the category grid only when the aspect
		// check in Init allowed it.
		NGUITools.SetActive(mBottomBar.gameObject, mShowBottomBar || _state == MarketState.ChooseProduct);
	}

	private TabMediator CreateTabMediator(string _prefabName, GameObject _parent)
	{
		GameObject prefab = ResourceStorage.Instance.Get<GameObject>(_prefabName);
		TabMediator tab = NGUITools.AddChild(_parent, prefab).GetComponent<TabMediator>();
		return tab;
	}

	/// <summary>
	/// Replaces a scene placeholder with a category cell prefab under the same parent at the same
	/// world position, then destroys the placeholder.
	/// </summary>
	private MarketCategoryMediator CreateCategoryMediator(GameObject _placeHolder)
	{
		GameObject parent = _placeHolder.transform.parent.gameObject;
		GameObject prefab = ResourceStorage.Instance.Get<GameObject>("MarketCategoryCell");
		GameObject cell = NGUITools.AddChild(parent, prefab);
		cell.transform.position = _placeHolder.transform.position;
		NGUITools.Destroy(_placeHolder);
		return cell.GetComponent<MarketCategoryMediator>();
	}

	/// <summary>
	/// Counts new, buyable object definitions across all tabs, each counted once even if several
	/// tabs list it, e.g. an item in both All and Gold adds 1. Treasures always reports 0.
	/// </summary>
	private int GetNewCounter(MarketCategoryData _category)
	{
		if (_category.CategoryId == MarketCategories.Treasures)
		{
			return 0;
		}
		Dictionary<BaseDefinition, bool> counted = new Dictionary<BaseDefinition, bool>();
		int counter = 0;
		MarketTabData[] tabs = _category.Tabs;
		foreach (MarketTabData marketTabData in tabs)
		{
			IEnumerator<BaseDefinition> enumerator = ((IEnumerable<BaseDefinition>)marketTabData.Items).GetEnumerator();
			while (enumerator.MoveNext())
			{
				BaseDefinition current = enumerator.Current;
				if (counted.ContainsKey(current))
				{
					continue;
				}
				counted[current] = true;
				if (mNewLabelHandler.ShouldAddNewLable(current))
				{
					ObjectDefinition objectDefinition = current as ObjectDefinition;
					if (objectDefinition != null && objectDefinition.Buyable)
					{
						counter++;
					}
				}
			}
		}
		return counter;
	}

	/// <summary>
	/// Closes from the category grid or when back is configured to close; otherwise acts like the
	/// back button.
	/// </summary>
	public void onSurrenderPressed()
	{
		if (mState == MarketState.ChooseCategory || mBackButtonIsClose)
		{
			Close();
		}
		else
		{
			OnBackClick();
		}
	}

	public override void Close()
	{
		// Restores the fall-through object before the base close runs.
		SwitchCamera(true);
		base.Close();
	}

	protected override void OnDispose()
	{
		// Saves seen state for the open tab, then detaches every handler and observer Init
		// registered and disposes the carousel.
		MarkElementsKhown();
		if (Locator.GlobalModel != null && Locator.GlobalModel.PlayerModel != null)
		{
			Locator.GlobalModel.PlayerModel.OnValueChanged -= HandleOnValueChanged;
		}
		base.OnDispose();
		if (mCarouselHandler != null)
		{
			mCarouselHandler.Dispose();
		}
		MarketController.I.CloseDialog -= Close;
		MarketController.I.ChangeShopTab -= ChangeTab;
		if (mNewLabelHandler != null)
		{
			mNewLabelHandler.Updated -= UpdateNewItemCounters;
		}
		NotificationCenter.DefaultCenter.RemoveObserver(this, typeof(ITimeRangedEventListener));
		SwitchCamera(true);
	}

	private void SwitchCamera(bool value)
	{
		GameObject fallThrough = UICamera.fallThrough;
		// Acts only when camera control is enabled and the object's active state actually differs.
		if (mControlCamera && fallThrough != null && fallThrough.activeSelf != value)
		{
			NGUITools.SetActive(fallThrough, value);
		}
	}

	private void GotoElement(BaseDefinition _item, float _strength)
	{
		mCarouselHandler.GotoElement(_item, _strength);
	}

	public void Notify(NotificationCenter.Notification notification)
	{
		// Claw notifications refresh the bonus panel, force-rebuild the current tab and show the
		// congratulations dialog once the event is used, unless that dialog is already current.
		object obj = notification.Data["obj"];
		if (obj is ClawEventModel)
		{
			ClawEventModel clawEventModel = (ClawEventModel)obj;
			UpdateClawUi();
			if (mCurrentCategory != null && mCurrentTab != null)
			{
				SelectTab(mCurrentTab.FilterId, true, true);
			}
			if (clawEventModel.IsUsed && !(GuiManager.I.Dialog.Current is DialogGoldenClawTraiderMediator))
			{
				GuiManager.I.Dialog.ShowDialog<DialogGoldenClawTraiderMediator>(null, ShowMethod.AddFront, null).InitBuyCongratulations(clawEventModel);
			}
		}
		else
		{
			if (mCurrentTab != null)
			{
				// Other notifications permanently strip pack definitions from the current tab's
				// data before forcing the carousel to rebuild.
				mCurrentTab.Items = mCurrentTab.Items.Where((BaseDefinition _item) => !(_item is PackDefinition)).ToArray();
			}
			if (mCurrentCategory != null && mCurrentTab != null)
			{
				SelectTab(mCurrentTab.FilterId, true, true);
			}
		}
	}
}
