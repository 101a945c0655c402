/*
 * Advances the player's league state and asks the environment for a new league_stage service. It
 * validates the optional sell_resources and time fields and raises any deferred reward dialog. A
 * player without a stored league gets a first league_stage request, and an automatic battle team
 * if needed, and the call ends there. Otherwise a completed league moves from status 1 to 2, and
 * status 2 pays rewards and moves to 3 with the next stage. A league still running and not at
 * status 3 only records the time. In other cases the opponent history is refreshed and a new
 * request is sent.
 */
namespace mimevel.commands.dlf {
    using System;
    using mimevel.core;
    using mimevel.modules;
    
    public class DLFUpdateLeagueCommand : haxe.lang.HxObject, haxe.lang.IHxObject, haxe.lang.IGenericObject, ICommand, ICommand<object> {
        public DLFUpdateLeagueCommand(haxe.lang.EmptyObject empty) {
        }
        
        public DLFUpdateLeagueCommand() {
            mimevel.commands.dlf.DLFUpdateLeagueCommand.__hx_ctor_mimevel_commands_dlf_DLFUpdateLeagueCommand(this);
        }
        
        public static void __hx_ctor_mimevel_commands_dlf_DLFUpdateLeagueCommand(mimevel.commands.dlf.DLFUpdateLeagueCommand __hx_this) {
        }
        
        
        public virtual object mimevel_core_ICommand_cast<T_c>() {
            return this;
        }
        
        
        public virtual void execute(object args) {
            // sell_resources is optional but must be a bool when present; it is read again only
            // when rewards are paid.
            if (( haxe.root.Reflect.hasField(args, "sell_resources") && ! (( haxe.lang.Runtime.getField(args, "sell_resources", 683198904, true) is bool )) )) {
                throw haxe.lang.HaxeException.wrap(new haxe.root.Error("args.sell_resources: Значение должно быть булевым", default(string)));
            }
            
            bool cond = haxe.root.Reflect.hasField(args, "time");
            bool cond1 = false;
            if (cond) {
                bool arg = false;
                object val = haxe.lang.Runtime.getField(args, "time", 1291635725, true);
                arg = ( val is double || ( val is int || val is uint ) );
                cond1 = ! (arg);
            }
            
            bool cond2 = ( cond && cond1 );
            if (cond2) {
                throw haxe.lang.HaxeException.wrap(new haxe.root.Error("args.time: Значение должно быть числом", default(string)));
            }
            
            if ((cond && (haxe.lang.Runtime.compare(haxe.lang.Runtime.getField(args, "time", 1291635725, true), ((int) (0) )) <= 0))) {
                throw haxe.lang.HaxeException.wrap(new haxe.root.Error("args.time: Значение должно быть больше 0", default(string)));
            }
            
            // The social id is read once and reused in both league_stage requests.
            string mySocialId = haxe.lang.Runtime.toString(haxe.root.globals.context.storage.getProperty("player.social_id", true));
            // The reward dialog event is raised on every call while the property exists, because
            // this method never removes it. The event carries the reward's value field and the
            // dialog name.
            if (haxe.root.globals.context.storage.has_property("player.deferred_reward")) {
                object reward = haxe.root.globals.context.storage.getProperty("player.deferred_reward", true);
                object val = null;
                object val1 = haxe.lang.Runtime.getField(reward, "value", 834174833, true);
                val = new haxe.lang.DynamicObject(new int[]{1236850421, 1505080378}, new object[]{val1, "DLFDialogTournamentRewards"}, new int[]{}, new double[]{});
                haxe.root.globals.context.storage.set_event("show_window", val);
            }
            
            mimevel.modules.DLFLeague league = haxe.root.globals.context.player.league;
            // With no league stored, this branch builds the first request and always returns, so
            // none of the status handling below runs on this call.
            if ( ! (haxe.root.globals.context.storage.has_property("player.league"))) {
                mimevel.modules.Player player = haxe.root.globals.context.player;
                object data = null;
                int val2 = ( haxe.root.globals.context.storage.has_property("player.level") ? haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("player.level", true)) : 0 );
                // Uses the same field hashes as the request at the end of execute. It holds an
                // empty list in the filtered-enemies slot and an enemy list containing only the
                // player's own social id. It also holds the social id itself, 1 where that request
                // carries the league stage, and the player level, or 0 if unset.
                data = new haxe.lang.DynamicObject(new int[]{155623867, 315144466, 1765779273}, new object[]{new haxe.root.Array<object>(new object[]{}), new haxe.root.Array<object>(new object[]{mySocialId}), mySocialId}, new int[]{67857086, 1919096196}, new double[]{((double) (1) ), ((double) (val2) )});
                haxe.root.globals.context.env.createService("league_stage", data);
                mimevel.modules.Player player1 = haxe.root.globals.context.player;
                // A team is picked only when player.battle_team is missing or empty; an existing
                // team is left as it is.
                if (( ! (haxe.root.globals.context.storage.has_property("player.battle_team")) || (((haxe.root.Array<int>) (haxe.root.Array<object>.__hx_cast<int>(((haxe.root.Array) (haxe.root.globals.context.storage.getProperty("player.battle_team", true)) )))).length <= 0) )) {
                    object allDragons = haxe.root.globals.context.storage.getProperty("map.dragons", true);
                    haxe.lang.Null<int> dragonLvlRequest = haxe.lang.Null<object>.ofDynamic<int>(haxe.root.globals.context.defs.searchProperty(( (haxe.root.Array<object>) (new haxe.root.Array<object>(new object[]{((object) ("dlf") ), ((object) ("dlf_common") ), ((object) ("dragon_level_require") )})) )));
                    haxe.root.Array<int> dragonsForFight = new haxe.root.Array<int>(new int[]{});
                    {
                        // Walks map.dragons in ordered key order and takes the first dragons that
                        // pass three filters, so the same data always yields the same pick.
                        int _g = 0;
                        haxe.root.Array<object> _g1 = haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(allDragons);
                        while ((_g < _g1.length)) {
                            string id = haxe.lang.Runtime.toString(_g1[_g]);
                            _g = (_g + 1);
                            object dragon = haxe.root.Reflect.@field(allDragons, id);
                            // Skips a dragon whose state_id is below 2, so only states 2 and up
                            // qualify.
                            if ((haxe.lang.Runtime.compare(((int) (haxe.lang.Runtime.getField_f(haxe.lang.Runtime.getField(dragon, "state", 67859985, true), "state_id", 1602706569, true)) ), ((int) (2) )) < 0)) {
                                continue;
                            }
                            
                            // dragon_level_require comes from dlf/dlf_common, and a dragon below
                            // that level is skipped.
                            if ((haxe.root.globals.context.map.dragons.get_level(dragon) < dragonLvlRequest.value)) {
                                continue;
                            }
                            
                            haxe.lang.Null<bool> item = haxe.lang.Null<object>.ofDynamic<bool>(haxe.root.globals.context.defs.searchProperty(( (haxe.root.Array<object>) (new haxe.root.Array<object>(new object[]{((object) ("map_items") ), ((object) (haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(dragon, "type_id", 2027188096, true))) ), ((object) ("can_fight") )})) )));
                            // A dragon type whose can_fight definition is missing or false is
                            // skipped.
                            if (( ! (item.hasValue) || ! (item.value) )) {
                                continue;
                            }
                            
                            // The string key is parsed back to an int id. At most 3 are collected,
                            // so with five eligible dragons only the first three keys are used.
                            dragonsForFight.push(haxe.root.Std.parseInt(id).value);
                            if ((dragonsForFight.length >= 3)) {
                                break;
                            }
                            
                        }
                        
                    }
                    
                    // If no dragon qualified, battle_team is not written at all.
                    if ((dragonsForFight.length > 0)) {
                        haxe.root.globals.context.storage.set_property("player.battle_team", dragonsForFight);
                    }
                    
                }
                
