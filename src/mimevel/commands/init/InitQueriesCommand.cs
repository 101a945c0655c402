/*
 * Fills a QueryExecutor's records table with named query entries, each pairing a key string with a
 * callable that forwards to a method on one of the shared game-state objects under
 * haxe.root.globals.context. execute is the only entry point: it writes every key into
 * executor.records through Reflect.setField, so callers find a query by its key and run whatever
 * function was bound to it here. Most entries wrap a live method in a haxe.lang.Closure. Two
 * entries instead use small helper Function classes that reshape their arguments before calling
 * into the market or armor objects, and each helper is kept as one static instance created on
 * first use. The guild entries get ReturnsErrorCode called on them after they are stored.
 */
using System;
namespace mimevel.commands.init
{
    /// <summary>
    /// Holds no state of its own; all of its work happens in execute, which writes into the
    /// executor it is given.
    /// </summary>
    public class InitQueriesCommand : haxe.lang.HxObject
    {
        /// <summary>
        /// Builds the object without running the static constructor body, for the runtime's own
        /// instantiation paths; the no-argument constructor below is the one that runs it.
        /// </summary>
        public InitQueriesCommand(haxe.lang.EmptyObject empty) : base(empty)
        {
        }
        
        /// <summary>
        /// The normal construction path: it passes the shared empty marker to the base and then
        /// runs the static constructor body on the new instance.
        /// </summary>
        public InitQueriesCommand() : base(haxe.lang.EmptyObject.EMPTY)
        {
            mimevel.commands.init.InitQueriesCommand.__hx_ctor_mimevel_commands_init_InitQueriesCommand(this);
        }
        
        
        /// <summary>
        /// Has an empty body, so both constructors end up with the same object; it exists so that
        /// construction logic has one place to live.
        /// </summary>
        public static void __hx_ctor_mimevel_commands_init_InitQueriesCommand(mimevel.commands.init.InitQueriesCommand __temp_me92)
        {
        }
        
        
        /// <summary>
        /// Precondition: executor, executor.records and every context object that is dereferenced
        /// below must be non-null, because each registration reads its target object (for example
        /// context.map.dragons.armors) right away, and a missing link throws before the remaining
        /// keys are stored. Registration order only matters for repeated keys, since a later write
        /// replaces an earlier one. Running execute again rebuilds the records as fresh entries,
        /// but the two helper functions stay the same static instances.
        /// </summary>
        public virtual void execute(mimevel.core.QueryExecutor executor)
        {
            // The helper for the missing-resources cost query is created only once and then reused
            // by every later execute call, so all executors share that one function object.
            if (mimevel.commands.init.InitQueriesCommand_execute_11__Fun.__hx_current == null)
            {
                mimevel.commands.init.InitQueriesCommand_execute_11__Fun.__hx_current = new mimevel.commands.init.InitQueriesCommand_execute_11__Fun();
            }
            
            // Every record gets its key twice, once as the field name and once as the record's own
            // name, and the two strings always match in this method. This entry calls the shared
            // helper rather than a bound method, because the query has to chain two market calls.
            haxe.root.Reflect.setField(executor.records, "calculateMissingResourcesRealBalanceCost", new mimevel.core.QueryExecutorRecord("calculateMissingResourcesRealBalanceCost", ((haxe.lang.Function) (mimevel.commands.init.InitQueriesCommand_execute_11__Fun.__hx_current) )));
            // The target object is read from globals.context when execute runs, and the closure
            // holds that object together with a method name. The key prefix does not have to name
            // the target: this "armors." key calls getStorageCapacity on context.forge.
            haxe.root.Reflect.setField(executor.records, "armors.getStorageCapacity", new mimevel.core.QueryExecutorRecord("armors.getStorageCapacity", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.forge, "getStorageCapacity", 1693806495)) )));
            // The key and the method name differ here: the league key calculateReward runs
            // calc_rewards on context.player.league, so callers have to use the key and not the
            // method name.
            haxe.root.Reflect.setField(executor.records, "league.calculateReward", new mimevel.core.QueryExecutorRecord("league.calculateReward", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.player.league, "calc_rewards", 1502246202)) )));
            // These two lookups are bound to context.map.items and not to context.map, so they
            // query the map's item collection directly.
            haxe.root.Reflect.setField(executor.records, "map.getItemByTypeAndState", new mimevel.core.QueryExecutorRecord("map.getItemByTypeAndState", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.map.items, "getItemByTypeAndState", 991246260)) )));
            haxe.root.Reflect.setField(executor.records, "map.getAnyItemByType", new mimevel.core.QueryExecutorRecord("map.getAnyItemByType", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.map.items, "getAnyItemByType", 2022210874)) )));
            // From here on the "map." keys mostly bind to methods of context.map itself. Each
            // key's method name is the same as the part after the prefix.
            haxe.root.Reflect.setField(executor.records, "map.checkHasMagicLab", new mimevel.core.QueryExecutorRecord("map.checkHasMagicLab", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.map, "checkHasMagicLab", 154358450)) )));
            haxe.root.Reflect.setField(executor.records, "map.canTransferToArchipelago", new mimevel.core.QueryExecutorRecord("map.canTransferToArchipelago", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.map, "canTransferToArchipelago", 1000330319)) )));
            haxe.root.Reflect.setField(executor.records, "map.canTransferAnywhere", new mimevel.core.QueryExecutorRecord("map.canTransferAnywhere", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.map, "canTransferAnywhere", 1583197174)) )));
            haxe.root.Reflect.setField(executor.records, "map.findFreeSpaceForMapItem", new mimevel.core.QueryExecutorRecord("map.findFreeSpaceForMapItem", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.map, "findFreeSpaceForMapItem", 1765940775)) )));
            haxe.root.Reflect.setField(executor.records, "map.isCurrentLocationMine", new mimevel.core.QueryExecutorRecord("map.isCurrentLocationMine", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.map, "isCurrentLocationMine", 959706999)) )));
            haxe.root.Reflect.setField(executor.records, "map.getAvailableNurseryToPlaceEgg", new mimevel.core.QueryExecutorRecord("map.getAvailableNurseryToPlaceEgg", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.map, "getAvailableNurseryToPlaceEgg", 699232714)) )));
            haxe.root.Reflect.setField(executor.records, "map.tryFindNurseryInArhipelago", new mimevel.core.QueryExecutorRecord("map.tryFindNurseryInArhipelago", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.map, "tryFindNurseryInArhipelago", 777816153)) )));
            haxe.root.Reflect.setField(executor.records, "map.checkNurseryCanPlaceEgg", new mimevel.core.QueryExecutorRecord("map.checkNurseryCanPlaceEgg", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.map, "checkNurseryCanPlaceEgg", 1486940178)) )));
            haxe.root.Reflect.setField(executor.records, "map.getAvailableToUpgradeNursery", new mimevel.core.QueryExecutorRecord("map.getAvailableToUpgradeNursery", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.map, "getAvailableToUpgradeNursery", 1948570294)) )));
            haxe.root.Reflect.setField(executor.records, "map.getAvailableRuinNursery", new mimevel.core.QueryExecutorRecord("map.getAvailableRuinNursery", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.map, "getAvailableRuinNursery", 259042185)) )));
            // Two "map." keys are bound to context.map.archipelagos and not to context.map, so the
            // key prefix does not tell you which object answers the query.
            haxe.root.Reflect.setField(executor.records, "map.getArchipelagoTypeIdByItemId", new mimevel.core.QueryExecutorRecord("map.getArchipelagoTypeIdByItemId", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.map.archipelagos, "getArchipelagoTypeIdByItemId", 1421205801)) )));
            haxe.root.Reflect.setField(executor.records, "map.getArchipelagoTypeIdByItemTypeId", new mimevel.core.QueryExecutorRecord("map.getArchipelagoTypeIdByItemTypeId", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.map.archipelagos, "getArchipelagoTypeIdByItemTypeId", 1590958467)) )));
            // Back on context.map: the island, arch-filtered item lists, placement and
            // free-rectangle queries all bind to the map object.
            haxe.root.Reflect.setField(executor.records, "map.getIslandIdByItemId", new mimevel.core.QueryExecutorRecord("map.getIslandIdByItemId", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.map, "getIslandIdByItemId", 1609541611)) )));
            haxe.root.Reflect.setField(executor.records, "map.getItemsByTypeIdOnArch", new mimevel.core.QueryExecutorRecord("map.getItemsByTypeIdOnArch", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.map, "getItemsByTypeIdOnArch", 1245669195)) )));
            haxe.root.Reflect.setField(executor.records, "map.getItemsByTypeIdExcludeArch", new mimevel.core.QueryExecutorRecord("map.getItemsByTypeIdExcludeArch", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.map, "getItemsByTypeIdExcludeArch", 1027883354)) )));
            haxe.root.Reflect.setField(executor.records, "map.placementAllowed", new mimevel.core.QueryExecutorRecord("map.placementAllowed", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.map, "placementAllowed", 772187587)) )));
            haxe.root.Reflect.setField(executor.records, "map.findFreeSpaceForRect", new mimevel.core.QueryExecutorRecord("map.findFreeSpaceForRect", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.map, "findFreeSpaceForRect", 1555366348)) )));
            // This key binds to the get_obstacles method on context.map.obstacles, so a query gets
            // whatever that getter returns at call time, not a snapshot taken at registration.
            haxe.root.Reflect.setField(executor.records, "map.obstacles.get_obstacles", new mimevel.core.QueryExecutorRecord("map.obstacles.get_obstacles", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.map.obstacles, "get_obstacles", 1217064731)) )));
            // The invite-gift keys are snake_case while the bound methods on context.inviteGifts
            // are camelCase (for example calculate_invite_gift_reward runs calculateReward), so
            // the key and method names cannot be derived from each other.
            haxe.root.Reflect.setField(executor.records, "calculate_invite_gift_reward", new mimevel.core.QueryExecutorRecord("calculate_invite_gift_reward", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.inviteGifts, "calculateReward", 1078211957)) )));
            haxe.root.Reflect.setField(executor.records, "get_invite_gift_data", new mimevel.core.QueryExecutorRecord("get_invite_gift_data", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.inviteGifts, "getInviteGiftData", 1948125273)) )));
            haxe.root.Reflect.setField(executor.records, "has_reached_invite_gift_per_day_limit", new mimevel.core.QueryExecutorRecord("has_reached_invite_gift_per_day_limit", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.inviteGifts, "hasReachedLimitOfGiftsPerDay", 581050568)) )));
            haxe.root.Reflect.setField(executor.records, "has_reached_invite_gift_for_user_limit", new mimevel.core.QueryExecutorRecord("has_reached_invite_gift_for_user_limit", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.inviteGifts, "hasReachedLimitOfGiftsFromUser", 1762223198)) )));
            // Dragon stat queries bind to context.map.dragons, so they work on the dragon
            // collection that hangs off the map object current at registration.
            haxe.root.Reflect.setField(executor.records, "dragons.calculateMaxHP", new mimevel.core.QueryExecutorRecord("dragons.calculateMaxHP", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.map.dragons, "calculateMaxHP", 634635110)) )));
            // Player getters bind to context.player, whose methods carry the names given here,
            // spelling included.
            haxe.root.Reflect.setField(executor.records, "player.get_top_essence", new mimevel.core.QueryExecutorRecord("player.get_top_essence", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.player, "get_top_essence", 1719140029)) )));
            haxe.root.Reflect.setField(executor.records, "player.get_level_requared_for_element", new mimevel.core.QueryExecutorRecord("player.get_level_requared_for_element", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.player, "get_level_requared_for_element", 784474450)) )));
            // The remaining dragon calculations, skill damage and pure armor modifiers, also go to
            // context.map.dragons.
            haxe.root.Reflect.setField(executor.records, "dragons.calculateBaseSkillDamage", new mimevel.core.QueryExecutorRecord("dragons.calculateBaseSkillDamage", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.map.dragons, "calculateBaseSkillDamage", 613419401)) )));
            haxe.root.Reflect.setField(executor.records, "dragons.calculatePureArmorModifiers", new mimevel.core.QueryExecutorRecord("dragons.calculatePureArmorModifiers", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.map.dragons, "calculatePureArmorModifiers", 1393323227)) )));
            // Second lazily created shared helper, used only for armors.calculateRequiredXP. Like
            // the first, it survives across executes once it has been built.
            if (mimevel.commands.init.InitQueriesCommand_execute_55__Fun.__hx_current == null)
            {
                mimevel.commands.init.InitQueriesCommand_execute_55__Fun.__hx_current = new mimevel.commands.init.InitQueriesCommand_execute_55__Fun();
            }
            
            // This entry goes through the helper, because the query caller supplies only a target
            // level and a slot element, and the helper adds the armor-augment definitions as the
            // first argument.
            haxe.root.Reflect.setField(executor.records, "armors.calculateRequiredXP", new mimevel.core.QueryExecutorRecord("armors.calculateRequiredXP", ((haxe.lang.Function) (mimevel.commands.init.InitQueriesCommand_execute_55__Fun.__hx_current) )));
            // The other armor queries bind straight to context.map.dragons.armors, so their
            // callers pass all of the arguments themselves.
            haxe.root.Reflect.setField(executor.records, "armors.calculateAugmentBaseGameBalanceCost", new mimevel.core.QueryExecutorRecord("armors.calculateAugmentBaseGameBalanceCost", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.map.dragons.armors, "calculateAugmentBaseGameBalanceCost", 335048987)) )));
            haxe.root.Reflect.setField(executor.records, "armors.getAllArmorEffects", new mimevel.core.QueryExecutorRecord("armors.getAllArmorEffects", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.map.dragons.armors, "getAllArmorEffects", 328027854)) )));
            haxe.root.Reflect.setField(executor.records, "armors.getAvailableSlot", new mimevel.core.QueryExecutorRecord("armors.getAvailableSlot", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.map.dragons.armors, "getAvailableSlot", 2071864817)) )));
            haxe.root.Reflect.setField(executor.records, "armors.getElementSlotsCount", new mimevel.core.QueryExecutorRecord("armors.getElementSlotsCount", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.map.dragons.armors, "getElementSlotsCount", 37212224)) )));
            haxe.root.Reflect.setField(executor.records, "armors.calculateArmorDefense", new mimevel.core.QueryExecutorRecord("armors.calculateArmorDefense", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.map.dragons.armors, "calculateArmorDefense", 526099271)) )));
            haxe.root.Reflect.setField(executor.records, "armors.calculateArmorAttack", new mimevel.core.QueryExecutorRecord("armors.calculateArmorAttack", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.map.dragons.armors, "calculateArmorAttack", 745035745)) )));
            haxe.root.Reflect.setField(executor.records, "armors.getMaxArmorLevel", new mimevel.core.QueryExecutorRecord("armors.getMaxArmorLevel", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.map.dragons.armors, "getMaxArmorLevel", 768792531)) )));
            haxe.root.Reflect.setField(executor.records, "armors.getArmorElements", new mimevel.core.QueryExecutorRecord("armors.getArmorElements", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.map.dragons.armors, "getArmorElements", 725836128)) )));
            // The amulet queries bind one level deeper, to context.map.dragons.armors.amulets. If
            // that object is missing at registration, execute throws here, after all the earlier
            // keys have already been stored.
            haxe.root.Reflect.setField(executor.records, "amulets.getAmuletsEffects", new mimevel.core.QueryExecutorRecord("amulets.getAmuletsEffects", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.map.dragons.armors.amulets, "getAmuletsEffects", 1936932663)) )));
            haxe.root.Reflect.setField(executor.records, "amulets.getAmuletElementsForSlots", new mimevel.core.QueryExecutorRecord("amulets.getAmuletElementsForSlots", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.map.dragons.armors.amulets, "getAmuletElementsForSlots", 1111301387)) )));
            // This key was already stored earlier in execute. Reflect.setField replaces the
            // earlier record with this one, so the table holds a single entry for the key.
            haxe.root.Reflect.setField(executor.records, "player.get_top_essence", new mimevel.core.QueryExecutorRecord("player.get_top_essence", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.player, "get_top_essence", 1719140029)) )));
            // The gift and wish counters are all read through context.player getters at query
            // time.
            haxe.root.Reflect.setField(executor.records, "player.get_free_gifts_count", new mimevel.core.QueryExecutorRecord("player.get_free_gifts_count", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.player, "get_free_gifts_count", 814204041)) )));
            haxe.root.Reflect.setField(executor.records, "player.get_free_gifts_left", new mimevel.core.QueryExecutorRecord("player.get_free_gifts_left", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.player, "get_free_gifts_left", 1528192397)) )));
            haxe.root.Reflect.setField(executor.records, "player.get_sent_gifts", new mimevel.core.QueryExecutorRecord("player.get_sent_gifts", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.player, "get_sent_gifts", 200335717)) )));
            haxe.root.Reflect.setField(executor.records, "player.get_wishes_left", new mimevel.core.QueryExecutorRecord("player.get_wishes_left", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.player, "get_wishes_left", 1669644808)) )));
            // Token queries bind to context.tokens. The token_progress key runs getTokenProgress,
            // and the other keys use the method names unchanged.
            haxe.root.Reflect.setField(executor.records, "tokens.token_progress", new mimevel.core.QueryExecutorRecord("tokens.token_progress", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.tokens, "getTokenProgress", 1162477904)) )));
            haxe.root.Reflect.setField(executor.records, "tokens.getTokensLostOnSellMapItem", new mimevel.core.QueryExecutorRecord("tokens.getTokensLostOnSellMapItem", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.tokens, "getTokensLostOnSellMapItem", 1338928714)) )));
            haxe.root.Reflect.setField(executor.records, "tokens.getTokensAddedOnPlaceDragon", new mimevel.core.QueryExecutorRecord("tokens.getTokensAddedOnPlaceDragon", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.tokens, "getTokensAddedOnPlaceDragon", 231666475)) )));
            haxe.root.Reflect.setField(executor.records, "tokens.getTokensLostOnSellDragon", new mimevel.core.QueryExecutorRecord("tokens.getTokensLostOnSellDragon", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.tokens, "getTokensLostOnSellDragon", 1792861688)) )));
            haxe.root.Reflect.setField(executor.records, "tokens.getBonusModifierForDragon", new mimevel.core.QueryExecutorRecord("tokens.getBonusModifierForDragon", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.tokens, "getBonusModifierForDragon", 2132231996)) )));
            // Bound to the monthDailyRewards object under context.player, so this object must
            // already exist when execute runs.
            haxe.root.Reflect.setField(executor.records, "month_daily_rewards.checkCanGetReward", new mimevel.core.QueryExecutorRecord("month_daily_rewards.checkCanGetReward", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.player.monthDailyRewards, "checkCanGetReward", 440401757)) )));
            // Bound to context.player.unityAds. As with the others, the object is captured when
            // execute runs.
            haxe.root.Reflect.setField(executor.records, "unityAds.checkAdCanShow", new mimevel.core.QueryExecutorRecord("unityAds.checkAdCanShow", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.player.unityAds, "checkAdCanShow", 1675636898)) )));
            // The guild entries keep the record in a local so that ReturnsErrorCode can be called
            // on that same record after it has been placed in the table.
            mimevel.core.QueryExecutorRecord canCreateGuild = new mimevel.core.QueryExecutorRecord("guild.canCreateGuild", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.player.guild, "canCreateGuild", 550598375)) ));
            haxe.root.Reflect.setField(executor.records, "guild.canCreateGuild", canCreateGuild);
            // ReturnsErrorCode is applied to each guild check except canRequestHelp and
            // isAbleToRecieveHelp, which are stored as plain records.
            canCreateGuild.ReturnsErrorCode();
            mimevel.core.QueryExecutorRecord canJoinOpenGuild = new mimevel.core.QueryExecutorRecord("guild.canJoinOpenGuild", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.player.guild, "canJoinOpenGuild", 2033426959)) ));
            haxe.root.Reflect.setField(executor.records, "guild.canJoinOpenGuild", canJoinOpenGuild);
            canJoinOpenGuild.ReturnsErrorCode();
            mimevel.core.QueryExecutorRecord canRequestEntry = new mimevel.core.QueryExecutorRecord("guild.canRequestEntry", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.player.guild, "canRequestEntry", 773571283)) ));
            haxe.root.Reflect.setField(executor.records, "guild.canRequestEntry", canRequestEntry);
            canRequestEntry.ReturnsErrorCode();
            mimevel.core.QueryExecutorRecord canRespondInvite = new mimevel.core.QueryExecutorRecord("guild.canRespondInvite", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.player.guild, "canRespondInvite", 189443790)) ));
            haxe.root.Reflect.setField(executor.records, "guild.canRespondInvite", canRespondInvite);
            canRespondInvite.ReturnsErrorCode();
            mimevel.core.QueryExecutorRecord canRespondRequestEntry = new mimevel.core.QueryExecutorRecord("guild.canRespondRequestEntry", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.player.guild, "canRespondRequestEntry", 1725823336)) ));
            haxe.root.Reflect.setField(executor.records, "guild.canRespondRequestEntry", canRespondRequestEntry);
            canRespondRequestEntry.ReturnsErrorCode();
            mimevel.core.QueryExecutorRecord canKick = new mimevel.core.QueryExecutorRecord("guild.canKick", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.player.guild, "canKick", 1700904950)) ));
            haxe.root.Reflect.setField(executor.records, "guild.canKick", canKick);
            canKick.ReturnsErrorCode();
            mimevel.core.QueryExecutorRecord canLeaveGuild = new mimevel.core.QueryExecutorRecord("guild.canLeaveGuild", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.player.guild, "canLeaveGuild", 2047592812)) ));
            haxe.root.Reflect.setField(executor.records, "guild.canLeaveGuild", canLeaveGuild);
            canLeaveGuild.ReturnsErrorCode();
            mimevel.core.QueryExecutorRecord canRemoveGuild = new mimevel.core.QueryExecutorRecord("guild.canRemoveGuild", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.player.guild, "canRemoveGuild", 1971985567)) ));
            haxe.root.Reflect.setField(executor.records, "guild.canRemoveGuild", canRemoveGuild);
            canRemoveGuild.ReturnsErrorCode();
            mimevel.core.QueryExecutorRecord canHelp = new mimevel.core.QueryExecutorRecord("guild.canHelp", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.player.guild, "canHelp", 1667439345)) ));
            haxe.root.Reflect.setField(executor.records, "guild.canHelp", canHelp);
            canHelp.ReturnsErrorCode();
            // canRequestHelp is registered without ReturnsErrorCode, unlike the guild checks
            // around it.
            haxe.root.Reflect.setField(executor.records, "guild.canRequestHelp", new mimevel.core.QueryExecutorRecord("guild.canRequestHelp", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.player.guild, "canRequestHelp", 970395520)) )));
            mimevel.core.QueryExecutorRecord canReleaseHelpCooldown = new mimevel.core.QueryExecutorRecord("guild.canReleaseHelpCooldown", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.player.guild, "canReleaseHelpCooldown", 1846219203)) ));
            haxe.root.Reflect.setField(executor.records, "guild.canReleaseHelpCooldown", canReleaseHelpCooldown);
            canReleaseHelpCooldown.ReturnsErrorCode();
            // isAbleToRecieveHelp also skips ReturnsErrorCode. The key and the method name both
            // use this exact spelling, so a lookup has to match it.
            haxe.root.Reflect.setField(executor.records, "guild.isAbleToRecieveHelp", new mimevel.core.QueryExecutorRecord("guild.isAbleToRecieveHelp", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.player.guild, "isAbleToRecieveHelp", 2120884413)) )));
            mimevel.core.QueryExecutorRecord canAssignNewRole = new mimevel.core.QueryExecutorRecord("guild.canAssignNewRole", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.player.guild, "canAssignNewRole", 1583333207)) ));
            haxe.root.Reflect.setField(executor.records, "guild.canAssignNewRole", canAssignNewRole);
            canAssignNewRole.ReturnsErrorCode();
            mimevel.core.QueryExecutorRecord canInvite = new mimevel.core.QueryExecutorRecord("guild.canInvite", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.player.guild, "canInvite", 1914848761)) ));
            haxe.root.Reflect.setField(executor.records, "guild.canInvite", canInvite);
            canInvite.ReturnsErrorCode();
            // The last registration. hasNonExpiredHelpRequest gets ReturnsErrorCode like most of
            // the guild checks.
            mimevel.core.QueryExecutorRecord hasNonExpiredHelpRequest = new mimevel.core.QueryExecutorRecord("guild.hasNonExpiredHelpRequest", ((haxe.lang.Function) (new haxe.lang.Closure(haxe.root.globals.context.player.guild, "hasNonExpiredHelpRequest", 481778076)) ));
            haxe.root.Reflect.setField(executor.records, "guild.hasNonExpiredHelpRequest", hasNonExpiredHelpRequest);
            hasNonExpiredHelpRequest.ReturnsErrorCode();
        }
        
        
        /// <summary>
        /// Lets the runtime read execute by name: the request is matched on the precomputed field
        /// hash, and any other hash goes to the base lookup.
        /// </summary>
        public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
        {
            switch (hash)
            {
                case 1275922997:
                {
                    // Returns execute bound to this instance, so the caller can invoke it later
                    // without holding the command object.
                    return new haxe.lang.Closure(this, "execute", 1275922997);
                }
                
            }
            
            // Hashes not handled here fall through, so inherited fields stay reachable.
            return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
        }
        
        
        /// <summary>
        /// Dynamic-call entry point: dynargs[0] must be a QueryExecutor, because the cast throws on
        /// any other type.
        /// </summary>
        public override object __hx_invokeField(string field, int hash, haxe.root.Array dynargs)
        {
            switch (hash)
            {
                case 1275922997:
                {
                    // execute returns nothing, so after the call the switch breaks and the method
                    // returns null.
                    this.execute(((mimevel.core.QueryExecutor) (dynargs[0]) ));
                    break;
                }
                
                default:
                {
                    // Other hashes are passed to the base so that inherited methods can still be
                    // invoked dynamically.
                    return base.__hx_invokeField(field, hash, dynargs);
                }
                
            }
            
            return null;
        }
        
    }
}


