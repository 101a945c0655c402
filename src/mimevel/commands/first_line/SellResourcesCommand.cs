/*
 * Sells a chosen amount of one resource from the player's stock for its sell cost. execute
 * validates a positive whole amount, a string resource_id and an optional positive time. It then
 * builds a one-entry resources object and refuses the sale if the player lacks that amount. The
 * resource type from the definitions picks the reason: essences get a sell-essences reason tagged
 * "resource_storage", and other types get none. The resources are then deducted and the cost of
 * that same object is credited, both with the same reason.
 */
namespace mimevel.commands.first_line {
    public class SellResourcesCommand : global::haxe.lang.HxObject, global::haxe.lang.IHxObject, global::haxe.lang.IGenericObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object> {
        /// <summary>
        /// Does nothing; the static constructor body is not run.
        /// </summary>
        public SellResourcesCommand(global::haxe.lang.EmptyObject empty) {
        }
        
        public SellResourcesCommand() {
            global::mimevel.commands.first_line.SellResourcesCommand.__hx_ctor_mimevel_commands_first_line_SellResourcesCommand(this);
        }
        
        
        public static   void __hx_ctor_mimevel_commands_first_line_SellResourcesCommand(global::mimevel.commands.first_line.SellResourcesCommand __hx_this) {
        }
        
        
        /// <summary>
        /// Returns this for any T_c.
        /// </summary>
        public virtual object mimevel_core_ICommand_cast<T_c>() {
            return this;
        }
        
        
        public virtual void execute(object args) {
            if (!global::haxe.root.Reflect.hasField(args, "amount")) {
                throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.amount: Отсутствует обязательное поле : amount", null));
            }
            
            object amountField = global::haxe.lang.Runtime.getField(args, "amount", 1426264536, true);
            // Integer types pass directly; a double passes only with no fractional part, so 4.0
            // passes and 4.5 fails.
            bool isInteger = amountField is int || amountField is uint || global::haxe.lang.Runtime.isInt(amountField);
            if (!isInteger) {
                bool isNumber = amountField is double || amountField is int || amountField is uint;
                isInteger = isNumber && global::haxe.lang.Runtime.toDouble(amountField) % 1 == 0;
            }
            
            if (!isInteger) {
                throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.amount: Значение должно быть целым", null));
            }
            
            // Compares the raw field with 0, so 0 and negatives are rejected whether the value is
            // an int or a whole double.
            if (global::haxe.lang.Runtime.compare(amountField, ((object) (0) )) <= 0) {
                throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.amount: Значение должно быть больше 0", null));
            }
            
            if (!global::haxe.root.Reflect.hasField(args, "resource_id")) {
                throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.resource_id: Отсутствует обязательное поле : resource_id", null));
            }
            
            // resource_id must be a string; it becomes the only key of the resources object built
            // below.
            if (!(global::haxe.lang.Runtime.getField(args, "resource_id", 695437804, true) is string)) {
                throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.resource_id: Значение должно быть строкой", null));
            }
            
            // time is optional and only validated; it is not used after these checks.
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
            
            string resourceId = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "resource_id", 695437804, true));
            // Builds {resource_id: amount}, e.g. resource_id "x" and amount 3 give {x: 3}; amount
            // is truncated to int, which loses nothing after the whole-number check.
            object resources = new global::haxe.lang.DynamicObject(new int[0], new object[0], new int[0], new double[0]);
            global::haxe.root.Reflect.setField(resources, resourceId, ((object) ((int) global::haxe.lang.Runtime.getField_f(args, "amount", 1426264536, true)) ));
            // The check wraps the object under a "resources" field; throwing here happens before
            // any deduction, so insufficient stock leaves the player unchanged.
            if (!global::haxe.root.globals.context.player.have_resources(new global::haxe.lang.DynamicObject(new int[]{967890917}, new object[]{resources}, new int[0], new double[0]))) {
                throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("Can't sell resources. Not enough resource of type ", resourceId), null));
            }
            
            // Reads the definitions path resources / <id> / resource_type and converts it to a
            // string for the switch below.
            string resourceType = global::haxe.lang.Runtime.toString(global::haxe.root.CopyObject.copyObject<object>(global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"resources", resourceId, "resource_type"})))));
            // reason stays null for "material" and for any type not listed, so only essences carry
            // a reason.
            global::haxe.root.Array<object> reason = null;
            switch (resourceType) {
                case "essence":
                    reason = global::mimevel.modules._Reason.Reason_Impl_.createSellEssences("resource_storage", resourceId);
                    break;
                case "material":
                    reason = null;
                    break;
            }
            
            // Deduction comes before crediting; both use the same resources object and the same
            // reason.
            global::haxe.root.globals.context.player.resources.reduceResources(resources, reason, null);
            // The cost is computed from the same one-entry object that was deducted, so the credit
            // matches exactly what was removed.
            object sellCost = global::haxe.root.globals.context.player.resources.calculateResourceSellCost(resources);
            global::haxe.root.globals.context.player.change_resource_balance(sellCost, true, reason, null, new global::haxe.lang.Null<bool>(true, true));
        }
        
        
        /// <summary>
        /// Only the "execute" hash is handled, returning a closure bound to this instance; others
        /// go to the base.
        /// </summary>
        public override  object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
            int _hx_tmp = hash;
            if (_hx_tmp == 1275922997) {
                return new global::haxe.lang.Closure(((object) (this) ), "execute", 1275922997);
            }
            
            return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
        }
        
        
        /// <summary>
        /// Invokes execute with the first dynamic argument and returns null.
        /// </summary>
        public override  object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs) {
            int _hx_tmp = hash;
            if (_hx_tmp == 1275922997) {
                this.execute(dynargs[0]);
                return null;
            }
            
            return base.__hx_invokeField(field, hash, dynargs);
        }
        
        #line 11 "src/mimevel/commands/first_line/SellResourcesCommand.hx"
        private static global::System.Collections.Generic.Dictionary<string,int> resourceTypeSwitchMap;
    }
}