                return;
            }
            
            mimevel.modules.DLFLeague league1 = haxe.root.globals.context.player.league;
            int mySocialResult = haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("player.league.status", true));
            // Status 1 becomes 2 only once the league reports completion; any other status is left
            // alone here.
            if ((haxe.root.globals.context.player.league.is_league_completed() && (mySocialResult == 1))) {
                mimevel.modules.DLFLeague league2 = haxe.root.globals.context.player.league;
                haxe.root.globals.context.storage.set_property("player.league.status", ((int) (2) ));
            }
            
            mimevel.modules.DLFLeague league3 = haxe.root.globals.context.player.league;
            // Status is read again, so a league just moved to 2 above pays out in this same call.
            if ((haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("player.league.status", true)) == 2)) {
                object leagueRewards = haxe.root.globals.context.player.league.calc_rewards();
                mimevel.modules.DLFLeague league4 = haxe.root.globals.context.player.league;
                int leagueStage = haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("player.league.stage", true));
                // sell_resources is treated as false when absent.
                haxe.lang.Null<bool> val3 = new haxe.lang.Null<bool>(haxe.root.Reflect.hasField(args, "sell_resources") && haxe.lang.Runtime.toBool(haxe.lang.Runtime.getField(args, "sell_resources", 683198904, true)), true);
                // When selling, the resources part is converted to its sell cost and credited
                // first. It is then deleted from the rewards, so the credit below does not grant
                // it a second time.
                if ((val3.value && haxe.root.Reflect.hasField(leagueRewards, "resources"))) {
                    object resPrice = haxe.root.globals.context.player.resources.calculateResourceSellCost(haxe.lang.Runtime.getField(leagueRewards, "resources", 967890917, true));
                    haxe.root.globals.context.player.change_resource_balance(resPrice, true, mimevel.modules._Reason.Reason_Impl_.CreateLeagueComplete(leagueStage), default(string), new haxe.lang.Null<bool>(true, true));
                    haxe.root.Reflect.deleteField(leagueRewards, "resources");
                }
                
                haxe.root.globals.context.player.change_resource_balance(leagueRewards, true, mimevel.modules._Reason.Reason_Impl_.CreateLeagueComplete(leagueStage), default(string), new haxe.lang.Null<bool>(true, true));
                mimevel.modules.DLFLeague league5 = haxe.root.globals.context.player.league;
                // Status 3 and the incremented stage are written before logging and the publish
                // event. The payload carries the old stage as a string, so stage 4 becomes 5 and
                // publishes "4".
                haxe.root.globals.context.storage.set_property("player.league.status", ((int) (3) ));
                mimevel.modules.DLFLeague league6 = haxe.root.globals.context.player.league;
                haxe.root.globals.context.storage.set_property("player.league.stage", ((int) ((leagueStage + 1)) ));
                haxe.root.globals.context.tracker.logLeagueNewStage(leagueStage);
                haxe.root.globals.context.tracker.logLeagueChange();
                object val4 = null;
                string val5 = haxe.root.Std.@string(((object) (leagueStage) ));
                val4 = new haxe.lang.DynamicObject(new int[]{1836776262, 2090667972}, new object[]{val5, "complete_league"}, new int[]{}, new double[]{});
                haxe.root.globals.context.storage.set_event("publish", val4);
            }
            
            bool cond3 = false;
            mimevel.modules.DLFLeague league7 = haxe.root.globals.context.player.league;
            double val6 = haxe.lang.Runtime.toDouble(haxe.lang.Runtime.getField(args, "time", 1291635725, true));
            // The league counts as still running when expires_date is not earlier than time;
            // expires_date 1000 with time 1000 is still running.
            if ( ! ((haxe.lang.Runtime.toDouble(haxe.root.globals.context.storage.getProperty("player.league.expires_date", true)) < val6))) {
                mimevel.modules.DLFLeague league8 = haxe.root.globals.context.player.league;
                cond3 = ! ((haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("player.league.status", true)) == 3));
            }
            else {
                cond3 = false;
            }
            
            // A running league not at status 3 only gets its time_stamp updated, and no
            // league_stage request is sent.
            if (cond3) {
                haxe.root.globals.context.storage.set_property("player.league.time_stamp", haxe.lang.Runtime.getField(args, "time", 1291635725, true));
                return;
            }
            
            mimevel.modules.DLFLeague league9 = haxe.root.globals.context.player.league;
            // After completion, league.level is refreshed from the current player level, or 0 if
            // unset, so the request below carries it.
            if ((haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("player.league.status", true)) == 3)) {
                mimevel.modules.Player player2 = haxe.root.globals.context.player;
                haxe.root.globals.context.storage.set_property("player.league.level", haxe.root.globals.context.storage.has_property("player.level") ? haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("player.level", true)) : 0);
            }
            
            object enemies = haxe.root.globals.context.storage.getProperty("player.league.enemies", true);
            haxe.root.Array<object> allEnemies = ( (haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.root.globals.context.storage.getProperty("player.league.all_enemies_id", true)) ))) );
            // Keeps at most the first 39 stored ids, indices 0 to 38.
            allEnemies = allEnemies.slice(0, new haxe.lang.Null<int>(39, true));
            haxe.root.Array<object> donateEnemies = new haxe.root.Array<object>(new object[]{});
            {
                int _g2 = 0;
                haxe.root.Array<object> _g3 = haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(enemies);
                while ((_g2 < _g3.length)) {
                    string id1 = haxe.lang.Runtime.toString(_g3[_g2]);
                    _g2 = (_g2 + 1);
                    object enemy = haxe.root.Reflect.@field(enemies, id1);
                    // Only enemies with status 2 are moved; each is first taken out of its current
                    // place in the list.
                    if ((((int) (haxe.lang.Runtime.getField_f(enemy, "status", 100394802, true)) ) != 2)) {
                        continue;
                    }
                    
                    donateEnemies.push(id1);
                    allEnemies.@remove(id1);
                }
                
            }
            
            {
                int _g4 = 0;
                while ((_g4 < donateEnemies.length)) {
                    string newFinishedId = haxe.lang.Runtime.toString(donateEnemies[_g4]);
                    _g4 = (_g4 + 1);
                    // Keeps the list at 39 ids or fewer: when it is full, the front id is dropped
                    // before the finished id is appended. A full list and one finished id not
                    // already in it loses its first id and gains the new one at the end.
                    if ((allEnemies.length >= 39)) {
                        allEnemies.shift();
                    }
                    
                    allEnemies.push(newFinishedId);
                }
                
            }
            
            // The reordered list is saved before it is read back below as enemiesIds.
            haxe.root.globals.context.storage.set_property("player.league.all_enemies_id", allEnemies);
            object leagueDataForServer = null;
            // Level and stage are read after the updates above, so the request carries the
            // incremented stage and any refreshed level.
            int myLeagueLevel = haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("player.league.level", true));
            int leagueStage1 = haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("player.league.stage", true));
            haxe.root.Array<object> enemiesIds = ( (haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.root.globals.context.storage.getProperty("player.league.all_enemies_id", true)) ))) );
            haxe.root.Array<object> enemiesIdsWithoutAlreadyAttacked = haxe.root.globals.context.player.league.get_enemies_filter_for_league_service();
            // The filtered list from get_enemies_filter_for_league_service goes in the first slot,
            // and the full saved list goes in the second.
            leagueDataForServer = new haxe.lang.DynamicObject(new int[]{155623867, 315144466, 1765779273}, new object[]{enemiesIdsWithoutAlreadyAttacked, enemiesIds, mySocialId}, new int[]{67857086, 1919096196}, new double[]{((double) (leagueStage1) ), ((double) (myLeagueLevel) )});
            haxe.root.globals.context.env.createService("league_stage", leagueDataForServer);
        }
        
        
        /// <summary>
        /// The hash paired with "execute" yields a closure bound to this instance.
        /// </summary>
        public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
            unchecked {
                if (( hash == 1275922997 )) {
                    return new haxe.lang.Closure(this, "execute", 1275922997);
                }
            }
            
            return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
        }
        
        
        /// <summary>
        /// Calls execute with the first dynamic argument and returns null; other hashes go to the
        /// base class.
        /// </summary>
        public override object __hx_invokeField(string field, int hash, haxe.root.Array dynargs) {
            unchecked {
                if (( hash == 1275922997 )) {
                    this.execute(dynargs[0]);
                    return null;
                }
            }
            
            return base.__hx_invokeField(field, hash, dynargs);
        }
    }
}
