/*
 * Keeps dragon records in context.storage under map.dragons.<id> and handles their life cycle:
 * creation as eggs or grown dragons, feeding and levels, perks, skill slots, habitat placement,
 * income rates, island amplifiers, breeding, evolution and battle models. Almost every method
 * reads live records from context.storage and tuning values from context.defs.searchProperty, then
 * writes single fields back by dotted path, so a record read early in a method can be out of date
 * after a later write. Level is always derived: feed_counter divided by feeds_per_level, rounded
 * to two decimals, truncated, plus one, and this formula is repeated inline in several methods
 * besides get_level. Changes fan out: a level change from feeding triggers rate, xp, feed cost,
 * skill slot, team power and token updates, and each perk's side effect runs in addPerkToDragon
 * and is undone in reset_perks. The __hx_ members let dynamic callers read, write and invoke
 * members by name hash.
 */
using System.Collections.Generic;
using haxe.lang;
using haxe.root;
using mimevel.modules._Reason;
using static haxe.root.globals;
using _DynamicMapBase = haxe.root._DynamicMapBase;

namespace mimevel.modules
{
    /// <summary>
    /// Instance state is only the two helpers, selection for breeding and armors for amulet
    /// modifiers and unwearing armor; all dragon data lives in context.storage.
    /// </summary>
    public class Dragons : HxObject
    {
        /// <summary>
        /// Leaves selection and armors unset, unlike the parameterless constructor; methods such as
        /// breed_dragon, getBattleModel and remove_dragon use those fields.
        /// </summary>
        public Dragons(EmptyObject empty)
        {
        }

        /// <summary>
        /// Delegates to the static initializer so that the helper objects are created in one place.
        /// </summary>
        public Dragons()
        {
            __hx_ctor_mimevel_modules_Dragons(this);
        }

        /// <summary>
        /// Creates fresh Selection and Armors helpers for this instance; nothing else is
        /// initialized, since dragon data is read from context on each call.
        /// </summary>
        public static void __hx_ctor_mimevel_modules_Dragons(global::mimevel.modules.Dragons __hx_this)
        {
            __hx_this.selection = new global::mimevel.modules.Selection();
            __hx_this.armors = new global::mimevel.modules.Armors();
        }

        /// <summary>
        /// Sets the shared constants. The three state values are compared against state_id of
        /// dragon records and map items, and against the state of each skill slot: 0 for egg, 1 for
        /// egg complete, 2 for normal.
        /// </summary>
        static Dragons()
        {
            LOG_DRAGONS_COUNT_CHANGE = "dragons";
            DRAGON_EGG_STATE = 0;
            DRAGON_EGG_COMPLETE_STATE = 1;
            DRAGON_NORMAL_STATE = 2;
            LEVEL_UP_PERK_ID = "level_up";
            MAX_DRAGON_SLOTS = 4;
        }

        /// <summary>
        /// Returns the dlf.slots_number_requirement list for a rarity after passing it through
        /// CopyObject.copyObject; each entry is a slot definition in the form getSlotState reads.
        /// </summary>
        public static Array<object> DLFGetSlotsForRarity(string rarity)
        {
            return (Array<object>) Array<object>.__hx_cast<object>((Array) CopyObject.copyObject<object>((Array<object>) Array<object>.__hx_cast<object>((Array) context.defs.searchProperty(new Array<object>(new object[] {"dlf", "slots_number_requirement", rarity})))));
        }

        /// <summary>
        /// Counts the set bits in an element mask by testing the low bit and shifting right until
        /// nothing is left. E.g. 11 (binary 1011) adds 1, 1, 0, 1 for 3 elements. A mask of 0 or
        /// any negative value returns 0, because the loop only runs while the value is positive.
        /// startEvolution uses the count to pick an evolution cost row.
        /// </summary>
        public static int countElements(int elementTypes)
        {
            var result = 0;
            for (; elementTypes > 0; elementTypes >>= 1)
            {
                result += elementTypes & 1;
            }

            return result;
        }

        /// <summary>
        /// Keeps a per-element record of the highest skill held in open slots: each entry in
        /// elements_progress carries an element_type and a max_skill_id. Entries are created the
        /// first time a slot's skill is seen without a match and only raised afterwards, so the
        /// list is rewritten in full at the end.
        /// </summary>
        public static void DLFUpdateDragonElementsProgress(int dragonId)
        {
            var dragon = context.storage.getProperty(Runtime.concat("map.dragons.", Runtime.toString(dragonId)), true);
            Array<object> elementsProgress = null;
            // A dragon with no elements_progress yet starts from an empty list; the list is only
            // stored by the write at the end of the method.
            if (context.storage.has_property(Runtime.concat(Runtime.concat("map.dragons.", Runtime.toString(dragonId)), ".elements_progress")))
            {
                elementsProgress = (Array<object>) Array<object>.__hx_cast<object>((Array) context.storage.getProperty(Runtime.concat(Runtime.concat("map.dragons.", Runtime.toString(dragonId)), ".elements_progress"), true));
            }
            else
            {
                elementsProgress = new Array<object>(new object[] { });
            }

            // Slots must already exist here; unlike DLFUpdateSkillSlotsForDragon, this method does
            // not build missing slots and throws instead.
            if ((Array<object>) Array<object>.__hx_cast<object>((Array) Runtime.getField(dragon, "skill_slots", 1863860295, true)) == null)
            {
                throw HaxeException.wrap(new Error("Trying to update elements progress for dragon with null slots.", null));
            }

            var dragonSkills = (Array<object>) Array<object>.__hx_cast<object>((Array) context.storage.getProperty(Runtime.concat(Runtime.concat("map.dragons.", Runtime.toString(dragonId)), ".skill_slots"), true));
            var slotIndex = 0;
            while (slotIndex < dragonSkills.length)
            {
                var slot = dragonSkills[slotIndex];
                slotIndex++;
                // Only slots that are open (state equal to DRAGON_EGG_COMPLETE_STATE) and hold a
                // skill (skill_id other than -1) add to the progress; egg slots and empty open
                // slots are skipped.
                if ((int) Runtime.getField_f(slot, "state", 67859985, true) != Dragons.DRAGON_EGG_COMPLETE_STATE || (int) Runtime.getField_f(slot, "skill_id", 93121801, true) == -1)
                {
                    continue;
                }

                var skill_id = (int) Runtime.getField_f(slot, "skill_id", 93121801, true);
                var dlfSkill = CopyObject.copyObject<object>(context.defs.searchProperty(new Array<object>(new object[] {"dlf", "skills", Std.@string(skill_id)})));
                // The filter closure receives the skill def and selects matching progress entries;
                // the count of matches decides below whether to reuse, create or reject.
                var dlfSkillsOfType = elementsProgress.filter(new Dragons_DLFUpdateDragonElementsProgress_1812__Fun(dlfSkill));
                object elementsProgressValue = null;
                var isNewElementType = true;
                // Exactly one match is reused in place, no match creates a new entry, and two or
                // more matches mean the stored progress is inconsistent, which throws and leaves
                // elements_progress unwritten.
                if (dlfSkillsOfType.length == 1)
                {
                    elementsProgressValue = dlfSkillsOfType[0];
                    isNewElementType = false;
                }
                else if (dlfSkillsOfType.length == 0)
                {
                    var elementType = (int) Runtime.getField_f(dlfSkill, "ElementType", 1420653430, true);
                    // A new entry starts with max_skill_id -1 and the skill's ElementType as
                    // element_type, and is pushed at once so later slots in this loop can match
                    // it.
                    elementsProgressValue = new DynamicObject(new int[] { }, new object[] { }, new[] { 1121150276, 1294366301}, new double[] { -1, elementType});
                    elementsProgress.push(elementsProgressValue);
                }
                else
                {
                    throw HaxeException.wrap(new Error("Invalid elements' progress values stored in the dragon.", null));
                }

                // The def of the current best skill is looked up only for an existing entry; for a
                // new entry the null is never read, because isNewElementType short-circuits the
                // condition below.
                var dlfMaxSkill = isNewElementType ? null : CopyObject.copyObject<object>(context.defs.searchProperty(new Array<object>(new object[] {"dlf", "skills", Std.@string((int) Runtime.getField_f(elementsProgressValue, "max_skill_id", 1121150276, true))})));
                // The stored best is replaced only when the slot's skill has a strictly higher
                // SkillLevel; a tie keeps the earlier skill. E.g. stored best at SkillLevel 2 and
                // slot skill at SkillLevel 3: compare(2, 3) is negative, so max_skill_id becomes
                // the slot's skill_id.
                if (isNewElementType || Runtime.compare((int) Runtime.getField_f(dlfMaxSkill, "SkillLevel", 937829971, true), (int) Runtime.getField_f(dlfSkill, "SkillLevel", 937829971, true)) < 0)
                {
                    Runtime.setField_f(elementsProgressValue, "max_skill_id", 1121150276, (double) skill_id);
                }
            }

            // Entries were changed through references held in the list, so writing the list once
            // stores every change made above.
            context.storage.set_property(Runtime.concat(Runtime.concat("map.dragons.", Runtime.toString(dragonId)), ".elements_progress"), elementsProgress);
        }

        /// <summary>
        /// Lists the skill ids from dlf.skills this dragon may use, in the order orderedKeys gives,
        /// after three filters: global max skill level, element mask and the level the skill
        /// requires.
        /// </summary>
        public virtual Array<int> getAvailableSkillsForDragon(int dragonId)
        {
            var dragon = context.storage.getProperty(Runtime.concat("map.dragons.", Runtime.toString(dragonId)), true);
            var elementTypes = Null<object>.ofDynamic<int>(context.defs.searchProperty(new Array<object>(new object[] {"map_items", Runtime.toString(Runtime.getField(dragon, "type_id", 2027188096, true)), "element_types"})));
            var all_skills = CopyObject.copyObject<object>(context.defs.searchProperty(new Array<object>(new object[] {"dlf", "skills"})));
            var dragonLevel = get_level(dragon);
            var availabeSkills = new Array<int>(new int[] { });
            var maxSkillLevel = Null<object>.ofDynamic<int>(context.defs.searchProperty(new Array<object>(new object[] {"dlf", "dlf_common", "max_skill_level"})));
            var values = _DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(all_skills);
            {
                var keyIndex = 0;
                while (keyIndex < values.length)
                {
                    var id = Runtime.toString(values[keyIndex]);
                    keyIndex++;
                    var skill = Reflect.@field(all_skills, id);
                    // Any skill whose SkillLevel exceeds dlf_common.max_skill_level is left out
                    // for all dragons.
                    if (Runtime.compare((int) Runtime.getField_f(skill, "SkillLevel", 937829971, true), maxSkillLevel.toDynamic()) > 0)
                    {
                        continue;
                    }

                    // ElementType 0 counts as usable by every dragon; any other value needs at
                    // least one bit in common with the type's element_types. E.g. mask 5 with
                    // ElementType 4 gives 5 & 4 = 4, kept; with ElementType 2 it gives 0, skipped.
                    if ((int) Runtime.getField_f(skill, "ElementType", 1420653430, true) != 0 && (elementTypes.value & (int) Runtime.getField_f(skill, "ElementType", 1420653430, true)) == 0)
                    {
                        continue;
                    }

                    // A skill is skipped while the dragon's level is below its LevelRequired; an
                    // equal level passes.
                    if (Runtime.compare(dragonLevel, (int) Runtime.getField_f(skill, "LevelRequired", 1937692387, true)) < 0)
                    {
                        continue;
                    }

                    // Skill keys are strings in the defs map, so each kept key is parsed back into
                    // an int id.
                    availabeSkills.push(Std.parseInt(id).value);
                }
            }

            return availabeSkills;
        }

        /// <summary>
        /// Max level depends on the evolution stage: evolution_counter, read as 0 when absent,
        /// selects common_data.dragons.evolution_levels.&lt;stage&gt;.max_level. A stage without
        /// that setting throws, so each reachable stage needs an entry.
        /// </summary>
        public virtual int get_max_dragon_level(object dragon)
        {
            var evolution_counter = Reflect.hasField(dragon, "evolution_counter") ? Null<object>.ofDynamic<int>(Runtime.getField(dragon, "evolution_counter", 380003768, true)) : new Null<int>(0, true);
            var evolutionLevel = Null<object>.ofDynamic<int>(context.defs.searchProperty(new Array<object>(new object[] {"common_data", "dragons", "evolution_levels", Std.@string(evolution_counter.toDynamic()), "max_level"})));
            if (!evolutionLevel.hasValue)
            {
                throw HaxeException.wrap(new Error(Runtime.concat("Отсутствует настройка макс. уровня для evolution_counter=", Runtime.toString(evolution_counter.toDynamic())), null));
            }

            return evolutionLevel.value;
        }

        public int get_feeds_per_level()
        {
            // Reads feeds_per_level from common_data.dragons, the divisor in every level
            // calculation in this class.
            return Runtime.toInt(context.defs.searchProperty(new Array<object>(new object[] {"common_data", "dragons", "feeds_per_level"})));
        }

        public int get_xp_per_level()
        {
            // Reads xp_per_level, the xp change_feed grants to the player whenever a feed change
            // moves the level.
            return Runtime.toInt(context.defs.searchProperty(new Array<object>(new object[] {"common_data", "dragons", "xp_per_level"})));
        }

        /// <summary>
        /// perk_levels is a list of dragon levels; check_for_new_perks and applyRandomPerks count
        /// one earned perk for each entry at or below the current level.
        /// </summary>
        public Array<int> get_perk_levels()
        {
            return (Array<int>) Array<object>.__hx_cast<int>((Array) CopyObject.copyObject<object>((Array<int>) Array<object>.__hx_cast<int>((Array) context.defs.searchProperty(new Array<object>(new object[] {"common_data", "dragons", "perk_levels"})))));
        }

        public int get_reset_perks_cost()
        {
            // Reads reset_perks_cost from common_data.dragons.
            return Runtime.toInt(context.defs.searchProperty(new Array<object>(new object[] {"common_data", "dragons", "reset_perks_cost"})));
        }

        /// <summary>
        /// Clears the lowest set bit with x &amp; (x - 1); a zero result means at most one bit was
        /// set. E.g. 4 &amp; 3 = 0 is single, 6 &amp; 5 = 4 is not. A mask of 0 also returns true.
        /// getAvailabePerks repeats the same test inline.
        /// </summary>
        public bool isSingleElement(int elements)
        {
            return (elements & elements - 1) == 0;
        }

        public int getBasePower(string rarity)
        {
            // Looks up dlf_common.base_power for a rarity; calculateBaseHp reads the same setting
            // through the dragon type's rarity.
            return Runtime.toInt(context.defs.searchProperty(new Array<object>(new object[] {"dlf", "dlf_common", "base_power", rarity})));
        }

        /// <summary>
        /// Level formula used across the class: feed divided by feeds_per_level, rounded to two
        /// decimals, truncated, plus one. E.g. feeds_per_level 10 and feed 25: 2.5 stays 2.5,
        /// truncates to 2, gives level 3. Rounding before truncation means a ratio such as 2.996
        /// becomes 3.0 and counts as level 4.
        /// </summary>
        public int calc_dragon_level(int feed)
        {
            var dragon_level = (double) feed / (double) Runtime.toInt(context.defs.searchProperty(new Array<object>(new object[] {"common_data", "dragons", "feeds_per_level"})));
            var power = System.Math.Pow(10, 2);
            return (int) (Math.round(dragon_level * power) / power) + 1;
        }

        /// <summary>
        /// Same formula as calc_dragon_level but reads feed_counter from the record, treating a
        /// missing counter as 0, so a new dragon is level 1. feed_dragon, change_feed,
        /// breed_dragon, getEnemyBattleDragon, applyBuffToDragon and calc_feed_cost repeat this
        /// formula inline, so a change to the level rule must be made in all of them.
        /// </summary>
        public virtual int get_level(object dragon)
        {
            var dragon_level = (double) (Reflect.hasField(dragon, "feed_counter") ? (int) Runtime.getField_f(dragon, "feed_counter", 616977883, true) : 0) / (double) Runtime.toInt(context.defs.searchProperty(new Array<object>(new object[] {"common_data", "dragons", "feeds_per_level"})));
            var power = System.Math.Pow(10, 2);
            return (int) (Math.round(dragon_level * power) / power) + 1;
        }

        /// <summary>
        /// Walks the island's habitat_ids and reapplies amplifiers for each item whose def category
        /// is habitats; an island without habitat_ids returns at once, and ids with no map item are
        /// skipped.
        /// </summary>
        public virtual void recalculateIsleAmplifiers(int isleId, double time)
        {
            var isle = context.storage.getProperty(Runtime.concat("map.islands.", Runtime.toString(isleId)), true);
            if (!Reflect.hasField(isle, "habitat_ids"))
            {
                return;
            }

            var habitatIndex = 0;
            var values = (Array<int>) Array<object>.__hx_cast<int>((Array) Runtime.getField(isle, "habitat_ids", 379347488, true));
            while (habitatIndex < values.length)
            {
                var id = values[habitatIndex];
                habitatIndex++;
                if (!context.storage.has_property(Runtime.concat("map.items.", Runtime.toString(id))))
                {
                    continue;
                }

                var item = context.storage.getProperty(Runtime.concat("map.items.", Runtime.toString(id)), true);
                if (string.Equals(Runtime.toString(context.defs.searchProperty(new Array<object>(new object[] {"map_items", Runtime.toString(Runtime.getField(item, "type_id", 2027188096, true)), "category"}))), "habitats"))
                {
                    // The island record read at the start is passed on, so every habitat on it
                    // uses the same amplifiers map.
                    this.calculateHabitatDragonAmplifiers(item, isle, time);
                }
            }
        }

        /// <summary>
        /// Looks up the habitat record and its island with context.map.getIslandByItem, then reuses
        /// the per-habitat routine; addPerkToDragon and addDragonToLocation call this for the
        /// dragon's location.
        /// </summary>
        public virtual void recalculateHabitatAmplifiers(int habitatId, double time)
        {
            this.calculateHabitatDragonAmplifiers(context.storage.getProperty(Runtime.concat("map.items.", Runtime.toString(habitatId)), true), context.map.getIslandByItem(habitatId), time);
        }

