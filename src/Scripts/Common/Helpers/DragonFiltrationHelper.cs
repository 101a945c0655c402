/*
 * Filters dragons by an element bitmask, either from all dragon definitions or from the player's
 * owned or battle dragons. Definition-based lists also require CanFight, while model-based lists
 * only test BelongsToElementTypes. GetDragonsFilteredList reduces either source to distinct type
 * ids.
 */
using System.Collections.Generic;
using System.Linq;
using Scripts.Gui.Dialog.Wrappers;

namespace Scripts.Common.Helpers
{
    public class DragonFiltrationHelper : ServiceBase, IDragonFiltrationHelper
    {
        /// <summary>
        /// Keys are single-bit element flags from 1 to 512, so a mask such as 1 | 8 = 9 selects
        /// fire and water.
        /// </summary>
        private static readonly Dictionary<int, string> _elementNames = new Dictionary<int, string>
        {
          {1,  "fire_element_name"},
          {2,  "nature_element_name"},
          {4,  "earth_element_name"},
          {8,  "water_element_name"},
          {16,  "air_element_name"},
          {32,  "magic_element_name"},
          {64,  "light_element_name"},
          {128,  "dark_element_name"},
          {256,  "time_element_name"},
          {512,  "space_element_name"}
        };

        public string GetElementName(int elementType)
        {
            // Only single-flag keys exist, so a combined mask such as 9, or 0, throws
            // KeyNotFoundException.
            return _elementNames[elementType];
        }

        private List<DragonDefinition> FilterDragonDefinitions(List<DragonDefinition> dragonDefinitions, int filterMask)
        {
            var filteredList = dragonDefinitions
                .Where(p => p.CanFight && p.BelongsToElementTypes(filterMask))
                .ToList();
            return filteredList;
        }

        public List<IDragonElementData> GetDragonDatasListFromDefinitions(int filterMask)
        {
            var dragonDataList = new List<IDragonElementData>();
            var dragonDefinitions = FilterDragonDefinitions(Locator.Def.Dragons, filterMask);

            foreach (var dragonDefinition in dragonDefinitions)
            {
                var dragonDataItem = new DragonElementFromDefinition(dragonDefinition, null, null);
                dragonDataList.Add(dragonDataItem);
            }

            return dragonDataList;
        }

        public List<IDragonElementData> GetFilteredDragonDatasList(int filterMask, bool isBattleDragons = false, IDragonSelectionFilter availabilityFilter = null)
        {
            // Battle dragons and regular dragons are separate pools.
            var models = isBattleDragons ?
                         Locator.GlobalModel.ModelsPool.BattleDragons :
                         Locator.GlobalModel.ModelsPool.Dragons;

            var dragonDataList = models
                    .Where(p => p.Definition.BelongsToElementTypes(filterMask))
                    .Select(p => new DragonElementFromModel(p, availabilityFilter, null))
                    .Cast<IDragonElementData>()
                    .ToList();

            return dragonDataList;
        }

        public List<string> GetDragonsFilteredList(IDataCenter dataCenter, int filterMask, bool fromExistingDragons)
        {
            List<DragonDefinition> dragonDefinitions;

            if (fromExistingDragons)
            {
                // Owned dragons can share a definition, so duplicates pass through here until
                // Distinct removes them.
                dragonDefinitions = dataCenter.ModelsPool.Dragons
                                            .Select(p => p.Definition)
                                            .ToList();
            }
            else
            {
                dragonDefinitions = FilterDragonDefinitions(dataCenter.Definitions.Dragons, filterMask);
            }

            // In the non-owned branch the list is filtered a second time; the result is unchanged
            // because the same test repeats.
            var typeList = FilterDragonDefinitions(dragonDefinitions, filterMask)
                .Select(p => p.TypeId)
                .Distinct()
                .ToList();

            return typeList;
        }
    }
}
