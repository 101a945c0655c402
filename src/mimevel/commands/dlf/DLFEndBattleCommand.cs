/*
 * Applies the end of a battle to game state after the args pass validation, with the battle record
 * fetched by battle_type driving every later step. For the two tournament battle types it updates
 * the win streak and stores the awarded points. Next, each dragon returned for the stored player
 * social id that has kills gets its victory count raised and its rank rechecked. When the battle
 * status is 3, enemies are marked and an essence reward may be rolled through
 * giveEssensesToPlayer, which uses generateEssencesToGiveForBattle to split the amount. Results go
 * out as show_window events in a fixed order: tournament result, essences, then rank changes, with
 * all state shared through the global context rather than through fields.
 */
using System;
using haxe.lang;
using haxe.root;
using mimevel.core;
using mimevel.modules;

namespace mimevel.commands.dlf{
    public class DLFEndBattleCommand : HxObject, ICommand, ICommand<object>{
        /// <summary>
        /// Creates an instance without calling the static constructor helper. The parameterless
        /// constructor below does call it, but that helper is empty, so either way the object holds
        /// no state of its own.
        /// </summary>
        public DLFEndBattleCommand( global::haxe.lang.EmptyObject empty ){
        }
        
        
        public DLFEndBattleCommand(){
            mimevel.commands.dlf.DLFEndBattleCommand.__hx_ctor_mimevel_commands_dlf_DLFEndBattleCommand(this);
        }
        
        
        public static void __hx_ctor_mimevel_commands_dlf_DLFEndBattleCommand( global::mimevel.commands.dlf.DLFEndBattleCommand __hx_this ){
        }
        
        
        /// <summary>
        /// Dialog name sent together with the tournament bonus data when execute produced bonuses.
        /// </summary>
        public static string TOURNAMENT_BATTLE_BONUS_DIALOG = "TournamentResultDialog";
        
        /// <summary>
        /// Dialog name sent by giveEssensesToPlayer together with the essence amounts it granted or
        /// deferred.
        /// </summary>
        public static string ESSENCE_RECEIVED_DIALOG = "DLFDialogTournamentRewards";
        
        /// <summary>
        /// Dialog name sent with the list of dragon ids whose rank rose during execute.
        /// </summary>
        public static string DRAGON_RANK_CHANGE_DIALOG = "DragonRankChangeDialog";
        
        /// <summary>
        /// Returns this instance for any T_c, so the cast performs no conversion or check.
        /// </summary>
        public virtual object mimevel_core_ICommand_cast<T_c>(){
            return this;
        }
        
        
        public virtual void execute( object args ){
            {
                // battle_type is required and must be a string. A missing field and a wrong type
                // throw different errors, each wrapped in HaxeException before leaving execute.
                if (( ! (global::haxe.root.Reflect.hasField(args, "battle_type")) )) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.battle_type: Отсутствует обязательное поле : battle_type", default(string)));
                }
                
                if (( ! (((global::haxe.lang.Runtime.getField(args, "battle_type", 516906593, true) is global::System.String))) )) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.battle_type: Значение должно быть строкой", default(string)));
                }
                
                // time is type-checked only when present, and the "> 0" check below likewise runs only
                // when it is present, so a missing time passes.
                bool b = global::haxe.root.Reflect.hasField(args, "time");
                bool b1 = false;
                if (b) {
                    bool c = false;
                    object v = global::haxe.lang.Runtime.getField(args, "time", 1291635725, true);
                    // A present time counts as a number only when it is a boxed Double, Int32 or
                    // UInt32. A string such as "100" sets b1 and throws the number error below.
                    c = ( (( v is global::System.Double )) || (( (( v is global::System.Int32 )) || (( v is global::System.UInt32 )) )) );
                    b1 = ( ! (c) );
                }
                
                if (( b && b1 )) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", default(string)));
                }
                