        public virtual void calculateHabitatDragonAmplifiers(object habitat, object isle, double time)
        {
            // An island without an amplifiers map leaves each dragon's stored amplifier as it is;
            // no dragon is rewritten and no rate changes.
            if (Runtime.getField(isle, "amplifiers", 976069858, true) == null)
            {
                return;
            }

            // Amplifier keys are element bitmasks stored as strings; the key list is read once and
            // checked against each dragon in the habitat.
            var values = _DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(Runtime.getField(isle, "amplifiers", 976069858, true));
            var dragonIndex = 0;
            var array = (Array<int>) Array<object>.__hx_cast<int>((Array) Runtime.getField(habitat, "dragons_id", 2010411770, true));
            while (dragonIndex < array.length)
            {
                var dragon_id = array[dragonIndex];
                dragonIndex++;
                var dragon = context.storage.getProperty(Runtime.concat("map.dragons.", Runtime.toString(dragon_id)), true);
                var element_type = Null<object>.ofDynamic<int>(context.defs.searchProperty(new Array<object>(new object[] {"map_items", Runtime.toString(Runtime.getField(dragon, "type_id", 2027188096, true)), "element_types"})));
                // hasAmplifier starts true when the dragon already carries a nonzero up or down
                // value, so a dragon that no longer matches any key still gets a zeroed amplifier
                // written and its rate recalculated.
                var hasAmplifier = Reflect.hasField(dragon, "amplifier") && ((int) Runtime.getField_f(Runtime.getField(dragon, "amplifier", 1622212209, true), "amplifier_down", 1791564848, true) != 0 || (int) Runtime.getField_f(Runtime.getField(dragon, "amplifier", 1622212209, true), "amplifier_up", 1551588009, true) != 0);
                // amp holds fresh totals starting at zero for both fields; it replaces the stored
                // amplifier rather than adding to it, so running this twice gives the same result.
                var amp = new DynamicObject(new int[] { }, new object[] { }, new[] { 1551588009, 1791564848}, new double[] { 0, 0});
                var ignoreAmplifierDebuff = false;
                // Any ignore_amplifier_debuff perk in the dragon's perks turns off the value_down
                // part for every key below; a dragon with no perks list keeps the debuff.
                if ((Array<object>) Array<object>.__hx_cast<object>((Array) Runtime.getField(dragon, "perks", 1073374149, true)) != null)
                {
                    int perkc = 0;
                    int perksl = ((Array<object>) Array<object>.__hx_cast<object>((Array) Runtime.getField(dragon, "perks", 1073374149, true))).length;
                    while (perkc < perksl)
                    {
                        if (string.Equals(Runtime.toString(((Array<object>) Array<object>.__hx_cast<object>((Array) Runtime.getField(dragon, "perks", 1073374149, true)))[perkc++]), "ignore_amplifier_debuff"))
                        {
                            ignoreAmplifierDebuff = true;
                        }
                    }
                }

                var j = 0;
                while (j < values.length)
                {
                    var key = Runtime.toString(values[j]);
                    j++;
                    var keyInt = Std.parseInt(key).value;
                    // A key applies only when all of its bits are in the dragon's element mask.
                    // E.g. key 6 with mask 7: 7 & 6 = 6, applied; with mask 5: 5 & 6 = 4, not
                    // equal to 6, skipped.
                    if ((element_type.value & keyInt) != keyInt)
                    {
                        continue;
                    }

                    var itemAmplifier = Reflect.@field(Runtime.getField(isle, "amplifiers", 976069858, true), key);
                    var upTarget = amp;
                    // value_up from every matching key is summed, so two matching keys with
                    // value_up 10 and 5 give amplifier_up 15; value_down is summed the same way
                    // unless the perk above blocks it.
                    Runtime.setField_f(upTarget, "amplifier_up", 1551588009, (double) ((int) Runtime.getField_f(upTarget, "amplifier_up", 1551588009, true) + (int) Runtime.getField_f(itemAmplifier, "value_up", 1851423145, true)));
                    if (!ignoreAmplifierDebuff)
                    {
                        var downTarget = amp;
                        Runtime.setField_f(downTarget, "amplifier_down", 1791564848, (double) ((int) Runtime.getField_f(downTarget, "amplifier_down", 1791564848, true) + (int) Runtime.getField_f(itemAmplifier, "value_down", 166591280, true)));
                    }

                    // A single matching key is enough to write the amplifier, even when its values
                    // are zero.
                    hasAmplifier = true;
                }

                if (hasAmplifier)
                {
                    // change_rate reads the dragon again after this write, so calc_rate sees the
                    // new amplifier; with its default argument it also stores habitat cash before
                    // the rate change and updates the habitat rate after.
                    context.storage.set_property(Runtime.concat(Runtime.concat("map.dragons.", Runtime.toString(dragon_id)), ".amplifier"), amp);
                    this.change_rate(dragon_id, time, default(Null<bool>));
                }
            }
        }

        /// <summary>
        /// Throws when no record exists for the id; otherwise the name is stored as given.
        /// </summary>
        public virtual void renameDragon(int dragonId, string name)
        {
            if (!context.storage.has_property(Runtime.concat("map.dragons.", Runtime.toString(dragonId))))
            {
                throw HaxeException.wrap(new Error(Runtime.concat("No dragon with ID=", Runtime.toString(dragonId)), null));
            }

            context.storage.set_property(Runtime.concat(Runtime.concat("map.dragons.", Runtime.toString(dragonId)), ".name"), name);
        }

        /// <summary>
        /// Bracketed by storeHabitatCash and updateHabitatRate on the dragon's stored location, the
        /// same order change_rate and recalculateHabitatDragonRates use. updateHabitat defaults to
        /// true; false skips both habitat calls and the location_id read, which addDragonToLocation
        /// and createDragon use because they update the habitat themselves or have none.
        /// </summary>
        public virtual void setActivity(int dragonId, object activity, double time, Null<bool> updateHabitat)
        {
            var needsHabitatUpdates = !updateHabitat.hasValue ? true : updateHabitat.value;
            var locationId = needsHabitatUpdates ? Runtime.toInt(context.storage.getProperty(Runtime.concat(Runtime.concat("map.dragons.", Runtime.toString(dragonId)), ".location_id"), true)) : 0;
            if (needsHabitatUpdates)
            {
                context.map.habitats.storeHabitatCash(locationId, time);
            }

            // Callers pass null for activity when the dragon becomes free, as addDragonToLocation
            // and completeEvolution do.
            context.storage.set_property(Runtime.concat(Runtime.concat("map.dragons.", Runtime.toString(dragonId)), ".activity"), activity);
            if (needsHabitatUpdates)
            {
                context.map.habitats.updateHabitatRate(locationId, time);
            }
        }

        /// <summary>
        /// Adds the player's bonus_hp_percent token modifier for the dragon type;
        /// getEnemyBattleDragon skips this method and passes the opponent's max_hp modifier to
        /// calculateMaxHPWithTokenBonus instead.
        /// </summary>
        public virtual int calculateMaxHP(string typeId, int level, int rank)
        {
            return this.calculateMaxHPWithTokenBonus(typeId, level, rank, context.tokens.getBonusModifierForDragon(typeId, "bonus_hp_percent"));
        }

        /// <summary>
        /// Rank bonus is the power_bonus_coef of dlf.rangs.&lt;rank&gt;, and the bonuses add
        /// linearly before the truncation to int. E.g. base 1000, rank coef 0.1 and token bonus
        /// 0.05 give (1 + 0.1 + 0.05) * 1000 = 1150.
        /// </summary>
        public virtual int calculateMaxHPWithTokenBonus(string typeId, int level, int rank, double tokenBonus)
        {
            var hpBaseValue = this.calculateBaseHp(typeId, level);
            var rankBonus = Null<object>.ofDynamic<double>(context.defs.searchProperty(new Array<object>(new object[] {"dlf", "rangs", Std.@string(rank), "power_bonus_coef"}))).value;
            return (int) ((1 + rankBonus + tokenBonus) * hpBaseValue);
        }

        /// <summary>
        /// HP curve: (y0 + A * e^(r0 * level)) * (base_power^0.43 + 0.2 * level) / 9, where
        /// base_power comes from dlf_common.base_power for the type's rarity and y0, A and r0 from
        /// dlf_common.dragon_hp_constants.
        /// </summary>
        public virtual double calculateBaseHp(string typeId, int level)
        {
            var type = Runtime.toString(CopyObject.copyObject<object>(Runtime.toString(context.defs.searchProperty(new Array<object>(new object[] {"map_items", typeId, "rarity"})))));
            var level_base_damage_item = Runtime.toInt(context.defs.searchProperty(new Array<object>(new object[] {"dlf", "dlf_common", "base_power", type})));
            var dragonHPConstants = CopyObject.copyObject<object>(context.defs.searchProperty(new Array<object>(new object[] {"dlf", "dlf_common", "dragon_hp_constants"})));
            return (Runtime.getField_f(dragonHPConstants, "y0", 27031, true) + Runtime.getField_f(dragonHPConstants, "A", 65, true) * System.Math.Exp(Runtime.getField_f(dragonHPConstants, "r0", 25470, true) * level)) * (System.Math.Pow((double) level_base_damage_item, 0.43) + level * 0.2) / 9;
        }

        /// <summary>
        /// Resolves the skill def by id and leaves the damage formula to context.player.battles.ai;
        /// getBestDragonsInfoForFight ranks dragons with this value.
        /// </summary>
        public virtual double calculateBaseSkillDamage(string dragonDefId, int skillTypeId, int level, int rank)
        {
            var skill = CopyObject.copyObject<object>(context.defs.searchProperty(new Array<object>(new object[] {"dlf", "skills", Std.@string(skillTypeId)})));
            return context.player.battles.ai.calculateBaseSkillDamage(dragonDefId, skill, level, rank);
        }

        /// <summary>
        /// Without armor_id both returned multipliers are 1, so callers can multiply
        /// unconditionally.
        /// </summary>
        public virtual object calculatePureArmorModifiers(int dragonId)
        {
            if (!context.storage.has_property(Runtime.concat(Runtime.concat("map.dragons.", Runtime.toString(dragonId)), ".armor_id")))
            {
                return new DynamicObject(new int[] { }, new object[] { }, new[] { 509831552, 1611660232}, new double[] { 1, 1});
            }

            // The armor is rebuilt from forge storage, then the battle AI is asked twice: with the
            // armor as first argument for the damage modifier and as second argument for the hp
            // modifier; the result holds the hp value first and the damage value second.
            var armor = this.createBattleArmor(Runtime.toInt(context.storage.getProperty(Runtime.concat(Runtime.concat("map.dragons.", Runtime.toString(dragonId)), ".armor_id"), true)));
            var damageModifier = context.player.battles.ai.getArmorModifier(armor, null);
            var hpModifier = context.player.battles.ai.getArmorModifier(null, armor);
            return new DynamicObject(new int[] { }, new object[] { }, new[] { 509831552, 1611660232}, new double[] { hpModifier, damageModifier});
        }

        /// <summary>
        /// Walks dlf.rangs in orderedKeys order, keeps the last rank whose required_victories is at
        /// or below victories and stops at the first rank above it, so thresholds must rise in key
        /// order. E.g. ranks 0:0, 1:10, 2:25 and 12 victories: 0 and 1 pass, 2 stops the loop,
        /// result 1. If the first rank already needs more, the result stays 0.
        /// </summary>
        public virtual int calculateDragonRank(int victories)
        {
            var rank = 0;
            var ranks_table = CopyObject.copyObject<object>(context.defs.searchProperty(new Array<object>(new object[] {"dlf", "rangs"})));
            var values = _DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(ranks_table);
            {
                var keyIndex = 0;
                while (keyIndex < values.length)
                {
                    var ranking = Runtime.toString(values[keyIndex]);
                    keyIndex++;
                    if (Runtime.compare((int) Runtime.getField_f(Reflect.@field(ranks_table, ranking), "required_victories", 1176294032, true), victories) <= 0)
                    {
                        rank = Std.parseInt(ranking).value;
                    }
                    else
                    {
                        break;
                    }
                }
            }

            return rank;
        }

        /// <summary>
        /// Amulet HP multiplier for the given dragon object, taken from the armors helper;
        /// getBattleModel and getEnemyBattleDragon apply the same multiplier to their battle
        /// objects.
        /// </summary>
        public double getArmorMaxHPModifier(object dragon)
        {
            return this.armors.amulets.calculateHPModifier(this.armors.amulets.extractAmulets(dragon));
        }

        /// <summary>
        /// Builds a battle model for another player's dragon from a plain record; only defs are
        /// looked up, never this player's storage. modifiers is keyed by type_id, and when an entry
        /// exists its damage and max_hp values take the place of the token bonuses used for the
        /// player's own dragons.
        /// </summary>
        public virtual object getEnemyBattleDragon(object dragon, string dragonId, string playerId, object modifiers)
        {
            // Same formula as get_level, but feed_counter is read directly without a presence
            // check.
            var dragon_level = (double) (int) Runtime.getField_f(dragon, "feed_counter", 616977883, true) / (double) Runtime.toInt(context.defs.searchProperty(new Array<object>(new object[] {"common_data", "dragons", "feeds_per_level"})));
            var power = System.Math.Pow(10, 2);
            var level = (int) (Math.round(dragon_level * power) / power) + 1;
            // victoryCount holds the rank derived from victory_count, and it is passed as the rank
            // argument to the HP formula and stored in the same field getBattleModel fills with
            // dragon_rank.
            var victoryCount = this.calculateDragonRank((int) Runtime.getField_f(dragon, "victory_count", 1930600802, true));
            var skillsDamageModifier = 0.0;
            var hpModifier = 0.0;
            if (Reflect.hasField(modifiers, Runtime.toString(Runtime.getField(dragon, "type_id", 2027188096, true))))
            {
                skillsDamageModifier = Runtime.getField_f(Reflect.@field(modifiers, Runtime.toString(Runtime.getField(dragon, "type_id", 2027188096, true))), "damage", 501518447, true);
                hpModifier = Runtime.getField_f(Reflect.@field(modifiers, Runtime.toString(Runtime.getField(dragon, "type_id", 2027188096, true))), "max_hp", 1046390019, true);
            }

            var maxHP = this.calculateMaxHPWithTokenBonus(Runtime.toString(Runtime.getField(dragon, "type_id", 2027188096, true)), level, victoryCount, hpModifier);
            object battleDragon = null;
            // The uid is playerId, a dollar sign, then dragonId, the same form getBattleModel
            // builds from player.social_id and the dragon id.
            var dragon_uid = Runtime.concat(Runtime.concat(playerId, "$"), dragonId);
            var dragonName = Runtime.toString(Runtime.getField(dragon, "name", 1224700491, true));
            var dragonTypeId = Runtime.toString(Runtime.getField(dragon, "type_id", 2027188096, true));
            var skills = this.createBattleSkills((Array<int>) Array<object>.__hx_cast<int>((Array) Runtime.getField(dragon, "selected_skill_ids", 431669542, true)));
            // max_hp and cur_hp both start at maxHP; the damage modifier sits in the field
            // getBattleModel fills with the damage token bonus.
            battleDragon = new DynamicObject(new[] { 23515, 224712667, 431669542, 1224700491}, new object[] { dragon_uid, dragonTypeId, skills, dragonName}, new[] { 62707966, 1006981042, 1046390019, 1054432167, 1269058984, 1919096196}, new double[] { 0, skillsDamageModifier, maxHP, maxHP, victoryCount, level});
            if (Reflect.hasField(dragon, "armor"))
            {
                // The record's armor object is taken over as it is; getBattleModel instead builds
                // armor from armor_id through createBattleArmor.
                Runtime.setField(battleDragon, "armor", 629911167, Runtime.getField(dragon, "armor", 629911167, true));
            }

            // Runs after armor is attached, since the battle object is what extractAmulets
            // receives. cur_hp becomes maxHP times the amulet modifier, truncated, and the value
            // returned by that write is truncated again into max_hp, so both fields end equal.
            Runtime.setField_f(battleDragon, "max_hp", 1046390019, (double) (int) Runtime.setField_f(battleDragon, "cur_hp", 1054432167, (double) (int) (maxHP * this.armors.amulets.calculateHPModifier(this.armors.amulets.extractAmulets(battleDragon)))));
            return battleDragon;
        }

        public virtual object getBattleModel(int dragon_id, double time)
        {
            // A missing record throws with the id in the message before any other read.
            if (!context.storage.has_property(Runtime.concat("map.dragons.", Runtime.toString(dragon_id))))
            {
                throw HaxeException.wrap(new Error(Runtime.concat(Runtime.concat("Trying to get battle model for nonexistent dragon ", Runtime.toString(dragon_id)), "!"), null));
            }

            var battle_dragon = context.storage.getProperty(Runtime.concat("map.dragons.", Runtime.toString(dragon_id)), true);
            // Only dragons whose state.state_id equals DRAGON_NORMAL_STATE can fight; eggs and
            // egg-complete dragons throw.
            if ((int) Runtime.getField_f(Runtime.getField(battle_dragon, "state", 67859985, true), "state_id", 1602706569, true) != Dragons.DRAGON_NORMAL_STATE)
            {
                throw HaxeException.wrap(new Error("An attempt to start the battle with the dragon with invalid state.", null));
            }

            // A dragon without a name gets an empty string.
            var dragonName = context.storage.has_property(Runtime.concat(Runtime.concat("map.dragons.", Runtime.toString(dragon_id)), ".name")) ? Runtime.toString(context.storage.getProperty(Runtime.concat(Runtime.concat("map.dragons.", Runtime.toString(dragon_id)), ".name"), true)) : string.Empty;
            var dragon_level = this.get_level(battle_dragon);
            int dragon_victory_count;
            // A missing victory_count is written as 0 here, so building a battle model also fills
            // in that field for DLFAddVictoryCountToDragon and later reads.
            if (context.storage.has_property(Runtime.concat(Runtime.concat("map.dragons.", Runtime.toString(dragon_id)), ".victory_count")))
            {
                dragon_victory_count = Runtime.toInt(context.storage.getProperty(Runtime.concat(Runtime.concat("map.dragons.", Runtime.toString(dragon_id)), ".victory_count"), true));
            }
            else
            {
                context.storage.set_property(Runtime.concat(Runtime.concat("map.dragons.", Runtime.toString(dragon_id)), ".victory_count"), 0);
                dragon_victory_count = 0;
            }

            var dragon_rank = this.calculateDragonRank(dragon_victory_count);
            var maxHP = this.calculateMaxHP(Runtime.toString(Runtime.getField(battle_dragon, "type_id", 2027188096, true)), dragon_level, dragon_rank);
            object battleDragonObject = null;
            // The uid joins player.social_id and the dragon id with a dollar sign, matching the
            // form getEnemyBattleDragon builds.
            var dragon_uid = Runtime.concat(Runtime.concat(Runtime.toString(context.storage.getProperty("player.social_id", true)), "$"), Runtime.toString(dragon_id));
            var dragonTypeId = Runtime.toString(Runtime.getField(battle_dragon, "type_id", 2027188096, true));
            // Skills come from the skill ids held in the slots, in slot order, with empty and egg
            // slots dropped.
            var skills = this.createBattleSkills(this.getSelectedSkillIds((Array<object>) Array<object>.__hx_cast<object>((Array) Runtime.getField(battle_dragon, "skill_slots", 1863860295, true))));
            // The bonus_damage_percent token modifier goes into the same field
            // getEnemyBattleDragon fills with the opponent's damage modifier.
            var tokenBonus = context.tokens.getBonusModifierForDragon(Runtime.toString(Runtime.getField(battle_dragon, "type_id", 2027188096, true)), "bonus_damage_percent");
            battleDragonObject = new DynamicObject(new[] { 23515, 224712667, 431669542, 1224700491}, new object[] { dragon_uid, dragonTypeId, skills, dragonName}, new[] { 62707966, 1006981042, 1046390019, 1054432167, 1269058984, 1919096196}, new double[] { 0, tokenBonus, maxHP, maxHP, dragon_rank, dragon_level});
            if (Reflect.hasField(battle_dragon, "armor_id"))
            {
                // Armor is attached before the HP step below, because extractAmulets reads from
                // the battle object.
                Runtime.setField(battleDragonObject, "armor", 629911167, this.createBattleArmor(Runtime.toInt(Runtime.getField(battle_dragon, "armor_id", 2058329307, true))));
            }

            // Same step as in getEnemyBattleDragon: cur_hp becomes maxHP times the amulet
            // modifier, truncated, and max_hp takes that same value.
            Runtime.setField_f(battleDragonObject, "max_hp", 1046390019, (double) (int) Runtime.setField_f(battleDragonObject, "cur_hp", 1054432167, (double) (int) (maxHP * this.armors.amulets.calculateHPModifier(this.armors.amulets.extractAmulets(battleDragonObject)))));
            return battleDragonObject;
        }

        public virtual object createBattleArmor(int armorId)
        {
            // Reads forge_storage.items.<armorId>; level falls back to 1 when the stored item has
            // none.
            var armor = context.storage.getProperty(Runtime.concat("forge_storage.items.", Runtime.toString(armorId)), true);
            object battleArmor = null;
            var armorTypeId = Runtime.toString(Runtime.getField(armor, "type_id", 2027188096, true));
            var level = Reflect.hasField(armor, "level") ? Null<object>.ofDynamic<int>(Runtime.getField(armor, "level", 1919096196, true)) : new Null<int>(1, true);
            battleArmor = new DynamicObject(new[] { 1919096196, 2027188096}, new object[] { level.toDynamic(), armorTypeId}, new int[] { }, new double[] { });
            // slots are taken over only when the item has them, so the battle armor may lack the
            // field.
            if (Reflect.hasField(armor, "slots"))
            {
                Runtime.setField(battleArmor, "slots", 2127323317, Runtime.getField(armor, "slots", 2127323317, true));
            }

            return battleArmor;
        }

        public object createBattleAmulet(int amuletId)
        {
            // Builds the minimal battle form of an amulet, holding only its type_id from forge
            // storage.
            var amuletTypeId = Runtime.toString(context.storage.getProperty(Runtime.concat(Runtime.concat("forge_storage.items.", Runtime.toString(amuletId)), ".type_id"), true));
            return new DynamicObject(new[] { 2027188096}, new object[] { amuletTypeId}, new int[] { }, new double[] { });
        }

