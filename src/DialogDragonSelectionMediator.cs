/*
 * Drives a dialog that lists the player's dragons so one can be picked, narrowed by an element tab
 * and marked by a pluggable availability filter. OnCreate builds the list child, and one of the
 * Init overloads must then set up data; only the filter-based overload calls OnTabSwitch itself.
 * InitDragonsList wraps each dragon with the current filter, optional sort and perk type, hands
 * them to the list, and UpdateNoDragonsMessage then picks the empty-state text and market
 * shortcut. Picking an element raises OnSelected and closes the dialog. The buy button goes
 * through cost and confirmation checks before raising DragonBought.
 */
using System;
using Assets.Scripts.GameData.ViewModels;
using Garsatia;
using Garsatia.Core;
using Garsatia.Gui;
using Scripts.Gui.Dialog.Wrappers;
using UnityEngine;

using Scripts.Common.Helpers;
using System.Collections.Generic;
using System.Linq;
using Garsatia.Core.Config;





using Object = UnityEngine.Object;

[global::Garsatia.Gui.PlatformSpecificView(RunPlatform.All, typeof(DialogDragonSelectionMediator), "DialogDragonSelection")]
public class DialogDragonSelectionMediator : ViewBaseForViewModel<DialogDragonSelectionViewModel>
{
    [SerializeField]
    private UILabel mHeaderLabel;
    [SerializeField]
    private UILabel mInfoLabel;

    [SerializeField]
    private UIButton mCloseButton;

    [SerializeField]
    private UIButton mInfoButton;

    [SerializeField]
    private GameObject mListPrefab;

    [SerializeField]
    private GameObject mListContainer;

    [SerializeField]
    private ElementsFilterMediator mElementFilter;
    [SerializeField]
    private UIToggle mMenuHideToggleButton;
    [SerializeField]
    private UIButton mNoDragonsButton;

    [SerializeField]
    private UILabel mNoDragonsLabel;

    [SerializeField] private UILabel mNoDragonsButtonLabel;

    [SerializeField]
    private Layout mNoDragonsLayout;

    /// <summary>
    /// Public delegate field, not an event; SubstitutionApplyHandler invokes it with
    /// _buyDragonCost, and the purchase itself is left to whoever subscribes.
    /// </summary>
    public Action<DialogDragonSelectionMediator, CostDefinition> DragonBought;

    /// <summary>
    /// Only the filter-based Init sets this; while it is null InitDragonsList passes 0 as the
    /// list's price.
    /// </summary>
    private CostDefinition _buyDragonCost;
    private DragonSelectionListMediator _list;
    /// <summary>
    /// Assigned only by the filter-based and evolution Init overloads; the id-list overload leaves
    /// whatever was there before.
    /// </summary>
    private IDragonSelectionFilter _filter;
    private DragonObjectModel[] _dragons;
    private string _perkType;
    private bool _canBuyDragon;
    /// <summary>
    /// Null keeps the model-pool order of _dragons.
    /// </summary>
    private Func<IDragonElementData, IDragonElementData, int> _sortingFunc;

    private string _helperDescription;
    private string _helperTitle;

    public IDragonElementData SelectedItem { get; private set; }

    public event Action<DialogDragonSelectionMediator> OnSelected;

    /// <summary>
    /// Undoes the subscriptions made in OnCreate; the _list null check covers disposal before
    /// OnCreate has run.
    /// </summary>
    protected override void OnDispose()
    {
        EventDelegate.Remove(mCloseButton.onClick, new EventDelegate.Callback(Close));
        EventDelegate.Remove(mElementFilter.onChange, new EventDelegate.Callback(OnTabSwitch));
        HintManager.Instance.UnbindHint(mMenuHideToggleButton);
        // Also drops the market-opening lambda that UpdateNoDragonsMessage may have attached.
        mNoDragonsButton.onClick.Clear();

        if (_list != null)
        {
            _list.OnElementSelectChanged -= ElementSelectChangedHandler;
            _list.OnBuyButtonClick -= BuyButtonClicked;
            _list.Dispose();
        }

        base.OnDispose();
    }