                if (( b && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), 0) <= 0 )) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", default(string)));
                }
                
                // Everything after this reads the record returned for this battle type. The
                // battle_type stored inside that record, not the one in args, selects the
                // tournament and enemy branches.
                object battleData = global::mimevel.modules.DLFBattles.GetBattleByType(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "battle_type", 516906593, true)));
                object bonusesInfo = default(object);
                // duringTournament is false exactly when storage holds player.tournament, so the
                // branch below runs only when that property exists and the record's type is
                // tournament_battle_simple or tournament_battle_forced.
                bool duringTournament = (global::haxe.root.globals.context.storage.has_property("player.tournament") ? false : true);
                if (( ! (duringTournament) )) {
                    if (( string.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(battleData, "battle_type", 516906593, true)),"tournament_battle_simple") || string.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(battleData, "battle_type", 516906593, true)),"tournament_battle_forced") )) {
                        // The reset check receives time before the streak is incremented or reset,
                        // so it runs against the streak as it stood before this battle. After it,
                        // status 3 increments the streak and any other status resets it.
                        global::haxe.root.globals.context.player.tournament.check_reset_winning_streak_count(global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)));
                        if (( ((int) (global::haxe.lang.Runtime.getField_f(battleData, "status", 100394802, true)) ) == 3 )) {
                            global::haxe.root.globals.context.player.tournament.inc_win_streak(global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)));
                        }
                        else {
                            global::haxe.root.globals.context.player.tournament.reset_win_streaks();
                        }
                        // Bonuses are calculated after the streak update, so any streak they read
                        // already reflects this battle. The tournament_bonus field is truncated to
                        // int and stored as the points awarded.
                        bonusesInfo = global::haxe.root.globals.context.player.tournament.calculateTournamentBonuses(battleData);
                        global::haxe.root.globals.context.storage.set_property("player.battles.battleTournament.tournament_points_awarded", ((int) (global::haxe.lang.Runtime.getField_f(bonusesInfo, "tournament_bonus", 798793865, true)) ));
                    }
                    
                }
                
                // bonusesInfo stays null outside the tournament branch, so only tournament battles
                // queue the result dialog. The event carries the bonus data and the dialog name.
                if (( bonusesInfo != default(global::System.Object) )) {
                    global::haxe.root.globals.context.storage.set_event("show_window", new global::haxe.lang.DynamicObject(new int[]{1236850421, 1505080378}, new object[]{bonusesInfo, mimevel.commands.dlf.DLFEndBattleCommand.TOURNAMENT_BATTLE_BONUS_DIALOG}, new int[]{}, new double[]{}));
                    
                }
                
                // This stored social id picks whose dragons get kill credit, and it is the one id
                // skipped when enemies are marked below.
                string win_soc_id = global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty("player.social_id", true));
                int winnerOrder = (( ((int) (global::haxe.lang.Runtime.getField_f(battleData, "status", 100394802, true)) ) == 3 )) ? 3 : 2;
                // Ids whose rank rose are collected here so that a single dialog event, queued
                // after every other step, covers all of them.
                global::haxe.root.Array<int> rankChangedDragonIds = new global::haxe.root.Array<int>(new int[]{});
                global::haxe.root.Array<object> dragonsInfo = global::haxe.root.globals.context.player.battles.getDragonsByPlayerId(battleData, win_soc_id);
                {
                    int _g = 0;
                    while (( _g < dragonsInfo.length )) {
                        object dragonInfo = dragonsInfo[_g];
                        _g++;
                        // The battle-side id string is turned into the map dragon id that the
                        // map.dragons.<id> storage paths and the dragons module use.
                        string dragonId = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(dragonInfo, "id", 23515, true));
                        int cur_hp = ((int) (global::haxe.lang.Runtime.getField_f(dragonInfo, "cur_hp", 1054432167, true)) );
                        int killed = ((int) (global::haxe.lang.Runtime.getField_f(dragonInfo, "killed_dragons", 62707966, true)) );
                        int realDragonId = global::mimevel.modules.DLFBattles.extractDragonIdFromBattleDragonId(dragonId);
                        // Dragons with no kills are skipped, so their victory count and rank stay
                        // untouched.
                        if (( killed > 0 )) {
                            // The old count must be read before DLFAddVictoryCountToDragon changes
                            // it, so that the two storage reads around the call isolate this
                            // battle. For example, 9 victories plus 2 kills gives 11, and the
                            // dragon counts as promoted only if calculateDragonRank(11) exceeds
                            // calculateDragonRank(9).
                            global::haxe.lang.Null<int> oldVictoryCount = ((global::haxe.lang.Null<int>)(global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.globals.context.storage.getProperty(( (( ("map.dragons." + global::haxe.lang.Runtime.toString(((object) (realDragonId) )))) + ".victory_count" )), true))) );
                            int oldRank = global::haxe.root.globals.context.map.dragons.calculateDragonRank(oldVictoryCount.value);
                            global::haxe.root.globals.context.map.dragons.DLFAddVictoryCountToDragon(realDragonId, killed);
                            global::haxe.lang.Null<int> curVictoryCount = ((global::haxe.lang.Null<int>)(global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.globals.context.storage.getProperty(( (( ("map.dragons." + global::haxe.lang.Runtime.toString(((object) (realDragonId) )))) + ".victory_count" )), true))) );
                            int currentRank = global::haxe.root.globals.context.map.dragons.calculateDragonRank(curVictoryCount.value);
                            // Only an increase counts. An equal or lower rank causes no logging,
                            // no token change and no entry in the dialog list.
                            if (( currentRank > oldRank )) {
                                global::haxe.root.globals.context.tracker.logDragonNewRank(currentRank, realDragonId);
                                rankChangedDragonIds.push(realDragonId);
                                // Tokens are adjusted for the dragon's type_id, read from storage,
                                // using the min_pvp_rank key and the command time.
                                global::haxe.root.globals.context.tokens.changeTokensByChangeDragonState(global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty(( (( ("map.dragons." + global::haxe.lang.Runtime.toString(((object) (realDragonId) )))) + ".type_id" )), true)), "min_pvp_rank", global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)));
                            }
                            
                        }
                        
                    }
                    
                }
                
                // Enemy statuses change only for status 3. Each player id in the battle except the
                // stored social id is set to 2, in the league for custom_battle or in the
                // tournament for the two tournament types; any other type changes nothing.
                if (( ((int) (global::haxe.lang.Runtime.getField_f(battleData, "status", 100394802, true)) ) == 3 )) {
                    global::haxe.root.Array<object> all_players = global::haxe.root.globals.context.player.battles.getAllPlayersIdsFromBattle(battleData);
                    {
                        int _g1 = 0;
                        while (( _g1 < all_players.length )) {
                            string player_id = global::haxe.lang.Runtime.toString(all_players[_g1]);
                            _g1++;
                            if (( ! (string.Equals(player_id,win_soc_id)) )) {
                                if (( string.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(battleData, "battle_type", 516906593, true)),"custom_battle") )) {
                                    global::haxe.root.globals.context.player.league.set_status_to_enemy(player_id, 2);
                                }
                                else if (( string.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(battleData, "battle_type", 516906593, true)),"tournament_battle_simple") || string.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(battleData, "battle_type", 516906593, true)),"tournament_battle_forced") )) {
                                    global::haxe.root.globals.context.player.tournament.set_status_to_enemy(player_id, 2);
                                }
                                
                            }
                            
                        }
                        
                    }
                    
                }
                
                if (( ((int) (global::haxe.lang.Runtime.getField_f(battleData, "status", 100394802, true)) ) == 3 )) {
                    // Every type other than the two tournament types, custom_battle included,
                    // counts as league for the reward reason.
                    bool is_league = ( ! (( string.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(battleData, "battle_type", 516906593, true)),"tournament_battle_simple") || string.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(battleData, "battle_type", 516906593, true)),"tournament_battle_forced") )) );
                    // This cooldown from defs is added to the stored timer_start to decide whether
                    // the reward counts as first time.
                    double battle_essences_reward_cooldown = global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"dlf", "dlf_common", "battle_essences_reward_cooldown"})));
                    // The rarest enemy dragon's definition supplies the rarity, chance and essence
                    // count that giveEssensesToPlayer uses.
                    object rarest_dragon = global::haxe.root.globals.context.player.battles.getRarestEnemyDragon(battleData, true);
                    bool is_first_time = true;
                    // With no stored record the reward is always first time. For example,
                    // timer_start 1000 and cooldown 3600 give a window up to 4600: time 2000 is
                    // not first time, while time 5000 is, and giveEssensesToPlayer then rewrites
                    // the record if its roll succeeds.
                    if (global::haxe.root.globals.context.storage.has_property("player.battle_essences")) {
                        object last_abtain_essences_timer = global::haxe.root.globals.context.storage.getProperty("player.battle_essences", true);
                        if (( global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), ( global::haxe.lang.Runtime.getField_f(last_abtain_essences_timer, "timer_start", 696655144, true) + battle_essences_reward_cooldown )) < 0 )) {
                            is_first_time = false;
                        }
                        
                    }
                    
                    this.giveEssensesToPlayer(rarest_dragon, is_first_time, is_league, global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)));
                }
                
                // The rank dialog is queued last, after the tournament and essence dialogs, and
                // only when at least one dragon gained rank.
                if (( rankChangedDragonIds.length > 0 )) {
                    global::haxe.root.globals.context.storage.set_event("show_window", new global::haxe.lang.DynamicObject(new int[]{1236850421, 1505080378}, new object[]{rankChangedDragonIds, mimevel.commands.dlf.DLFEndBattleCommand.DRAGON_RANK_CHANGE_DIALOG}, new int[]{}, new double[]{}));
                    
                }
                
            }
        }
        
        
        /// <summary>
        /// Rolls for an essence reward based on the rarest enemy dragon's rarity, then grants the
        /// essences now or as a deferred reward. On success it shows the essence dialog, and on a
        /// first-time success it also restarts the cooldown record.
        /// </summary>
        public virtual void giveEssensesToPlayer( object rarest_dragon, bool is_first_time, bool is_league, double time ){
            // Both definitions are looked up by path in defs and copied with CopyObject before
            // use. The first is the dragon's map_items entry, then the battle_essences_rewards
            // entry for that entry's rarity.
            object drag_def = CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(rarest_dragon, "dragon_definition_id", 224712667, true))})));
            object drag_rarity_def = CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"dlf", "dlf_common", "battle_essences_rewards", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(drag_def, "rarity", 976735275, true))})));
            double default_chance = global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"dlf", "dlf_common", "battle_essences_reward_default_chance"})));
            // First-time rolls use the larger of the default chance and the rarity chance, and
            // later rolls use only the rarity chance. For example, default 0.5 with rarity 0.2
            // gives 0.5 the first time and 0.2 afterwards, while rarity 0.7 gives 0.7 both times.
            double battle_essences_get_chance = ( is_first_time ? (( (( global::haxe.lang.Runtime.compare(default_chance, global::haxe.lang.Runtime.getField_f(drag_rarity_def, "chance", 930254324, true)) < 0 )) ? (( global::haxe.lang.Runtime.getField_f(drag_rarity_def, "chance", 930254324, true) )) : (( default_chance )) )) : (( global::haxe.lang.Runtime.getField_f(drag_rarity_def, "chance", 930254324, true) )) );
            // Both sides are scaled by 100, so the test equals random < chance. A roll of 0.3
            // succeeds against 0.5 but fails against 0.2, and a failed roll gives, stores and
            // shows nothing.
            bool rand = ( ( global::haxe.root.globals.context.random.get_random() * 100 ) < ( battle_essences_get_chance * 100 ) );
            if (rand) {
                object essencesToGive = this.generateEssencesToGiveForBattle(( (int) (global::haxe.lang.Runtime.getField_f(drag_rarity_def, "cnt", 4947817, true)) ), ( (int) (global::haxe.lang.Runtime.getField_f(drag_def, "element_types", 880876406, true)) ));
                // Free space is capacity minus the current resource count. When it is smaller than
                // the rarity's cnt the essences become a deferred reward; otherwise they are added
                // now. For example, capacity 100, count 95 and cnt 10 leave 5, which is less than
                // 10, so the reward is deferred.
                if (( global::haxe.lang.Runtime.compare((global::haxe.root.globals.context.player.resources.getResourceStorageCapacity() - global::haxe.root.globals.context.player.resources.calculateResourceCount(global::haxe.root.globals.context.player.resources.getResources())), ( (int) (global::haxe.lang.Runtime.getField_f(drag_rarity_def, "cnt", 4947817, true)) )) < 0 )) {
                    global::haxe.root.globals.context.player.resources.setDeferredReward(essencesToGive, mimevel.modules._Reason.Reason_Impl_.createKilledDragonReward(is_league, is_first_time));
                }
                else {
                    global::haxe.root.globals.context.player.resources.addResources(essencesToGive, mimevel.modules._Reason.Reason_Impl_.createKilledDragonReward(is_league, is_first_time), null, new global::haxe.lang.Null<bool>(false, true));
                }
                
                // Only a successful first-time roll restarts the cooldown. The stored record puts
                // time in the field that execute reads back as timer_start, so a failed roll or a
                // reward that is not first time leaves the old window running.
                if (is_first_time) {
                    global::haxe.root.globals.context.storage.set_property("player.battle_essences", new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{696655144}, new double[]{time}));
                }
                
                // The dialog receives the same essence amounts object whether the reward was
                // granted now or deferred.
                global::haxe.root.globals.context.storage.set_event("show_window", new global::haxe.lang.DynamicObject(new int[]{1236850421, 1505080378}, new object[]{essencesToGive, mimevel.commands.dlf.DLFEndBattleCommand.ESSENCE_RECEIVED_DIALOG}, new int[]{}, new double[]{}));
                
            }
            
        }
        
        
        /// <summary>
        /// Splits nEssencesToGive among the elements_table essences whose bitmask bits are all set
        /// in dragonEssences and whose bitmask is at most the player's top essence. If none
        /// qualifies, the whole amount goes to the matching essence with the smallest bitmask.
        /// </summary>
        public virtual object generateEssencesToGiveForBattle( int nEssencesToGive, int dragonEssences ){
            object essences = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
            global::haxe.root.Array<object> possibleEssenceNamesForPlayer = new global::haxe.root.Array<object>(new object[]{});
            int topEssence = global::haxe.root.globals.context.player.get_top_essence();
            // elements_table is copied from defs before it is iterated.
            global::haxe.root.Array<object> elements = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (CopyObject.copyObject<object>(((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"elements_table"}))) ))) ))) ))) );
            string firstEssence = default(string);
            int smallestEssenceBitmask = 1000000;
            {
                int _g = 0;
                while (( _g < elements.length )) {
                    object essenceInfo = elements[_g];
                    _g++;
                    // An entry matches when all of its bits are present in dragonEssences. For
                    // example, dragonEssences 6 matches bitmasks 2 and 4 but not 1, and not 3,
                    // because 6 & 3 is 2.
                    if (( ( dragonEssences & ((int) (((int) (global::haxe.lang.Runtime.getField_f(essenceInfo, "bitmask", 2038555705, true)) )) ) ) == ((int) (((int) (global::haxe.lang.Runtime.getField_f(essenceInfo, "bitmask", 2038555705, true)) )) ) )) {
                        // This tracks the matching entry with the smallest bitmask as the
                        // fallback. It runs before the topEssence filter, so an essence above the
                        // player's top can still become the fallback; with matches 4 and then 2,
                        // firstEssence ends on the bitmask-2 entry.
                        if (( ( firstEssence == default(string) ) || ( global::haxe.lang.Runtime.compare(smallestEssenceBitmask, ((int) (global::haxe.lang.Runtime.getField_f(essenceInfo, "bitmask", 2038555705, true)) )) > 0 ) )) {
                            firstEssence = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(essenceInfo, "essence_name", 1975036442, true));
                            smallestEssenceBitmask = ((int) (global::haxe.lang.Runtime.getField_f(essenceInfo, "bitmask", 2038555705, true)) );
                        }
                        
                        // Bitmasks above the player's top essence are left out of the split. For
                        // example, with topEssence 2, the matches 2 and 4 leave only the bitmask-2
                        // essence possible.
                        if (( global::haxe.lang.Runtime.compare(((int) (global::haxe.lang.Runtime.getField_f(essenceInfo, "bitmask", 2038555705, true)) ), topEssence) > 0 )) {
                            continue;
                        }
                        
                        possibleEssenceNamesForPlayer.push(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(essenceInfo, "essence_name", 1975036442, true)));
                    }
                    
                }
                
            }
            
            // With nothing possible, the whole amount goes to the fallback essence found above.
            if (( possibleEssenceNamesForPlayer.length == 0 )) {
                global::haxe.root.Reflect.setField(essences, firstEssence, ((object) (nEssencesToGive) ));
                return essences;
            }
            
            int i = 0;
            // Walks the possible list in order. Each essence before the last gets (int)(random *
            // remaining), a zero skips that essence, and the last takes whatever remains. The loop
            // also stops once the remainder reaches 0, leaving later essences out. For example,
            // with three essences and 5 to give: random 0.5 gives the first one 2 (3 left), random
            // 0.2 gives 0 so the second is skipped, and the third takes 3.
            while (( nEssencesToGive > 0 )) {
                if (( i == ( possibleEssenceNamesForPlayer.length - 1 ) )) {
                    global::haxe.root.Reflect.setField(essences, global::haxe.lang.Runtime.toString(possibleEssenceNamesForPlayer[i]), ((object) (nEssencesToGive) ));
                    break;
                }
                
                int multiplier = ( (int) (( global::haxe.root.globals.context.random.get_random() * nEssencesToGive )) );
                if (( multiplier == 0 )) {
                    i++;
                    continue;
                }
                
                global::haxe.root.Reflect.setField(essences, global::haxe.lang.Runtime.toString(possibleEssenceNamesForPlayer[i]), ((object) (multiplier) ));
                nEssencesToGive = ( nEssencesToGive - multiplier );
                i++;
            }
            
            return essences;
        }
        
        
        /// <summary>
        /// Returns a Closure bound to this for each of the three methods, matched on the hash
        /// passed in. Any other field falls through to HxObject.
        /// </summary>
        public override object __hx_getField( string field, int hash, bool throwErrors, bool isCheck, bool handleProperties ){
            switch (hash){
                case 594751677:
                {
                    return new global::haxe.lang.Closure(this, "generateEssencesToGiveForBattle", 594751677);
                }
                
                case 2073517760:
                {
                    return new global::haxe.lang.Closure(this, "giveEssensesToPlayer", 2073517760);
                }
                
                case 1275922997:
                {
                    return new global::haxe.lang.Closure(this, "execute", 1275922997);
                }
                
                default:
                {
                    return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
                }
                
            }
        }
        
        
        public override object __hx_invokeField( string field, int hash, global::haxe.root.Array dynargs ){
            switch (hash){
                case 594751677:
                {
                    return this.generateEssencesToGiveForBattle(global::haxe.lang.Runtime.toInt(dynargs[0]), global::haxe.lang.Runtime.toInt(dynargs[1]));
                }
                
                case 2073517760:
                {
                    this.giveEssensesToPlayer(dynargs[0], global::haxe.lang.Runtime.toBool(dynargs[1]), global::haxe.lang.Runtime.toBool(dynargs[2]), global::haxe.lang.Runtime.toDouble(dynargs[3]));
                    break;
                }
                
                case 1275922997:
                {
                    this.execute(dynargs[0]);
                    break;
                }
                
                default:
                {
                    return base.__hx_invokeField(field, hash, dynargs);
                }
                
            }
            
            return null;
        }
    }
}