        /// <summary>
        /// Returns an object keyed by skill id string; each entry holds the numeric id and the
        /// skill's CoolDownOnStart from dlf.skills. The same id given twice produces one entry,
        /// because the second setField overwrites the first.
        /// </summary>
        public virtual object createBattleSkills(Array<int> skills)
        {
            var result = new DynamicObject(new int[] { }, new object[] { }, new int[] { }, new double[] { });
            var skillIndex = 0;
            while (skillIndex < skills.length)
            {
                var id = skills[skillIndex];
                skillIndex++;
                var skillId = Std.@string(id);
                object skill = null;
                var coolDawn = Null<object>.ofDynamic<int>(context.defs.searchProperty(new Array<object>(new object[] {"dlf", "skills", Std.@string(id), "CoolDownOnStart"})));
                skill = new DynamicObject(new[] { 1685813195}, new object[] { coolDawn.toDynamic()}, new[] { 23515}, new double[] { id});
                Reflect.setField(result, skillId, skill);
            }

            return result;
        }

        /// <summary>
        /// Keeps skill_id values greater than -1 in slot order, so slots built with -1 (egg slots
        /// or open slots without a default skill) are dropped.
        /// </summary>
        public virtual Array<int> getSelectedSkillIds(Array<object> slots)
        {
            var result = new Array<int>(new int[] { });
            var slotIndex = 0;
            while (slotIndex < slots.length)
            {
                var slot = slots[slotIndex];
                slotIndex++;
                if (Runtime.compare((int) Runtime.getField_f(slot, "skill_id", 93121801, true), -1) > 0)
                {
                    result.push((int) Runtime.getField_f(slot, "skill_id", 93121801, true));
                }
            }

            return result;
        }

        public virtual void feed_dragon(int item_id, double time)
        {
            // Throws before any cost is computed when no record exists for the id.
            if (!context.storage.has_property(Runtime.concat("map.dragons.", Runtime.toString(item_id))))
            {
                throw HaxeException.wrap(new Error("Trying to feed nonexistent dragon!", null));
            }

            // feed_table is indexed by level - 1; its first entry is the cost at level 1.
            var feed_cost = (Array<int>) Array<object>.__hx_cast<int>((Array) CopyObject.copyObject<object>((Array<int>) Array<object>.__hx_cast<int>((Array) context.defs.searchProperty(new Array<object>(new object[] {"feed_table"})))));
            var dragon = context.storage.getProperty(Runtime.concat("map.dragons.", Runtime.toString(item_id)), true);
            var feedCounter = Reflect.hasField(dragon, "feed_counter") ? (int) Runtime.getField_f(dragon, "feed_counter", 616977883, true) : 0;
            var dragon_level = (double) feedCounter / (double) Runtime.toInt(context.defs.searchProperty(new Array<object>(new object[] {"common_data", "dragons", "feeds_per_level"})));
            var power = System.Math.Pow(10, 2);
            var level = (int) (Math.round(dragon_level * power) / power) + 1;
            // A stored current_feed_cost, written by updateDragonFeedCost, takes precedence over
            // the table, which serves dragons without one. The value sits in a one-element array
            // so the closure given to doEvent shares it.
            var feedCost = new[] { Reflect.hasField(dragon, "current_feed_cost") ? Null<object>.ofDynamic<int>(Runtime.getField(dragon, "current_feed_cost", 834379592, true)) : new Null<int>(feed_cost[level - 1], true) };
            var dragonRarity = Runtime.toString(CopyObject.copyObject<object>(Runtime.toString(context.defs.searchProperty(new Array<object>(new object[] {"map_items", Runtime.toString(Runtime.getField(dragon, "type_id", 2027188096, true)), "rarity"})))));
            // The rarity multiplier is applied on top, truncated: cost 150 with modifier 1.5 gives
            // 225. A rarity without a modifier leaves the cost unchanged.
            var rarityModifier = Null<object>.ofDynamic<double>(context.defs.searchProperty(new Array<object>(new object[] {"common_data", "dragons", "rarity_feed_cost_modifiers", Std.@string(dragonRarity)})));
            if (rarityModifier.hasValue)
            {
                feedCost[0] = new Null<int>((int) (feedCost[0].value * rarityModifier.value), true);
            }

            // context.events.doEvent receives the time and the current cost and returns the cost
            // that is charged.
            feedCost[0] = new Null<int>(context.events.doEvent<int>(time, feedCost[0].value, new Dragons_feed_dragon_424__Fun(feedCost)), true);
            // A missing player.food counts as 0; the comparison is strict, so food equal to the
            // cost is enough.
            if ((context.storage.has_property("player.food") ? Runtime.toDouble(context.storage.getProperty("player.food", true)) : 0) < feedCost[0].value)
            {
                throw HaxeException.wrap(new Error("not_enough_resources", null));
            }
            else
            {
                // Food is spent first, then change_feed raises feed_counter by one and runs any
                // level-change updates, then check_for_new_perks judges perk eligibility at the
                // new level.
                context.player.reduce_food(feedCost[0].value, Reason_Impl_.CreateFeed(Runtime.toString(Runtime.getField(dragon, "type_id", 2027188096, true))));
                this.change_feed(item_id, time, feedCounter + 1);
                this.check_for_new_perks(item_id);
            }
        }

        /// <summary>
        /// Writes the new feed counter. If the level changed, it updates rate, xp, feed cost, skill
        /// slots, team power and tokens. The cap is checked against the level before the change, so
        /// the feed that reaches the max level is still accepted, and further feeds that raise the
        /// counter throw max_feed_reached.
        /// </summary>
        public virtual void change_feed(int id, double time, int new_feed)
        {
            // The level is read from the stored counter before the write and compared below with
            // the level of new_feed.
            var dragon = context.storage.getProperty(Runtime.concat("map.dragons.", Runtime.toString(id)), true);
            var lvl = this.get_level(dragon);
            // oldFeed lets a counter that stays equal or goes down pass even at max level, which
            // is how reset_perks lowers the feed.
            var oldFeed = Reflect.hasField(dragon, "feed_counter") ? (int) Runtime.getField_f(dragon, "feed_counter", 616977883, true) : 0;
            if (lvl < this.get_max_dragon_level(dragon) || new_feed <= oldFeed)
            {
                context.storage.set_property(Runtime.concat(Runtime.concat("map.dragons.", Runtime.toString(id)), ".feed_counter"), new_feed);
            }
            else
            {
                throw HaxeException.wrap(new Error("max_feed_reached", null));
            }

            var dragon_level = (double) new_feed / (double) Runtime.toInt(context.defs.searchProperty(new Array<object>(new object[] {"common_data", "dragons", "feeds_per_level"})));
            var power = System.Math.Pow(10, 2);
            // The level of new_feed is compared with the level read before the write; any change,
            // up or down, runs the whole block below, including the xp grant.
            if ((int) (Math.round(dragon_level * power) / power) + 1 != lvl)
            {
                // change_rate reads the dragon again, so it sees the new feed_counter; the dragon
                // variable here is only used for its type_id.
                this.change_rate(id, time, default(Null<bool>));
                context.player.add_xp(Runtime.toInt(context.defs.searchProperty(new Array<object>(new object[] {"common_data", "dragons", "xp_per_level"}))), Reason_Impl_.CreateFeed(Runtime.toString(Runtime.getField(dragon, "type_id", 2027188096, true))));
                this.updateDragonFeedCost(id, time);
                // Higher levels can open egg slots; the null second argument keeps the normal
                // open-slot rules.
                this.DLFUpdateSkillSlotsForDragon(id, null);
                context.player.tournament.updateDragonsTeamPower();
                context.tokens.changeTokensByChangeDragonState(Runtime.toString(Runtime.getField(dragon, "type_id", 2027188096, true)), "min_level", time);
            }
        }

        public virtual void updateDragonFeedCost(int dragonId, double time)
        {
            // Counts the dragon's feed_cost perks and stores the cost of its next feed;
            // feed_dragon prefers this stored value and applies the rarity multiplier on top of
            // it.
            var dragonPerkCount = this.get_perk_count(context.storage.getProperty(Runtime.concat("map.dragons.", Runtime.toString(dragonId)), false), "feed_cost");
            context.storage.set_property(Runtime.concat(Runtime.concat("map.dragons.", Runtime.toString(dragonId)), ".current_feed_cost"), this.calc_feed_cost(dragonId, dragonPerkCount, time));
        }

        public virtual void DLFUpdateSkillSlotsForDragon(int dragonId, Array<int> forcedSkills)
        {
            var dragon = context.storage.getProperty(Runtime.concat("map.dragons.", Runtime.toString(dragonId)), true);
            // A dragon without slots gets them built instead and the method returns; dragons from
            // createEgg, createDragon and createDragonFromRandomEgg take this path, since they are
            // stored with skill_slots null.
            if ((Array<object>) Array<object>.__hx_cast<object>((Array) Runtime.getField(dragon, "skill_slots", 1863860295, true)) == null)
            {
                this.DLFActualizeSkillSlotsForDragon(dragonId);
                return;
            }

            var element = CopyObject.copyObject<object>(context.defs.searchProperty(new Array<object>(new object[] {"map_items", Runtime.toString(Runtime.getField(dragon, "type_id", 2027188096, true))})));
            var level = context.map.dragons.get_level(dragon);
            // Slot definitions for the rarity and the stored slots are indexed in parallel, so the
            // stored list must be at least as long as the definition list.
            var slotsByRarity = (Array<object>) Array<object>.__hx_cast<object>((Array) CopyObject.copyObject<object>((Array<object>) Array<object>.__hx_cast<object>((Array) context.defs.searchProperty(new Array<object>(new object[] {"dlf", "slots_number_requirement", Runtime.toString(Runtime.getField(element, "rarity", 976735275, true))})))));
            var dragonSlots = (Array<object>) Array<object>.__hx_cast<object>((Array) context.storage.getProperty(Runtime.concat(Runtime.concat("map.dragons.", Runtime.toString(dragonId)), ".skill_slots"), true));
            // evolution_counter defaults to 0, matching get_max_dragon_level, so stage-gated slots
            // stay closed for a dragon that never evolved.
            var dragonEvolution = Reflect.hasField(dragon, "evolution_counter") ? Null<object>.ofDynamic<int>(Runtime.getField(dragon, "evolution_counter", 380003768, true)) : new Null<int>(0, true);
            var defSkillsId = (Array<int>) Array<object>.__hx_cast<int>((Array) CopyObject.copyObject<object>((Array<int>) Array<object>.__hx_cast<int>((Array) context.defs.searchProperty(new Array<object>(new object[] {"map_items", Runtime.toString(Runtime.getField(dragon, "type_id", 2027188096, true)), "default_skill_id"})))));
            {
                var i = 0;
                var j = slotsByRarity.length;
                while (i < j)
                {
                    var index = i++;
                    var state = this.getSlotState(slotsByRarity[index], level, dragonEvolution.value);
                    var slot = dragonSlots[index];
                    // A non-empty forcedSkills overrides the state rules: the first
                    // forcedSkills.length slots become open with the given skills and the rest
                    // keep their stored values. E.g. 4 slot defs and forced [7, 9]: slots 0 and 1
                    // open with 7 and 9, slots 2 and 3 unchanged.
                    if (forcedSkills != null && forcedSkills.length > 0)
                    {
                        if (index < forcedSkills.length)
                        {
                            Runtime.setField_f(slot, "state", 67859985, 1.0);
                            Runtime.setField_f(slot, "skill_id", 93121801, (double) forcedSkills[index]);
                        }
                    }
                    else if ((int) Runtime.getField_f(slot, "state", 67859985, true) == Dragons.DRAGON_EGG_STATE && state == Dragons.DRAGON_EGG_COMPLETE_STATE)
                    {
                        Runtime.setField_f(slot, "state", 67859985, (double) state);
                        Runtime.setField_f(slot, "skill_id", 93121801, (double) (index < defSkillsId.length ? defSkillsId[index] : -1));
                    }
                }
            }
            // The whole slot list is written back, including slots that did not change.
            context.storage.set_property(Runtime.concat(Runtime.concat("map.dragons.", Runtime.toString(dragonId)), ".skill_slots"), dragonSlots);
        }

        public virtual int getSlotState(object slotDef, int level, int evolutionCount)
        {
            // A slot whose definition is not marked available stays an egg regardless of level or
            // stage.
            if (!Runtime.toBool(Runtime.getField(slotDef, "available", 2005096905, true)))
            {
                return Dragons.DRAGON_EGG_STATE;
            }

            // min_level and evolution_counter thresholds are optional, and equal values pass. E.g.
            // min_level 10: level 9 keeps the slot an egg, level 10 opens it.
            if (Reflect.hasField(slotDef, "min_level") && Runtime.compare(level, Runtime.getField(slotDef, "min_level", 318629847, true)) < 0)
            {
                return Dragons.DRAGON_EGG_STATE;
            }

            if (Reflect.hasField(slotDef, "evolution_counter") && Runtime.compare(evolutionCount, Runtime.getField(slotDef, "evolution_counter", 380003768, true)) < 0)
            {
                return Dragons.DRAGON_EGG_STATE;
            }

            return Dragons.DRAGON_EGG_COMPLETE_STATE;
        }

        /// <summary>
        /// Builds skill_slots from scratch only when none exist; existing slots are left untouched,
        /// which makes a second call harmless.
        /// </summary>
        public virtual void DLFActualizeSkillSlotsForDragon(int dragonId)
        {
            var dragon = context.storage.getProperty(Runtime.concat("map.dragons.", Runtime.toString(dragonId)), true);
            if ((Array<object>) Array<object>.__hx_cast<object>((Array) Runtime.getField(dragon, "skill_slots", 1863860295, true)) != null)
            {
                return;
            }

            var level = context.map.dragons.get_level(dragon);
            var dragonEvolution = Reflect.hasField(dragon, "evolution_counter") ? Null<object>.ofDynamic<int>(Runtime.getField(dragon, "evolution_counter", 380003768, true)) : new Null<int>(0, true);
            var element = Runtime.toString(CopyObject.copyObject<object>(Runtime.toString(context.defs.searchProperty(new Array<object>(new object[] {"map_items", Runtime.toString(Runtime.getField(dragon, "type_id", 2027188096, true)), "rarity"})))));
            var slotsByRarity = (Array<object>) Array<object>.__hx_cast<object>((Array) CopyObject.copyObject<object>((Array<object>) Array<object>.__hx_cast<object>((Array) context.defs.searchProperty(new Array<object>(new object[] {"dlf", "slots_number_requirement", element})))));
            var defSkillsId = (Array<int>) Array<object>.__hx_cast<int>((Array) CopyObject.copyObject<object>((Array<int>) Array<object>.__hx_cast<int>((Array) context.defs.searchProperty(new Array<object>(new object[] {"map_items", Runtime.toString(Runtime.getField(dragon, "type_id", 2027188096, true)), "default_skill_id"})))));
            var skills = new Array<object>(new object[] { });
            {
                var i = 0;
                var j = slotsByRarity.length;
                while (i < j)
                {
                    var index = i++;
                    var state = this.getSlotState(slotsByRarity[index], level, dragonEvolution.value);
                    // One slot per definition for the rarity; an open slot gets the type's default
                    // skill at its index, or -1 when the default list is shorter, and an egg slot
                    // always gets -1.
                    skills.push(new DynamicObject(new int[] { }, new object[] { }, new[] { 67859985, 93121801}, new double[] { state, state == Dragons.DRAGON_EGG_COMPLETE_STATE && index < defSkillsId.length ? defSkillsId[index] : -1}));
                }
            }
            context.storage.set_property(Runtime.concat(Runtime.concat("map.dragons.", Runtime.toString(dragonId)), ".skill_slots"), skills);
        }

        /// <summary>
        /// Counts the slots that would be open for a given rarity, level and stage without reading
        /// or writing any dragon.
        /// </summary>
        public virtual int getOpenSkillSlotsCountForParameters(string rarity, int level, int evolutionCount)
        {
            var slotsOpen = 0;
            var slotIndex = 0;
            var slotsByRarity = (Array<object>) Array<object>.__hx_cast<object>((Array) CopyObject.copyObject<object>((Array<object>) Array<object>.__hx_cast<object>((Array) context.defs.searchProperty(new Array<object>(new object[] {"dlf", "slots_number_requirement", rarity})))));
            while (slotIndex < slotsByRarity.length)
            {
                var slot = slotsByRarity[slotIndex];
                slotIndex++;
                if (this.getSlotState(slot, level, evolutionCount) == Dragons.DRAGON_EGG_COMPLETE_STATE)
                {
                    slotsOpen++;
                }
            }

            return slotsOpen;
        }

        public virtual void check_for_new_perks(int id)
        {
            var dragon = context.storage.getProperty(Runtime.concat("map.dragons.", Runtime.toString(id)), true);
            var dragon_level = this.get_level(dragon);
            var perks_c = 0;
            // Counts the earned perks from perk_levels. E.g. perk_levels [5, 10, 15] at level 12
            // gives 2.
            var perk_levels = (Array<int>) Array<object>.__hx_cast<int>((Array) CopyObject.copyObject<object>((Array<int>) Array<object>.__hx_cast<int>((Array) context.defs.searchProperty(new Array<object>(new object[] {"common_data", "dragons", "perk_levels"})))));
            {
                var i = 0;
                while (i < perk_levels.length)
                {
                    var required_dragon_level = perk_levels[i];
                    ++i;
                    if (required_dragon_level <= dragon_level)
                    {
                        ++perks_c;
                    }
                }
            }

            // When fewer perks are owned than earned, a new pair is offered through
            // generate_perks; a dragon without a perks field is behind as soon as any perk is
            // earned.
            if (Reflect.hasField(dragon, "perks") ? ((Array<object>) Array<object>.__hx_cast<object>((Array) Runtime.getField(dragon, "perks", 1073374149, true))).length < perks_c : perks_c > 0)
            {
                this.generate_perks(id);
            }
            else if (new Null<bool>(Reflect.hasField(dragon, "perks_reset") && Runtime.toBool(Runtime.getField(dragon, "perks_reset", 656053909, true)), true).value)
            {
                context.storage.set_property(Runtime.concat(Runtime.concat("map.dragons.", Runtime.toString(id)), ".perks_reset"), default(Null<bool>).toDynamic());
            }
        }

        public virtual void generate_perks(int dragonId)
        {
            var dragon = context.storage.getProperty(Runtime.concat("map.dragons.", Runtime.toString(dragonId)), true);
            // An existing offer in perks_available is kept, so repeated calls do not reroll it;
            // addPerkToDragon clears the offer after a choice.
            if ((Array<object>) Array<object>.__hx_cast<object>((Array) Runtime.getField(dragon, "perks_available", 1044545935, true)) != null)
            {
                return;
            }

            // The pool comes from getAvailabePerks, so level, element and max_count restrictions
            // apply to both picks.
            var dragon_available_perks = this.getAvailabePerks(dragon);
            var firstPerk = this.getRandomPerk(dragonId, dragon_available_perks);
            // The first pick is removed from the pool before the second draw, so the two offered
            // perks differ; with only one perk in the pool the second draw ends in
            // get_random_perk's error.
            Reflect.deleteField(dragon_available_perks, firstPerk);
            var secondPerk = this.getRandomPerk(dragonId, dragon_available_perks);
            context.storage.set_property(Runtime.concat(Runtime.concat("map.dragons.", Runtime.toString(dragonId)), ".perks_available"), new Array<object>(new object[] {firstPerk, secondPerk}));
        }

        /// <summary>
        /// Appends perk ids to the dragon's perks_queue, or takes the given list as the queue when
        /// none exists; getRandomPerk serves queued perks before any random draw. The storage path
        /// is built from the record's item_id.
        /// </summary>
        public virtual void addPerksToQueue(object dragon, Array<object> perks)
        {
            var current_perks_queue = (Array<object>) Array<object>.__hx_cast<object>((Array) Runtime.getField(dragon, "perks_queue", 507304535, true));
            if (current_perks_queue == null)
            {
                current_perks_queue = perks;
            }
            else
            {
                var i = 0;
                while (i < perks.length)
                {
                    var perk = Runtime.toString(perks[i]);
                    ++i;
                    current_perks_queue.push(perk);
                }
            }

            context.storage.set_property(Runtime.concat(Runtime.concat("map.dragons.", Runtime.toString((int) Runtime.getField_f(dragon, "item_id", 1602280135, true))), ".perks_queue"), current_perks_queue);
        }

