/*
 * Builds the market's catalog. Init gathers every showable definition from the data center and
 * sorts it once with SortFunction. It then splits the list into six categories of tabs using the
 * static predicates at the bottom, and stores them in Data. SortFunction ranks items by random-egg
 * status, event map overrides, availability, labels, and finally weight and type id. It reads the
 * map override list and an availability cache, so GetAllItems and Resort refresh the list before
 * sorting. GetItemsAvailabilityFrom later looks up one tab in Data and rechecks the availability
 * of its object items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UWP;

public class MarketInitializer : ServiceBase, IViewService, IMarketInitializer
{
    /// <summary>
    /// Type ids of map items overridden by events running now. UpdateMapOverrideItems rebuilds it
    /// and SortFunction reads it, so it is null until that method has run once.
    /// </summary>
    private List<string> _actualMapItemList;

    /// <summary>
    /// Categories ready for display, set only by Init; null before Init runs.
    /// </summary>
    public MarketCategoryData[] Data { get; private set; }

    public MarketInitializer()
    {
    }

    /// <summary>
    /// Drops the cached availability codes so the next sort asks IMarketHelper again; nothing else
    /// is reset.
    /// </summary>
    public void Clear()
    {
        _disableCodeCache.Clear();
    }
    
    /// <summary>
    /// Collects the candidate items for every tab and returns them sorted. Object definitions are
    /// kept only when IMarketHelper.CheckForShow accepts them. Market items follow, and the active
    /// pack, if any, is appended before sorting.
    /// </summary>
    private List<BaseDefinition> GetAllItems(IDataCenter dataCenter)
    {
        var result = new List<BaseDefinition>();

        foreach (var def in dataCenter.Definitions.Defs)
        {
            var item = def as ObjectDefinition;
            if (item == null || !Use<IMarketHelper>().CheckForShow(item))
            {
                continue;
            }
            result.Add(item);
        }

        // The removal works on a copied list. Ad-based items are dropped only when their ad is not
        // available; all other market items are kept.
        var marketItems = dataCenter.Definitions.Market.Items.ToList();
        marketItems.RemoveAll((MarketItemDefinition p) => p.IsAdsBased && !p.AdDefinition.IsAvailable);

        result.AddRange(marketItems.Cast<BaseDefinition>());
        // The pack depends on the player's current level, and at most one is added.
        var pack = dataCenter.Definitions.PacksDefinition.GetActivePack(dataCenter.PlayerModel.Level);
        if (pack != null)
        {
            result.Add(pack);
        }

        // Must run before Sort, since SortFunction looks up type ids in _actualMapItemList. The
        // availability cache is not cleared here, so codes cached by an earlier sort are reused.
        UpdateMapOverrideItems();
        result.Sort(new Comparison<BaseDefinition>(SortFunction));

        return result;
    }

    public void UpdateMapOverrideItems()
    {
        // Takes the events active at the current time, flattens their MapItemOverrides and keeps
        // the keys as type ids. The same id may appear more than once, which Contains does not
        // mind.
        _actualMapItemList = Use<IDataCenter>().Definitions.GetEvents(Use<ITimeProvider>().GetTime()).
            SelectMany(x => x.MapItemOverrides).Select(x => x.Key).
            ToList();
    }

    /// <summary>
    /// Availability code per object definition. SortFunction fills it lazily, and it is kept until
    /// Clear or Resort; GetItemsAvailabilityFrom does not read it.
    /// </summary>
    private readonly Dictionary<ObjectDefinition, DisableCode> _disableCodeCache = new Dictionary<ObjectDefinition, DisableCode>();

    /// <summary>
    /// Returns the availability code of every object definition in one tab, found first by category
    /// id and then by filter id in Data, so Init must have run. Only the first matching category,
    /// and within it the first tab with that filter id, is read; no match gives an empty
    /// dictionary. Market items and packs are left out, and the codes come straight from
    /// IMarketHelper rather than the cache.
    /// </summary>
    public Dictionary<ObjectDefinition, DisableCode> GetItemsAvailabilityFrom(string categoryId, string filterId)
    {
        // Both ids are required; a null for either throws instead of returning every item.
        if (categoryId == null || filterId == null) {
            throw new NotSupportedException("Getting all available items not supported");
        }

        var result = new Dictionary<ObjectDefinition, DisableCode>();
        foreach (var category in Data)
        {
            if (category.CategoryId != categoryId) {
                continue;
            }

            foreach (var filter in category.Tabs)
            {
                if (filter.FilterId != filterId) {
                    continue;
                }

                foreach (BaseDefinition definition in filter.Items)
                {
                    var item = definition as ObjectDefinition;
                    if (item == null) {
                        continue;
                    }

                    string reasonKey;
                    DisableCode res = Use<IMarketHelper>().CheckForAvailable(item, out reasonKey);
                    // Dictionary.Add throws if the same definition appears twice in the tab.
                    result.Add(item, res);
                }
                // Reached only after the matching tab has been processed, so later tabs with the
                // same filter id are ignored.
                break;
            }
            // Reached only for the matching category, which ends the search there.
            break;
        }

        return result;
    }

    /// <summary>
    /// Rank used when two object items have different availability codes. The code's index here
    /// replaces the item weight, so available items (index 0) come first and Other (index 5) last.
    /// A code not in this array gets -1 from Array.IndexOf and ranks ahead of all of them.
    /// </summary>
    private readonly DisableCode[] _disableCodeOrder = new[]
                                                       {
                                                           DisableCode.No,
                                                           DisableCode.MoveItem,
                                                           DisableCode.MapItem,
                                                           DisableCode.MaxElementCountReached,
                                                           DisableCode.Lvel,
                                                           DisableCode.Other
                                                       };

    /// <summary>
    /// Comparison for List.Sort and Array.Sort; a negative result puts def1 first. For two object
    /// definitions the checks run in this order, each returning as soon as the pair differs: random
    /// eggs, then items in _actualMapItemList, then (only when both are available) limited-labelled
    /// and new-labelled items. After that, the rank from _disableCodeOrder replaces the weights if
    /// the codes differ. Any other pair, or one still tied, is ordered by ascending weight and then
    /// by TypeId.
    /// </summary>
    public int SortFunction(BaseDefinition def1, BaseDefinition def2)
    {
        int w1 = def1.Weight;
        int w2 = def2.Weight;

        var item1 = def1 as ObjectDefinition;
        var item2 = def2 as ObjectDefinition;
        // When only one side is an object definition, none of these checks apply and plain weights
        // decide. For example, a market item of weight 2 sorts before an object of weight 5.
        if (item1 != null && item2 != null)
        {
            var randomEgg1 = Use<IDataCenter>().Definitions.IsRandomEgg(def1);
            var randomEgg2 = Use<IDataCenter>().Definitions.IsRandomEgg(def2);

            if (randomEgg1 && !randomEgg2) return -1;
            if (!randomEgg1 && randomEgg2) return 1;

            // Needs UpdateMapOverrideItems to have filled the list; GetAllItems and Resort call it
            // before sorting.
            var isMap1 = _actualMapItemList.Contains(def1.TypeId);
            var isMap2 = _actualMapItemList.Contains(def2.TypeId);

            if (isMap1 && !isMap2) return -1;
            if (!isMap1 && isMap2) return 1;

            string reasonKey1;
            string reasonKey2;
            DisableCode check1;
            // The first check of an item is stored and reused for the rest of the cache's life.
            // The reason key is discarded.
            if (_disableCodeCache.ContainsKey(item1))
            {
                check1 = _disableCodeCache[item1];
            }
            else
            {
                check1 = Use<IMarketHelper>().CheckForAvailable(item1, out reasonKey1);
                _disableCodeCache[item1] = check1;
            }

            DisableCode check2;
            if (_disableCodeCache.ContainsKey(item2))
            {
                check2 = _disableCodeCache[item2];
            }
            else
            {
                check2 = Use<IMarketHelper>().CheckForAvailable(item2, out reasonKey2);
                _disableCodeCache[item2] = check2;
            }

            // Label checks only separate items that are both available. An available item paired
            // with an unavailable one goes on to the rank comparison below.
            if (check1 == DisableCode.No && check2 == DisableCode.No)
            {
                var lables1 = Use<IDataCenter>().Definitions.Market.GetLablesId(def1.TypeId);
                var lables2 = Use<IDataCenter>().Definitions.Market.GetLablesId(def2.TypeId);

                var limited1 = Array.IndexOf(lables1, "limited") > -1;
                var limited2 = Array.IndexOf(lables2, "limited") > -1;

                // Limited items come before the rest; a pair of limited items falls through to the
                // checks below.
                if (limited1 && !limited2) return -1;
                if (!limited1 && limited2) return 1;

                // Between two available items with the same limited status, the one IMarketHelper
                // says should show a new label comes first.
                var shouldAddNewLable1 = Use<IMarketHelper>().ShouldAddNewLable(def1);
                var shouldAddNewLable2 = Use<IMarketHelper>().ShouldAddNewLable(def2);

                if (shouldAddNewLable1 && !shouldAddNewLable2) return -1;
                if (!shouldAddNewLable1 && shouldAddNewLable2) return 1;
            }

            // Example: item1 is available (No, index 0) with weight 50 and item2 is at Lvel (index
            // 4) with weight 10. The weights become 0 and 4, so item1 sorts first despite its
            // higher weight. With equal codes the original weights stay.
            if (check1 != check2)
            {
                w1 = Array.IndexOf(_disableCodeOrder, check1);
                w2 = Array.IndexOf(_disableCodeOrder, check2);
            }
        }

        // Check for equality
        if (w1 == w2)
        {
            // Equal weights, or equal ranks, fall back to comparing type ids with
            // UWPWrapper.CompareStrings.
            return UWPWrapper.CompareStrings(def1.TypeId, def2.TypeId);
        }

        // Lower weight or rank sorts first: a w1 of 3 against a w2 of 7 returns -1.
        return w1 > w2 ? 1 : -1;
    }

    /// <summary>
    /// Sorts an existing item array in place with fresh data. The cache is emptied and event
    /// overrides reloaded first, so availability and map status reflect the current state rather
    /// than the last sort.
    /// </summary>
    public void Resort(BaseDefinition[] items)
    {
        _disableCodeCache.Clear();
        UpdateMapOverrideItems();
        Array.Sort(items, SortFunction);
    }    

    public void Init(IDataCenter dataCenter)
    {
        // The list is sorted once here, and FindAll keeps that order, so every tab lists its items
        // in SortFunction order.
        List<BaseDefinition> items = GetAllItems(dataCenter);

        // Each tab gets its own array from the shared sorted list. One item can appear in several
        // tabs, such as "all" and its own filter tab.
        Func<Predicate<BaseDefinition>, BaseDefinition[]> filter = (predicate) => items.FindAll(predicate).ToArray();

        // Icon ids keyed by category id; each category below looks up its own key.
        var icons = new Dictionary<string, string>
                    {
                        { MarketCategories.Treasures, "icon_riches" },
                        { MarketCategories.Dragons, "icon_dgagon" },
                        { MarketCategories.Habitats, "icon_habitat" },
                        { MarketCategories.Buildings, "icon_farm" },
                        { MarketCategories.Decor, "icon_decor" },
                        { MarketCategories.Islands, "icon_island" },
                    };

        MarketCategoryData treasures = new MarketCategoryData
                                       {
                                           Name = "Treasures",
                                           CategoryId = MarketCategories.Treasures,
                                           IconId = icons[MarketCategories.Treasures],
                                           Tabs =
                                               new[]
                                               {
                                                   new MarketTabData
                                                   {
                                                       // Treasure() with no arguments also accepts packs,
                                                       // which the balance-typed tabs below never include,
                                                       // so the active pack shows only in this tab.
                                                       Name = "all",
                                                       FilterId = MarketCategoriesFilters.All,
                                                       IconId = null,
                                                       Items = filter(Treasure())
                                                   },
                                                   new MarketTabData
                                                   {
                                                       Name = "real_balance",
                                                       FilterId = MarketCategoriesFilters.Reals,
                                                       IconId = null,
                                                       Items = filter(Treasure("real_balance"))
                                                       
                                                   },
                                                   new MarketTabData
                                                   {
                                                       Name = "game_balance",
                                                       FilterId = MarketCategoriesFilters.Gold,
                                                       IconId = null,
                                                       Items = filter(Treasure("game_balance"))
                                                       
                                                   },
                                                   new MarketTabData
                                                   {
                                                       Name = "food",
                                                       FilterId = MarketCategoriesFilters.Food,
                                                       IconId = null,
                                                       Items = filter(Treasure("food"))
                                                   }
                                               }
                                       };
        // Habitat and dragon tabs are built per element; habitats skip the elements flagged as
        // eggs filters.
        MarketCategoryData habitats = new MarketCategoryData
                                      {
                                          Name = "Habitats",
                                          IconId = icons[MarketCategories.Habitats],
                                          CategoryId = MarketCategories.Habitats,
                                          Tabs = CreateMarketTabDataForElements(filter, false)
                                      };
        MarketCategoryData dragons = new MarketCategoryData
                                     {
                                         Name = "Dragons",
                                         IconId = icons[MarketCategories.Dragons],
                                         CategoryId = MarketCategories.Dragons,
                                         Tabs = CreateMarketTabDataForElements(filter, true),
                                     };
        MarketCategoryData buildings = new MarketCategoryData
                                       {
                                           Name = "Buildings",
                                           IconId = icons[MarketCategories.Buildings],
                                           CategoryId = MarketCategories.Buildings,
                                           Tabs =
                                               new[]
                                               {
                                                   new MarketTabData
                                                   {
                                                       // Building() with no type takes every object in the
                                                       // "buildings" category, including those whose Filter
                                                       // matches none of the named tabs.
                                                       Name = "all",
                                                       FilterId = MarketCategoriesFilters.All,
                                                       IconId = null,
                                                       Items = filter(Building())
                                                   },
                                                   new MarketTabData
                                                   {
                                                       Name = "farms",
                                                       FilterId = MarketCategoriesFilters.Farms,
                                                       IconId = null,
                                                       Items = filter(Building("farms"))
                                                   },
                                                   new MarketTabData
                                                   {
                                                       Name = "amplifiers",
                                                       FilterId = MarketCategoriesFilters.Amplifiers,
                                                       IconId = null,
                                                       Items = filter(Building("amplifier"))
                                                   },
                                                   new MarketTabData
                                                   {
                                                       Name = "other",
                                                       FilterId = MarketCategoriesFilters.Other,
                                                       IconId = null,
                                                       Items = filter(Building("other"))
                                                   }
                                               }
                                       };
        // Decor follows the same pattern as buildings, with the category "decor".
        MarketCategoryData decor = new MarketCategoryData
                                   {
                                       Name = "Decor",
                                       IconId = icons[MarketCategories.Decor],
                                       CategoryId = MarketCategories.Decor,
                                       Tabs =
                                           new[]
                                           {
                                               new MarketTabData
                                               {
                                                   Name = "all",
                                                   FilterId = MarketCategoriesFilters.All,
                                                   IconId = null,
                                                   Items = filter(Decor())
                                               },
                                               new MarketTabData
                                               {
                                                   Name = "flowers",
                                                   FilterId = MarketCategoriesFilters.Farms,
                                                   IconId = null,
                                                   Items = filter(Decor("plants"))
                                               },
                                               new MarketTabData
                                               {
                                                   Name = "Buildings",
                                                   FilterId = MarketCategoriesFilters.Buildings,
                                                   IconId = null,
                                                   Items = filter(Decor("buildings"))
                                               },
                                               new MarketTabData
                                               {
                                                   Name = "obstacles",
                                                   FilterId = MarketCategoriesFilters.Obstacles,
                                                   IconId = null,
                                                   Items = filter(Decor("obstacles"))
                                               },
                                               new MarketTabData
                                               {
                                                   Name = "other",
                                                   FilterId = MarketCategoriesFilters.Other,
                                                   IconId = null,
                                                   Items = filter(Decor("other"))
                                               }
                                           }
                                   };

        // Island tabs come from the archipelago definitions: one "all" tab, plus one per
        // archipelago whose id, name and icon come from the archipelago itself.
        var archDefs = dataCenter.Definitions.Archipelagos;

        List<MarketTabData> islandTabs = new List<MarketTabData>();
        var all = new MarketTabData
                  {
                      Name = "all",
                      FilterId = MarketCategoriesFilters.All,
                      IconId = null,
                      Items = filter(Island())
                  };
        islandTabs.Add(all);
        foreach (var arch in archDefs)
        {
            // Each archipelago tab lists only islands whose TypeId appears in that archipelago's
            // Islands; an empty list gives an empty tab.
            var tab = new MarketTabData
                       {
                           Name = arch.Value.TypeId,
                           FilterId = arch.Value.TypeId,
                           IconId = arch.Value.Icon,
                           Items = filter(Island(arch.Value.Islands))
                       };
            islandTabs.Add(tab);
        }

        MarketCategoryData islands = new MarketCategoryData
                                     {
                                         Name = "Islands",
                                         CategoryId = MarketCategories.Islands,
                                         IconId = icons[MarketCategories.Islands],
                                         Tabs = islandTabs.ToArray()
                                     };

        // This array order, not the declaration order above, is the order in which categories are
        // stored and searched by GetItemsAvailabilityFrom.
        Data = new[] {treasures, dragons, habitats, buildings, decor, islands};
    }

    /// <summary>
    /// Returns one "all" tab followed by one tab per element, for either dragons or habitats, in
    /// the element table's order.
    /// </summary>
    private MarketTabData[] CreateMarketTabDataForElements(Func<Predicate<BaseDefinition>, BaseDefinition[]> filter,
                                                           bool forDragons)
    {
        List<ElementsDefinition> listElements = new List<ElementsDefinition>();
        foreach (var elementDef in Use<IDataCenter>().Definitions.ElementsTable.Elements)
        {
            // Elements flagged as eggs filters get a tab only in the dragon category.
            if (!forDragons && elementDef.isEggsFilter)
                continue;
            listElements.Add(elementDef);
        }

        // One slot more than the element count, for the "all" tab at index 0; the loop fills
        // indexes 1 onward.
        MarketTabData[] tabs = new MarketTabData[listElements.Count + 1];
        tabs[0] = forDragons ? CreateAllTab(filter(Dragon())) : CreateAllTab(filter(Habitat()));
        int i = 1;
        foreach (ElementsDefinition elementDef in listElements)
        {
            // Element tabs filter by bit mask, so an item matches when it shares any bit with the
            // element's mask. For dragons a mask of 0 means all dragons; for habitats a mask of 0
            // matches none.
            var itemsResult = forDragons ? filter(Dragon(elementDef.BitMask)) : filter(Habitat(elementDef.BitMask));
            if (itemsResult == null)
            {
                DebugLogs.D.LogError("Common", "Items null");
            }

            // HideLabel is set only on element tabs, not on the "all" tab.
            tabs[i] = new MarketTabData
                      {
                          Name = elementDef.Name,
                          FilterId = elementDef.TypeId,
                          IconId = elementDef.GetIconByType(ElementIconType.SelectorIcon),
                          Items = itemsResult,
                          HideLabel = true
                      };
            i++;
        }

        return tabs;
    }

    /// <summary>
    /// Builds the "all" tab used by both the dragon and habitat categories.
    /// </summary>
    private MarketTabData CreateAllTab(BaseDefinition[] items)
    {
        return new MarketTabData
               {
                   Name = "all",
                   FilterId = MarketCategoriesFilters.All,
                   IconId = null,
                   Items = items
               };
    }

    #region Filters

    /// <summary>
    /// Matches object definitions in the "buildings" category; when a type is given, Filter must
    /// equal it exactly.
    /// </summary>
    public static Predicate<BaseDefinition> Building(string buildingType = null)
    {
        return obj =>
               {
                   var building = obj as ObjectDefinition;
                   if (building == null)
                       return false;

                   if (building.Category != "buildings")
                       return false;

                   if (buildingType != null && building.Filter != buildingType)
                       return false;

                   return true;
               };
    }

    public static Predicate<BaseDefinition> Dragon()
    {
        return obj => obj is DragonDefinition;
    }

    /// <summary>
    /// Matches every pack, plus market items whose IsMobile equals the argument; the default of
    /// false keeps only non-mobile items.
    /// </summary>
    public static Predicate<BaseDefinition> Treasure(bool isMobile = false)
    {
        return obj =>
               {
                   if (obj is PackDefinition)
                       return true;

                   MarketItemDefinition item = obj as MarketItemDefinition;
                   return item != null && item.IsMobile == isMobile;
               };
    }

    public static Predicate<BaseDefinition> Habitat()
    {
        return obj => obj is HabitatDefinition;
    }

    /// <summary>
    /// Matches island definitions; when a list is given, only those whose TypeId equals some
    /// IslandId in it. The list is enumerated on every call of the predicate.
    /// </summary>
    public static Predicate<BaseDefinition> Island(IEnumerable<IslandInfo> islands = null)
    {
        return obj =>
               {
                   if (!(obj is IslandDefinition))
                   {
                       return false;
                   }
                   if (islands == null)
                   {
                       return true;
                   }
                   foreach (var island in islands)
                   {
                       if (island.IslandId == obj.TypeId)
                       {
                           return true;
                       }
                   }
                   return false;
               };
    }

    /// <summary>
    /// Same rule as Building, but for the category "decor".
    /// </summary>
    public static Predicate<BaseDefinition> Decor(string decorType = null)
    {
        return obj =>
        {
            var decor = obj as ObjectDefinition;
            if (decor == null)
                return false;

            if (decor.Category != "decor")
                return false;

            if (decorType != null && decor.Filter != decorType)
                return false;

            return true;
        };
    }

    /// <summary>
    /// Like Treasure(bool), but Filter must also equal balanceType, and packs never match.
    /// </summary>
    public static Predicate<BaseDefinition> Treasure(string balanceType, bool isMobile = false)
    {
        return obj =>
               {
                   MarketItemDefinition item = obj as MarketItemDefinition;
                   return item != null && item.IsMobile == isMobile && item.Filter == balanceType;
               };
    }

    /// <summary>
    /// Mask test: with ElementTypes 0b0101, a type of 0b0100 matches and 0b0010 does not. A type of
    /// 0 returns the plain Dragon() predicate.
    /// </summary>
    public static Predicate<BaseDefinition> Dragon(int type)
    {
        if (type == 0) return Dragon();

        return obj =>
        {
            var dragon = obj as DragonDefinition;
            if (dragon != null)
            {
                return (dragon.ElementTypes & type) != 0;
            }
            return false;
        };
    }

    /// <summary>
    /// Same mask test on a habitat's single ElementType field; unlike Dragon(int), a type of 0 gets
    /// no special case.
    /// </summary>
    public static Predicate<BaseDefinition> Habitat(int type)
    {
        return obj =>
               {
                   HabitatDefinition habitat = obj as HabitatDefinition;
                   if (habitat != null)
                   {
                       return (habitat.ElementType & type) != 0;
                   }
                   return false;
               };
    }

    #endregion
}
