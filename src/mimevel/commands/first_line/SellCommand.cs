/*
 * Validates sell arguments and routes the sale of a map item to a registered executor chosen by
 * the item's type. execute checks three arguments: archipelago_id must be a string, item_id a
 * positive whole number, and the optional time a positive number. It then asks the map for the
 * item's type. "dragons" goes to the "sell_map_dragon" executor and "items" to "sell_map_item",
 * each receiving the unchanged args. executeCommand looks the name up in the shared Executors
 * registry, enforces the guild-only flag, and runs either an executor class or a stored function,
 * logging which one ran. Any failed check throws a wrapped Error before anything is executed.
 */
namespace mimevel.commands.first_line {
    public class SellCommand : global::haxe.lang.HxObject, global::haxe.lang.IHxObject, global::haxe.lang.IGenericObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object> {
        /// <summary>
        /// Does nothing, so the static constructor body that the parameterless constructor runs is
        /// skipped.
        /// </summary>
        public SellCommand(global::haxe.lang.EmptyObject empty) {
        }
        
        public SellCommand() {
            // Delegates to the static constructor body, which is empty for this class.
            global::mimevel.commands.first_line.SellCommand.__hx_ctor_mimevel_commands_first_line_SellCommand(this);
        }
        
        
        public static   void __hx_ctor_mimevel_commands_first_line_SellCommand(global::mimevel.commands.first_line.SellCommand __hx_this) {
        }
        
        
        /// <summary>
        /// Returns this instance whatever T_c is, so the cast never converts or fails.
        /// </summary>
        public virtual object mimevel_core_ICommand_cast<T_c>() {
            return this;
        }
        
        
        public virtual void execute(object args) {
            // archipelago_id is required and must be a string; it is not read again here and only
            // travels on inside args to the chosen executor.
            if (!global::haxe.root.Reflect.hasField(args, "archipelago_id")) {
                throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.archipelago_id: Отсутствует обязательное поле : archipelago_id", null));
            }
            
            if (!(global::haxe.lang.Runtime.getField(args, "archipelago_id", 1064340661, true) is string)) {
                throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.archipelago_id: Значение должно быть строкой", null));
            }
            
            if (!global::haxe.root.Reflect.hasField(args, "item_id")) {
                throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Отсутствует обязательное поле : item_id", null));
            }
            
            object itemIdField = global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true);
            // Integer-typed values are accepted outright; otherwise a double passes only with no
            // fractional part, so 7.0 is accepted while 7.5 or a string is rejected.
            bool isInteger = itemIdField is int || itemIdField is uint || global::haxe.lang.Runtime.isInt(itemIdField);
            if (!isInteger) {
                bool isNumber = itemIdField is double || itemIdField is int || itemIdField is uint;
                isInteger = isNumber && global::haxe.lang.Runtime.toDouble(itemIdField) % 1 == 0;
            }
            
            if (!isInteger) {
                throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть целым", null));
            }
            
            // Re-reads the field as a double and truncates it to int; the check above means no
            // fraction is lost, e.g. 7.0 becomes 7.
            int itemId = (int) global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true);
            // Zero and negatives are rejected, so getItemType is only asked about positive ids.
            if (itemId <= 0) {
                throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть больше 0", null));
            }
            