        public virtual object getAvailabePerks(object dragon)
        {
            // Starts from every entry in perks_table and keeps those the restrictions below allow;
            // the result maps perk id to its table entry.
            var apt = CopyObject.copyObject<object>(context.defs.searchProperty(new Array<object>(new object[] {"perks_table"})));
            var avalibalePerks = new DynamicObject(new int[] { }, new object[] { }, new int[] { }, new double[] { });
            var values = _DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(apt);
            {
                var i = 0;
                while (i < values.length)
                {
                    var perk_id = Runtime.toString(values[i]);
                    ++i;
                    // level_up is withheld once the dragon has reached the max level for its
                    // evolution stage.
                    if (string.Equals(perk_id, "level_up") && this.get_level(dragon) >= this.get_max_dragon_level(dragon))
                    {
                        continue;
                    }

                    var perk = Reflect.@field(apt, perk_id);
                    // restrictions are optional; each rule that is present can remove the perk on
                    // its own.
                    if (Runtime.getField(perk, "restrictions", 1109859047, true) != null)
                    {
                        // min_dragon_level above the current level removes the perk; an equal
                        // level keeps it.
                        if (Null<object>.ofDynamic<int>(Runtime.getField(Runtime.getField(perk, "restrictions", 1109859047, true), "min_dragon_level", 1512869157, true)).hasValue && Runtime.compare(Runtime.getField(Runtime.getField(perk, "restrictions", 1109859047, true), "min_dragon_level", 1512869157, true), this.get_level(dragon)) > 0)
                        {
                            continue;
                        }

                        // multi_element_type true removes the perk for dragons whose type mask has
                        // at most one bit, using the same bit test as isSingleElement.
                        if (Null<object>.ofDynamic<bool>(Runtime.getField(Runtime.getField(perk, "restrictions", 1109859047, true), "multi_element_type", 1090365219, true)).hasValue && Runtime.toBool(Runtime.getField(Runtime.getField(perk, "restrictions", 1109859047, true), "multi_element_type", 1090365219, true)))
                        {
                            var element_types = Runtime.toInt(context.defs.searchProperty(new Array<object>(new object[] {"map_items", Runtime.toString(Runtime.getField(dragon, "type_id", 2027188096, true)), "element_types"})));
                            var isSingleElement = (element_types & element_types - 1) == 0;
                            if (isSingleElement)
                            {
                                continue;
                            }
                        }

                        // max_count removes a perk once the dragon holds that many copies:
                        // max_count 2 with two copies owned gives compare(2, 2) <= 0, removed.
                        if (Null<object>.ofDynamic<int>(Runtime.getField(Runtime.getField(perk, "restrictions", 1109859047, true), "max_count", 1094789556, true)).hasValue && Runtime.compare(Runtime.getField(Runtime.getField(perk, "restrictions", 1109859047, true), "max_count", 1094789556, true), this.get_perk_count(dragon, perk_id)) <= 0)
                        {
                            continue;
                        }
                    }

                    // Each kept entry carries its weight, which get_random_perk reads.
                    Reflect.setField(avalibalePerks, perk_id, perk);
                }
            }
            return avalibalePerks;
        }

        public virtual string getRandomPerk(int itemId, object avalibalePerks)
        {
            var dragon = context.storage.getProperty(Runtime.concat("map.dragons.", Runtime.toString(itemId)), true);
            // Without a queue the choice is a weighted random draw.
            if ((Array<object>) Array<object>.__hx_cast<object>((Array) Runtime.getField(dragon, "perks_queue", 507304535, true)) == null)
            {
                return this.get_random_perk(avalibalePerks);
            }

            // Works on a copy of the queue: ids are shifted off until one is in the pool, and the
            // shortened copy, missing the chosen id and any skipped ones, is stored. E.g. queue
            // [a, b, c] with only b in the pool returns b and stores [c]; a is dropped.
            var perk_queue = ((Array<object>) Array<object>.__hx_cast<object>((Array) Runtime.getField(dragon, "perks_queue", 507304535, true))).copy();
            while (perk_queue.length > 0)
            {
                var perk_id = Runtime.toString(perk_queue.shift().toDynamic());
                if (!Reflect.hasField(avalibalePerks, perk_id))
                {
                    continue;
                }

                context.storage.set_property(Runtime.concat(Runtime.concat("map.dragons.", Runtime.toString(itemId)), ".perks_queue"), perk_queue);
                return perk_id;
            }

            // When no queued id is in the pool, the queue is cleared by writing null and a
            // weighted random draw is made.
            context.storage.set_property(Runtime.concat(Runtime.concat("map.dragons.", Runtime.toString(itemId)), ".perks_queue"), null);
            return this.get_random_perk(avalibalePerks);
        }

        public virtual string get_random_perk(object avalibalePerks)
        {
            // Sums the weights of all perks in the pool; the sum scales the random value below.
            var weights_sum = 0.0;
            var values = _DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(avalibalePerks);
            {
                var keyIndex = 0;
                while (keyIndex < values.length)
                {
                    var id = Runtime.toString(values[keyIndex]);
                    keyIndex++;
                    weights_sum += (int) Runtime.getField_f(Reflect.@field(avalibalePerks, id), "weight", 27685240, true);
                }
            }

            // Roulette selection: the point is the random value times the sum, and each weight is
            // subtracted in key order until the point falls inside one. E.g. weights a 10, b 30, c
            // 60 and point 50: not below 10, becomes 40; not below 30, becomes 10; below 60, so c.
            var perk_random_id = context.random.get_random() * weights_sum;
            var perkIndex = 0;
            var values2 = _DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(avalibalePerks);
            while (perkIndex < values2.length)
            {
                var id = Runtime.toString(values2[perkIndex]);
                perkIndex++;
                var perk = Reflect.@field(avalibalePerks, id);
                if (Runtime.compare(perk_random_id, (int) Runtime.getField_f(perk, "weight", 27685240, true)) < 0)
                {
                    return id;
                }

                perk_random_id -= (int) Runtime.getField_f(perk, "weight", 27685240, true);
            }

            // Reached when the loop finds no perk, e.g. with an empty pool or when every weight is
            // zero.
            throw HaxeException.wrap(new Error("No perks left. This should NOT happen!", null));
        }

        public virtual void change_rate(int item_id, double time, Null<bool> updateHabitat)
        {
            // updateHabitat defaults to true; location_id is read from the record either way.
            var needsHabitatUpdates = !updateHabitat.hasValue ? true : updateHabitat.value;
            var dragon = context.storage.getProperty(Runtime.concat("map.dragons.", Runtime.toString(item_id)), true);
            var locationId = (int) Runtime.getField_f(dragon, "location_id", 54727397, true);
            if (needsHabitatUpdates)
            {
                context.map.habitats.storeHabitatCash(locationId, time);
            }

            // calc_rate receives the freshly read record, so it sees perk, feed and amplifier
            // changes written before this call.
            context.storage.set_property(Runtime.concat(Runtime.concat("map.dragons.", Runtime.toString(item_id)), ".current_rate"), this.calc_rate(dragon));
            if (needsHabitatUpdates)
            {
                context.map.habitats.updateHabitatRate(locationId, time);
            }
        }

        public virtual int calc_rate(object dragon)
        {
            // Base income comes from the type's rate list indexed by level - 1; a level beyond the
            // list throws with the type and level in the message.
            var rates = (Array<int>) Array<object>.__hx_cast<int>((Array) CopyObject.copyObject<object>((Array<int>) Array<object>.__hx_cast<int>((Array) context.defs.searchProperty(new Array<object>(new object[] {"map_items", Runtime.toString(Runtime.getField(dragon, "type_id", 2027188096, true)), "rate"})))));
            var current_level = this.get_level(dragon) - 1;
            if (current_level >= rates.length)
            {
                throw HaxeException.wrap(new Error(Runtime.concat(Runtime.concat(Runtime.concat("В дефе дракона ", Runtime.toString(Runtime.getField(dragon, "type_id", 2027188096, true))), " не указан доход для уровня "), Runtime.toString(current_level + 1)), null));
            }

            var level_rate = rates[current_level];
            var perk_result = (double) level_rate;
            // Each rate_bonus perk adds its table value as a percent of the base level rate: base
            // 100, two perks, value 10 gives 100 + 100 * 0.2 = 120.
            var rate_bonus_perk_count = this.get_perk_count(dragon, "rate_bonus");
            if (rate_bonus_perk_count > 0)
            {
                perk_result += level_rate * (rate_bonus_perk_count * Null<object>.ofDynamic<int>(context.defs.searchProperty(new Array<object>(new object[] {"perks_table", "rate_bonus", "value"}))).value * 0.01);
            }

            // A dragon without location_id skips the neighbor bonus entirely.
            if (Reflect.hasField(dragon, "location_id"))
            {
                var habitat = context.storage.getProperty(Runtime.concat("map.items.", Runtime.toString((int) Runtime.getField_f(dragon, "location_id", 54727397, true))), true);
                // Only a location whose def map_item_type is habitat gives the neighbor bonus.
                if (string.Equals(Runtime.toString(CopyObject.copyObject<object>(Runtime.toString(context.defs.searchProperty(new Array<object>(new object[] {"map_items", Runtime.toString(Runtime.getField(habitat, "type_id", 2027188096, true)), "map_item_type"}))))), "habitat"))
                {
                    var other_rate_bonus_perks = 0;
                    var values = (Array<int>) Array<object>.__hx_cast<int>((Array) Runtime.getField(habitat, "dragons_id", 2010411770, true));
                    {
                        var i = 0;
                        while (i < values.length)
                        {
                            var id = values[i];
                            ++i;
                            // The dragon itself is skipped by item_id, so its own other_rate_bonus
                            // perks help only the others.
                            if (id == (int) Runtime.getField_f(dragon, "item_id", 1602280135, true))
                            {
                                continue;
                            }

                            other_rate_bonus_perks += this.get_perk_count(context.storage.getProperty(Runtime.concat("map.dragons.", Runtime.toString(id)), false), "other_rate_bonus");
                        }
                    }
                    // Neighbors' other_rate_bonus perks add a percent of the base level rate, not
                    // of the running total: two neighbor perks at value 5 add 100 * 0.1 = 10 to a
                    // base of 100.
                    perk_result += level_rate * (other_rate_bonus_perks * Null<object>.ofDynamic<int>(context.defs.searchProperty(new Array<object>(new object[] {"perks_table", "other_rate_bonus", "value"}))).value * 0.01);
                }
            }

            // The island amplifier is applied last, as a percent of the total so far, with up and
            // down values summed: an isleAmp of 15 turns 120 into 138.
            if (Reflect.hasField(dragon, "amplifier"))
            {
                var isleAmp = (int) Runtime.getField_f(Runtime.getField(dragon, "amplifier", 1622212209, true), "amplifier_up", 1551588009, true) + (int) Runtime.getField_f(Runtime.getField(dragon, "amplifier", 1622212209, true), "amplifier_down", 1791564848, true);
                if (isleAmp != 0)
                {
                    perk_result += perk_result * (isleAmp * 0.01);
                }
            }

            // Only the final total is rounded; the intermediate bonuses stay fractional.
            return Math.round(perk_result);
        }

        public virtual void breed_dragon(int item_id, int id_1, int id_2, double time)
        {
            // Breeding a dragon with itself is refused before any record is read.
            if (id_1 == id_2)
            {
                throw HaxeException.wrap(new Error("cant_breed_same_dragon", null));
            }

            var item = context.storage.getProperty(Runtime.concat("map.items.", Runtime.toString(item_id)), true);
            // The breeding item itself must be in DRAGON_NORMAL_STATE; the parents' states are not
            // checked here.
            if ((int) Runtime.getField_f(Runtime.getField(item, "state", 67859985, true), "state_id", 1602706569, true) != Dragons.DRAGON_NORMAL_STATE)
            {
                throw HaxeException.wrap(new Error("cant_breed_wrong_state", null));
            }

            var def = CopyObject.copyObject<object>(context.defs.searchProperty(new Array<object>(new object[] {"map_items", Runtime.toString(Runtime.getField(item, "type_id", 2027188096, true))})));
            var dragon_1 = context.storage.getProperty(Runtime.concat("map.dragons.", Runtime.toString(id_1)), true);
            var dragon_2 = context.storage.getProperty(Runtime.concat("map.dragons.", Runtime.toString(id_2)), true);
            // Either parent having an activity field, of any kind, blocks breeding.
            if (Reflect.hasField(dragon_1, "activity") || Reflect.hasField(dragon_2, "activity"))
            {
                throw HaxeException.wrap(new Error("One or more dragons are busy already", null));
            }

            // Both parents must be at least level 4 by the inline level formula; the second dragon
            // is checked only after the first passes, and either failing gives the same error.
            var dragons_too_young = false;
            var dragon_level_1 = (double) (int) Runtime.getField_f(dragon_1, "feed_counter", 616977883, true) / (double) Runtime.toInt(context.defs.searchProperty(new Array<object>(new object[] {"common_data", "dragons", "feeds_per_level"})));
            var power = System.Math.Pow(10, 2);
            if ((int) (Math.round(dragon_level_1 * power) / power) + 1 >= 4)
            {
                var dragon_level_2 = (double) (int) Runtime.getField_f(dragon_2, "feed_counter", 616977883, true) / (double) Runtime.toInt(context.defs.searchProperty(new Array<object>(new object[] {"common_data", "dragons", "feeds_per_level"})));
                var power2 = System.Math.Pow(10, 2);
                dragons_too_young = (int) (Math.round(dragon_level_2 * power2) / power2) + 1 < 4;
            }
            else
            {
                dragons_too_young = true;
            }

            if (dragons_too_young)
            {
                throw HaxeException.wrap(new Error("One or more dragons are too young", null));
            }

            // The breeding item records both parent ids, and each parent gets an activity whose
            // location_id is this item; the same activity object is written for both.
            context.storage.set_property(Runtime.concat(Runtime.concat("map.items.", Runtime.toString(item_id)), ".dragons_id"), new Array<int>(new[] {id_1, id_2}));
            var activity = new DynamicObject(new[] { 1292432058}, new object[] { "breeding"}, new[] { 54727397}, new double[] { item_id});
            this.setActivity(id_1, activity, time, default(Null<bool>));
            this.setActivity(id_2, activity, time, default(Null<bool>));
            // The selection helper picks the child type, which is stored on the item as
            // breeding_type.
            var selectedType = this.selection.breed(dragon_1, dragon_2, time);
            context.storage.set_property(Runtime.concat(Runtime.concat("map.items.", Runtime.toString(item_id)), ".breeding_type"), selectedType);
            // Base time is the child type's breeding_time times this item's breed_time_multiplier,
            // rounded half up through floor(x + 0.5).
            var breed_time = System.Math.Floor((int) Runtime.getField_f(CopyObject.copyObject<object>(context.defs.searchProperty(new Array<object>(new object[] {"map_items", selectedType}))), "breeding_time", 420963326, true) * Runtime.getField_f(def, "breed_time_multiplier", 1079774312, true) + 0.5);
            var breedTimePerks = this.get_perk_count(dragon_1, "breed_time") + this.get_perk_count(dragon_2, "breed_time");
            var per_selection_decr = Null<object>.ofDynamic<int>(context.defs.searchProperty(new Array<object>(new object[] {"perks_table", "breed_time", "value"}))).value;
            // The cut sums both parents' breed_time perks times the perks_table value as percent,
            // plus both parents' less_selection_time token modifiers; the result is rounded and
            // clamped at 0. E.g. 1000 s, two perks at 10 and tokens totalling 0.05: 1000 - 1000 *
            // 0.25 = 750.
            breed_time = System.Math.Max(0, System.Math.Floor(breed_time - breed_time * ((double) breedTimePerks * (double) per_selection_decr * 0.01 + (context.tokens.getBonusModifierForDragon(Runtime.toString(Runtime.getField(dragon_1, "type_id", 2027188096, true)), "less_selection_time") + context.tokens.getBonusModifierForDragon(Runtime.toString(Runtime.getField(dragon_2, "type_id", 2027188096, true)), "less_selection_time"))) + 0.5));
            // The item moves to state 3 with breed_time as its duration.
            context.map.changeMapItemState(item_id, 3, time, new Null<double>(-1, true), new Null<double>((int) breed_time, true), default(Null<bool>));
        }

        public virtual void select_perk(int item_id, string perk_id, double time)
        {
            var dragon = context.storage.getProperty(Runtime.concat("map.dragons.", Runtime.toString(item_id)), true);
            if (!Reflect.hasField(dragon, "perks_available"))
            {
                // A dragon with no perks_available field has no offer to choose from.
                throw HaxeException.wrap(new Error("No perks available", null));
            }

            // Only ids in the current offer can be chosen; the error message lists the offer and
            // the requested id.
            if (((Array<object>) Array<object>.__hx_cast<object>((Array) Runtime.getField(dragon, "perks_available", 1044545935, true))).indexOf(perk_id, default(Null<int>)) == -1)
            {
                throw HaxeException.wrap(new Error(Runtime.concat(Runtime.concat(Runtime.concat("Perk is unavailable: ", Std.@string((Array<object>) Array<object>.__hx_cast<object>((Array) Runtime.getField(dragon, "perks_available", 1044545935, true)))), " / "), perk_id), null));
            }
            else
            {
                // addPerkToDragon clears the offer, then check_for_new_perks may offer the next
                // pair at once if more perks are earned.
                this.addPerkToDragon(item_id, perk_id, time, default(Null<bool>));
                this.check_for_new_perks(item_id);
            }
        }

        public virtual void applyRandomPerks(int dragonId, double time)
        {
            var dragon = context.storage.getProperty(Runtime.concat("map.dragons.", Runtime.toString(dragonId)), true);
            // The pool is computed once before the loop, so max_count limits use the counts at the
            // start; each pick is removed so one call never grants the same pool entry twice.
            var dragon_available_perks = this.getAvailabePerks(dragon);
            var dragon_level = this.get_level(dragon);
            var perk_levels = (Array<int>) Array<object>.__hx_cast<int>((Array) CopyObject.copyObject<object>((Array<int>) Array<object>.__hx_cast<int>((Array) context.defs.searchProperty(new Array<object>(new object[] {"common_data", "dragons", "perk_levels"})))));
            {
                var i = 0;
                while (i < perk_levels.length)
                {
                    var required_dragon_level = perk_levels[i];
                    ++i;
                    // One perk per earned perk level is granted without offering a choice; perks
                    // already owned are not looked at, so the grants add on top of them.
                    if (required_dragon_level <= dragon_level)
                    {
                        var perk = this.getRandomPerk(dragonId, dragon_available_perks);
                        Reflect.deleteField(dragon_available_perks, perk);
                        // false keeps perks_available as it is, unlike a normal selection.
                        this.addPerkToDragon(dragonId, perk, time, new Null<bool>(false, true));
                    }
                }
            }
        }

        public virtual void addPerkToDragon(int item_id, string perk_id, double time, Null<bool> needResetAvailablePerks)
        {
            // needResetAvailablePerks defaults to true, which clears the offer after the perk is
            // added.
            var needUpdateAvailablePerks = !needResetAvailablePerks.hasValue ? true : needResetAvailablePerks.value;
            var dragon = context.storage.getProperty(Runtime.concat("map.dragons.", Runtime.toString(item_id)), true);
            // A dragon without perks starts a new list; the list is written back in full.
            var dragon_perks = Reflect.hasField(dragon, "perks") ? (Array<object>) Array<object>.__hx_cast<object>((Array) Runtime.getField(dragon, "perks", 1073374149, true)) : new Array<object>(new object[] { });
            dragon_perks.push(perk_id);
            context.storage.set_property(Runtime.concat(Runtime.concat("map.dragons.", Runtime.toString(item_id)), ".perks"), dragon_perks);
            if (needUpdateAvailablePerks)
            {
                context.storage.set_property(Runtime.concat(Runtime.concat("map.dragons.", Runtime.toString(item_id)), ".perks_available"), null);
            }

            // Each perk's side effect is applied at once so derived values stay in step;
            // reset_perks mirrors this switch to undo the same effects.
            switch (perk_id)
            {
                case "feed_cost":
                    this.updateDragonFeedCost(item_id, time);
                    break;
                case "ignore_amplifier_debuff":
                    // ignore_amplifier_debuff changes how island amplifiers apply, so the dragon's
                    // habitat is recalculated.
                    this.recalculateHabitatAmplifiers((int) Runtime.getField_f(dragon, "location_id", 54727397, true), time);
                    break;
                case "level_up":
                    // The record passed on was read before the perks write, but levelUpDragon uses
                    // only its feed_counter and item_id.
                    this.levelUpDragon(dragon, time);
                    break;
                case "max_cash_bonus":
                    context.map.habitats.updateMaxCash((int) Runtime.getField_f(dragon, "location_id", 54727397, true));
                    break;
                case "other_rate_bonus":
                    // other_rate_bonus changes the income of other dragons, so every dragon in the
                    // habitat gets its rate recomputed with habitat updates.
                    this.recalculateHabitatDragonRates((int) Runtime.getField_f(dragon, "location_id", 54727397, true), time, true);
                    break;
                case "rate_bonus":
                    this.change_rate(item_id, time, default(Null<bool>));
                    break;
                case "ruby_chance":
                    // ruby_chance stores the current time under ruby_chance_time; reset_perks
                    // clears that field.
                    context.storage.set_property(Runtime.concat(Runtime.concat("map.dragons.", Runtime.toString(item_id)), ".ruby_chance_time"), time);
                    break;
                default:
                    // Perks without a side effect here pass when they exist in perks_table;
                    // unknown ids throw.
                    if (context.defs.searchProperty(new Array<object>(new object[] {"perks_table", perk_id})) == null)
                    {
                        throw HaxeException.wrap(new Error("Unknown perk selected", null));
                    }
                    break;
            }
        }

