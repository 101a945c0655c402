/*
 * Turns a numeric map object id into a string code naming the timed process that object is in, or
 * null when no case applies. getType reads the object's kind from context.map, loads its record
 * from storage at "map.<kind>.<id>", and branches on the kind and on the record's state.state_id.
 * For the "items" kind it also reads the game definitions in context.defs by the record's type_id,
 * checking first for an upgrade under way, then a building-specific state, then obstacle kinds.
 * Every string it returns equals one of the static fields, or EVOLVE_STAGE followed by a number.
 */
namespace mimevel.modules._Reason
{
    using System;
    using haxe.lang;
    using System.Collections.Generic;

    public class SpeedUpType : global::haxe.lang.HxObject
    {
        public SpeedUpType() => global::mimevel.modules._Reason.SpeedUpType.__hx_ctor_mimevel_modules__Reason_SpeedUpType(this);

        static SpeedUpType()
        {
            global::mimevel.modules._Reason.SpeedUpType.BUILD = "build";
            global::mimevel.modules._Reason.SpeedUpType.SPRAY_DRAGON = "spray_dragon";
            global::mimevel.modules._Reason.SpeedUpType.CLEAN_OBSTACLE = "clean_obstacle";
            global::mimevel.modules._Reason.SpeedUpType.BUILDINGS = "buildings";
            global::mimevel.modules._Reason.SpeedUpType.CLEAN_DRAGON_OBSTACLE = "clean_dragon_obstacle";
            // Ends with an underscore because getType uses it as a prefix and appends the dragon's
            // evolution counter, giving "evolve_stage_2" for a counter of 2.
            global::mimevel.modules._Reason.SpeedUpType.EVOLVE_STAGE = "evolve_stage_";
            // The value is "fight_ability", which getType returns for a training center in state
            // 3.
            global::mimevel.modules._Reason.SpeedUpType.FIGHT_LEARN_ABILITY = "fight_ability";
            global::mimevel.modules._Reason.SpeedUpType.BREED = "breed";
            // The value is "flying_island", returned for a "dragon_quest" map item in state 1.
            global::mimevel.modules._Reason.SpeedUpType.DRAGON_QUEST = "flying_island";
            global::mimevel.modules._Reason.SpeedUpType.HATCH = "hatch";
            global::mimevel.modules._Reason.SpeedUpType.GROW_FOOD = "grow_food";
            global::mimevel.modules._Reason.SpeedUpType.SUMMON_ISLAND = "summon_island";
        }

        public static void __hx_ctor_mimevel_modules__Reason_SpeedUpType(global::mimevel.modules._Reason.SpeedUpType __hx_this)
        {
        }

        public static string BUILD;

        public static string SPRAY_DRAGON;

        public static string CLEAN_OBSTACLE;

        public static string BUILDINGS;

        public static string CLEAN_DRAGON_OBSTACLE;

        public static string EVOLVE_STAGE;

        public static string FIGHT_LEARN_ABILITY;

        public static string BREED;

        public static string DRAGON_QUEST;

        public static string HATCH;

        public static string GROW_FOOD;

        public static string SUMMON_ISLAND;

        public SpeedUpType(global::haxe.lang.EmptyObject empty)
        {
        }

        private static System.Collections.Generic.Dictionary<string, int> itemTypeCases;

        private static System.Collections.Generic.Dictionary<string, int> mapItemTypeCases;

