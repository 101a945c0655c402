/*
 * Validates an item id and an optional time from a dynamic args object, then hands the cleaning to
 * the executor registered under the fixed name clean_obstacle_dragon. After that it decides
 * whether the map item should give a reward. It reads the item from storage, looks up its reward
 * probability in the definitions and raises that value when the item has a positive
 * rerandom_count. The boolean outcome is written back to the item's should_get_reward path. Every
 * check and every lookup failure throws a wrapped haxe Error, and any throw ends the method before
 * that storage write.
 */
using haxe.lang;
using mimevel.core;

namespace mimevel.commands.first_line {
    public class CleanDragonQuestCommand : HxObject, IHxObject, IGenericObject, ICommand, ICommand<object> {
        public CleanDragonQuestCommand(EmptyObject empty) {
            unchecked {
            }
        }
        
        public CleanDragonQuestCommand() {
            unchecked {
                mimevel.commands.first_line.CleanDragonQuestCommand.__hx_ctor_mimevel_commands_first_line_CleanDragonQuestCommand(this);
            }
        }
        
        public static void __hx_ctor_mimevel_commands_first_line_CleanDragonQuestCommand(mimevel.commands.first_line.CleanDragonQuestCommand __hx_this) {
            unchecked {
            }
        }
        
        
        public virtual object mimevel_core_ICommand_cast<T_c>() {
            unchecked {
                return this;
            }
        }
        
        
        public virtual void execute(object args) {
            unchecked {
                // item_id is required, unlike time, so its presence is checked before any type
                // check looks at its value.
                if ((!(global::haxe.root.Reflect.hasField(args, "item_id")))) {
                    throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error("args.item_id: Отсутствует обязательное поле : item_id", default(string)))))) );
                }
                
                object itemId = global::haxe.root.Reflect.field(args, "item_id");
                // An int or uint, or any value Runtime.isInt accepts, skips the whole-number test
                // below.
                bool isInt = ((itemId is int) || (itemId is uint) || global::haxe.lang.Runtime.isInt(itemId));
                bool notInteger = false;
                if ((!(isInt))) {
                    bool isNumber = ((itemId is double) || ((itemId is int) || (itemId is uint)));
                    // This applies % 1 to the numeric value, so only whole numbers pass here. Non-numeric
                    // values are still rejected.
                    bool isWhole = (isNumber && ((global::haxe.lang.Runtime.toDouble(itemId) % 1) == 0));
                    notInteger = !(isWhole);
                }
                
                if (((!(isInt)) && notInteger)) {
                    throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error("args.item_id: Значение должно быть целым", default(string)))))) );
                }
                
                // Positivity is checked on the integer conversion, so 0 and -3 are rejected, while
                // a whole double such as 7.0 becomes 7 and passes.
                if ((global::haxe.lang.Runtime.toInt(global::haxe.root.Reflect.field(args, "item_id")) <= 0)) {
                    throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error("args.item_id: Значение должно быть больше 0", default(string)))))) );
                }
                
                object time = global::haxe.root.Reflect.field(args, "time");
                bool isTimeNumber = ((time is double) || ((time is int) || (time is uint)));
                // time is validated here but not read again in this method; it reaches the
                // executor only inside args.
                if ((global::haxe.root.Reflect.hasField(args, "time") && (!(isTimeNumber)))) {
                    throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error("args.time: Значение должно быть числом", default(string)))))) );
                }
                
                if ((global::haxe.root.Reflect.hasField(args, "time") && global::haxe.lang.Runtime.compare(global::haxe.root.Reflect.field(args, "time"), ((object) (0) )) <= 0)) {
                    throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error("args.time: Значение должно быть больше 0", default(string)))))) );
                }
                
                // Comes after every argument check, so a malformed args object fails before the
                // map is consulted.
                global::haxe.root.globals.context.map.checkItemExists(global::haxe.lang.Runtime.toInt(global::haxe.root.Reflect.field(args, "item_id")));
                string command = "clean_obstacle_dragon";
                // The command name is fixed, so this only confirms that some executor was
                // registered for it; an unregistered name throws before the guild check, the
                // executor call and the roll.
                if ((!(global::mimevel.core.Executors.isRegistered(command)))) {
                    throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error((global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Для данного типа ", command), " не установлен исполнитель!")), "guild_command_execution_not_in_guild"))))) );
                }
                
                global::mimevel.core.ExecutorRecord record = ((global::mimevel.core.ExecutorRecord) (global::haxe.root.Reflect.field(global::mimevel.core.Executors.instance.classBindings, command)) );
                // The guild rule applies only when the record sets onlyInGuild and the player is
                // not in a guild; Guild_UseGuildServiceResultCommand is the one command name
                // exempt from it.
                if (((record.onlyInGuild && (!(global::System.String.Equals("Guild_UseGuildServiceResultCommand", command)))) && (!(global::haxe.root.globals.context.player.guild.isInGuild())))) {
                    throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error((global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Попытка выполнения команды ", command), " не в гильдии")), "guild_command_execution_not_in_guild"))))) );
                }
                
                // A registered executor class wins over a function, and the log line follows the
                // call, so it is written only when execute returns without throwing.
                if ((!(global::haxe.lang.Runtime.typeEq(record.executorClass, default(global::System.Type))))) {
                    global::mimevel.core.Executors.instance.getExecutor(command).execute(args);
                    global::haxe.root.globals.context.env.log((global::haxe.lang.Runtime.concat("execute class ", command)));
                }
                
                else if ((record.executorFunction != null)) {
                    // The function is called with no target and args as its only argument,
                    // matching the class executor's execute(args).
                    global::haxe.root.Array<object> fcargs = new global::haxe.root.Array<object>(new object[]{args});
                    global::haxe.root.Reflect.callMethod(default(object), record.executorFunction, fcargs);
                    global::haxe.root.globals.context.env.log((global::haxe.lang.Runtime.concat("execute func ", command)));
                }
                
                else {
                    // Reached when the record has neither an executor class nor a function.
                    throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error((global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Для данного типа ", command), " некорректная запись!")), "executor_not_found"))))) );
                }
                
                // The item is read only after the executor has run, under a key built from the
                // integer id, e.g. map.items.12 for item_id 12.
                object item = global::haxe.root.globals.context.storage.getProperty((global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((object) (global::haxe.lang.Runtime.toInt(global::haxe.root.Reflect.field(args, "item_id"))) )))), true);
                // The definitions path uses the item's own type_id and reward_id as keys:
                // map_items, type_id, reward_set, reward_id, probability.
                global::haxe.lang.Null<int> probability = global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", global::haxe.lang.Runtime.toString((global::haxe.root.Reflect.field(item, "type_id"))), "reward_set", global::haxe.lang.Runtime.toString((global::haxe.root.Reflect.field(item, "reward_id"))), "probability"})));
                double random = ((double) (global::haxe.root.globals.context.random.get_random() * ((double) (100) )));
                // An absent rerandom_count counts as 0 and leaves probability as it is; a positive
                // count multiplies it by twice the count, so probability 10 with rerandom_count 3
                // becomes 10 * 6 = 60.
                if (((global::haxe.root.Reflect.hasField(item, "rerandom_count") ? global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.Reflect.field(item, "rerandom_count")) : new global::haxe.lang.Null<int>(0, true)).value > 0)) {
                    probability = new global::haxe.lang.Null<int>((probability.value * new global::haxe.lang.Null<int>((global::haxe.lang.Runtime.toInt(global::haxe.root.Reflect.field(item, "rerandom_count")) * 2), true).value), true);
                }
                
                // True when random is at or below probability: with probability 60, a random of
                // 45.2 or 60.0 gives true and 60.1 gives false.
                global::haxe.root.globals.context.storage.set_property((global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((object) (global::haxe.lang.Runtime.toInt(global::haxe.root.Reflect.field(args, "item_id"))) ))), ".should_get_reward")), ((object) (random <= probability.value) ));
            }
        }
        
        
        /// <summary>
        /// Matches on the hash alone and returns a closure bound to execute; every other hash goes
        /// to the base lookup.
        /// </summary>
        public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
            unchecked {
                if ((hash == 1275922997)) {
                    return new global::haxe.lang.Closure(this, "execute", 1275922997);
                }
                
                return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
            }
        }
        
        
        /// <summary>
        /// A matching hash runs execute with only the first dynamic argument and returns null.
        /// </summary>
        public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs) {
            unchecked {
                if ((hash == 1275922997)) {
                    this.execute(dynargs[0]);
                    return default(object);
                }
                
                return base.__hx_invokeField(field, hash, dynargs);
            }
        }
    }
}