        public virtual void levelUpDragon(object dragon, double time)
        {
            if (dragon == null)
            {
                throw HaxeException.wrap(new Error("Параметр dragon не может быть null", null));
            }

            // Adds one level's worth of feeds, capped at the first feed of the max level, (max -
            // 1) * feeds_per_level. E.g. feeds_per_level 10 and max level 10: feed 47 gives
            // min(57, 90) = 57; feed 88 gives min(98, 90) = 90.
            var new_feed = (int) System.Math.Min((double) ((Reflect.hasField(dragon, "feed_counter") ? (int) Runtime.getField_f(dragon, "feed_counter", 616977883, true) : 0) + Runtime.toInt(context.defs.searchProperty(new Array<object>(new object[] {"common_data", "dragons", "feeds_per_level"})))), (double) ((this.get_max_dragon_level(dragon) - 1) * Runtime.toInt(context.defs.searchProperty(new Array<object>(new object[] {"common_data", "dragons", "feeds_per_level"})))));
            var item_id = (int) Runtime.getField_f(dragon, "item_id", 1602280135, true);
            // Going through change_feed means a level_up perk runs the same level-change updates
            // as feeding.
            this.change_feed(item_id, time, new_feed);
        }

        public virtual void reset_perks(int id, double time)
        {
            // Perks are cleared first, so every recalculation below sees a dragon with no perks.
            var old_perks = (Array<object>) Array<object>.__hx_cast<object>((Array) context.storage.getProperty(Runtime.concat(Runtime.concat("map.dragons.", Runtime.toString(id)), ".perks"), true));
            context.storage.set_property(Runtime.concat(Runtime.concat("map.dragons.", Runtime.toString(id)), ".perks"), new Array<object>(new object[] { }));
            // The record is read again after the clear; its perks list is therefore empty for the
            // calls below.
            var dragon = context.storage.getProperty(Runtime.concat("map.dragons.", Runtime.toString(id)), true);
            var feedCounter = Reflect.hasField(dragon, "feed_counter") ? (int) Runtime.getField_f(dragon, "feed_counter", 616977883, true) : 0;
            var new_feed = feedCounter;
            {
                var i = 0;
                while (i < old_perks.length)
                {
                    var perk = Runtime.toString(old_perks[i]);
                    ++i;
                    switch (perk)
                    {
                        case "feed_cost":
                            this.updateDragonFeedCost(id, time);
                            break;
                        case "ignore_amplifier_debuff":
                            this.recalculateHabitatAmplifiers((int) Runtime.getField_f(dragon, "location_id", 54727397, true), time);
                            break;
                        case "level_up":
                            // Each removed level_up perk takes back one level of feeds, not below
                            // 0. E.g. feed 57, feeds_per_level 10, two level_up perks: 47, then
                            // 37.
                            new_feed = (int) System.Math.Max(0, (double) (new_feed - Runtime.toInt(context.defs.searchProperty(new Array<object>(new object[] {"common_data", "dragons", "feeds_per_level"})))));
                            break;
                        case "max_cash_bonus":
                            context.map.habitats.updateMaxCash((int) Runtime.getField_f(dragon, "location_id", 54727397, true));
                            break;
                        case "other_rate_bonus":
                            this.recalculateHabitatDragonRates((int) Runtime.getField_f(dragon, "location_id", 54727397, true), time, true);
                            break;
                        case "rate_bonus":
                            this.change_rate(id, time, default(Null<bool>));
                            break;
                        case "ruby_chance":
                            context.storage.set_property(Runtime.concat(Runtime.concat("map.dragons.", Runtime.toString((int) Runtime.getField_f(dragon, "item_id", 1602280135, true))), ".ruby_chance_time"), default(Null<double>).toDynamic());
                            break;
                    }
                }
            }
            // The feed change is applied once at the end through change_feed; a decrease passes
            // its max-level check because new_feed is not above the stored counter.
            if (new_feed != feedCounter)
            {
                this.change_feed(id, time, new_feed);
                var updatedDragon = context.storage.getProperty(Runtime.concat("map.dragons.", Runtime.toString(id)), true);
                // If the level drops below dlf_common.dragon_level_require, armor is taken off and
                // a fighting dragon leaves player.battle_team, matching the minimum setBattleTeam
                // enforces.
                if (this.get_level(updatedDragon) < Null<object>.ofDynamic<int>(context.defs.searchProperty(new Array<object>(new object[] {"dlf", "dlf_common", "dragon_level_require"}))).value)
                {
                    if (Reflect.hasField(updatedDragon, "armor_id"))
                    {
                        this.armors.unwearArmor(id, time);
                    }
                    if (Null<object>.ofDynamic<bool>(Runtime.getField(updatedDragon, "can_fight", 439237921, true)).value && context.storage.has_property("player.battle_team"))
                    {
                        var canBeBattleDragons = (Array<int>) Array<object>.__hx_cast<int>((Array) context.storage.getProperty("player.battle_team", true));
                        canBeBattleDragons.remove(id);
                        context.storage.set_property("player.battle_team", canBeBattleDragons);
                    }
                }
            }
            // perks_reset marks the reset until check_for_new_perks clears it; generate_perks then
            // offers a pair unless an offer is already stored.
            context.storage.set_property(Runtime.concat(Runtime.concat("map.dragons.", Runtime.toString(id)), ".perks_reset"), true);
            this.generate_perks(id);
        }

        /// <summary>
        /// Counts how often perk appears in the dragon's perks list; duplicates each count, and a
        /// missing list gives 0.
        /// </summary>
        public virtual int get_perk_count(object dragon, string perk)
        {
            var perk_cnt = 0;
            if ((Array<object>) Array<object>.__hx_cast<object>((Array) Runtime.getField(dragon, "perks", 1073374149, true)) != null)
            {
                var i = 0;
                var array = (Array<object>) Array<object>.__hx_cast<object>((Array) Runtime.getField(dragon, "perks", 1073374149, true));
                while (i < array.length)
                {
                    var value = Runtime.toString(array[i]);
                    ++i;
                    if (string.Equals(value, perk))
                    {
                        ++perk_cnt;
                    }
                }
            }

            return perk_cnt;
        }

        public virtual int calc_feed_cost(int dragonId, int feed_decr_perk_count, double time)
        {
            // Level comes from the stored feed_counter by the inline formula, with a missing
            // counter treated as 0.
            var dragon_level = (double) (context.storage.has_property(Runtime.concat(Runtime.concat("map.dragons.", Runtime.toString(dragonId)), ".feed_counter")) ? Runtime.toInt(context.storage.getProperty(Runtime.concat(Runtime.concat("map.dragons.", Runtime.toString(dragonId)), ".feed_counter"), true)) : 0) / (double) Runtime.toInt(context.defs.searchProperty(new Array<object>(new object[] {"common_data", "dragons", "feeds_per_level"})));
            var power = System.Math.Pow(10, 2);
            var dragon_level_int = (int) (Math.round(dragon_level * power) / power) + 1;
            var feed_cost = (Array<int>) Array<object>.__hx_cast<int>((Array) CopyObject.copyObject<object>((Array<int>) Array<object>.__hx_cast<int>((Array) context.defs.searchProperty(new Array<object>(new object[] {"feed_table"})))));
            var dragon_feed_cost = dragon_level_int - 1;
            // Past the end of feed_table the cost is 0, so the table's length decides where
            // feeding becomes free.
            if (dragon_feed_cost >= feed_cost.length)
            {
                return 0;
            }

            var feed_cost_value = new[] { feed_cost[dragon_feed_cost]};
            // The cost sits in a one-element array that is shared with the closure doEvent
            // receives, as in feed_dragon.
            feed_cost_value[0] = context.events.doEvent<int>(time, feed_cost_value[0], new Dragons_calc_feed_cost_1052__Fun(feed_cost_value));
            var perk_feed_discount = 0.0;
            if (feed_decr_perk_count > 0)
            {
                // Each feed_cost perk gives its table value in percent: two perks at 10 give 0.2.
                perk_feed_discount = feed_decr_perk_count * Null<object>.ofDynamic<int>(context.defs.searchProperty(new Array<object>(new object[] {"perks_table", "feed_cost", "value"}))).value * 0.01;
            }

            var dragonTypeId = Runtime.toString(Runtime.getField(context.storage.getProperty(Runtime.concat("map.dragons.", Runtime.toString(dragonId)), true), "type_id", 2027188096, true));
            var tokenFeedDiscount = context.tokens.getBonusModifierForDragon(dragonTypeId, "less_food_percent");
            // Perk and token discounts add, and the rounded discount is subtracted: cost 200, one
            // perk at 10 and token 0.05 give 200 - round(200 * 0.15) = 170. No rarity multiplier
            // is applied here; feed_dragon applies it to the stored result.
            feed_cost_value[0] -= Math.round(feed_cost_value[0] * (perk_feed_discount + tokenFeedDiscount));
            return feed_cost_value[0];
        }

        public virtual bool canCreateEgg(Null<bool> throwsError, int nursery_id)
        {
            // throwsError defaults to false; with true, each failed check throws instead of
            // returning false.
            var needsExceptions = !throwsError.hasValue ? false : throwsError.value;
            if (!context.storage.has_property(Runtime.concat("map.items.", Runtime.toString(nursery_id))))
            {
                if (needsExceptions)
                {
                    throw HaxeException.wrap(new Error("No nursery found", null));
                }

                return false;
            }

            var nursery_type = Runtime.toString(context.storage.getProperty(Runtime.concat(Runtime.concat("map.items.", Runtime.toString(nursery_id)), ".type_id"), true));
            var elem_def = CopyObject.copyObject<object>(context.defs.searchProperty(new Array<object>(new object[] {"map_items", nursery_type})));
            // The item must exist and its def map_item_type must be nursery.
            if (!string.Equals(Runtime.toString(Runtime.getField(elem_def, "map_item_type", 1179084291, true)), "nursery"))
            {
                if (needsExceptions)
                {
                    throw HaxeException.wrap(new Error("Not a nursery", null));
                }

                return false;
            }

            // The nursery is full when dragons_id holds egg_capacity or more ids; the thrown
            // message tells whether the def marks the nursery upgradable.
            if (Runtime.compare(((Array<int>) Array<object>.__hx_cast<int>((Array) context.storage.getProperty(Runtime.concat(Runtime.concat("map.items.", Runtime.toString(nursery_id)), ".dragons_id"), true))).length, (int) Runtime.getField_f(elem_def, "egg_capacity", 860527156, true)) >= 0)
            {
                var upgradable = Reflect.hasField(elem_def, "upgradable") && Null<object>.ofDynamic<bool>(Runtime.getField(elem_def, "upgradable", 1352267203, true)).value;
                if (needsExceptions)
                {
                    throw HaxeException.wrap(new Error(upgradable ? "not_enough_space_in_nursery" : "not_enough_space_in_nursery_unupgradable", null));
                }

                return false;
            }

            return true;
        }

        public virtual int createEgg(string typeId, int nursery_id, double time, Array<object> reasons)
        {
            // Called with throwsError true, so every failure throws here and the boolean result is
            // not needed.
            this.canCreateEgg(new Null<bool>(true, true), nursery_id);
            var old_dragons = (Array<int>) Array<object>.__hx_cast<int>((Array) context.storage.getProperty(Runtime.concat(Runtime.concat("map.items.", Runtime.toString(nursery_id)), ".dragons_id"), true));
            var element = CopyObject.copyObject<object>(context.defs.searchProperty(new Array<object>(new object[] {"map_items", typeId})));
            // The new dragon id comes from context.map.items.increment_item_id, despite the
            // variable name.
            var old_dragons_count = context.map.items.increment_item_id();
            var md = 0.0;
            var state_info = ((Array<object>) Array<object>.__hx_cast<object>((Array) Runtime.getField(element, "states", 100391234, true)))[0];
            // A nonzero duration on the type's first state sets md to time plus that duration;
            // otherwise md stays 0.
            if (!Runtime.eq((Reflect.hasField(state_info, "duration") ? Null<object>.ofDynamic<int>(Runtime.getField(state_info, "duration", 344854356, true)) : new Null<int>(0, true)).toDynamic(), 0))
            {
                md = time + Null<object>.ofDynamic<int>(Runtime.getField(state_info, "duration", 344854356, true)).value;
            }

            object ni = null;
            var initialRate = ((Array<int>) Array<object>.__hx_cast<int>((Array) Runtime.getField(element, "rate", 1269060320, true)))[0];
            var dragonState = new DynamicObject(new int[] { }, new object[] { }, new[] { 348294151, 486160665, 1602706569}, new double[] { md, time, DRAGON_EGG_STATE});
            var dragonCanFight = Null<object>.ofDynamic<bool>(Runtime.getField(element, "can_fight", 439237921, true)).hasValue && Runtime.toBool(Runtime.getField(element, "can_fight", 439237921, true));
            // The record starts at feed_counter 0, with location_id set to the nursery, state_id
            // DRAGON_EGG_STATE and skill_slots null, so DLFUpdateSkillSlotsForDragon below builds
            // slots through DLFActualizeSkillSlotsForDragon. The initial rate is the first entry
            // of the type's rate list.
            ni = new DynamicObject(new[] { 67859985, 205569208, 439237921, 1863860295, 2027188096}, new object[] { dragonState, new Array<int>(new int[] { }), dragonCanFight, null, typeId}, new[] { 54727397, 616977883, 848552934, 1291635725, 1602280135}, new double[] { nursery_id, 0, initialRate, time, old_dragons_count});
            // Types listed in random_dragons_eggs pick a random_dragon_type_id from weighted
            // candidates.
            if (context.defs.searchProperty(new Array<object>(new object[] {"random_dragons_eggs", typeId})) != null)
            {
                var def = CopyObject.copyObject<object>(context.defs.searchProperty(new Array<object>(new object[] {"random_dragons_eggs", typeId})));
                var def_sum = 0.0;
                {
                    var values = _DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, double>(Runtime.getField(def, "dragons", 1901682432, true));
                    var i = 0;
                    while (i < values.length)
                    {
                        var dragonId = Runtime.toString(values[i]);
                        ++i;
                        // Candidate types the player already owns, eggs included, have their
                        // weight multiplied by chance_if_present. E.g. a 50 and b 50 with a owned
                        // and chance_if_present 0.2: a becomes 10 and the sum is 60.
                        if (this.isDragonTypeInState(dragonId))
                        {
                            var dragons = Runtime.getField(def, "dragons", 1901682432, true);
                            Reflect.setField(dragons, dragonId, Runtime.toDouble(Reflect.@field(dragons, dragonId)) * Runtime.getField_f(def, "chance_if_present", 1149006084, true));
                        }
                        def_sum += Runtime.toDouble(Reflect.@field(Runtime.getField(def, "dragons", 1901682432, true), dragonId));
                    }
                }
                // Walks cumulative ranges and takes the first type whose range from start to start
                // plus weight holds the point. Continuing the example, a point of 30 misses a (0
                // to 10) and lands in b (10 to 60).
                var def_random = context.random.get_random() * def_sum;
                var def_index = 0.0;
                {
                    var values = _DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, double>(Runtime.getField(def, "dragons", 1901682432, true));
                    var i = 0;
                    while (i < values.length)
                    {
                        var dragonId = Runtime.toString(values[i]);
                        ++i;
                        if (def_random >= def_index)
                        {
                            if (def_random <= def_index + Null<object>.ofDynamic<double>(Reflect.@field(Runtime.getField(def, "dragons", 1901682432, true), dragonId)).value)
                            {
                                Runtime.setField(ni, "random_dragon_type_id", 985393168, dragonId);
                                break;
                            }
                        }
                        def_index += Runtime.toDouble(Reflect.@field(Runtime.getField(def, "dragons", 1901682432, true), dragonId));
                    }
                }
            }

            // The id is indexed under map.item_type_index.<type> before the record is stored and
            // added to the nursery.
            context.storage.set_property(Runtime.concat(Runtime.concat(Runtime.concat("map.item_type_index.", typeId), "."), Runtime.toString(old_dragons_count)), true);
            context.storage.set_property(Runtime.concat("map.dragons.", Runtime.toString(old_dragons_count)), ni);
            old_dragons.push(old_dragons_count);
            context.storage.set_property(Runtime.concat(Runtime.concat("map.items.", Runtime.toString(nursery_id)), ".dragons_id"), old_dragons);
            context.player.tournament.updateDragonsTeamPower();
            this.DLFUpdateSkillSlotsForDragon(old_dragons_count, null);
            // Logs one dragon against reasons; createDragon goes through updateDragonCount
            // instead.
            context.tracker.logResource("dragons", 1, reasons);
            return old_dragons_count;
        }

        /// <summary>
        /// Builds a dragon already in egg-complete state with location_id 0; it is not added to any
        /// location list, not counted and not logged here.
        /// </summary>
        public virtual int createDragonFromRandomEgg(string typeId, double time)
        {
            var element = CopyObject.copyObject<object>(context.defs.searchProperty(new Array<object>(new object[] {"map_items", typeId})));
            var old_dragons_count = context.map.items.increment_item_id();
            object ni = null;
            var initialRate = ((Array<int>) Array<object>.__hx_cast<int>((Array) Runtime.getField(element, "rate", 1269060320, true)))[0];
            var dragonState = new DynamicObject(new int[] { }, new object[] { }, new[] { 348294151, 486160665, 1602706569}, new double[] { time, time, DRAGON_EGG_COMPLETE_STATE});
            var dragonCanFight = Null<object>.ofDynamic<bool>(Runtime.getField(element, "can_fight", 439237921, true)).hasValue && Runtime.toBool(Runtime.getField(element, "can_fight", 439237921, true));
            ni = new DynamicObject(new[] { 67859985, 205569208, 439237921, 1863860295, 2027188096}, new object[] { dragonState, new Array<int>(new int[] { }), dragonCanFight, null, typeId}, new[] { 54727397, 616977883, 848552934, 1291635725, 1602280135}, new double[] { 0, 0, initialRate, time, old_dragons_count});
            context.storage.set_property(Runtime.concat(Runtime.concat(Runtime.concat("map.item_type_index.", typeId), "."), Runtime.toString(old_dragons_count)), true);
            context.storage.set_property(Runtime.concat("map.dragons.", Runtime.toString(old_dragons_count)), ni);
            context.player.tournament.updateDragonsTeamPower();
            this.DLFUpdateSkillSlotsForDragon(old_dragons_count, null);
            return old_dragons_count;
        }

