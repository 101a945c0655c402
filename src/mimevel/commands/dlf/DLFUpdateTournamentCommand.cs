/*
 * Updates the player's tournament state from a time value and then creates the tournament service
 * with a payload built from the stored tournament model. execute validates an optional positive
 * numeric time and requires the tournament, its model and its config to be present in shared
 * storage. It then runs a fixed sequence of calls on the player's tournament and battles modules.
 * Next it scans the stored model's enemies to choose the filters and tile ids to send, packs them
 * with the social id and three numeric values, and calls createService.
 */
using System;
using haxe.lang;

namespace mimevel.commands.dlf {
    public class DLFUpdateTournamentCommand : global::haxe.lang.HxObject, global::haxe.lang.IHxObject, global::haxe.lang.IGenericObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object> {
        
        /// <summary>
        /// Takes the EmptyObject marker and does nothing, so the static __hx_ctor body is not run
        /// on this path.
        /// </summary>
        public DLFUpdateTournamentCommand(global::haxe.lang.EmptyObject empty) {
        }
        
        /// <summary>
        /// Default constructor; it delegates to the static __hx_ctor method, whose body is empty
        /// here, so a new instance carries no state of its own.
        /// </summary>
        public DLFUpdateTournamentCommand() {
            unchecked {
                global::mimevel.commands.dlf.DLFUpdateTournamentCommand.__hx_ctor_mimevel_commands_dlf_DLFUpdateTournamentCommand(this);
            }
        }
        
        public static void __hx_ctor_mimevel_commands_dlf_DLFUpdateTournamentCommand(global::mimevel.commands.dlf.DLFUpdateTournamentCommand __hx_this) {
        }
        
        /// <summary>
        /// Returns this unchanged for any T_c; no check or conversion happens.
        /// </summary>
        public virtual object mimevel_core_ICommand_cast<T_c>() {
            unchecked {
                return this;
            }
        }
        
