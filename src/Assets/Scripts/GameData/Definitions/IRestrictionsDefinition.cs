/*
 * Read-only contract for a definition's level, build-count and required-building restrictions;
 * null integers mean no value is set.
 */
using System.Collections.Generic;

namespace Assets.Scripts.GameData.Definitions {
    public interface IRestrictionsDefinition
    {
        int? MinShowLevel { get; }
        int? MinAvailableLevel { get; }
        int? MaxBuilds { get; }
        IEnumerable<string> NeedBuildings { get; }
        string NeedsBuildingDescription { get; }
    }
}