            // "time" is optional: the type check and the comparison below run only when it is
            // present.
            if (global::haxe.root.Reflect.hasField(args, "time")) {
                // When time is present it must be a double, int or uint; a numeric string fails
                // here.
                object timeField = global::haxe.lang.Runtime.getField(args, "time", 1291635725, true);
                bool isNumber = timeField is double || timeField is int || timeField is uint;
                if (!isNumber) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", null));
                }
            }
            
            // Runs after the type check, so compare sees a number; a time of exactly 0 is rejected
            // as well as negatives.
            if (global::haxe.root.Reflect.hasField(args, "time") && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), ((object) (0) )) <= 0) {
                throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", null));
            }
            
            // Only "dragons" and "items" are sellable through this command; any other type,
            // including a null result, falls to the default and throws with the type and id in the
            // message.
            string itemType = global::haxe.root.globals.context.map.getItemType(itemId);
            switch (itemType) {
                case "dragons":
                    global::mimevel.commands.first_line.SellCommand.executeCommand("sell_map_dragon", args);
                    break;
                case "items":
                    global::mimevel.commands.first_line.SellCommand.executeCommand("sell_map_item", args);
                    break;
                default:
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Cannot sell item type ", itemType), " (item_id = "), global::haxe.lang.Runtime.toString(((object) (itemId) ))), ")"), null));
            }
        }
        
        
        /// <summary>
        /// Runs one registered command by name, checking in order: registration, guild membership,
        /// then executor kind; the first failing check throws.
        /// </summary>
        private static void executeCommand(string commandName, object args) {
            // Unregistered names throw before the registry record is read, so the record is only
            // fetched for names the registry reports as registered.
            if (!global::mimevel.core.Executors.isRegistered(commandName)) {
                throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Для данного типа ", commandName), " не установлен исполнитель!"), "guild_command_execution_not_in_guild"));
            }
            
            global::mimevel.core.ExecutorRecord record = ((global::mimevel.core.ExecutorRecord) (global::haxe.root.Reflect.@field(global::mimevel.core.Executors.instance.classBindings, commandName)) );
            // Guild-only commands throw when the player is not in a guild, except
            // "Guild_UseGuildServiceResultCommand", which is exempt by name; the two names this
            // class routes never match it, so for them only the flag and membership matter.
            if (record.onlyInGuild && !string.Equals("Guild_UseGuildServiceResultCommand", commandName) && !global::haxe.root.globals.context.player.guild.isInGuild()) {
                throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Попытка выполнения команды ", commandName), " не в гильдии"), "guild_command_execution_not_in_guild"));
            }
            
            // A class executor takes priority: if both a class and a function are set, only the
            // class path runs. The log line is written after execution, so an executor that throws
            // leaves no log entry.
            if (!global::haxe.lang.Runtime.typeEq(record.executorClass, null)) {
                global::mimevel.core.Executors.instance.getExecutor(commandName).execute(args);
                global::haxe.root.globals.context.env.log(global::haxe.lang.Runtime.concat("execute class ", commandName));
            }
            else if (record.executorFunction != null) {
                // args is wrapped as the single element of an argument array, and the function is
                // called with no target object.
                global::haxe.root.Array callArgs = new global::haxe.root.Array<object>(new object[]{args});
                global::haxe.root.Reflect.callMethod(null, record.executorFunction, callArgs);
                global::haxe.root.globals.context.env.log(global::haxe.lang.Runtime.concat("execute func ", commandName));
            }
            else {
                // A registered record with neither a class nor a function throws with the
                // "executor_not_found" code.
                throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Для данного типа ", commandName), " некорректная запись!"), "executor_not_found"));
            }
        }
        
        
        /// <summary>
        /// Dynamic field lookup: the hash paired with "execute" yields a closure bound to this
        /// instance; all other hashes go to the base lookup.
        /// </summary>
        public override  object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
            int _hx_tmp = hash;
            if (_hx_tmp == 1275922997) {
                return new global::haxe.lang.Closure(((object) (this) ), "execute", 1275922997);
            }
            
            return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
        }
        
        
        /// <summary>
        /// Dynamic invocation of "execute" passes only the first dynamic argument and returns null;
        /// other hashes go to the base class.
        /// </summary>
        public override  object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs) {
            int _hx_tmp = hash;
            if (_hx_tmp == 1275922997) {
                this.execute(dynargs[0]);
                return null;
            }
            
            return base.__hx_invokeField(field, hash, dynargs);
        }
        
        #line 11 "src/mimevel/commands/first_line/SellCommand.hx"
        private static global::System.Collections.Generic.Dictionary<string,int> itemTypeSwitchMap;
    }
}