    public override ViewType ViewType
    {
        get { return ViewType.Dialog; }
    }

    public override void OnCreate()
    {
        // Stays hidden until SetHelperDecription shows it.
        NGUITools.SetActive(mInfoButton.gameObject, false);

        EventDelegate.Add(mCloseButton.onClick, new EventDelegate.Callback(Close));

        EventDelegate.Add(mElementFilter.onChange, new EventDelegate.Callback(OnTabSwitch));

        UIWidget listWidget = mListContainer.GetComponent<UIWidget>();

        // The list is instantiated under the container, sized to the container widget, and moved
        // one depth above the dialog's next free depth so it draws over the dialog's own widgets.
        _list = NGUITools.AddChild(mListContainer, mListPrefab).GetComponent<DragonSelectionListMediator>();
        _list.SetSize(listWidget.width, listWidget.height);
        _list.OnBuyButtonClick += BuyButtonClicked;
        _list.OnElementSelectChanged += ElementSelectChangedHandler;
        NGUITools.AdjustDepth(_list.gameObject, NGUITools.CalculateNextDepth(gameObject) + 1);
    }

    /// <summary>
    /// listIsEmpty means no dragon passed the tab; hasDefaultElement is true when the list holds a
    /// different number of elements than it was given. _canBuyDragon is overwritten here by
    /// comparing the player's top essence with elementType, e.g. top essence 4 and tab 2 gives
    /// true, so the value passed to Init no longer applies after a tab switch.
    /// </summary>
    private void UpdateNoDragonsMessage(bool listIsEmpty, bool hasDefaultElement, int elementType)
    {
        int topEssence = SharedLogicQuery.Instance.Player.GetTopEssence();
        _canBuyDragon = topEssence >= elementType;

        NGUITools.SetActive(mNoDragonsLayout.gameObject, listIsEmpty);
        // An empty list stays visible when buying is possible.
        NGUITools.SetActive(_list.gameObject, !listIsEmpty || _canBuyDragon);

        // Text and button are only rebuilt for an empty tab or a list that added its own elements;
        // otherwise the previous contents remain.
        if (listIsEmpty || hasDefaultElement)
        {
            var tmpType = MarketCategories.Dragons;
            var filter = MarketCategoriesFilters.ToFilter(elementType);
            bool existsBoughtableItem = false;
            if (_canBuyDragon)
            {
                // Only consulted when buying is possible; the first market item with
                // DisableCode.No is enough to offer the shortcut.
                var marketItems = this.Use<IMarketInitializer>().GetItemsAvailabilityFrom(tmpType, filter);
                foreach (var item in marketItems)
                {
                    if (item.Value == DisableCode.No)
                    {
                        existsBoughtableItem = true;
                        break;
                    }
                }
            }

            // With no habitat for the element, needLevel is replaced by already localized text
            // naming the element, which is why the branch below uses it directly instead of
            // passing it through GetString.
            var habitat = Locator.Def.Habitats.FirstOrDefault(e => e.ElementType == elementType);
            string needLevel = "filter_no_dragon_level";
            if (habitat == null)
            {
                var element = Locator.Def.ElementsTable.Elements.FirstOrDefault(e => e.BitMask == elementType);
                var elementName = element == null ? string.Empty : element.Name;
                needLevel = Locale.Instance.GetString("filter_no_habitats_for_element_type",
                    Locale.Instance.GetString(elementName));
            }

            string noDragonsText = string.Empty;
            // If buying is possible or no habitat exists, a buyable item gives "filter_no_dragon",
            // a missing habitat gives the localized needLevel, and otherwise the
            // "filter_no_dragon_level" key is localized. If buying is not possible but a habitat
            // exists, the text names the element and the player level it requires.
            if (_canBuyDragon || habitat == null)
            {
                noDragonsText = existsBoughtableItem
                    ? Locale.Instance.GetString("filter_no_dragon")
                    : (habitat == null ? needLevel : Locale.Instance.GetString(needLevel));
            }
            else
            {
                noDragonsText =
                    Locale.Instance.GetString("filter_level_requared_for_element",
                        Locale.Instance.GetString(this.Use<IDragonFiltrationHelper>().GetElementName(elementType)),
                        SharedLogicQuery.Instance.Player.GetLevelRequaredForElement(elementType));
            }
            mNoDragonsLabel.text = noDragonsText;

            // The label is only changed when the button will be shown.
            if (existsBoughtableItem)
            {
                mNoDragonsButtonLabel.text = Locale.Instance.GetString("go_to");
            }

            NGUITools.SetActive(mNoDragonsButton.gameObject, existsBoughtableItem);
            mNoDragonsLayout.Reposition();

            if (_canBuyDragon)
            {
                // Cleared before adding so repeated tab switches keep a single handler; the lambda
                // captures this call's elementType for the market filter.
                mNoDragonsButton.onClick.Clear();
                mNoDragonsButton.onClick.Add(new EventDelegate(() =>
                {
                    GuiManager.I.ShowDialog<DialogMarketMediatorBase>().Init(MarketCategories.Dragons,
                        MarketCategoriesFilters.ToFilter(elementType), null, true, true);
                }));
            }
        }
    }

