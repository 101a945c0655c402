/*
 * Buys an egg of a given type and places it in a nursery. execute validates an integer nursery_id,
 * an optional positive time and a string type_id. It then stops silently unless the player's
 * social id matches the map's social id in storage. On a match it gets the buy cost from the map
 * and throws if none is returned. Otherwise it makes the purchase through the market with a buy
 * reason and creates the egg with that same reason.
 */
using System;
using haxe.lang;

namespace mimevel.commands.first_line {
    public class BuyEggCommand : global::haxe.lang.HxObject, global::haxe.lang.IHxObject, global::haxe.lang.IGenericObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object> {
        
        public BuyEggCommand(global::haxe.lang.EmptyObject empty) {
        }
        
        /// <summary>
        /// Runs the empty static __hx_ctor.
        /// </summary>
        public BuyEggCommand() {
            unchecked {
                global::mimevel.commands.first_line.BuyEggCommand.__hx_ctor_mimevel_commands_first_line_BuyEggCommand(this);
            }
        }
        
        public static void __hx_ctor_mimevel_commands_first_line_BuyEggCommand(global::mimevel.commands.first_line.BuyEggCommand __hx_this) {
        }
        
        /// <summary>
        /// Returns this whatever T_c is.
        /// </summary>
        public virtual object mimevel_core_ICommand_cast<T_c>() {
            unchecked {
                return this;
            }
        }
        
        public virtual void execute(object args) {
            unchecked {
                if (! ( (global::haxe.root.Reflect.hasField(args, "nursery_id")) )) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.nursery_id: Отсутствует обязательное поле : nursery_id", default(string)));
                }
                bool nurseryIsInt = false;
                // Int-like values pass at once: a boxed int, a uint, or anything Runtime.isInt
                // accepts.
                object nurseryId = global::haxe.lang.Runtime.getField(args, "nursery_id", 82608086, true);
                nurseryIsInt = ( ( nurseryId is int ) || ( nurseryId is uint ) || global::haxe.lang.Runtime.isInt(nurseryId) );
                bool nurseryNotInt = !(nurseryIsInt);
                bool nurseryNotWhole = false;
                // A nursery_id that isn't an int is accepted if it is numeric and passes the
                // whole-number test on its double value.
                if (nurseryNotInt) {
                    bool nurseryIsNumber = false;
                    object nurseryValue = global::haxe.lang.Runtime.getField(args, "nursery_id", 82608086, true);
                    nurseryIsNumber = ( ( nurseryValue is double ) || ( ( nurseryValue is int ) || ( nurseryValue is uint ) ) );
                    bool nurseryIsWhole = false;
                    if (nurseryIsNumber) {
                        nurseryIsWhole = ( ( global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "nursery_id", 82608086, true)) % 1 ) == 0 );
                    }
                    bool nurseryWholeNumber = (nurseryIsNumber && nurseryIsWhole);
                    nurseryNotWhole = !(nurseryWholeNumber);
                }
                // Throws only when both routes fail: 2 passes as an int and 2.0 as a whole double,
                // while 2.5 or "2" fails.
                bool invalidNursery = (nurseryNotInt && nurseryNotWhole);
                if (invalidNursery) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.nursery_id: Значение должно быть целым", default(string)));
                }
                // time is optional; when present it must be numeric and greater than 0.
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
                if (! ( (global::haxe.root.Reflect.hasField(args, "type_id")) )) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.type_id: Отсутствует обязательное поле : type_id", default(string)));
                }
                // type_id must already be a string; it is still passed through Runtime.toString at
                // each later use.
                if (! ( (global::haxe.lang.Runtime.getField(args, "type_id", 2027188096, true) is string) )) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.type_id: Значение должно быть строкой", default(string)));
                }
                global::mimevel.modules.Map map = global::haxe.root.globals.context.map;
                // All validation happens before this test, so malformed args throw even on another
                // player's map. Valid args on such a map return with no purchase and no error. The
                // two storage values are compared as strings with string.Equals.
                if (! ( (string.Equals(global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty("player.social_id", true)), global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty("map.options.location.map_social_id", true)))) )) {
                    return;
                }
                // The cost depends on type_id and time; a null result stops the purchase with an
                // error before market.buy runs.
                object cost = global::haxe.root.globals.context.map.getItemBuyCost(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "type_id", 2027188096, true)), global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)));
                if (( cost == null )) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Can't buy. Not enough resources or smth else", default(string)));
                }
                // force is a nullable bool holding true, passed to market.buy.
                global::haxe.lang.Null<bool> force = new global::haxe.lang.Null<bool>(true, true);
                // One reason array, built from type_id, is passed to both market.buy and
                // createEgg, so both calls receive the same reason object.
                global::haxe.root.Array<object> reason = global::mimevel.modules._Reason.Reason_Impl_.CreateBuy(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "type_id", 2027188096, true)));
                // The purchase is made before the egg is created, so if createEgg throws,
                // market.buy has already run.
                global::haxe.root.globals.context.market.buy(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "type_id", 2027188096, true)), cost, reason, force);
                // createEgg receives nursery_id as a float cast to int and time as a double.
                global::haxe.root.globals.context.map.dragons.createEgg(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "type_id", 2027188096, true)), ((int) (global::haxe.lang.Runtime.getField_f(args, "nursery_id", 82608086, true)) ), global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)), reason);
            }
        }
        
        /// <summary>
        /// The execute hash maps to a Closure bound to this instance; other lookups fall back to
        /// HxObject.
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
        /// Forwards only the first dynamic argument to execute and returns null; other hashes go to
        /// the base class.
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