        /// <summary>
        /// Creates a grown dragon without a nursery: location_id 1 and egg-complete state at first,
        /// then switched to DRAGON_NORMAL_STATE by changeMapItemState and given a storage activity
        /// for location 1.
        /// </summary>
        public virtual int createDragon(string typeId, double time, Array<object> reasons)
        {
            var element = CopyObject.copyObject<object>(context.defs.searchProperty(new Array<object>(new object[] {"map_items", typeId})));
            var old_dragons_count = context.map.items.increment_item_id();
            object ni = null;
            var initialRate = ((Array<int>) Array<object>.__hx_cast<int>((Array) Runtime.getField(element, "rate", 1269060320, true)))[0];
            var dragonState = new DynamicObject(new[] { 348294151}, new object[] { 0}, new[] { 486160665, 1602706569}, new double[] { 0, DRAGON_EGG_COMPLETE_STATE});
            var dragonCanFight = Null<object>.ofDynamic<bool>(Runtime.getField(element, "can_fight", 439237921, true)).hasValue && Runtime.toBool(Runtime.getField(element, "can_fight", 439237921, true));
            ni = new DynamicObject(new[] { 67859985, 205569208, 439237921, 1863860295, 2027188096}, new object[] { dragonState, new Array<int>(new int[] { }), dragonCanFight, null, typeId}, new[] { 54727397, 616977883, 848552934, 1291635725, 1602280135}, new double[] { 1, 0, initialRate, time, old_dragons_count});
            context.storage.set_property(Runtime.concat(Runtime.concat(Runtime.concat("map.item_type_index.", typeId), "."), Runtime.toString(old_dragons_count)), true);
            context.storage.set_property(Runtime.concat("map.dragons.", Runtime.toString(old_dragons_count)), ni);
            // Token changes and team power are updated before slots are built.
            context.tokens.changeTokensByChangeCountDragon(typeId, time);
            context.player.tournament.updateDragonsTeamPower();
            this.DLFUpdateSkillSlotsForDragon(old_dragons_count, null);
            // updateDragonCount recounts from all stored records, so the record must be stored
            // before this call.
            context.map.dragons.updateDragonCount(reasons);
            context.map.changeMapItemState(old_dragons_count, DRAGON_NORMAL_STATE, time, default(Null<double>), default(Null<double>), default(Null<bool>));
            // false skips the habitat calls in setActivity, since the dragon goes to storage
            // rather than a habitat.
            this.setActivity(old_dragons_count, new DynamicObject(new[] { 1292432058}, new object[] { "storage"}, new[] { 54727397}, new double[] { 1}), time, new Null<bool>(false, true));
            return old_dragons_count;
        }

        public virtual void applyBuffToDragon(int dragonId, object buffDef, double time)
        {
            // properties carries evolution_counter, feed_counter and victory_count, copied into
            // bonus_levels in that order; these values replace the stored counters rather than
            // adding to them.
            var obj = Runtime.getField(buffDef, "properties", 1628371955, true);
            var bonus_levels = new Array<int>();
            bonus_levels.push(Runtime.toInt(Reflect.@field(obj, "evolution_counter")));
            bonus_levels.push(Runtime.toInt(Reflect.@field(obj, "feed_counter")));
            bonus_levels.push(Runtime.toInt(Reflect.@field(obj, "victory_count")));
            // The evolution stage must have a max_level setting, or the buff throws before
            // anything is written.
            if (context.defs.searchProperty(new Array<object>(new object[] {"common_data", "dragons", "evolution_levels", Std.@string(bonus_levels[0]), "max_level"})) != null)
            {
                var new_max_level = Null<object>.ofDynamic<int>(context.defs.searchProperty(new Array<object>(new object[] {"common_data", "dragons", "evolution_levels", Std.@string(bonus_levels[0]), "max_level"})));
                var limit_new_lvl_passed = false;
                if (new_max_level.hasValue)
                {
                    var new_lvl = (double) bonus_levels[1] / (double) Runtime.toInt(context.defs.searchProperty(new Array<object>(new object[] {"common_data", "dragons", "feeds_per_level"})));
                    var pp = System.Math.Pow(10, 2);
                    // The new feed's level must be strictly below the stage's max level. E.g. max
                    // 20, feeds_per_level 10: feed 180 gives level 19, accepted; feed 190 gives
                    // 20, rejected.
                    limit_new_lvl_passed = (int) (Math.round(new_lvl * pp) / pp) + 1 < new_max_level.value;
                }
                else
                {
                    limit_new_lvl_passed = false;
                }

                if (limit_new_lvl_passed)
                {
                    // feed_counter is written first and the two other counters after it; a failed
                    // check throws before any write.
                    context.storage.set_property(Runtime.concat(Runtime.concat("map.dragons.", Runtime.toString(dragonId)), ".feed_counter"), bonus_levels[1]);
                }
                else
                {
                    throw HaxeException.wrap(new Error(Runtime.concat("invalid max_level (for feed_counter) ", Std.@string(bonus_levels[1])), null));
                }

                context.storage.set_property(Runtime.concat(Runtime.concat("map.dragons.", Runtime.toString(dragonId)), ".evolution_counter"), bonus_levels[0]);
                context.storage.set_property(Runtime.concat(Runtime.concat("map.dragons.", Runtime.toString(dragonId)), ".victory_count"), bonus_levels[2]);
            }
            else
            {
                throw HaxeException.wrap(new Error(Runtime.concat("invalid evolution_counter ", Std.@string(bonus_levels[0])), null));
            }

            // Then perks for every earned level, slot updates with the buff's skills when given,
            // the rate and team power follow in that order; the forced skills open slots
            // regardless of level.
            this.applyRandomPerks(dragonId, time);
            this.DLFUpdateSkillSlotsForDragon(dragonId, (Array<int>) Array<object>.__hx_cast<int>((Array) Runtime.getField(buffDef, "skills", 1554270658, true)) == null ? null : (Array<int>) Array<object>.__hx_cast<int>((Array) Runtime.getField(buffDef, "skills", 1554270658, true)));
            this.change_rate(dragonId, time, default(Null<bool>));
            context.player.tournament.updateDragonsTeamPower();
        }

        public virtual void addDragonToLocation(int dragonId, int locationId, double time)
        {
            var location = context.storage.getProperty(Runtime.concat("map.items.", Runtime.toString(locationId)), true);
            var locationDef = CopyObject.copyObject<object>(context.defs.searchProperty(new Array<object>(new object[] {"map_items", Runtime.toString(Runtime.getField(location, "type_id", 2027188096, true))})));
            // Only a location whose def map_item_type is habitat gets the element check and the
            // habitat income updates.
            if (string.Equals(Runtime.toString(Runtime.getField(locationDef, "map_item_type", 1179084291, true)), "habitat"))
            {
                // A habitat whose state_id is below DRAGON_NORMAL_STATE is refused, as the error
                // text says, for a habitat still being built.
                if (Runtime.compare((int) Runtime.getField_f(Runtime.getField(location, "state", 67859985, true), "state_id", 1602706569, true), Dragons.DRAGON_NORMAL_STATE) < 0)
                {
                    throw HaxeException.wrap(new Error("Cannot move to building habitat", null));
                }

                var dragon = context.storage.getProperty(Runtime.concat("map.dragons.", Runtime.toString(dragonId)), true);
                var element_type = Null<object>.ofDynamic<int>(context.defs.searchProperty(new Array<object>(new object[] {"map_items", Runtime.toString(Runtime.getField(dragon, "type_id", 2027188096, true)), "element_types"})));
                // The habitat's element_type and the dragon's mask need one shared bit: habitat 2
                // with dragon 3 gives 2, accepted; with dragon 4 it gives 0, refused.
                if (((int) Runtime.getField_f(locationDef, "element_type", 1294366301, true) & element_type.value) == 0)
                {
                    throw HaxeException.wrap(new Error("Cannot place dragon here! Wrong element type!", null));
                }

                // Cash is stored before the dragon joins, and setActivity gets false because the
                // habitat rate is updated once below.
                context.map.habitats.storeHabitatCash(locationId, time);
                this.setDragonLocation(dragonId, locationId, (int) Runtime.getField_f(locationDef, "dragon_capacity", 1362045990, true));
                this.setActivity(dragonId, null, time, new Null<bool>(false, true));
                // A newcomer with other_rate_bonus raises the others' income, so all rates in the
                // habitat are recomputed without a second cash store.
                if (this.get_perk_count(dragon, "other_rate_bonus") > 0)
                {
                    this.recalculateHabitatDragonRates(locationId, time, false);
                }
                context.map.habitats.updateHabitatRate(locationId, time);
                context.map.habitats.updateMaxCash(locationId);
                // The newcomer may match island amplifiers, so the habitat's amplifiers are
                // recomputed last; this also updates the newcomer's rate.
                this.recalculateHabitatAmplifiers(locationId, time);
            }
            else
            {
                // Any other location stores the dragon with a storage activity whose location_id
                // is that location.
                this.setDragonLocation(dragonId, locationId, (int) Runtime.getField_f(locationDef, "dragon_capacity", 1362045990, true));
                this.setActivity(dragonId, new DynamicObject(new[] { 1292432058}, new object[] { "storage"}, new[] { 54727397}, new double[] { locationId}), time, new Null<bool>(false, true));
            }
        }

        public virtual void recalculateHabitatDragonRates(int itemId, double time, bool updateHabitat)
        {
            // Rewrites current_rate for every dragon in the item; updateHabitat brackets the whole
            // batch with one storeHabitatCash and one updateHabitatRate. An empty list returns
            // before any habitat call.
            var dragonIds = (Array<int>) Array<object>.__hx_cast<int>((Array) context.storage.getProperty(Runtime.concat(Runtime.concat("map.items.", Runtime.toString(itemId)), ".dragons_id"), true));
            if (dragonIds.length == 0)
            {
                return;
            }

            if (updateHabitat)
            {
                context.map.habitats.storeHabitatCash(itemId, time);
            }
            {
                var i = 0;
                while (i < dragonIds.length)
                {
                    var dragonId = dragonIds[i];
                    ++i;
                    // Each record is read fresh, so rates reflect perks written before this call.
                    var otherDragon = context.storage.getProperty(Runtime.concat("map.dragons.", Runtime.toString(dragonId)), false);
                    context.storage.set_property(Runtime.concat(Runtime.concat("map.dragons.", Runtime.toString(dragonId)), ".current_rate"), this.calc_rate(otherDragon));
                }
            }
            if (updateHabitat)
            {
                context.map.habitats.updateHabitatRate(itemId, time);
            }
        }

        public virtual void removeDragonFromLocation(int dragonId, int locationId)
        {
            // Removes the id from the item's dragons_id when that list exists; the dragon's
            // location_id and the habitat's cash and rate are left as they are.
            if (context.storage.has_property(Runtime.concat(Runtime.concat("map.items.", Runtime.toString(locationId)), ".dragons_id")))
            {
                var dragons = (Array<int>) Array<object>.__hx_cast<int>((Array) context.storage.getProperty(Runtime.concat(Runtime.concat("map.items.", Runtime.toString(locationId)), ".dragons_id"), true));
                dragons.remove(dragonId);
                context.storage.set_property(Runtime.concat(Runtime.concat("map.items.", Runtime.toString(locationId)), ".dragons_id"), dragons);
            }
        }

        /// <summary>
        /// A missing dragons_id starts an empty list; capacity is checked against the current
        /// length, so capacity 3 with 3 dragons throws.
        /// </summary>
        public virtual void setDragonLocation(int dragonId, int locationId, int dragonCapacity)
        {
            var dragons = context.storage.has_property(Runtime.concat(Runtime.concat("map.items.", Runtime.toString(locationId)), ".dragons_id")) ? (Array<int>) Array<object>.__hx_cast<int>((Array) context.storage.getProperty(Runtime.concat(Runtime.concat("map.items.", Runtime.toString(locationId)), ".dragons_id"), true)) : new Array<int>(new int[] { });
            if (dragons.length >= dragonCapacity)
            {
                throw HaxeException.wrap(new Error("Cannot place dragon here! Not enough space!", null));
            }

            // The id is appended and location_id is set on the dragon.
            dragons.push(dragonId);
            context.storage.set_property(Runtime.concat(Runtime.concat("map.items.", Runtime.toString(locationId)), ".dragons_id"), dragons);
            context.storage.set_property(Runtime.concat(Runtime.concat("map.dragons.", Runtime.toString(dragonId)), ".location_id"), locationId);
        }

        public virtual void remove_dragon(int item_id, double time)
        {
            var dragon = context.storage.getProperty(Runtime.concat("map.dragons.", Runtime.toString(item_id)), true);
            var location_item = context.storage.getProperty(Runtime.concat("map.items.", Runtime.toString((int) Runtime.getField_f(dragon, "location_id", 54727397, true))), true);
            var location = CopyObject.copyObject<object>(context.defs.searchProperty(new Array<object>(new object[] {"map_items", Runtime.toString(Runtime.getField(location_item, "type_id", 2027188096, true))})));
            // Locations whose def has dragon_capacity get their cash stored before removal and
            // their rate updated after.
            if (Reflect.hasField(location, "dragon_capacity"))
            {
                context.map.habitats.storeHabitatCash((int) Runtime.getField_f(location_item, "item_id", 1602280135, true), time);
            }

            // The id is removed from a copy of the location's list, which is then written back.
            var dragons = ((Array<int>) Array<object>.__hx_cast<int>((Array) Runtime.getField(location_item, "dragons_id", 2010411770, true))).copy();
            dragons.remove((int) Runtime.getField_f(dragon, "item_id", 1602280135, true));
            context.storage.set_property(Runtime.concat(Runtime.concat("map.items.", Runtime.toString((int) Runtime.getField_f(location_item, "item_id", 1602280135, true))), ".dragons_id"), dragons);
            // Armor is taken off while the record still exists.
            if (Reflect.hasField(dragon, "armor_id"))
            {
                this.armors.unwearArmor(item_id, time);
            }
            // The dragon leaves player.battle_team when that list exists.
            if (context.storage.has_property("player.battle_team"))
            {
                var canBeBattleDragons = (Array<int>) Array<object>.__hx_cast<int>((Array) context.storage.getProperty("player.battle_team", true));
                canBeBattleDragons.remove(item_id);
                context.storage.set_property("player.battle_team", canBeBattleDragons);
            }
            // The type index entry goes before the record is replaced with null.
            context.map.items.removeFromTypeIndex(item_id, Runtime.toString(Runtime.getField(dragon, "type_id", 2027188096, true)));
            context.storage.set_property(Runtime.concat("map.dragons.", Runtime.toString(item_id)), null);
            if (Reflect.hasField(location, "dragon_capacity"))
            {
                // The record was read before removal, so its perks still show whether the
                // remaining dragons' rates need recomputing.
                if (this.get_perk_count(dragon, "other_rate_bonus") > 0)
                {
                    this.recalculateHabitatDragonRates((int) Runtime.getField_f(location_item, "item_id", 1602280135, true), time, false);
                }
                context.map.habitats.updateHabitatRate((int) Runtime.getField_f(location_item, "item_id", 1602280135, true), time);
            }
            // League team, team power and tokens are refreshed after the dragon is gone.
            context.player.updateLeagueDragonTeam();
            context.player.tournament.updateDragonsTeamPower();
            context.tokens.changeTokensByChangeCountDragon(Runtime.toString(Runtime.getField(dragon, "type_id", 2027188096, true)), time);
        }

        /// <summary>
        /// Recomputes player.dragons from scratch: only dragons whose location is a map item with
        /// dragon_capacity in its def count, each by common_data.top_dragons[rarity] when listed,
        /// else 1; lava_dragon in such a location always counts 1.
        /// </summary>
        public virtual void updateDragonCount(Array<object> reasons)
        {
            var count = 0;
            var dt = CopyObject.copyObject<object>(context.defs.searchProperty(new Array<object>(new object[] {"common_data", "top_dragons"})));
            var items = context.storage.getProperty("map.dragons", false);
            var values = _DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(items);
            {
                var i = 0;
                while (i < values.length)
                {
                    var itemKey = Runtime.toString(values[i]);
                    ++i;
                    var itemValue = Reflect.@field(items, itemKey);
                    // Dragons whose location has no type_id, such as a removed item, are skipped.
                    if (!context.storage.has_property(Runtime.concat(Runtime.concat("map.items.", Runtime.toString((int) Runtime.getField_f(itemValue, "location_id", 54727397, true))), ".type_id")))
                    {
                        continue;
                    }

                    var typeId = Runtime.toString(context.storage.getProperty(Runtime.concat(Runtime.concat("map.items.", Runtime.toString((int) Runtime.getField_f(itemValue, "location_id", 54727397, true))), ".type_id"), false));
                    if (Reflect.hasField(context.defs.searchProperty(new Array<object>(new object[] {"map_items", typeId})), "dragon_capacity"))
                    {
                        var rarity = Runtime.toString(CopyObject.copyObject<object>(Runtime.toString(context.defs.searchProperty(new Array<object>(new object[] {"map_items", Runtime.toString(Runtime.getField(itemValue, "type_id", 2027188096, true)), "rarity"})))));
                        if (Reflect.hasField(dt, rarity) && !string.Equals(Runtime.toString(Runtime.getField(itemValue, "type_id", 2027188096, true)), "lava_dragon"))
                        {
                            count += Runtime.toInt(Reflect.@field(dt, rarity));
                        }
                        else
                        {
                            count++;
                        }
                    }
                }
            }
            // Only a nonzero difference is written; the signed difference is logged when reasons
            // is given, so a drop logs a negative amount.
            var difference = count - Runtime.toInt(context.storage.getProperty("player.dragons", true));
            if (difference != 0)
            {
                context.storage.set_property("player.dragons", count);
                if (reasons != null)
                {
                    context.tracker.logResource("dragons", difference, reasons);
                }
            }
        }

        public virtual void setBattleTeam(Array<int> newTeam)
        {
            // An empty team is refused before any other check.
            if (newTeam.length == 0)
            {
                throw HaxeException.wrap(new Error("Не выбрано ни одного дракона!", null));
            }

            var maxSize = Null<object>.ofDynamic<int>(context.defs.searchProperty(new Array<object>(new object[] {"dlf", "dlf_common", "max_battle_team_size"})));
            // The team may not exceed dlf_common.max_battle_team_size.
            if (newTeam.length > maxSize.value)
            {
                throw HaxeException.wrap(new Error(Runtime.concat(Runtime.concat("Нельзя выбрать больше ", Runtime.toString(maxSize.toDynamic())), " драконов в команду"), null));
            }

            var minLevel = Null<object>.ofDynamic<int>(context.defs.searchProperty(new Array<object>(new object[] {"dlf", "dlf_common", "dragon_level_require"})));
            {
                var i = 0;
                var j = newTeam.length;
                while (i < j)
                {
                    var index2 = i++;
                    var id = newTeam[index2];
                    // Each member must reach dlf_common.dragon_level_require; reset_perks removes
                    // dragons that fall below it.
                    if (this.get_level(context.storage.getProperty(Runtime.concat("map.dragons.", Runtime.toString(id)), true)) < minLevel.value)
                    {
                        throw HaxeException.wrap(new Error(Runtime.concat(Runtime.concat(Runtime.concat(Runtime.concat("Дракон ", Runtime.toString(id)), " не достиг требуемого уровня "), Runtime.toString(minLevel.toDynamic())), " для вступления в команду"), null));
                    }

                    // A duplicate is found by comparing each index with lastIndexOf: [3, 5, 3]
                    // fails at index 0, whose last index is 2.
                    if (index2 != newTeam.lastIndexOf(id, default(Null<int>)))
                    {
                        throw HaxeException.wrap(new Error(Runtime.concat(Runtime.concat("Дракон ", Runtime.toString(id)), " выбран два раза"), null));
                    }
                }
            }
            // The team is stored before the league service is built, since createBattleTeamService
            // reads player.battle_team.
            context.storage.set_property("player.battle_team", newTeam);
            this.createBattleTeamService();
            context.storage.set_property("player.has_formed_team", true);
        }

        /// <summary>
        /// Snapshot for the league service: skill ids from the slots, the raw feed_counter rather
        /// than a level, victory_count as stored and armor rebuilt from armor_id when present.
        /// </summary>
        public virtual object createLeagueDragon(object dragon)
        {
            object leagueDragon = null;
            var typeId = Runtime.toString(Runtime.getField(dragon, "type_id", 2027188096, true));
            var name = Runtime.toString(Runtime.getField(dragon, "name", 1224700491, true));
            var skills = this.getSelectedSkillIds((Array<object>) Array<object>.__hx_cast<object>((Array) Runtime.getField(dragon, "skill_slots", 1863860295, true)));
            var feedCounter = (int) Runtime.getField_f(dragon, "feed_counter", 616977883, true);
            var victoryCount = Null<object>.ofDynamic<int>(Runtime.getField(dragon, "victory_count", 1930600802, true));
            leagueDragon = new DynamicObject(new[] { 431669542, 1224700491, 1930600802, 2027188096}, new object[] { skills, name, victoryCount.toDynamic(), typeId}, new[] { 616977883}, new double[] { feedCounter});
            if (Reflect.hasField(dragon, "armor_id"))
            {
                Runtime.setField(leagueDragon, "armor", 629911167, this.createBattleArmor(Runtime.toInt(Runtime.getField(dragon, "armor_id", 2058329307, true))));
            }
            return leagueDragon;
        }