    /// <summary>
    /// Keeps only dragons whose ItemId appears in filter, e.g. ids [5, 9] against dragons 5, 7 and
    /// 9 keeps two, sorted by name. This overload neither sets _filter nor calls OnTabSwitch, and
    /// the element tab starts at 0.
    /// </summary>
    public void Init(string header, string info, List<int> filter, bool canBuyDragon)
    {
        _canBuyDragon = canBuyDragon;
        mHeaderLabel.text = header;
        mInfoLabel.text = info;
        mElementFilter.Init(DataCenter.Definitions.ElementsTable, 0);

        List<DragonObjectModel> filteredDragons = new List<DragonObjectModel>();
        foreach (var dragon in DataCenter.ModelsPool.Dragons)
        {
            if (filter.IndexOf(dragon.ItemId) >= 0)
            {
                filteredDragons.Add(dragon);
            }
        }
        filteredDragons.Sort((m1, m2) => m1.Name.CompareTo(m2.Name));
        _dragons = filteredDragons.ToArray();
    }

    /// <summary>
    /// The element tab starts at ToolHelper.GetFirstBit of the filter's element mask, with 0 used
    /// when the mask is null, and the list is built straight away through OnTabSwitch.
    /// </summary>
    public void Init(string header, string info, DragonSelectionFilter filter, bool canBuyDragon, string perkType = null, CostDefinition buyDragonCost = null, IEnumerable<int> additionFilteredDragons = null, Func<IDragonElementData, IDragonElementData, int> sort = null)
    {
        _sortingFunc = sort;
        _canBuyDragon = canBuyDragon;
        mHeaderLabel.text = header;
        mInfoLabel.text = info;
        _dragons = DataCenter.ModelsPool.Dragons;
        _filter = new Filter(filter, DataCenter.Definitions.CommonDef.EvolutionSprayEssences, additionFilteredDragons);
        _buyDragonCost = buyDragonCost;
        _perkType = perkType;
        mElementFilter.Init(DataCenter.Definitions.ElementsTable, ToolHelper.GetFirstBit(filter.Elements ?? 0));
        OnTabSwitch();
    }

    /// <summary>
    /// Buying is turned off, and evolutionBuilding becomes the temple level cap checked by
    /// EvolutionFilter.
    /// </summary>
    public void Init(string header, string info, int evolutionBuilding, string perkType = null,
        IEnumerable<int> additionFilteredDragons = null, Func<IDragonElementData, IDragonElementData, int> sort = null)
    {
        _sortingFunc = sort;
        _canBuyDragon = false;
        mHeaderLabel.text = header;
        mInfoLabel.text = info;
        _dragons = DataCenter.ModelsPool.Dragons;
        _filter = new EvolutionFilter(additionFilteredDragons, DataCenter.Definitions.CommonDef, evolutionBuilding);
        _perkType = perkType;
        mElementFilter.Init(DataCenter.Definitions.ElementsTable, 0);
    }