        /// <summary>
        /// Validates args and storage first, then changes tournament state through the shared
        /// context in a fixed order, then builds and sends the service payload. Every check throws
        /// a wrapped haxe Error before any of the state-changing calls are made.
        /// </summary>
        public virtual void execute(object args) {
            unchecked {
                // time is optional: when it is absent, both the type check and the sign check
                // below are skipped.
                bool hasTime = global::haxe.root.Reflect.hasField(args, "time");
                bool timeNotNumber = false;
                if (hasTime) {
                    bool timeIsNumber = false;
                    object time = global::haxe.lang.Runtime.getField(args, "time", 1291635725, true);
                    // Accepts a boxed double, int or uint; a numeric string such as "5" counts as
                    // not a number and is rejected below.
                    timeIsNumber = ( ( time is double ) || ( ( time is int ) || ( time is uint ) ) );
                    timeNotNumber = !(timeIsNumber);
                }
                bool invalidTime = (hasTime && timeNotNumber);
                if (invalidTime) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", default(string)));
                }
                // This comparison runs only when "time" is present.
                if (( hasTime && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), 0) <= 0 )) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", default(string)));
                }
                // The three storage checks run in this order, so a missing tournament is reported
                // before a missing model or config.
                if (! ( (global::haxe.root.globals.context.storage.has_property("player.tournament")) )) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Tournament dont exist", default(string)));
                }
                if (! ( (global::haxe.root.globals.context.storage.has_property("player.tournament.model")) )) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Tournament.model dont exist", default(string)));
                }
                if (! ( (global::haxe.root.globals.context.storage.has_property("player.tournament.config")) )) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Tournament.config dont exist", default(string)));
                }
                // The calls from here through check_reset_winning_streak_count run in this order
                // on the shared context; args.time is converted to a double and passed to
                // set_battle_points and again to check_reset_winning_streak_count.
                global::haxe.root.globals.context.player.tournament.set_battle_points(global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)));
                global::haxe.root.globals.context.player.tournament.update_winstreak_for_saved_battle();
                global::haxe.root.globals.context.player.battles.clear_tournament_battle();
                global::haxe.root.globals.context.player.tournament.setTournamentRewards();
                global::haxe.root.globals.context.player.tournament.check_reset_winning_streak_count(global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)));
                // Both values are read only after the tournament calls above, so the model used
                // below is whatever storage holds once those calls have run.
                object config = global::haxe.root.globals.context.storage.getProperty("player.tournament.config", true);
                object model = global::haxe.root.globals.context.storage.getProperty("player.tournament.model", true);
                // noEnemies is true when model.enemies has no keys; an empty enemies map gives
                // length 0.
                bool noEnemies = (((global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(global::haxe.lang.Runtime.getField(model, "enemies", 1393453222, true)).length) == 0));
                bool hasDefeatedEnemy = false;
                {
                    // Walks the enemies in orderedKeys order and stops at the first one whose
                    // status field, cast to int, equals 2; only the yes or no answer is kept.
                    int index = 0;
                    global::haxe.root.Array<object> enemyKeys = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(global::haxe.lang.Runtime.getField(model, "enemies", 1393453222, true));
                    while (( (index < enemyKeys.length) )) {
                        string enemyKey = global::haxe.lang.Runtime.toString(enemyKeys[index]);
                        index++;
                        object enemy = global::haxe.root.Reflect.field(global::haxe.lang.Runtime.getField(model, "enemies", 1393453222, true), enemyKey);
                        if (( ((int) (global::haxe.lang.Runtime.getField_f(enemy, "status", 100394802, true)) ) == 2 )) {
                            hasDefeatedEnemy = true;
                            break;
                        }
                    }
                }
                // Both lists start empty. If neither branch below runs (enemies remain, the update
                // time has not passed, and no enemy has status 2), the service receives two empty
                // arrays.
                global::haxe.root.Array<object> lowerTiles = new global::haxe.root.Array<object>(new object[]{});
                global::haxe.root.Array<object> filters = new global::haxe.root.Array<object>(new object[]{});
                // When the enemies update time has passed or there are no enemies, filters becomes
                // null while lowerTiles stays empty.
                if ((global::haxe.root.globals.context.player.tournament.hasTimeForEnemiesUpdatePassed(global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true))) || noEnemies)) {
                    filters = default(global::haxe.root.Array<object>);
                }
                else if (hasDefeatedEnemy) {
                    {
                        // Second pass over every enemy. Each enemy with status 2 adds its filter
                        // to filters, and every enemy adds its id to lowerTiles whatever its
                        // status. Example: enemies a (status 2, filter "f1", id "x") and b (status
                        // 1, id "y") give filters ["f1"] and lowerTiles ["x", "y"].
                        int index = 0;
                        global::haxe.root.Array<object> enemyKeys = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(global::haxe.lang.Runtime.getField(model, "enemies", 1393453222, true));
                        while (( (index < enemyKeys.length) )) {
                            string enemyKey = global::haxe.lang.Runtime.toString(enemyKeys[index]);
                            index++;
                            object enemy = global::haxe.root.Reflect.field(global::haxe.lang.Runtime.getField(model, "enemies", 1393453222, true), enemyKey);
                            if (( ((int) (global::haxe.lang.Runtime.getField_f(enemy, "status", 100394802, true)) ) == 2 )) {
                                filters.push(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(enemy, "filter", 87367608, true)));
                            }
                            lowerTiles.push(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(enemy, "id", 23515, true)));
                        }
                    }
                }
                // The payload holds filters, lowerTiles and player.social_id as object fields. It
                // also holds three numeric fields: the model's battle_points cast to int,
                // calc_group_index(), and player.dragons_team_power converted to int.
                object args1 = ((object) (new global::haxe.lang.DynamicObject(new int[]{155623867, 315144466, 1765779273}, new object[]{filters, lowerTiles, global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty("player.social_id", true))}, new int[]{405009802, 435467071, 2118066083}, new double[]{((int) (global::haxe.lang.Runtime.getField_f(model, "battle_points", 405009802, true)) ), global::haxe.root.globals.context.player.tournament.calc_group_index(), global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.dragons_team_power", true))})) );
                // createService is the last step and runs only after every state update and the
                // payload assembly have finished.
                global::haxe.root.globals.context.env.createService("tournament", args1);
            }
        }
        
        /// <summary>
        /// Dynamic field lookup: the hash the code pairs with the name execute returns a Closure
        /// bound to this instance, and any other hash falls through to the base lookup.
        /// </summary>
        public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
            unchecked {
                int fieldHash = hash;
                if (( fieldHash == 1275922997 )) {
                    return ((object) (new global::haxe.lang.Closure(this, "execute", 1275922997)) );
                }
            }
            return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
        }
        
        /// <summary>
        /// Dynamic call of execute by hash. It passes only dynargs[0] as args and returns null; any
        /// other hash goes to the base class.
        /// </summary>
        public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs) {
            unchecked {
                int fieldHash = hash;
                if (( fieldHash == 1275922997 )) {
                    this.execute(dynargs[0]);
                    return null;
                }
            }
            return base.__hx_invokeField(field, hash, dynargs);
        }
        
    }
}
