/*
 * Validates a forge item id and an optional time, then hands both to the forge to sell the item.
 * item_id must be present and a whole number greater than zero, given either as an integer type or
 * as a double with no fraction. time, when given, must be a positive number. Each failed check
 * throws a wrapped Error before the forge is called.
 */
namespace mimevel.commands.first_line {
    public class SellForgeItemCommand : global::haxe.lang.HxObject, global::haxe.lang.IHxObject, global::haxe.lang.IGenericObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object> {
        /// <summary>
        /// Does nothing; the static constructor body is not run.
        /// </summary>
        public SellForgeItemCommand(global::haxe.lang.EmptyObject empty) {
        }
        
        public SellForgeItemCommand() {
            global::mimevel.commands.first_line.SellForgeItemCommand.__hx_ctor_mimevel_commands_first_line_SellForgeItemCommand(this);
        }
        
        
        public static   void __hx_ctor_mimevel_commands_first_line_SellForgeItemCommand(global::mimevel.commands.first_line.SellForgeItemCommand __hx_this) {
        }
        
        
        /// <summary>
        /// Returns this regardless of T_c.
        /// </summary>
        public virtual object mimevel_core_ICommand_cast<T_c>() {
            return this;
        }
        
        
        public virtual void execute(object args) {
            // item_id is required; the checks below run in order: presence, whole number, then
            // sign.
            if (!global::haxe.root.Reflect.hasField(args, "item_id")) {
                throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Отсутствует обязательное поле : item_id", null));
            }
            
            object itemIdField = global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true);
            // For example, 12 or 12.0 pass and 12.5 fails; a double is tested with % 1 on its
            // converted value.
            bool isInteger = itemIdField is int || itemIdField is uint || global::haxe.lang.Runtime.isInt(itemIdField);
            if (!isInteger) {
                bool isNumber = itemIdField is double || itemIdField is int || itemIdField is uint;
                isInteger = isNumber && global::haxe.lang.Runtime.toDouble(itemIdField) % 1 == 0;
            }
            
            if (!isInteger) {
                throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть целым", null));
            }
            
            // Truncation to int loses nothing here because fractional values were rejected above.
            int itemId = (int) global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true);
            if (itemId <= 0) {
                throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть больше 0", null));
            }
            
            // Optional time: when present it must be a double, int or uint before the comparison
            // below runs.
            if (global::haxe.root.Reflect.hasField(args, "time")) {
                object timeField = global::haxe.lang.Runtime.getField(args, "time", 1291635725, true);
                bool isNumber = timeField is double || timeField is int || timeField is uint;
                if (!isNumber) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", null));
                }
            }
            
            // Rejects zero and negative times; a missing time is skipped.
            if (global::haxe.root.Reflect.hasField(args, "time") && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), ((object) (0) )) <= 0) {
                throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", null));
            }
            
            // The validated id and the time converted to double are the only data passed; the rest
            // of the sale is decided by the forge call.
            global::haxe.root.globals.context.forge.sellForgeItem(itemId, global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)));
        }
        
        
        /// <summary>
        /// Only the "execute" hash is handled here, returning a bound closure; others go to the
        /// base.
        /// </summary>
        public override  object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
            int _hx_tmp = hash;
            if (_hx_tmp == 1275922997) {
                return new global::haxe.lang.Closure(((object) (this) ), "execute", 1275922997);
            }
            
            return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
        }
        
        
        /// <summary>
        /// Calls execute with the first dynamic argument and returns null.
        /// </summary>
        public override  object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs) {
            int _hx_tmp = hash;
            if (_hx_tmp == 1275922997) {
                this.execute(dynargs[0]);
                return null;
            }
            
            return base.__hx_invokeField(field, hash, dynargs);
        }
    }
}