    /// <summary>
    /// Subscribed to the element filter's onChange in OnCreate and also called directly by the
    /// filter-based Init.
    /// </summary>
    public void OnTabSwitch()
    {
        InitDragonsList(mElementFilter.SelectedElement);
    }

    #region Internal logic
    /// <summary>
    /// Checks run in a fixed order and the first match decides, so for example a dragon at its
    /// evolution cap reports that even when it is busy.
    /// </summary>
    public class EvolutionFilter : IDragonSelectionFilter
    {
        private readonly CommonDataDefinition _commonDef;
        private readonly List<int> _selectedDragonIds;
        private readonly int _templeMaxLevel;

        public EvolutionFilter(IEnumerable<int> selectedDragons, CommonDataDefinition commonDef, int templeMaxLevel)
        {
            // A copy of the excluded ids; null means nothing is excluded.
            _selectedDragonIds = selectedDragons != null ? new List<int>(selectedDragons) : null;
            _templeMaxLevel = templeMaxLevel;
            _commonDef = commonDef;
        }

        public DragonAvailability CheckDragon(DragonObjectModel dragon)
        {
            var def = dragon.Definition;

            // A negative EvolutionTime on the model is reported as already at the top evolution
            // level.
            if (dragon.EvolutionTime < 0)
            {
                return DragonAvailability.EvolutionMaxLevel;
            }

            // With a cap of 3, a dragon whose EvolutionCounter is 3 or more gets
            // EvolutionMaxLevelForTemple.
            if (dragon.EvolutionCounter >= _templeMaxLevel)
            {
                return DragonAvailability.EvolutionMaxLevelForTemple;
            }

            if (def.EvolutionTime == null)
            {
                return DragonAvailability.EvolutionUnavialable;
            }

            // Dragons already picked elsewhere are reported as Other.
            if (_selectedDragonIds != null && _selectedDragonIds.Contains(dragon.ItemId))
            {
                return DragonAvailability.Other;
            }

            if (dragon.ActivityType == DragonObjectModel.Activity.Storage &&
                dragon.ActivityType != null)
            {
                return DragonAvailability.Storage;
            }

            if (dragon.ActivityType != null)
            {
                return DragonAvailability.Activity;
            }

            // The current EvolutionCounter indexes the level table, e.g. counter 1 with
            // RequiredLevel 20 and dragon level 15 returns Level.
            if (_commonDef.EvolutionLevels[dragon.EvolutionCounter].RequiredLevel > dragon.Level)
            {
                return DragonAvailability.Level;
            }

            return DragonAvailability.Available;
        }
    }

    /// <summary>
    /// Same first-match rule as EvolutionFilter, driven by a DragonSelectionFilter and the spray
    /// essence table.
    /// </summary>
    public class Filter : IDragonSelectionFilter
    {
        private readonly EvolutionSprayEssences _essencesSprayDef;
        private readonly List<int> _selectedDragonIds;
        private DragonSelectionFilter _filter;

        public Filter(DragonSelectionFilter filter, EvolutionSprayEssences essencesSprayDef, IEnumerable<int> selectedDragons)
        {
            _filter = filter;
            _selectedDragonIds = selectedDragons != null ? new List<int>(selectedDragons) : null;
            _essencesSprayDef = essencesSprayDef;
        }

