/*
 * Validates arguments for clearing a map item, charges the item type's cleaning cost through the
 * market, and then changes the item's map state. The item's type_id is read from storage. It is
 * used to find clean_cost in the definitions and to build the purchase reason. The optional
 * clean_for_real_balance flag defaults to false and is passed to buy along with them. Each check
 * throws a wrapped haxe Error before the purchase, and the state change runs only after buy
 * returns.
 */
using haxe.lang;
using mimevel.core;

namespace mimevel.commands.first_line {
    public class CleanObstacleCommand : HxObject, IHxObject, IGenericObject, ICommand, ICommand<object> {
        public CleanObstacleCommand(EmptyObject empty) {
            unchecked {
            }
        }
        
        public CleanObstacleCommand() {
            unchecked {
                mimevel.commands.first_line.CleanObstacleCommand.__hx_ctor_mimevel_commands_first_line_CleanObstacleCommand(this);
            }
        }
        
        public static void __hx_ctor_mimevel_commands_first_line_CleanObstacleCommand(mimevel.commands.first_line.CleanObstacleCommand __hx_this) {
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
                bool isBool = (global::haxe.root.Reflect.field(args, "clean_for_real_balance") is bool);
                // This check runs before the item_id checks, so a non-boolean flag is reported
                // even when item_id is missing; an absent flag passes.
                if ((global::haxe.root.Reflect.hasField(args, "clean_for_real_balance") && (!(isBool)))) {
                    throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error("args.clean_for_real_balance: Значение должно быть булевым", default(string)))))) );
                }
                
                if ((!(global::haxe.root.Reflect.hasField(args, "item_id")))) {
                    throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error("args.item_id: Отсутствует обязательное поле : item_id", default(string)))))) );
                }
                
                object itemId = global::haxe.root.Reflect.field(args, "item_id");
                bool isInt = ((itemId is int) || (itemId is uint) || global::haxe.lang.Runtime.isInt(itemId));
                bool notInteger = false;
                if ((!(isInt))) {
                    bool isNumber = ((itemId is double) || ((itemId is int) || (itemId is uint)));
                    // % 1 is taken on the double value, so only whole numbers pass as whole.
                    // Non-numbers fail here as well.
                    bool isWhole = (isNumber && ((global::haxe.lang.Runtime.toDouble(itemId) % 1) == 0));
                    notInteger = !(isWhole);
                }
                
                if (((!(isInt)) && notInteger)) {
                    throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error("args.item_id: Значение должно быть целым", default(string)))))) );
                }
                
                // Checked on the integer conversion, so 0 and negative ids fail and 5.0 passes as
                // 5.
                if ((global::haxe.lang.Runtime.toInt(global::haxe.root.Reflect.field(args, "item_id")) <= 0)) {
                    throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error("args.item_id: Значение должно быть больше 0", default(string)))))) );
                }
                
                object time = global::haxe.root.Reflect.field(args, "time");
                bool isTimeNumber = ((time is double) || ((time is int) || (time is uint)));
                if ((global::haxe.root.Reflect.hasField(args, "time") && (!(isTimeNumber)))) {
                    throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error("args.time: Значение должно быть числом", default(string)))))) );
                }
                
                if ((global::haxe.root.Reflect.hasField(args, "time") && global::haxe.lang.Runtime.compare(global::haxe.root.Reflect.field(args, "time"), ((object) (0) )) <= 0)) {
                    throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error("args.time: Значение должно быть больше 0", default(string)))))) );
                }
                
                // Every argument check comes first, so malformed input is rejected before the map
                // is consulted.
                global::haxe.root.globals.context.map.checkItemExists(global::haxe.lang.Runtime.toInt(global::haxe.root.Reflect.field(args, "item_id")));
                // type_id is read as a string from a path like map.items.12.type_id for item 12,
                // and it serves as the definitions key and as the name of the item bought.
                string type_of_item = global::haxe.lang.Runtime.toString((global::haxe.root.globals.context.storage.getProperty((global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((object) (global::haxe.lang.Runtime.toInt(global::haxe.root.Reflect.field(args, "item_id"))) ))), ".type_id")), true)));
                object price = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", type_of_item, "clean_cost"})));
                global::haxe.lang.Null<bool> forReal = default(global::haxe.lang.Null<bool>);
                // The earlier check already required a bool when the flag is present, so
                // Runtime.toBool keeps its value here; an absent flag becomes false.
                if (global::haxe.root.Reflect.hasField(args, "clean_for_real_balance")) {
                    forReal = new global::haxe.lang.Null<bool>(global::haxe.lang.Runtime.toBool(global::haxe.root.Reflect.field(args, "clean_for_real_balance")), true);
                }
                
                else {
                    forReal = new global::haxe.lang.Null<bool>(false, true);
                }
                
                // The reason built from the type id goes to buy along with the copied clean_cost.
                global::haxe.root.Array<object> type = global::mimevel.modules._Reason.Reason_Impl_.CreateCleanObstacle(type_of_item);
                // buy runs before the state change, so if it throws, changeMapItemState is never
                // reached by this method.
                global::haxe.root.globals.context.market.buy(type_of_item, price, type, forReal);
                // The item is moved to state 1 with the supplied time, and the last three
                // arguments are left as null.
                global::haxe.root.globals.context.map.changeMapItemState(global::haxe.lang.Runtime.toInt(global::haxe.root.Reflect.field(args, "item_id")), 1, global::haxe.lang.Runtime.toDouble(global::haxe.root.Reflect.field(args, "time")), default(global::haxe.lang.Null<double>), default(global::haxe.lang.Null<double>), default(global::haxe.lang.Null<bool>));
            }
        }
        
        
        /// <summary>
        /// Matches on the hash alone and returns a closure bound to execute; other hashes go to the
        /// base lookup.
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
        /// A matching hash calls execute with only the first dynamic argument and returns null.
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