namespace mimevel.commands.init
{
    /// <summary>
    /// Backs the calculateMissingResourcesRealBalanceCost query. It turns one amount into the
    /// real-balance cost of whatever resources are missing for it.
    /// </summary>
    public class InitQueriesCommand_execute_11__Fun : haxe.lang.Function
    {
        /// <summary>
        /// Filled in by execute on first use and never cleared, so every registration shares this
        /// one instance.
        /// </summary>
        public static mimevel.commands.init.InitQueriesCommand_execute_11__Fun __hx_current;
        
        /// <summary>
        /// The base constructor arguments configure the runtime Function for this one-argument call
        /// shape.
        /// </summary>
        public InitQueriesCommand_execute_11__Fun() : base(1, 1)
        {
        }
        /// <summary>
        /// Each argument arrives in two slots, a raw double and an object, and the object slot is
        /// undefined when the caller passed a plain number.
        /// </summary>
        public override double __hx_invoke1_f(double __fn_float1, object __fn_dyn1)
        {
            // Example: a caller passing 250 as a number arrives with the object slot undefined, so
            // 250.0 is boxed and used. A caller passing an object has it used as it is.
            object amount = ((__fn_dyn1 == haxe.lang.Runtime.undefined) ? ((object) __fn_float1) : __fn_dyn1 );
            // A two-step chain: the market first works out the missing resources for the amount,
            // and that result is then priced in real balance. The value returned is that cost.
            return haxe.root.globals.context.market.calculateResourcesRealBalanceCost(haxe.root.globals.context.market.calculateMissingResources(amount));
        }
        
    }
}


