/*
 * Runs the shop dialog. Init reads the category data from IMarketInitializer and builds one cell
 * per category. It subscribes to MarketController, player balance and new-label events, then opens
 * the requested place through ChangeTab. Navigation goes through SelectCategory, which rebuilds
 * the tab group and switches to the product state. SelectTab then filters the tab's items and
 * hands them to the carousel. _currentCategory and _currentTab record where the dialog is and turn
 * repeat selections into no-ops. A tab's items are marked known when the player leaves it, and
 * OnDispose releases every subscription Init made.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The shop dialog: a category picker (mState0) and a product carousel with tabs (mState1). The
/// platform dialogs fill in the category cells, the carousel, the tab prefab and the layout of the
/// two states through the protected hooks.
/// </summary>
public class DialogMarketMediatorBase : ViewBaseForViewModel<DialogMarketViewModel>, ICarouselItemFactory<BaseDefinition>
{
	/// <summary>
	/// The numeric values match the suffixes of mState0 and mState1, which SetState shows for each
	/// state.
	/// </summary>
	public enum MarketState
	{
		CategorySelect = 0,
		ChooseProduct = 1,
	}

	[SerializeField]
	protected UIScrollView mScrollerPanel;

	[SerializeField]
	protected UIGrid mScrollerGrid;

	[SerializeField]
	protected UIGrid mCategoryGrid;

	[SerializeField]
	protected TabGroupMediator mTabGroup;

	[SerializeField]
	protected UIButton[] mCloseButton;

	[SerializeField]
	protected GameObject[] mCategoryCells;

	[SerializeField]
	protected UIButton mBackButton;

	[SerializeField]
	protected GameObject mState0;

	[SerializeField]
	protected GameObject mState1;

	[SerializeField]
	protected UILabel[] mHeader;

	[SerializeField]
	protected MarketBalanceMediator mGameBalance;

	[SerializeField]
	protected MarketBalanceMediator mRealBalance;

	[SerializeField]
	protected MarketBalanceMediator mFoodBalance;

	[SerializeField]
	protected UIAnchor mBottomBar;

	[SerializeField]
	protected UIButton mInfoButton;

	/// <summary>
	/// Set once in Init and indexed in step with mCategoryCells, so there must be at least as many
	/// cells as categories.
	/// </summary>
	protected MarketCategoryData[] _data;

	protected List<MarketCategoryMediator> _categoryMediators = new List<MarketCategoryMediator>();

	protected CarouselHandler<BaseDefinition> _carouselHandler;

	protected MarketCategoryData _currentCategory;

	protected MarketTabData _currentTab;

	protected MarketState _state;

	protected string _tabPrefabName = "IconTab";

	/// <summary>
	/// Non-null only after Init has run; OnDispose uses this to know whether there are
	/// subscriptions to release.
	/// </summary>
	private IMarketNewLabelHandler _newLabelHandler;

	private IMarketFilter _filter;

	/// <summary>
	/// When true, the back button closes the dialog instead of returning to the category picker.
	/// </summary>
	private bool _backButtonIsClose;

	/// <summary>
	/// When false, SwitchCamera leaves UICamera.fallThrough untouched.
	/// </summary>
	private bool _controlCamera;

	public override ViewType ViewType
	{
		get { return ViewType.Dialog; }
	}

	/// <summary>The bottom bar shows in the category state too on screens taller than 2:3.</summary>
	protected bool ShowBottomBar
	{
		// Example: a landscape screen 1080 high and 1920 wide gives 0.5625 and hides the bar. One
		// 768 high and 1024 wide gives 0.75 and shows it.
		get { return (float)Screen.height / Screen.width > 2f / 3f; }
	}

	/// <summary>
	/// Opens the market on a category and tab, or on the tab that holds an item, or on the category
	/// picker when neither is given.
	/// </summary>
	public void Init(string _gotoCaregory = null, string _gotoTab = null, string _selectItem = null, bool _backButtonToStage0 = true, bool _controlCamera = true, IMarketFilter filter = null)
	{
		_filter = filter;
		// The parameter has the same name as the field, so the field must be reached through this.
		this._controlCamera = _controlCamera;
		_backButtonIsClose = !_backButtonToStage0;
		MarketController.I.CloseDialog += Close;
		MarketController.I.ChangeShopTab += ChangeTab;
		// _data must be in place before RegisterTutorialObject builds the category cells from it.
		_data = _container.Use<IMarketInitializer>().Data;
		_newLabelHandler = _container.Use<IMarketNewLabelHandler>();
		foreach (UILabel header in mHeader)
		{
			header.text = Locale.Instance.GetString("market_label");
		}
		foreach (UIButton closeButton in mCloseButton)
		{
			Events.Map(closeButton.onClick, Close);
		}
		Events.Map(mInfoButton.onClick, OnInfoButtonClick);
		// Runs before any tab is created, because SelectCategory instantiates _tabPrefabName.
		SetTabPrefab();
		RegisterTutorialObject(_backButtonToStage0);
		DataCenter.PlayerModel.OnValueChanged += HandleOnValueChanged;
		UpdateBalance();
		Events.Map(mGameBalance.mButton.onClick, () => OpenTreasures(MarketCategoriesFilters.Gold));
		Events.Map(mRealBalance.mButton.onClick, () => OpenTreasures(MarketCategoriesFilters.Reals));
		Events.Map(mFoodBalance.mButton.onClick, () => OpenTreasures(MarketCategoriesFilters.Food));
		_newLabelHandler.Updated += UpdateNewItemCounters;
		// The carousel must exist before ChangeTab runs, because SelectTab fills it.
		InitCarousel();
		ChangeTab(_gotoCaregory, _gotoTab, _selectItem);
		RegisterTutorialObject(string.Empty, gameObject);
		// Blocks map clicks while the dialog is open; Close and OnDispose turn them back on.
		SwitchCamera(false);
	}

	/// <summary>Wires the back button and builds the category cells.</summary>
	protected virtual void RegisterTutorialObject(bool backButtonToStage = true)
	{
		// When back is restricted, or the caller did not ask to return to the picker, the back
		// button closes the dialog.
		if (!ViewModel.RestrictBack && backButtonToStage)
		{
			Events.Map(mBackButton.onClick, OnBackClick);
		}
		else
		{
			Events.Map(mBackButton.onClick, OnCloseByBackClick);
		}
		for (int i = 0; i < _data.Length; i++)
		{
			MarketCategoryData data = _data[i];
			// CreateCategoryMediator replaces placeholder cell i with a fresh category cell, so
			// cells follow the order of _data.
			MarketCategoryMediator category = CreateCategoryMediator(mCategoryCells[i]).Init(data.CategoryId, data.Name, data.IconId);
			_categoryMediators.Add(category);
			// Ids take the form prefix_categoryId, for example MarketCategoryCell_X for category
			// X.
			RegisterTutorialObject(GetCellElementId("MarketCategoryCell", data.CategoryId), category.gameObject);
			RegisterTutorialObject(GetCellElementId("MarketCategoryCellButton", data.CategoryId), category.Button.gameObject);
			category.OnClicked += OnCategoryClick;
		}
		UpdateNewItemCounters();
	}

	protected virtual void InitCarousel()
	{
		_carouselHandler = new CarouselHandler<BaseDefinition>(mScrollerPanel, mScrollerGrid, this, true, true);
	}

	protected virtual void UpdateNewItemCounters()
	{
		foreach (MarketCategoryMediator category in _categoryMediators)
		{
			// Every mediator was built from _data, so First always finds its category.
			MarketCategoryData data = _data.First(d => d.CategoryId == category.CategoryId);
			category.SetupCounter(string.Empty, GetNewCounter(data));
		}
	}

	protected virtual void SetTabPrefab()
	{
	}

	protected virtual void GoToElementWhenSelectTab(bool gotoZero, BaseDefinition[] items, string tabId)
	{
		// When gotoZero is false the carousel keeps its position, so a caller such as ShowItem can
		// scroll to an item itself.
		_carouselHandler.SetItems(items, true);
		if (gotoZero)
		{
			_carouselHandler.GotoElement(0, 0f, 0f);
		}
	}

	protected virtual void SetState(MarketState state)
	{
		_state = state;
		NGUITools.SetActive(mState0, state == MarketState.CategorySelect);
		NGUITools.SetActive(mState1, state == MarketState.ChooseProduct);
		if (state == MarketState.CategorySelect)
		{
			// Returning to the picker drops the tabs and forgets the category and tab, so the next
			// SelectCategory and SelectTab are not skipped as repeats.
			mTabGroup.Clear();
			_currentTab = null;
			_currentCategory = null;
		}
		// The bottom bar always shows while products are listed; in the picker it depends on
		// ShowBottomBar.
		NGUITools.SetActive(mBottomBar.gameObject, ShowBottomBar || state == MarketState.ChooseProduct);
	}

	protected virtual void GotoElement(BaseDefinition item, float strength)
	{
		_carouselHandler.GotoElement(item, strength);
	}

	protected string GetCellElementId(string prefix, string id)
	{
		return string.Format("{0}_{1}", prefix, id);
	}

	protected MarketCategoryMediator CreateCategoryMediator(GameObject placeHolder)
	{
		// The new cell goes under the placeholder's parent, at the placeholder's position, and the
		// placeholder is destroyed.
		GameObject cell = NGUITools.AddChild(placeHolder.transform.parent.gameObject, ResourceStorage.Instance.Get<GameObject>("MarketCategoryCell"));
		cell.transform.position = placeHolder.transform.position;
		NGUITools.Destroy(placeHolder);
		MarketCategoryMediator category = cell.GetComponent<MarketCategoryMediator>();
		return category != null ? category : cell.AddComponent<MarketCategoryMediator>();
	}

	/// <summary>New buyable objects of the category, each counted once; treasures never count.</summary>
	protected int GetNewCounter(MarketCategoryData category)
	{
		if (category.CategoryId == MarketCategories.Treasures)
		{
			return 0;
		}
		// An item counts when the label handler calls it new and it is a buyable ObjectDefinition;
		// other definitions never count.
		return category.Tabs.SelectMany(t => t.Items).Distinct()
			.Count(d => _newLabelHandler.ShouldAddNewLable(d) && d is ObjectDefinition && ((ObjectDefinition)d).Buyable);
	}

	public ICarouselItem<BaseDefinition> CreateElementMediator(GameObject parent, BaseDefinition item, GameObject pref = null)
	{
		GameObject element = NGUITools.AddChild(parent, pref ?? ResourceStorage.Instance.Get<GameObject>("MarketElement"));
		MarketElementMediator mediator = element.GetComponent<MarketElementMediator>();
		if (mediator == null)
		{
			mediator = element.AddComponent<MarketElementMediator>();
		}
		Registrator registrator = CreateRegistrator();
		registrator.AddToKeyPrefix("MarketElement_{0}");
		mediator.Init(DataCenter, _newLabelHandler, registrator, _filter);
		// Every element sends its buy, info and present clicks back to this dialog.
		mediator.OnBuyClick += ElementBuyClick;
		mediator.OnInfoClick += ElementInfoClick;
		mediator.OnPresentClick += ElementPresentClick;
		return mediator;
	}

	private void ElementBuyClick(BaseDefinition definition)
	{
		MarketController.I.BuyItem(definition, false);
	}

	private void ElementInfoClick(BaseDefinition definition)
	{
		// Only dragons and map objects open an info dialog; a click on any other definition does
		// nothing.
		if (definition is DragonDefinition)
		{
			GuiManager.I.Dialog.ShowDialog<DialogDragonInfoMediator>(this).Init((DragonDefinition)definition, DialogDragonInfoMediator.Tab.Info, true, false, false);
		}
		else if (definition is MapObjectDefinition)
		{
			GuiManager.I.Dialog.ShowDialog<DialogMapObjectInfoMediator>(this).Init((MapObjectDefinition)definition);
		}
	}

	private void ElementPresentClick(BaseDefinition definition)
	{
		GuiManager.I.Dialog.ShowDialog<DialogPacksMediator>(this).Init(((MarketItemDefinition)definition).Filter);
	}

	private void OnInfoButtonClick()
	{
		GuiManager.I.Dialog.ShowDialog<DialogRarityTypesMediator>(this);
	}

	private void UpdateBalance()
	{
		mGameBalance.mLabel.text = DataCenter.PlayerModel.GameBalance.ToString();
		mRealBalance.mLabel.text = DataCenter.PlayerModel.RealBalance.ToString();
		mFoodBalance.mLabel.text = DataCenter.PlayerModel.Food.ToString();
	}

	private void HandleOnValueChanged(PlayerModelEvent e)
	{
		UpdateBalance();
	}

	private void OpenTreasures(string tabId)
	{
		// Each balance button jumps to the treasure category, on the tab for that currency.
		SelectCategory(MarketCategories.Treasures);
		SelectTab(tabId);
	}

	private void ChangeTab(string category, string tab, string item)
	{
		// An item takes precedence over a category and tab. A category needs a valid tab, or no
		// tab at all. With neither given, the picker shows. Anything else logs an error and closes
		// the dialog, for example a tab with no category, or an unknown category.
		if (item != null)
		{
			ShowItem(item, true, true);
		}
		else if (category != null && IsTabValid(category, tab))
		{
			SelectCategory(category);
			SelectTab(tab);
		}
		else if (category == null && tab == null)
		{
			SetState(MarketState.CategorySelect);
		}
		else
		{
			DebugLogs.D.LogError("Common", string.Format("Category/Tab combination is not valid, category:{0}, tab: {1}", category, tab));
			Close();
		}
	}

	private bool IsTabValid(string category, string tab)
	{
		// A null tab passes whenever the category exists; SelectTab then opens the all tab.
		return _data.Any(c => c.CategoryId == category && (tab == null || c.Tabs.Any(t => t.FilterId == tab)));
	}

	/// <summary>Opens the tab that lists the item (the current one first when it holds it) and scrolls to it.</summary>
	public void ShowItem(string typeId, bool shouldBlinking, bool fastRedirect)
	{
		MarketTabData tab = null;
		MarketCategoryData category = null;
		// The current tab is kept only when it lists the item and that item sets
		// TryingKeepingSelectedTab.
		if (_currentTab != null && _currentTab.Items.Any(i => i.TypeId == typeId && i.TryingKeepingSelectedTab))
		{
			tab = _currentTab;
			category = _currentCategory;
		}
		BaseDefinition definition = DataCenter.Definitions.GetDefinition(typeId);
		// Otherwise the first category with a tab holding the item wins. Example: with categories
		// A and B and the item only in B, A's pass leaves tab null. B's pass finds the tab, and
		// the next pass or the end of the loop stops with category B.
		foreach (MarketCategoryData c in _data)
		{
			if (tab != null)
			{
				break;
			}
			// LookingDescendingSelectedTab searches a category's tabs from last to first, so the
			// last tab that holds the item is chosen.
			IEnumerable<MarketTabData> tabs = definition != null && definition.LookingDescendingSelectedTab ? c.Tabs.Reverse() : c.Tabs;
			tab = tabs.FirstOrDefault(t => t.Items.Any(i => i.TypeId == typeId));
			category = c;
		}
		if (tab == null)
		{
			// An item that no tab lists is treated as an error.
			throw new Exception("Element not found: " + typeId);
		}
		BaseDefinition item = tab.Items.First(i => i.TypeId == typeId);
		float strength = 10f;
		// A fast redirect, or any change of tab or category, moves to the item with strength 0.
		// Staying on the current tab uses 10.
		if (fastRedirect || tab != _currentTab || category != _currentCategory)
		{
			strength = 0f;
			SelectCategory(category.CategoryId);
			// Passing false stops SelectTab from jumping to element 0, since GotoElement below
			// moves to the item.
			SelectTab(tab.FilterId, false);
		}
		if (shouldBlinking)
		{
			Action<BaseDefinition> centered = null;
			centered = d =>
			{
				// The handler removes itself first, so the item blinks only on the first centering
				// after this call.
				_carouselHandler.CenterOnItem -= centered;
				MarketElementMediator element = _carouselHandler.GetVisibleItem(item) as MarketElementMediator;
				if (element != null)
				{
					element.StartBlinking();
				}
			};
			_carouselHandler.CenterOnItem += centered;
		}
		GotoElement(item, strength);
	}

	protected void OnCategoryClick(MarketCategoryMediator category)
	{
		SelectCategory(category.CategoryId);
		SelectTab();
	}

	/// <summary>Shows the category's tabs; an open category is left as it is.</summary>
	protected virtual void SelectCategory(string categoryId)
	{
		// Selecting the open category again does nothing, so its tab and scroll position stay.
		if (_currentCategory != null && _currentCategory.CategoryId == categoryId)
		{
			return;
		}
		// The info button, which opens the rarity types dialog, shows only for the dragons
		// category.
		NGUITools.SetActive(mInfoButton.gameObject, categoryId == MarketCategories.Dragons);
		mTabGroup.Clear();
		SetState(MarketState.ChooseProduct);
		// First throws on an unknown id. ChangeTab checks ids with IsTabValid before it calls
		// this.
		_currentCategory = _data.First(c => c.CategoryId == categoryId);
		_currentTab = null;
		foreach (MarketTabData tab in _currentCategory.Tabs)
		{
			GameObject tabObject = NGUITools.AddChild(mTabGroup.gameObject, ResourceStorage.Instance.Get<GameObject>(_tabPrefabName));
			TabMediator tabMediator = tabObject.GetComponent<TabMediator>();
			if (tabMediator == null)
			{
				tabMediator = tabObject.AddComponent<TabMediator>();
			}
			mTabGroup.AddTab(tabMediator.Init(tab.FilterId, tab.IconId, tab.Name, 1, !tab.HideLabel));
			tabMediator.OnTabSelected += OnTabClick;
		}
		mTabGroup.Resize();
	}

	private void OnTabClick(TabMediator tab)
	{
		// Ignores tab clicks that arrive after disposal.
		if (!IsDisposed)
		{
			SelectTab(tab.TabId);
		}
	}

	/// <summary>Lists the buyable items of the tab (the "all" tab when none is named).</summary>
	protected void SelectTab(string tabId = null, bool gotoZero = true)
	{
		tabId = tabId ?? MarketCategoriesFilters.All;
		if (_currentTab != null && _currentTab.FilterId == tabId)
		{
			return;
		}
		// Marks the items of the tab being left as known before _currentTab changes.
		MarkElementsKnown();
		TabMediator tabMediator = mTabGroup.GetTab(tabId);
		if (tabMediator != null)
		{
			// OnTabClick is detached during Select, so selecting a tab from code cannot re-enter
			// SelectTab through the tab's own event.
			tabMediator.OnTabSelected -= OnTabClick;
			tabMediator.Select();
			tabMediator.OnTabSelected += OnTabClick;
		}
		// Needs _currentCategory, set by SelectCategory. First throws if the category has no tab
		// with this id.
		_currentTab = _currentCategory.Tabs.First(t => t.FilterId == tabId);
		// Non-object definitions always pass; object definitions pass only when DataCenter reports
		// them buyable. Resort receives the filtered array before the carousel does.
		BaseDefinition[] items = _currentTab.Items
			.Where(d => !(d is ObjectDefinition) || DataCenter.Definitions.IsBuyable(d.TypeId)).ToArray();
		_container.Use<IMarketInitializer>().Resort(items);
		GoToElementWhenSelectTab(gotoZero, items, tabId);
	}

	private void MarkElementsKnown()
	{
		if (_currentTab == null)
		{
			return;
		}
		foreach (ObjectDefinition definition in _currentTab.Items.OfType<ObjectDefinition>())
		{
			_newLabelHandler.MarkElementKnown(definition);
		}
		// Saves once for each tab left, after all of that tab's items are marked.
		_newLabelHandler.Save();
	}

	protected void OnBackClick()
	{
		// Leaving for the picker marks the open tab's items known, just as a tab switch does.
		MarkElementsKnown();
		SetState(MarketState.CategorySelect);
	}

	protected void OnCloseByBackClick()
	{
		Close();
	}

	public void onSurrenderPressed()
	{
		// The hardware back button closes the dialog from the picker, or whenever
		// _backButtonIsClose is set. Otherwise it steps back to the picker.
		if (_state == MarketState.CategorySelect || _backButtonIsClose)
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
		// Restores map clicks before the dialog closes.
		SwitchCamera(true);
		base.Close();
	}

	/// <summary>While the market is open, clicks that miss the GUI do not reach the map.</summary>
	private void SwitchCamera(bool value)
	{
		GameObject fallThrough = UICamera.fallThrough;
		// Acts only when this dialog controls the camera, a fall-through object exists, and its
		// state would actually change.
		if (_controlCamera && fallThrough != null && fallThrough.activeSelf != value)
		{
			NGUITools.SetActive(fallThrough, value);
		}
	}

	protected override void OnDispose()
	{
		if (_newLabelHandler != null)
		{
			// Marks the open tab's items known before the handler is released, so a tab viewed
			// last is remembered too.
			MarkElementsKnown();
			_newLabelHandler.Updated -= UpdateNewItemCounters;
			DataCenter.PlayerModel.OnValueChanged -= HandleOnValueChanged;
			MarketController.I.CloseDialog -= Close;
			MarketController.I.ChangeShopTab -= ChangeTab;
		}
		if (_carouselHandler != null)
		{
			_carouselHandler.Dispose();
		}
		// Map clicks are restored here as well, in case the dialog is disposed without Close.
		SwitchCamera(true);
		base.OnDispose();
	}
}
