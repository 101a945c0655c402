/*
 * Buys an island of a given type on the current map. execute checks an optional boolean
 * buy_for_real_balance, an optional positive numeric time and a required string type_id. It then
 * returns without action unless the player's social id equals the map's social id in storage. On a
 * match it calls buyIsland with the type, the time and the optional flag.
 */
using System;
using haxe.lang;

namespace mimevel.commands.first_line {
    public class BuyIslandCommand : global::haxe.lang.HxObject, global::haxe.lang.IHxObject, global::haxe.lang.IGenericObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object> {
        
        public BuyIslandCommand(global::haxe.lang.EmptyObject empty) {
        }
        
        /// <summary>
        /// Delegates to the static __hx_ctor, which has an empty body.
        /// </summary>
        public BuyIslandCommand() {
            unchecked {
                global::mimevel.commands.first_line.BuyIslandCommand.__hx_ctor_mimevel_commands_first_line_BuyIslandCommand(this);
            }
        }
        
        public static void __hx_ctor_mimevel_commands_first_line_BuyIslandCommand(global::mimevel.commands.first_line.BuyIslandCommand __hx_this) {
        }
        
        /// <summary>
        /// Returns this without regard to T_c.
        /// </summary>
        public virtual object mimevel_core_ICommand_cast<T_c>() {
            unchecked {
                return this;
            }
        }
        
        public virtual void execute(object args) {
            unchecked {
                // buy_for_real_balance is optional: the bool check runs only when the field
                // exists, so an absent flag passes and a present non-bool such as 1 throws.
                if (global::haxe.root.Reflect.hasField(args, "buy_for_real_balance") && ! ( (global::haxe.lang.Runtime.getField(args, "buy_for_real_balance", 729106058, true) is bool) )) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.buy_for_real_balance: Значение должно быть булевым", default(string)));
                }
                // time is optional; when present it must be a double, int or uint and compare
                // above 0.
                bool hasTime = global::haxe.root.Reflect.hasField(args, "time");
                bool timeNotNumber = false;
                if (hasTime) {
                    bool timeIsNumber = false;
                    object time = global::haxe.lang.Runtime.getField(args, "time", 1291635725, true);
                    timeIsNumber = ( ( time is double ) || ( ( time is int ) || ( time is uint ) ) );
                    timeNotNumber = !(timeIsNumber);
                }
                bool invalidTime = (hasTime && timeNotNumber);
                if (invalidTime) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", default(string)));
                }
                // This comparison runs only when "time" is present.
                if (( hasTime && ( global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), 0) <= 0 ) )) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", default(string)));
                }
                // type_id is required and must be a string, checked after time, so a bad time is
                // reported first.
                if (! ( (global::haxe.root.Reflect.hasField(args, "type_id")) )) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.type_id: Отсутствует обязательное поле : type_id", default(string)));
                }
                if (! ( (global::haxe.lang.Runtime.getField(args, "type_id", 2027188096, true) is string) )) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.type_id: Значение должно быть строкой", default(string)));
                }
                global::mimevel.modules.Map map = global::haxe.root.globals.context.map;
                // Arguments are fully validated before this test, so on a map whose social id
                // differs from the player's, a valid request returns without error and nothing is
                // bought.
                if (! ( (string.Equals(global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty("player.social_id", true)), global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty("map.options.location.map_social_id", true)))) )) {
                    return;
                }
                // The flag goes in as a nullable bool converted from the dynamic field rather than
                // as a plain bool; the type goes in as a string and time as a double.
                global::haxe.root.globals.context.map.islands.buyIsland(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "type_id", 2027188096, true)), global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)), global::haxe.lang.Null<object>.ofDynamic<bool>(global::haxe.lang.Runtime.getField(args, "buy_for_real_balance", 729106058, true)));
            }
        }
        
        /// <summary>
        /// Looks up execute by hash and returns it as a Closure over this; other fields are
        /// resolved by the base class.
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
        /// Calls execute with dynargs[0] and returns null; any other hash is handled by the base
        /// implementation.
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
