/*
 * Sells the reward stored on a map item. It validates a positive whole item_id and an optional
 * positive time, reads the item from storage under "map.items.<id>", and requires it to have a
 * reward. Each resource in reward.resources is priced on its own and credited to the player with a
 * sell-essences reason naming the item's type_id and the resource. Each cost is also summed into a
 * running total. After all credits, the total is shown as a visual effect at the item, then the
 * reward is cleared and the item's map state is changed, in that order.
 */
namespace mimevel.commands.first_line {
    public class SellMagicLabRewardCommand : global::haxe.lang.HxObject, global::haxe.lang.IHxObject, global::haxe.lang.IGenericObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object> {
        /// <summary>
        /// Does nothing; the static constructor body is not run.
        /// </summary>
        public SellMagicLabRewardCommand(global::haxe.lang.EmptyObject empty) {
        }
        
        public SellMagicLabRewardCommand() {
            global::mimevel.commands.first_line.SellMagicLabRewardCommand.__hx_ctor_mimevel_commands_first_line_SellMagicLabRewardCommand(this);
        }
        
        
        public static   void __hx_ctor_mimevel_commands_first_line_SellMagicLabRewardCommand(global::mimevel.commands.first_line.SellMagicLabRewardCommand __hx_this) {
        }
        
        
        /// <summary>
        /// Returns this for any T_c.
        /// </summary>
        public virtual object mimevel_core_ICommand_cast<T_c>() {
            return this;
        }
        
        
        public virtual void execute(object args) {
            if (!global::haxe.root.Reflect.hasField(args, "item_id")) {
                throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Отсутствует обязательное поле : item_id", null));
            }
            
            object itemIdField = global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true);
            // Whole-number check: integer types pass directly, and a double passes only when it
            // has no fractional part.
            bool isInteger = itemIdField is int || itemIdField is uint || global::haxe.lang.Runtime.isInt(itemIdField);
            if (!isInteger) {
                bool isNumber = itemIdField is double || itemIdField is int || itemIdField is uint;
                isInteger = isNumber && global::haxe.lang.Runtime.toDouble(itemIdField) % 1 == 0;
            }
            
            if (!isInteger) {
                throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть целым", null));
            }
            
            // Truncates to int; fractions were already rejected, so 3.0 becomes 3.
            int itemId = (int) global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true);
            if (itemId <= 0) {
                throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть больше 0", null));
            }
            
            // time is optional; a present value must be numeric and, below, greater than zero.
            if (global::haxe.root.Reflect.hasField(args, "time")) {
                object timeField = global::haxe.lang.Runtime.getField(args, "time", 1291635725, true);
                bool isNumber = timeField is double || timeField is int || timeField is uint;
                if (!isNumber) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", null));
                }
            }
            
            if (global::haxe.root.Reflect.hasField(args, "time") && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), ((object) (0) )) <= 0) {
                throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", null));
            }
            
            // Builds the storage path, e.g. item id 42 gives "map.items.42"; the same path is
            // reused later to clear the reward.
            string itemPath = global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((object) (itemId) )));
            object item = global::haxe.root.globals.context.storage.getProperty(itemPath, true);
            // An item without a reward field throws before any resource is credited or any state
            // is changed.
            if (!global::haxe.root.Reflect.hasField(item, "reward")) {
                throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Item with id: ", global::haxe.lang.Runtime.toString(((object) (itemId) ))), " has no 'reward' field!"), null));
            }
            
            // Starts the running total empty; ResourcesTools.add folds each per-resource cost into
            // it.
            object totalIncome = new global::haxe.lang.DynamicObject(new int[0], new object[0], new int[0], new double[0]);
            object rewardResources = global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(item, "reward", 186260335, true), "resources", 967890917, true);
            // Takes the keys of reward.resources in the order orderedKeys gives; each key is
            // priced separately rather than as one batch.
            global::haxe.root.Array<object> resourceIds = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, int>(rewardResources);
            int index = 0;
            while (index < resourceIds.length) {
                string resourceId = global::haxe.lang.Runtime.toString(resourceIds[index]);
                index++;
                // Prices one resource at the amount stored in the reward, converted to int; the
                // third argument is left unset.
                object sellCost = global::haxe.root.globals.context.player.resources.calculateOneResourceSellCost(resourceId, global::haxe.lang.Runtime.toInt(global::haxe.root.Reflect.@field(rewardResources, resourceId)), default(global::haxe.lang.Null<int>));
                // Each cost is credited as soon as it is computed, so a failure on a later
                // resource leaves the earlier credits applied.
                global::haxe.root.globals.context.player.change_resource_balance(sellCost, true, global::mimevel.modules._Reason.Reason_Impl_.createSellEssences(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(item, "type_id", 2027188096, true)), resourceId), null, new global::haxe.lang.Null<bool>(true, true));
                totalIncome = ResourcesTools.@add(totalIncome, sellCost);
            }
            
            // Shows the summed income, not the individual costs, at the item's position on the
            // map.
            global::haxe.root.globals.context.visualEffect.showResourceEffects(itemId, totalIncome, 8);
            // The reward is cleared only after every resource has been credited.
            global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(itemPath, ".reward"), null);
            // Passes state 2 and the time as a double; the remaining optional arguments are left
            // unset.
            global::haxe.root.globals.context.map.changeMapItemState(itemId, 2, global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)), default(global::haxe.lang.Null<double>), default(global::haxe.lang.Null<double>), default(global::haxe.lang.Null<bool>));
        }
        
        
        public override  object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
            int _hx_tmp = hash;
            if (_hx_tmp == 1275922997) {
                return new global::haxe.lang.Closure(((object) (this) ), "execute", 1275922997);
            }
            
            return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
        }
        
        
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