        public DragonAvailability CheckDragon(DragonObjectModel dragon)
        {
            var def = dragon.Definition;

            // The dragon must carry every element bit of the filter, e.g. filter 0b0110 passes a
            // 0b0111 dragon but returns Other for 0b0100.
            if (_filter.Elements != null && (_filter.Elements.Value & def.ElementTypes) != _filter.Elements.Value)
            {
                return DragonAvailability.Other;
            }

            // x & (x - 1) is zero only when at most one bit is set, so a never-evolved
            // single-element dragon sitting exactly at the filter level gets EvolutionNeed.
            if (_filter.SingleElement && (def.ElementTypes & (def.ElementTypes-1)) == 0 && dragon.EvolutionCounter == 0 &&
                _filter.Level != null && _filter.Level.Value == dragon.Level)
            {
                return DragonAvailability.EvolutionNeed;
            }

            // The essences the dragon would give, from its element count and evolution counter,
            // must reach MinEssencesCount, which is 0 unless set.
            if (_filter.MinEssencesCount > _essencesSprayDef.GetSprayEssencesNumber(def.ElementCount, dragon.EvolutionCounter))
            {
                return DragonAvailability.Exchange;
            }

            // DragonIds are compared with the definition's TypeId, not the instance ItemId.
            if (_filter.DragonIds != null && Array.IndexOf(_filter.DragonIds, def.TypeId) < 0)
            {
                return DragonAvailability.Other;
            }

            if (_selectedDragonIds != null && _selectedDragonIds.Contains(dragon.ItemId))
            {
                return DragonAvailability.Other;
            }

            if (dragon.ActivityType == DragonObjectModel.Activity.Storage &&
                dragon.ActivityType != null)
            {
                return DragonAvailability.Storage;
            }

            if (dragon.ActivityType != null)
            {
                return DragonAvailability.Activity;
            }

            // Level is a minimum: filter level 10 rejects a level 8 dragon.
            if (_filter.Level != null && _filter.Level.Value > dragon.Level)
            {
                return DragonAvailability.Level;
            }

            if (_filter.Level != null && _filter.Level.Value > dragon.Level)
            {
                return DragonAvailability.FusionLevel;
            }

            return DragonAvailability.Available;
        }
    }

    /// <summary>
    /// Tab 0 shows every dragon; any other tab keeps dragons sharing at least one bit with it, e.g.
    /// tab 2 keeps a dragon with mask 3.
    /// </summary>
    private void InitDragonsList(int elementType)
    {
        var data = new List<IDragonElementData>();
        foreach (DragonObjectModel dragon in _dragons)
        {
            if (elementType != 0)
            {
                var def = dragon.Definition;
                if ((def.ElementTypes & elementType) == 0)
                {
                    continue;
                }
            }

            data.Add(new DragonElementFromModel(dragon, _filter, _perkType));
        }

        if (_sortingFunc != null)
        {
            data.Sort((m1, m2) => _sortingFunc(m1, m2));
        }

        _list.Init(data.ToArray(),  _buyDragonCost != null? _buyDragonCost.RealBalance : 0);
        // The counts are compared after Init so the list's own additions are detected.
        UpdateNoDragonsMessage(data.Count == 0, _list.ElementsCount() != data.Count, elementType);
    }

    #endregion

    /// <summary>
    /// Ignores calls after disposal and empty selections; SelectedItem is stored before OnSelected
    /// fires so subscribers can read it, then the dialog closes.
    /// </summary>
    void ElementSelectChangedHandler(DragonSelectionListMediator dragonElement)
    {
        if (IsDisposed)
            return;

        if (dragonElement == null || dragonElement.SelectedElement == null)
            return;

        SelectedItem = dragonElement.SelectedElement;

        if (OnSelected != null)
        {
            OnSelected(this);
        }

        Close();
    }

    /// <summary>
    /// Shows the strings given to SetHelperDecription, which are null if it was never called.
    /// </summary>
    public void OnInfoButtonClick()
    {
        var dialog = GuiManager.I.ShowDialog<DialogHelperInfoMediator>(this);
        dialog.Init(_helperDescription, _helperTitle);
    }

    public void SetHelperDecription(string localization, string title)
    {
        NGUITools.SetActive(mInfoButton.gameObject, true);
        _helperDescription = localization;
        _helperTitle = title;
    }