        /// <summary>
        /// Rebuilds the full team from player.battle_team, or an empty team when unset, and passes
        /// it with the player's social_id to context.env.createService as league_team.
        /// </summary>
        public virtual void createBattleTeamService()
        {
            var battleTeam = new Array<object>(new object[] { });
            if (context.storage.has_property("player.battle_team"))
            {
                var values = (Array<int>) Array<object>.__hx_cast<int>((Array) context.storage.getProperty("player.battle_team", true));
                {
                    var i = 0;
                    while (i < values.length)
                    {
                        var id = values[i];
                        i++;
                        battleTeam.push(this.createLeagueDragon(context.storage.getProperty(Runtime.concat("map.dragons.", Runtime.toString(id)), true)));
                    }
                }
            }
            object service_data = null;
            var playerId = Runtime.toString(context.storage.getProperty("player.social_id", true));
            service_data = new DynamicObject(new[] { 1291434141, 1765779273}, new object[] { battleTeam, playerId}, new int[] { }, new double[] { });
            context.env.createService("league_team", service_data);
        }

        public virtual void DLFAddVictoryCountToDragon(int dragonId, int killedDragons)
        {
            // Adds killedDragons to victory_count; getBattleModel seeds that field with 0, and
            // rank is derived from it on demand by calculateDragonRank.
            var victory = Null<object>.ofDynamic<int>(context.storage.getProperty(Runtime.concat(Runtime.concat("map.dragons.", Runtime.toString(dragonId)), ".victory_count"), true));
            victory = new Null<int>(victory.value + killedDragons, true);
            context.storage.set_property(Runtime.concat(Runtime.concat("map.dragons.", Runtime.toString(dragonId)), ".victory_count"), victory.toDynamic());
            context.player.tournament.updateDragonsTeamPower();
        }

        public virtual void startEvolution(int locationId, int dragonId, bool payRealBalance, double time)
        {
            var temple = context.storage.getProperty(Runtime.concat("map.items.", Runtime.toString(locationId)), true);
            // The temple must be in DRAGON_NORMAL_STATE; an error names the current state_id.
            if ((int) Runtime.getField_f(Runtime.getField(temple, "state", 67859985, true), "state_id", 1602706569, true) != Dragons.DRAGON_NORMAL_STATE)
            {
                throw HaxeException.wrap(new Error(Runtime.concat("Храм эволюции не готов к процессу: state_id=", Runtime.toString((int) Runtime.getField_f(Runtime.getField(temple, "state", 67859985, true), "state_id", 1602706569, true))), null));
            }

            // A temple with a nonzero upgrade_expires_date is mid-upgrade and refused.
            if (Runtime.getField(temple, "upgrade", 1664201884, true) != null && Runtime.getField_f(Runtime.getField(temple, "upgrade", 1664201884, true), "upgrade_expires_date", 1680462492, true) != 0)
            {
                throw HaxeException.wrap(new Error("Храм эволюции находится в состоянии апгрейда", null));
            }

            var templeParams = CopyObject.copyObject<object>(context.defs.searchProperty(new Array<object>(new object[] {"map_items", Runtime.toString(Runtime.getField(temple, "type_id", 2027188096, true))})));
            // The item's def map_item_type must be evolution.
            if (!string.Equals(Runtime.toString(Runtime.getField(templeParams, "map_item_type", 1179084291, true)), "evolution"))
            {
                throw HaxeException.wrap(new Error(Runtime.concat("Нельзя производить эволюцию в неподходящем здании: map_item_type=", Runtime.toString(Runtime.getField(templeParams, "map_item_type", 1179084291, true))), null));
            }

            var dragon = context.storage.getProperty(Runtime.concat("map.dragons.", Runtime.toString(dragonId)), true);
            // A dragon with any activity is refused.
            if (Runtime.getField(dragon, "activity", 1706175951, true) != null)
            {
                throw HaxeException.wrap(new Error("Невозможно начать эволюцию - дракон занят", null));
            }

            var evolutionCounter = Reflect.hasField(dragon, "evolution_counter") ? Null<object>.ofDynamic<int>(Runtime.getField(dragon, "evolution_counter", 380003768, true)) : new Null<int>(0, true);
            // The temple caps the stage: max_evolution_counter 2 lets stages 0 and 1 evolve and
            // refuses stage 2.
            if (Runtime.compare(evolutionCounter.toDynamic(), (int) Runtime.getField_f(templeParams, "max_evolution_counter", 972721693, true)) >= 0)
            {
                throw HaxeException.wrap(new Error(Runtime.concat(Runtime.concat(Runtime.concat(Runtime.concat("Храм эволюции ", Runtime.toString(Runtime.getField(temple, "type_id", 2027188096, true))), " не поддерживает эволюцию выше стадии "), Runtime.toString((int) Runtime.getField_f(templeParams, "max_evolution_counter", 972721693, true))), "."), null));
            }

            // Each stage needs required_level in evolution_levels, or the start throws.
            var requiredLevel = Null<object>.ofDynamic<int>(context.defs.searchProperty(new Array<object>(new object[] {"common_data", "dragons", "evolution_levels", Std.@string(evolutionCounter.toDynamic()), "required_level"})));
            if (!requiredLevel.hasValue)
            {
                throw HaxeException.wrap(new Error(Runtime.concat("Не найдены настройки уровней эволюции для evolution_counter=", Runtime.toString(evolutionCounter.toDynamic())), null));
            }

            var dragonParams = CopyObject.copyObject<object>(context.defs.searchProperty(new Array<object>(new object[] {"map_items", Runtime.toString(Runtime.getField(dragon, "type_id", 2027188096, true))})));
            // The type's evolution_time list must have an entry for the current stage.
            if ((Array<int>) Array<object>.__hx_cast<int>((Array) Runtime.getField(dragonParams, "evolution_time", 1160562641, true)) == null || ((Array<int>) Array<object>.__hx_cast<int>((Array) Runtime.getField(dragonParams, "evolution_time", 1160562641, true))).length <= evolutionCounter.value)
            {
                throw HaxeException.wrap(new Error(Runtime.concat(Runtime.concat(Runtime.concat("Невозможно начать эволюцию - для дракона (", Runtime.toString(Runtime.getField(dragon, "type_id", 2027188096, true))), ") не задано время эволюции на стадии "), Runtime.toString(evolutionCounter.toDynamic())), null));
            }

            double evolutionTime = ((Array<int>) Array<object>.__hx_cast<int>((Array) Runtime.getField(dragonParams, "evolution_time", 1160562641, true)))[evolutionCounter.value];
            var evolutionTimeDecrPerk = this.get_perk_count(dragon, "evolution_speed");
            if (evolutionTimeDecrPerk > 0)
            {
                // Each evolution_speed perk cuts its table value in percent, truncated: 3600 s
                // with one perk at 10 gives 3600 - 360 = 3240.
                evolutionTime -= (int) (evolutionTime * evolutionTimeDecrPerk * Null<object>.ofDynamic<int>(context.defs.searchProperty(new Array<object>(new object[] {"perks_table", "evolution_speed", "value"}))).value / 100.0);
            }

            var countElements = Dragons.countElements((int) Runtime.getField_f(dragonParams, "element_types", 880876406, true));
            var level = this.get_level(dragon);
            if (level < requiredLevel.value)
            {
                throw HaxeException.wrap(new Error(Runtime.concat(Runtime.concat(Runtime.concat(Runtime.concat("Невозможно начать эволюцию - дракон не достиг необходимого уровня (", Runtime.toString(level)), " < "), Runtime.toString(requiredLevel.toDynamic())), ")"), null));
            }

            // Cost depends on the number of elements, the mask for essences and the current stage.
            var evolutionResources = this.calculateEvolutionCost(countElements, (int) Runtime.getField_f(dragonParams, "element_types", 880876406, true), evolutionCounter.value);
            var costDecrPerk = this.get_perk_count(dragon, "evolution_cost");
            if (costDecrPerk > 0)
            {
                var evolutionCostDecrValue = Null<object>.ofDynamic<int>(context.defs.searchProperty(new Array<object>(new object[] {"perks_table", "evolution_cost", "value"})));
                // Only game_balance is reduced, by the perk value in percent per evolution_cost
                // perk with integer division: 500 with two perks at 10 gives 500 - 500 * 2 * 10 /
                // 100 = 400.
                Runtime.setField(evolutionResources, "game_balance", 1048915087, new Null<int>(Runtime.toInt(Runtime.getField(evolutionResources, "game_balance", 1048915087, true)) - Runtime.toInt(Runtime.getField(evolutionResources, "game_balance", 1048915087, true)) * costDecrPerk * evolutionCostDecrValue.value / 100, true).toDynamic());
            }

            // Payment comes before the activity and temple changes, so if buy throws the dragon
            // and temple stay as they were.
            context.market.buy(Runtime.toString(Runtime.getField(dragon, "type_id", 2027188096, true)), evolutionResources, Reason_Impl_.createStartEvolution((int) Runtime.getField_f(dragon, "item_id", 1602280135, true)), new Null<bool>(payRealBalance, true));
            this.setActivity(dragonId, new DynamicObject(new[] { 1292432058}, new object[] { "evolution"}, new[] { 54727397}, new double[] { locationId}), time, default(Null<bool>));
            // The temple records dragon_id, which getReadyEvolutionTemple checks later, then
            // enters state 3 for evolutionTime.
            context.storage.set_property(Runtime.concat(Runtime.concat("map.items.", Runtime.toString(locationId)), ".dragon_id"), dragonId);
            context.map.changeMapItemState(locationId, 3, time, new Null<double>(-1, true), new Null<double>(evolutionTime, true), default(Null<bool>));
        }

        public virtual object calculateEvolutionCost(int numElements, int elements, int evolutionCount)
        {
            // The cost row is keyed by element count minus one and by stage: a two-element dragon
            // at stage 1 reads evolution_cost.1.1; a missing row throws.
            var ec = CopyObject.copyObject<object>(context.defs.searchProperty(new Array<object>(new object[] {"common_data", "dragons", "evolution_cost", Std.@string(numElements - 1), Std.@string(evolutionCount)})));
            if (ec == null)
            {
                throw HaxeException.wrap(new Error(Runtime.concat(Runtime.concat(Runtime.concat("Не найдены настройки стомости слияния для numElements=", Runtime.toString(numElements)), " и evolutionCount="), Runtime.toString(evolutionCount)), null));
            }

            // A positive elemental_essences adds that amount of each essence matching the element
            // mask to resources through ResourcesTools.add.
            if (Runtime.compare((int) Runtime.getField_f(ec, "elemental_essences", 2098799675, true), 0) > 0)
            {
                var essences = new DynamicObject(new int[] { }, new object[] { }, new int[] { }, new double[] { });
                {
                    var i = 0;
                    var array = this.getEssenceNames(elements);
                    while (i < array.length)
                    {
                        var value = Runtime.toString(array[i]);
                        ++i;
                        Reflect.setField(essences, value, (int) Runtime.getField_f(ec, "elemental_essences", 2098799675, true));
                    }
                }
                Runtime.setField(ec, "resources", 967890917, ResourcesTools.@add(Runtime.getField(ec, "resources", 967890917, true), new DynamicObject(new[] { 967890917}, new object[] { essences}, new int[] { }, new double[] { })));
            }
            // Only the resources part of the row is returned, so other fields of the row do not
            // reach the purchase.
            return Runtime.getField(ec, "resources", 967890917, true);
        }

        /// <summary>
        /// Collects essence resources whose elements mask shares a bit with the given mask. E.g.
        /// mask 3 matches essences with masks 1, 2 or 3 but not 4.
        /// </summary>
        public virtual Array<object> getEssenceNames(int elements)
        {
            var essenceNames = new Array<object>(new object[] { });
            var resources = context.defs.searchProperty(new Array<object>(new object[] {"resources"}));
            var values = _DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(resources);
            {
                var keyIndex = 0;
                while (keyIndex < values.length)
                {
                    var name = Runtime.toString(values[keyIndex]);
                    keyIndex++;
                    var def = Reflect.@field(resources, name);
                    if (string.Equals(Runtime.toString(Runtime.getField(def, "resource_type", 472942347, true)), "essence"))
                    {
                        var typesField = (int) Runtime.getField_f(def, "elements", 63190583, true);
                        if ((elements & typesField) != 0)
                        {
                            essenceNames.push(name);
                        }
                    }
                }
            }
            return essenceNames;
        }

        public virtual void evolveDragon(int locationId, double time)
        {
            // Increments evolution_counter, read as 0 when absent, for the dragon named by the
            // temple; activity, temple state and slots are handled by completeEvolution.
            var templeData = this.getReadyEvolutionTemple(locationId);
            var dragonId = Runtime.toInt(Runtime.getField(templeData, "dragon_id", 27282887, true));
            var dragon = context.storage.getProperty(Runtime.concat("map.dragons.", Runtime.toString(dragonId)), true);
            context.storage.set_property(Runtime.concat(Runtime.concat("map.dragons.", Runtime.toString(dragonId)), ".evolution_counter"), (Reflect.hasField(dragon, "evolution_counter") ? Null<object>.ofDynamic<int>(Runtime.getField(dragon, "evolution_counter", 380003768, true)) : new Null<int>(0, true)).value + 1);
            context.player.tournament.updateDragonsTeamPower();
        }

        public virtual void completeEvolution(int locationId, double time)
        {
            // Frees the dragon, clears the temple's dragon_id and returns the temple to state 2;
            // slots are updated after the effect because the new stage may open stage-gated slots.
            var templeData = this.getReadyEvolutionTemple(locationId);
            var dragonId = Runtime.toInt(Runtime.getField(templeData, "dragon_id", 27282887, true));
            this.setActivity(dragonId, null, time, default(Null<bool>));
            context.storage.set_property(Runtime.concat(Runtime.concat("map.items.", Runtime.toString(locationId)), ".dragon_id"), default(Null<int>).toDynamic());
            context.map.changeMapItemState(locationId, 2, time, default(Null<double>), default(Null<double>), default(Null<bool>));
            context.visualEffect.showEvolveTakeEffect(locationId);
            this.DLFUpdateSkillSlotsForDragon(dragonId, null);
            context.player.tournament.updateDragonsTeamPower();
        }

        public virtual object getReadyEvolutionTemple(int locationId)
        {
            var templeItem = context.storage.getProperty(Runtime.concat("map.items.", Runtime.toString(locationId)), true);
            // A temple is ready only in state 4 with a dragon_id present; either failure throws
            // with the reason.
            if ((int) Runtime.getField_f(Runtime.getField(templeItem, "state", 67859985, true), "state_id", 1602706569, true) != 4)
            {
                throw HaxeException.wrap(new Error(Runtime.concat("Невозможно завершить эволюцию - неправильное состояние ", Runtime.toString((int) Runtime.getField_f(Runtime.getField(templeItem, "state", 67859985, true), "state_id", 1602706569, true))), null));
            }

            if (!Null<object>.ofDynamic<int>(Runtime.getField(templeItem, "dragon_id", 27282887, true)).hasValue)
            {
                throw HaxeException.wrap(new Error("Невозможно завершить эволюцию - отсутствует информация о драконе", null));
            }

            return templeItem;
        }

        public virtual Array<object> getBestDragonsInfoForFight(int num_dragons)
        {
            // Only dragons at or above dlf_common.dragon_level_require are ranked.
            var requireLevel = Null<object>.ofDynamic<int>(context.defs.searchProperty(new Array<object>(new object[] {"dlf", "dlf_common", "dragon_level_require"})));
            var dt = context.storage.getProperty("map.dragons", true);
            var result = new Array<object>();
            var values = _DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(dt);
            {
                var i = 0;
                while (i < values.length)
                {
                    var id = Runtime.toString(values[i]);
                    ++i;
                    var dragon = Reflect.@field(dt, id);
                    var dragon_level = context.map.dragons.get_level(dragon);
                    if (dragon_level < requireLevel.value)
                    {
                        continue;
                    }

                    var rank = this.calculateDragonRank(Runtime.toInt(Runtime.getField(dragon, "victory_count", 1930600802, true)));
                    var damageClick = 0.0;
                    var damageElemental = 0.0;
                    var slots = (Array<object>) Array<object>.__hx_cast<object>((Array) Runtime.getField(dragon, "skill_slots", 1863860295, true));
                    {
                        var j = 0;
                        while (j < slots.length)
                        {
                            var slot = slots[j];
                            ++j;
                            // Slots whose skill id has no def are skipped.
                            var def = CopyObject.copyObject<object>(context.defs.searchProperty(new Array<object>(new object[] {"dlf", "skills", Std.@string((int) Runtime.getField_f(slot, "skill_id", 93121801, true))})));
                            if (def == null)
                            {
                                continue;
                            }

                            var skillDamage = this.calculateBaseSkillDamage(Runtime.toString(Runtime.getField(dragon, "type_id", 2027188096, true)), (int) Runtime.getField_f(slot, "skill_id", 93121801, true), dragon_level, rank);
                            // The best damage is kept separately for ElementType 0 skills and for
                            // elemental skills.
                            if ((int) Runtime.getField_f(def, "ElementType", 1420653430, true) == 0)
                            {
                                damageClick = System.Math.Max(damageClick, skillDamage);
                            }
                            else
                            {
                                damageElemental = System.Math.Max(damageElemental, skillDamage);
                            }
                        }
                    }
                    var hp = this.calculateMaxHP(Runtime.toString(Runtime.getField(dragon, "type_id", 2027188096, true)), dragon_level, rank);
                    // Power score is hp plus best plain damage plus best elemental damage.
                    result.push(new DragonPowerInfo(Std.parseInt(id).value, (double) hp, damageClick, damageElemental, hp + damageClick + damageElemental));
                }
            }
            // Order comes from the sort closure; splice(0, num_dragons) then returns the first
            // num_dragons entries, or all of them when fewer qualify.
            result.sort(new Dragons_getBestDragonsInfoForFight_1884__Fun());
            return result.splice(0, num_dragons);
        }