        /// <summary>
        /// Returns null for any kind other than crops, dragons, islands and items, and for any
        /// state no branch accepts, so callers must handle null.
        /// </summary>
        public static string getType(int itemId)
        {
            string itemType = global::haxe.root.globals.context.map.getItemType(itemId);
            // The kind is both a storage path segment and the switch key: id 42 of kind "items" is
            // loaded from "map.items.42".
            string itemPath = global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.", itemType), "."), global::haxe.lang.Runtime.toString((object)itemId));
            object item = global::haxe.root.globals.context.storage.getProperty(itemPath, true);
            object state = global::haxe.lang.Runtime.getField(item, "state", 67859985, true);
            int stateId = (int)global::haxe.lang.Runtime.getField_f(state, "state_id", 1602706569, true);

            switch (itemType)
            {
                case "crops":
                    // For crops, dragons and islands only state 0 yields a code; any other state
                    // ends in null.
                    if (stateId == 0)
                    {
                        return "grow_food";
                    }
                    break;

                case "dragons":
                    if (stateId == 0)
                    {
                        return "hatch";
                    }
                    break;

                case "islands":
                    if (stateId == 0)
                    {
                        return "summon_island";
                    }
                    break;

                case "items":
                {
                    bool isBuilding;
                    // State 0 on a map item counts as under construction without looking at any
                    // upgrade data.
                    if (stateId == 0)
                    {
                        isBuilding = true;
                    }
                    else
                    {
                        object upgrade = global::haxe.lang.Runtime.getField(item, "upgrade", 1664201884, true);
                        // Counts as building only if the upgrade record exists, both timestamps
                        // are nonzero, and start is strictly before expiry: start 100 with expiry
                        // 160 gives "build", while equal values do not.
                        if (upgrade != null
                            && global::haxe.lang.Runtime.getField_f(upgrade, "upgrade_start_date", 1930510446, true) != 0d
                            && global::haxe.lang.Runtime.getField_f(upgrade, "upgrade_expires_date", 1680462492, true) != 0d)
                        {
                            double startDate = global::haxe.lang.Runtime.getField_f(upgrade, "upgrade_start_date", 1930510446, true);
                            double expiresDate = global::haxe.lang.Runtime.getField_f(upgrade, "upgrade_expires_date", 1680462492, true);
                            isBuilding = global::haxe.lang.Runtime.compare((object)startDate, (object)expiresDate) < 0;
                        }
                        else
                        {
                            isBuilding = false;
                        }
                    }

                    if (isBuilding)
                    {
                        return "build";
                    }

                    // type_id keys into defs.map_items, and the map_item_type found there picks
                    // the building-specific branch below.
                    string typeId = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(item, "type_id", 2027188096, true));
                    object mapItemTypeDef = global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[] { "map_items", typeId, "map_item_type" }));
                    string mapItemType = global::haxe.lang.Runtime.toString(global::haxe.root.CopyObject.copyObject<object>(global::haxe.lang.Runtime.toString(mapItemTypeDef)));

                    switch (mapItemType)
                    {
                        case "breed":
                            // Here a break leaves only the inner switch, so a "breed" item in any
                            // state other than 3 still reaches the state-1 obstacle checks.
                            if (stateId == 3)
                            {
                                return "breed";
                            }
                            break;

                        case "dlf_training_center":
                            if (stateId == 3)
                            {
                                return "fight_ability";
                            }
                            break;

                        case "dragon_quest":
                            // Unlike the other building types this one matches state 1, so it
                            // returns before the obstacle checks that also test state 1.
                            if (stateId == 1)
                            {
                                return "flying_island";
                            }
                            break;

                        case "evolution":
                            if (stateId == 3)
                            {
                                int evolutionCounter = 0;
                                // The dragon is found through the item's own dragon_id at
                                // map.items.<id>.dragon_id, then its counter at
                                // map.dragons.<dragonId>.evolution_counter.
                                string dragonIdPath = global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString((object)itemId)), ".dragon_id");
                                global::haxe.lang.Null<int> dragonId = global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.globals.context.storage.getProperty(dragonIdPath, true));
                                string counterPath = global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.dragons.", global::haxe.lang.Runtime.toString(dragonId.toDynamic())), ".evolution_counter");
                                // A dragon without an evolution_counter counts as 0, giving
                                // "evolve_stage_0".
                                if (global::haxe.root.globals.context.storage.has_property(counterPath))
                                {
                                    evolutionCounter = global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty(counterPath, true));
                                }
                                return global::haxe.lang.Runtime.concat("evolve_stage_", global::haxe.lang.Runtime.toString((object)evolutionCounter));
                            }
                            break;

                        case "magic_lab":
                            if (stateId == 3)
                            {
                                return "spray_dragon";
                            }
                            break;
                    }

                    // Three obstacle kinds are tried in a fixed order, so a type that is a ruin
                    // and also has clean_cost reports "buildings".
                    if (stateId == 1)
                    {
                        if (global::mimevel.modules._Reason.Reason_Impl_.ObstacleIsRuin(typeId))
                        {
                            return "buildings";
                        }
                        // Only the presence of clean_cost in defs matters; its value is not read.
                        if (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[] { "map_items", typeId, "clean_cost" })) != null)
                        {
                            return "clean_obstacle";
                        }
                        if (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[] { "map_items", typeId, "clean_dragons" })) != null)
                        {
                            return "clean_dragon_obstacle";
                        }
                    }
                    // Leaves the outer switch so an item matching nothing above ends in null.
                    break;
                }
            }

            return null;
        }
    }
}