    /// <summary>
    /// If the player cannot afford the cost, a not-enough-resource prompt offers to close this
    /// dialog and open the treasures market. Otherwise the purchase is applied at once, or after a
    /// yes/no dialog when BuyConfirmation is set.
    /// </summary>
    private void BuyButtonClicked()
    {
        GameCurrency buyCost = _buyDragonCost.Cost;

        if (!this.DataCenter.PlayerModel.CanBuy(buyCost))
        {
            DialogYesNoMediator needResourceDialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();
            needResourceDialog.InitNotEnoughResource(buyCost);
            needResourceDialog.OnConfirm += delegate(bool _)
            {
                Close();
                DialogMarketMediatorBase dialog = GuiManager.I.ShowDialog<DialogMarketMediatorBase>();
                dialog.Init(MarketCategories.Treasures, MarketCategoriesFilters.Reals, null, true, true);
            };
            return;
        }

        if (PlayerPreferences.BuyConfirmation)
        {
            DialogYesNoMediator dialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();
            dialog.InitYesNo(
                Locale.Instance.GetString("buy_substitution_dragon_title"),
                Locale.Instance.GetString("buy_substitution_dragon_1"),
                string.Format(Locale.Instance.GetString("buy_substitution_dragon_2"), _buyDragonCost.RealBalance),
                _buyDragonCost.RealBalance,
                DialogYesNoMediator.CostType.RealBalance,
                Locale.Instance.GetString("confirmation_ask_description"),
                true,
                "yes",
                "no",
                true);
            dialog.OnConfirm += delegate(bool _mDontAskToggle)
            {
                // The dialog's toggle value becomes the new BuyConfirmation setting before the
                // purchase is applied.
                PlayerPreferences.BuyConfirmation = _mDontAskToggle;
                SubstitutionApplyHandler();
            };
        }
        else
        {
            SubstitutionApplyHandler();
        }
    }

    private void SubstitutionApplyHandler()
    {
        if (DragonBought != null)
        {
            DragonBought(this, _buyDragonCost);
        }
        Close();
    }
}

/// <summary>
/// Null Elements or Level, and null DragonIds, each mean that check is skipped by Filter.
/// </summary>
public struct DragonSelectionFilter
{
    public string[] DragonIds;
    public int? Elements;
    public int? Level;
    public int MinEssencesCount;
    public bool SingleElement;

    /// <summary>
    /// A struct constructor must assign every field, so SingleElement and MinEssencesCount are set
    /// to their neutral values here.
    /// </summary>
    public DragonSelectionFilter(DragonObstacleDefinition.DragonFilter filter)
    {
        Elements = filter.Elements;
        Level = filter.Level;
        DragonIds = filter.DragonIds;

        SingleElement = false;

        MinEssencesCount = 0;
    }

    /// <summary>
    /// Ids are joined with their indices, e.g. {"a", "b"} becomes "[0]a[1]b".
    /// </summary>
    public override string ToString()
    {
        string ids = string.Empty;

        if (DragonIds != null)
        {
            for (int i = 0; i < DragonIds.Length; i++)
            {
                ids += string.Format("[{0}]{1}", i, DragonIds[i]);
            }
        }

        return string.Format("DragonIds = {0}; Level = {1}; SingleElement = {2}Elements = {3}; ",
            ids, Level, SingleElement, Elements);
    }

    /// <summary>
    /// When ids are given, Elements is replaced by the element mask of the first listed dragon's
    /// definition, overriding filter.Elements.
    /// </summary>
    public static DragonSelectionFilter From(DragonObstacleDefinition.DragonFilter filter)
    {
        DragonSelectionFilter selectionFilter = new DragonSelectionFilter(filter);

        if (filter.DragonIds != null && filter.DragonIds.Length > 0)
        {
            selectionFilter.Elements = Locator.Def.GetDragonDefinition(filter.DragonIds[0]).ElementTypes;
        }

        return selectionFilter;
    }
}