namespace mimevel.commands.init
{
    /// <summary>
    /// Backs armors.calculateRequiredXP, which lets the query caller pass only the level and the
    /// slot element.
    /// </summary>
    public class InitQueriesCommand_execute_55__Fun : haxe.lang.Function
    {
        /// <summary>
        /// Created lazily by execute and shared by all executors afterwards.
        /// </summary>
        public static mimevel.commands.init.InitQueriesCommand_execute_55__Fun __hx_current;
        
        /// <summary>
        /// The base constructor arguments configure the runtime Function for this two-argument call
        /// shape.
        /// </summary>
        public InitQueriesCommand_execute_55__Fun() : base(2, 1)
        {
        }
        /// <summary>
        /// The first argument is the target level and the second is the slot element. Each one
        /// arrives as a double slot plus an object slot.
        /// </summary>
        public override double __hx_invoke2_f(double __fn_float1, object __fn_dyn1, double __fn_float2, object __fn_dyn2)
        {
            // The slot element always ends up as a string: a numeric argument is turned to text,
            // and any object is converted with Runtime.toString.
            string slotElement = ((__fn_dyn2 == haxe.lang.Runtime.undefined) ? (global::haxe.lang.Runtime.toString(__fn_float2)) : global::haxe.lang.Runtime.toString(__fn_dyn2));
            // A numeric level is truncated toward zero, so 3.7 becomes 3. An object argument goes
            // through Runtime.toInt.
            int toLevel = ((__fn_dyn1 == haxe.lang.Runtime.undefined) ? (( ((int) (__fn_float1) ) )) : ((int) (global::haxe.lang.Runtime.toInt(__fn_dyn1)) ));
            // The armor-augment definitions found under the path "dlf", "armor_augment" in
            // context.defs are passed through CopyObject.copyObject and given to
            // calculateRequiredXP as its first argument, ahead of the level and the element.
            return haxe.root.globals.context.map.dragons.armors.calculateRequiredXP(global::haxe.root.CopyObject.copyObject<object>(haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"dlf", "armor_augment"}))), toLevel, slotElement);
        }
        
    }
}
