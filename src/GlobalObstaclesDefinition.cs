/*
 * Splits a hash into one ArchipelagoGlobalObstaclesDefinition per top-level property, keyed by
 * that property name, and returns them by name. Unlike the other definitions here it does not
 * derive from BaseDefinition.
 */
using System.Collections.Generic;

public class GlobalObstaclesDefinition
{
    private readonly Dictionary<string, ArchipelagoGlobalObstaclesDefinition> _archipelagos;

    public GlobalObstaclesDefinition(string typeId, AJSValue hash, IDefGenerator IDefGenerator)
    {
        _archipelagos = new Dictionary<string, ArchipelagoGlobalObstaclesDefinition>();

        Parse(hash, typeId, IDefGenerator);
    }

    private void Parse(AJSValue hash, string typeId, IDefGenerator IDefGenerator)
    {
        foreach (var item in hash.GetPropertyNames())
        {
            var topPanelHach = hash.GetProperty(item);
            // Each child's type id is the parent id, an underscore and the key: parent "obstacles"
            // with key "north" gives "obstacles_north".
            var name = typeId + "_" + item;

            _archipelagos[item] = new ArchipelagoGlobalObstaclesDefinition(name, topPanelHach, IDefGenerator);
        }
    }

    public ArchipelagoGlobalObstaclesDefinition GetArchipelagoGlobalObstaclesDef(string archName)
    {
        // The dictionary indexer throws KeyNotFoundException for an unknown archipelago name.
        return _archipelagos[archName];
    }
}