        public virtual int getCountDragonsByTypeId(string typeId)
        {
            var count = 0;
            var items = context.storage.getProperty("map.dragons", true);
            var values = _DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(items);
            {
                var itemIndex = 0;
                while (itemIndex < values.length)
                {
                    var itemKey = Runtime.toString(values[itemIndex]);
                    ++itemIndex;
                    var itemValue = Reflect.@field(items, itemKey);
                    // Counts dragons of the type whose state_id is above
                    // DRAGON_EGG_COMPLETE_STATE, so states 0 and 1 are left out.
                    if (string.Equals(Runtime.toString(Runtime.getField(itemValue, "type_id", 2027188096, true)), typeId) && Runtime.compare((int) Runtime.getField_f(Runtime.getField(itemValue, "state", 67859985, true), "state_id", 1602706569, true), Dragons.DRAGON_EGG_COMPLETE_STATE) > 0)
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        public virtual bool isDragonTypeInState(string typeId)
        {
            var items = context.storage.getProperty("map.dragons", true);
            var values = _DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(items);
            {
                var itemIndex = 0;
                while (itemIndex < values.length)
                {
                    var itemKey = Runtime.toString(values[itemIndex]);
                    ++itemIndex;
                    var itemValue = Reflect.@field(items, itemKey);
                    // Matches any stored dragon of the type, in any state, eggs included;
                    // createEgg relies on this to weight owned types.
                    if (string.Equals(Runtime.toString(Runtime.getField(itemValue, "type_id", 2027188096, true)), typeId))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public override object __hx_setField(string field, int hash, object value, bool handleProperties)
        {
            // Dynamic writes by field hash for the two helper fields; any other hash goes to the
            // base class.
            switch (hash)
            {
                case 883753236:
                    armors = (Armors) value;
                    return value;
                case 236648524:
                    selection = (Selection) value;
                    return value;
                default:
                    return base.__hx_setField(field, hash, value, handleProperties);
            }
        }

        public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
        {
            // Method hashes return a Closure bound to this instance for later dynamic calls; the
            // helper field hashes return the current field values.
            switch (hash)
            {
                case 202346933:
                    return new global::haxe.lang.Closure(this, "isDragonTypeInState", 202346933);
                case 1334883635:
                    return new global::haxe.lang.Closure(this, "getCountDragonsByTypeId", 1334883635);
                case 1108796155:
                    return new global::haxe.lang.Closure(this, "getBestDragonsInfoForFight", 1108796155);
                case 881251771:
                    return new global::haxe.lang.Closure(this, "getReadyEvolutionTemple", 881251771);
                case 1452452418:
                    return new global::haxe.lang.Closure(this, "completeEvolution", 1452452418);
                case 247812208:
                    return new global::haxe.lang.Closure(this, "evolveDragon", 247812208);
                case 1178890574:
                    return new global::haxe.lang.Closure(this, "getEssenceNames", 1178890574);
                case 867311842:
                    return new global::haxe.lang.Closure(this, "calculateEvolutionCost", 867311842);
                case 384956793:
                    return new global::haxe.lang.Closure(this, "startEvolution", 384956793);
                case 366134094:
                    return new global::haxe.lang.Closure(this, "DLFAddVictoryCountToDragon", 366134094);
                case 2127574052:
                    return new global::haxe.lang.Closure(this, "createBattleTeamService", 2127574052);
                case 1784569918:
                    return new global::haxe.lang.Closure(this, "createLeagueDragon", 1784569918);
                case 2078204983:
                    return new global::haxe.lang.Closure(this, "setBattleTeam", 2078204983);
                case 769296947:
                    return new global::haxe.lang.Closure(this, "updateDragonCount", 769296947);
                case 1504360430:
                    return new global::haxe.lang.Closure(this, "remove_dragon", 1504360430);
                case 928050858:
                    return new global::haxe.lang.Closure(this, "setDragonLocation", 928050858);
                case 1665235414:
                    return new global::haxe.lang.Closure(this, "removeDragonFromLocation", 1665235414);
                case 1534549132:
                    return new global::haxe.lang.Closure(this, "recalculateHabitatDragonRates", 1534549132);
                case 81383172:
                    return new global::haxe.lang.Closure(this, "addDragonToLocation", 81383172);
                case 1849469295:
                    return new global::haxe.lang.Closure(this, "applyBuffToDragon", 1849469295);
                case 35631663:
                    return new global::haxe.lang.Closure(this, "createDragon", 35631663);
                case 2070372617:
                    return new global::haxe.lang.Closure(this, "createDragonFromRandomEgg", 2070372617);
                case 1239077929:
                    return new global::haxe.lang.Closure(this, "createEgg", 1239077929);
                case 1291533817:
                    return new global::haxe.lang.Closure(this, "canCreateEgg", 1291533817);
                case 452175524:
                    return new global::haxe.lang.Closure(this, "calc_feed_cost", 452175524);
                case 1879205831:
                    return new global::haxe.lang.Closure(this, "get_perk_count", 1879205831);
                case 660716053:
                    return new global::haxe.lang.Closure(this, "reset_perks", 660716053);
                case 1660745842:
                    return new global::haxe.lang.Closure(this, "levelUpDragon", 1660745842);
                case 1318767805:
                    return new global::haxe.lang.Closure(this, "addPerkToDragon", 1318767805);
                case 1654379508:
                    return new global::haxe.lang.Closure(this, "applyRandomPerks", 1654379508);
                case 1134795857:
                    return new global::haxe.lang.Closure(this, "select_perk", 1134795857);
                case 1256819198:
                    return new global::haxe.lang.Closure(this, "breed_dragon", 1256819198);
                case 1586567690:
                    return new global::haxe.lang.Closure(this, "calc_rate", 1586567690);
                case 290301775:
                    return new global::haxe.lang.Closure(this, "change_rate", 290301775);
                case 363819905:
                    return new global::haxe.lang.Closure(this, "get_random_perk", 363819905);
                case 379344071:
                    return new global::haxe.lang.Closure(this, "getRandomPerk", 379344071);
                case 595513850:
                    return new global::haxe.lang.Closure(this, "getAvailabePerks", 595513850);
                case 390675602:
                    return new global::haxe.lang.Closure(this, "addPerksToQueue", 390675602);
                case 235331579:
                    return new global::haxe.lang.Closure(this, "generate_perks", 235331579);
                case 1918247545:
                    return new global::haxe.lang.Closure(this, "check_for_new_perks", 1918247545);
                case 1906065128:
                    return new global::haxe.lang.Closure(this, "getOpenSkillSlotsCountForParameters", 1906065128);
                case 2113573616:
                    return new global::haxe.lang.Closure(this, "DLFActualizeSkillSlotsForDragon", 2113573616);
                case 1937648573:
                    return new global::haxe.lang.Closure(this, "getSlotState", 1937648573);
                case 1864317905:
                    return new global::haxe.lang.Closure(this, "DLFUpdateSkillSlotsForDragon", 1864317905);
                case 327672295:
                    return new global::haxe.lang.Closure(this, "updateDragonFeedCost", 327672295);
                case 157422541:
                    return new global::haxe.lang.Closure(this, "change_feed", 157422541);
                case 355765268:
                    return new global::haxe.lang.Closure(this, "feed_dragon", 355765268);
                case 382458200:
                    return new global::haxe.lang.Closure(this, "getSelectedSkillIds", 382458200);
                case 1262975542:
                    return new global::haxe.lang.Closure(this, "createBattleSkills", 1262975542);
                case 1201057254:
                    return new global::haxe.lang.Closure(this, "createBattleAmulet", 1201057254);
                case 705644683:
                    return new global::haxe.lang.Closure(this, "createBattleArmor", 705644683);
                case 1171863131:
                    return new global::haxe.lang.Closure(this, "getBattleModel", 1171863131);
                case 667436637:
                    return new global::haxe.lang.Closure(this, "getEnemyBattleDragon", 667436637);
                case 2128813658:
                    return new global::haxe.lang.Closure(this, "getArmorMaxHPModifier", 2128813658);
                case 1403815525:
                    return new global::haxe.lang.Closure(this, "calculateDragonRank", 1403815525);
                case 1393323227:
                    return new global::haxe.lang.Closure(this, "calculatePureArmorModifiers", 1393323227);
                case 613419401:
                    return new global::haxe.lang.Closure(this, "calculateBaseSkillDamage", 613419401);
                case 173156223:
                    return new global::haxe.lang.Closure(this, "calculateBaseHp", 173156223);
                case 646490258:
                    return new global::haxe.lang.Closure(this, "calculateMaxHPWithTokenBonus", 646490258);
                case 634635110:
                    return new global::haxe.lang.Closure(this, "calculateMaxHP", 634635110);
                case 370341777:
                    return new global::haxe.lang.Closure(this, "setActivity", 370341777);
                case 55100465:
                    return new global::haxe.lang.Closure(this, "renameDragon", 55100465);
                case 688849814:
                    return new global::haxe.lang.Closure(this, "calculateHabitatDragonAmplifiers", 688849814);
                case 426580054:
                    return new global::haxe.lang.Closure(this, "recalculateHabitatAmplifiers", 426580054);
                case 1386876504:
                    return new global::haxe.lang.Closure(this, "recalculateIsleAmplifiers", 1386876504);
                case 906785243:
                    return new global::haxe.lang.Closure(this, "get_level", 906785243);
                case 162865218:
                    return new global::haxe.lang.Closure(this, "calc_dragon_level", 162865218);
                case 1708495550:
                    return new global::haxe.lang.Closure(this, "getBasePower", 1708495550);
                case 1139481290:
                    return new global::haxe.lang.Closure(this, "isSingleElement", 1139481290);
                case 1390074112:
                    return new global::haxe.lang.Closure(this, "get_reset_perks_cost", 1390074112);
                case 1777284215:
                    return new global::haxe.lang.Closure(this, "get_perk_levels", 1777284215);
                case 1621748900:
                    return new global::haxe.lang.Closure(this, "get_xp_per_level", 1621748900);
                case 1985056719:
                    return new global::haxe.lang.Closure(this, "get_feeds_per_level", 1985056719);
                case 1803498972:
                    return new global::haxe.lang.Closure(this, "get_max_dragon_level", 1803498972);
                case 1228771015:
                    return new global::haxe.lang.Closure(this, "getAvailableSkillsForDragon", 1228771015);
                case 883753236:
                    return armors;
                case 236648524:
                    return selection;
                default:
                    return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
            }
        }

        public override object __hx_invokeField(string field, int hash, Array dynargs)
        {
            // Converts each dynamic argument with the Runtime conversions before calling; void
            // methods break out to the final return.
            switch (hash)
            {
                case 202346933:
                    return this.isDragonTypeInState(Runtime.toString(dynargs[0]));
                case 1334883635:
                    return this.getCountDragonsByTypeId(Runtime.toString(dynargs[0]));
                case 1108796155:
                    return this.getBestDragonsInfoForFight(Runtime.toInt(dynargs[0]));
                case 881251771:
                    return this.getReadyEvolutionTemple(Runtime.toInt(dynargs[0]));
                case 1452452418:
                    this.completeEvolution(Runtime.toInt(dynargs[0]), Runtime.toDouble(dynargs[1]));
                    break;
                case 247812208:
                    this.evolveDragon(Runtime.toInt(dynargs[0]), Runtime.toDouble(dynargs[1]));
                    break;
                case 1178890574:
                    return this.getEssenceNames(Runtime.toInt(dynargs[0]));
                case 867311842:
                    return this.calculateEvolutionCost(Runtime.toInt(dynargs[0]), Runtime.toInt(dynargs[1]), Runtime.toInt(dynargs[2]));
                case 384956793:
                    this.startEvolution(Runtime.toInt(dynargs[0]), Runtime.toInt(dynargs[1]), Runtime.toBool(dynargs[2]), Runtime.toDouble(dynargs[3]));
                    break;
                case 366134094:
                    this.DLFAddVictoryCountToDragon(Runtime.toInt(dynargs[0]), Runtime.toInt(dynargs[1]));
                    break;
                case 2127574052:
                    this.createBattleTeamService();
                    break;
                case 1784569918:
                    return this.createLeagueDragon(dynargs[0]);
                case 2078204983:
                    this.setBattleTeam((Array<int>) Array<object>.__hx_cast<int>((Array) dynargs[0]));
                    break;
                case 769296947:
                    this.updateDragonCount((Array<object>) Array<object>.__hx_cast<object>((Array) dynargs[0]));
                    break;
                case 1504360430:
                    this.remove_dragon(Runtime.toInt(dynargs[0]), Runtime.toDouble(dynargs[1]));
                    break;
                case 928050858:
                    this.setDragonLocation(Runtime.toInt(dynargs[0]), Runtime.toInt(dynargs[1]), Runtime.toInt(dynargs[2]));
                    break;
                case 1665235414:
                    this.removeDragonFromLocation(Runtime.toInt(dynargs[0]), Runtime.toInt(dynargs[1]));
                    break;
                case 1534549132:
                    this.recalculateHabitatDragonRates(Runtime.toInt(dynargs[0]), Runtime.toDouble(dynargs[1]), Runtime.toBool(dynargs[2]));
                    break;
                case 81383172:
                    this.addDragonToLocation(Runtime.toInt(dynargs[0]), Runtime.toInt(dynargs[1]), Runtime.toDouble(dynargs[2]));
                    break;
                case 1849469295:
                    this.applyBuffToDragon(Runtime.toInt(dynargs[0]), dynargs[1], Runtime.toDouble(dynargs[2]));
                    break;
                case 35631663:
                    return this.createDragon(Runtime.toString(dynargs[0]), Runtime.toDouble(dynargs[1]), (Array<object>) Array<object>.__hx_cast<object>((Array) dynargs[2]));
                case 2070372617:
                    return this.createDragonFromRandomEgg(Runtime.toString(dynargs[0]), Runtime.toDouble(dynargs[1]));
                case 1239077929:
                    return this.createEgg(Runtime.toString(dynargs[0]), Runtime.toInt(dynargs[1]), Runtime.toDouble(dynargs[2]), (Array<object>) Array<object>.__hx_cast<object>((Array) dynargs[3]));
                case 1291533817:
                    return this.canCreateEgg(Null<object>.ofDynamic<bool>(dynargs[0]), Runtime.toInt(dynargs[1]));
                case 452175524:
                    return this.calc_feed_cost(Runtime.toInt(dynargs[0]), Runtime.toInt(dynargs[1]), Runtime.toDouble(dynargs[2]));
                case 1879205831:
                    return this.get_perk_count(dynargs[0], Runtime.toString(dynargs[1]));
                case 660716053:
                    this.reset_perks(Runtime.toInt(dynargs[0]), Runtime.toDouble(dynargs[1]));
                    break;
                case 1660745842:
                    this.levelUpDragon(dynargs[0], Runtime.toDouble(dynargs[1]));
                    break;
                case 1318767805:
                    this.addPerkToDragon(Runtime.toInt(dynargs[0]), Runtime.toString(dynargs[1]), Runtime.toDouble(dynargs[2]), Null<object>.ofDynamic<bool>(dynargs[3]));
                    break;
                case 1654379508:
                    this.applyRandomPerks(Runtime.toInt(dynargs[0]), Runtime.toDouble(dynargs[1]));
                    break;
                case 1134795857:
                    this.select_perk(Runtime.toInt(dynargs[0]), Runtime.toString(dynargs[1]), Runtime.toDouble(dynargs[2]));
                    break;
                case 1256819198:
                    this.breed_dragon(Runtime.toInt(dynargs[0]), Runtime.toInt(dynargs[1]), Runtime.toInt(dynargs[2]), Runtime.toDouble(dynargs[3]));
                    break;
                case 1586567690:
                    return this.calc_rate(dynargs[0]);
                case 290301775:
                    this.change_rate(Runtime.toInt(dynargs[0]), Runtime.toDouble(dynargs[1]), Null<object>.ofDynamic<bool>(dynargs[2]));
                    break;
                case 363819905:
                    return this.get_random_perk(dynargs[0]);
                case 379344071:
                    return this.getRandomPerk(Runtime.toInt(dynargs[0]), dynargs[1]);
                case 595513850:
                    return this.getAvailabePerks(dynargs[0]);
                case 390675602:
                    this.addPerksToQueue(dynargs[0], (Array<object>) Array<object>.__hx_cast<object>((Array) dynargs[1]));
                    break;
                case 235331579:
                    this.generate_perks(Runtime.toInt(dynargs[0]));
                    break;
                case 1918247545:
                    this.check_for_new_perks(Runtime.toInt(dynargs[0]));
                    break;
                case 1906065128:
                    return this.getOpenSkillSlotsCountForParameters(Runtime.toString(dynargs[0]), Runtime.toInt(dynargs[1]), Runtime.toInt(dynargs[2]));
                case 2113573616:
                    this.DLFActualizeSkillSlotsForDragon(Runtime.toInt(dynargs[0]));
                    break;
                case 1937648573:
                    return this.getSlotState(dynargs[0], Runtime.toInt(dynargs[1]), Runtime.toInt(dynargs[2]));
                case 1864317905:
                    this.DLFUpdateSkillSlotsForDragon(Runtime.toInt(dynargs[0]), (Array<int>) Array<object>.__hx_cast<int>((Array) dynargs[1]));
                    break;
                case 327672295:
                    this.updateDragonFeedCost(Runtime.toInt(dynargs[0]), Runtime.toDouble(dynargs[1]));
                    break;
                case 157422541:
                    this.change_feed(Runtime.toInt(dynargs[0]), Runtime.toDouble(dynargs[1]), Runtime.toInt(dynargs[2]));
                    break;
                case 355765268:
                    this.feed_dragon(Runtime.toInt(dynargs[0]), Runtime.toDouble(dynargs[1]));
                    break;
                case 382458200:
                    return this.getSelectedSkillIds((Array<object>) Array<object>.__hx_cast<object>((Array) dynargs[0]));
                case 1262975542:
                    return this.createBattleSkills((Array<int>) Array<object>.__hx_cast<int>((Array) dynargs[0]));
                case 1201057254:
                    return this.createBattleAmulet(Runtime.toInt(dynargs[0]));
                case 705644683:
                    return this.createBattleArmor(Runtime.toInt(dynargs[0]));
                case 1171863131:
                    return this.getBattleModel(Runtime.toInt(dynargs[0]), Runtime.toDouble(dynargs[1]));
                case 667436637:
                    return this.getEnemyBattleDragon(dynargs[0], Runtime.toString(dynargs[1]), Runtime.toString(dynargs[2]), dynargs[3]);
                case 2128813658:
                    return this.getArmorMaxHPModifier(dynargs[0]);
                case 1403815525:
                    return this.calculateDragonRank(Runtime.toInt(dynargs[0]));
                case 1393323227:
                    return this.calculatePureArmorModifiers(Runtime.toInt(dynargs[0]));
                case 613419401:
                    return this.calculateBaseSkillDamage(Runtime.toString(dynargs[0]), Runtime.toInt(dynargs[1]), Runtime.toInt(dynargs[2]), Runtime.toInt(dynargs[3]));
                case 173156223:
                    return this.calculateBaseHp(Runtime.toString(dynargs[0]), Runtime.toInt(dynargs[1]));
                case 646490258:
                    return this.calculateMaxHPWithTokenBonus(Runtime.toString(dynargs[0]), Runtime.toInt(dynargs[1]), Runtime.toInt(dynargs[2]), Runtime.toDouble(dynargs[3]));
                case 634635110:
                    return this.calculateMaxHP(Runtime.toString(dynargs[0]), Runtime.toInt(dynargs[1]), Runtime.toInt(dynargs[2]));
                case 370341777:
                    this.setActivity(Runtime.toInt(dynargs[0]), dynargs[1], Runtime.toDouble(dynargs[2]), Null<object>.ofDynamic<bool>(dynargs[3]));
                    break;
                case 55100465:
                    this.renameDragon(Runtime.toInt(dynargs[0]), Runtime.toString(dynargs[1]));
                    break;
                case 688849814:
                    this.calculateHabitatDragonAmplifiers(dynargs[0], dynargs[1], Runtime.toDouble(dynargs[2]));
                    break;
                case 426580054:
                    this.recalculateHabitatAmplifiers(Runtime.toInt(dynargs[0]), Runtime.toDouble(dynargs[1]));
                    break;
                case 1386876504:
                    this.recalculateIsleAmplifiers(Runtime.toInt(dynargs[0]), Runtime.toDouble(dynargs[1]));
                    break;
                case 906785243:
                    return this.get_level(dynargs[0]);
                case 162865218:
                    return this.calc_dragon_level(Runtime.toInt(dynargs[0]));
                case 1708495550:
                    return this.getBasePower(Runtime.toString(dynargs[0]));
                case 1139481290:
                    return this.isSingleElement(Runtime.toInt(dynargs[0]));
                case 1390074112:
                    return this.get_reset_perks_cost();
                case 1777284215:
                    return this.get_perk_levels();
                case 1621748900:
                    return this.get_xp_per_level();
                case 1985056719:
                    return this.get_feeds_per_level();
                case 1803498972:
                    return this.get_max_dragon_level(dynargs[0]);
                case 1228771015:
                    return this.getAvailableSkillsForDragon(Runtime.toInt(dynargs[0]));
                default:
                    return base.__hx_invokeField(field, hash, dynargs);
            }

            // Result for void methods reached through the switch.
            return null;
        }

        public override void __hx_getFields(Array<object> baseArr)
        {
            // Names the two instance fields for dynamic field listing before adding the base class
            // fields.
            baseArr.push("armors");
            baseArr.push("selection");
            base.__hx_getFields(baseArr);
        }

        /// <summary>
        /// Set to dragons in the static constructor.
        /// </summary>
        public static string LOG_DRAGONS_COUNT_CHANGE;

        /// <summary>
        /// State shared by dragon records, skill slots and map items; see the static constructor
        /// for the values.
        /// </summary>
        public static int DRAGON_EGG_STATE;

        public static int DRAGON_EGG_COMPLETE_STATE;

        public static int DRAGON_NORMAL_STATE;

        /// <summary>
        /// Holds level_up, the perk id checked in getAvailabePerks, addPerkToDragon and
        /// reset_perks.
        /// </summary>
        public static string LEVEL_UP_PERK_ID;

        public static int MAX_DRAGON_SLOTS;

        /// <summary>
        /// Picks the child type in breed_dragon.
        /// </summary>
        public Selection selection;

        /// <summary>
        /// Supplies amulet HP modifiers and unwearArmor for armor removal.
        /// </summary>
        public Armors armors;

        private static Dictionary<string, int> cyr;
        private static Dictionary<string, int> cys;
    }
}
