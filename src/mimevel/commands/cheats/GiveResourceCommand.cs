/*
 * Cheat command that adds a named amount of a resource to the player. execute requires amount to
 * be a whole number and name to be a string, and accepts an optional time, which must be a
 * positive number. It then routes the amount to a player method chosen by name: food, gold, real
 * or xp. Any other name is passed to the resources module, but only if "resources.<name>" exists
 * in the definitions. Every addition is tagged with a reason from Reason_Impl_.createCheat().
 */
using System;
using haxe.lang;
using mimevel.core;

namespace mimevel.commands.cheats {
    public class GiveResourceCommand : HxObject, IHxObject, IGenericObject, ICommand, ICommand<object> {
        public GiveResourceCommand(EmptyObject empty) {
        }
        public GiveResourceCommand() {
            __hx_ctor_mimevel_commands_cheats_GiveResourceCommand(this);
        }

        public static void __hx_ctor_mimevel_commands_cheats_GiveResourceCommand(global::mimevel.commands.cheats.GiveResourceCommand __hx_this) {
        }

        virtual public object mimevel_core_ICommand_cast<T_c>() {
            return this;
        }

        /// <summary>
        /// The checks run in order amount, name, time; the first failure throws before any balance
        /// changes.
        /// </summary>
        virtual public void execute(object args) {
            if (!(global::haxe.root.Reflect.hasField(args, "amount"))) {
                throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.amount: Отсутствует обязательное поле : amount", default(string)))) );
            }

            // amount passes outright if it is an int, a uint or something Runtime.isInt accepts.
            // Otherwise it must be a double with no fraction, and a non-number such as a string
            // also fails as not whole.
            bool isInt = false;
            object amount_field = global::haxe.lang.Runtime.getField(args, "amount", (int)(1426264536), true);
            isInt = amount_field is int || amount_field is uint || global::haxe.lang.Runtime.isInt(amount_field);
            bool notInt = !(isInt);
            bool notWhole = default(bool);
            if (notInt) {
                bool isNumber = false;
                object amount_value = global::haxe.lang.Runtime.getField(args, "amount", (int)(1426264536), true);
                isNumber = amount_value is double || (amount_value is int || amount_value is uint);
                bool whole = false;
                if (isNumber) {
                    // The modulo is taken on the double value, so fractional amounts like 2.5
                    // fail as not whole.
                    whole = global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "amount", (int)(1426264536), true)) % 1 == 0;
                }

                notWhole = !(isNumber && whole);
            } else {
                notWhole = false;
            }

            if (notWhole) {
                throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.amount: Значение должно быть целым", default(string)))) );
            }

            if (!(global::haxe.root.Reflect.hasField(args, "name"))) {
                throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.name: Отсутствует обязательное поле : name", default(string)))) );
            }

            if (!(( ((global::haxe.lang.Runtime.getField(args, "name", (int)(1224700491), true)) is string) ))) {
                throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.name: Значение должно быть строкой", default(string)))) );
            }

            bool badTime = default(bool);
            if (global::haxe.root.Reflect.hasField(args, "time")) {
                object time = global::haxe.lang.Runtime.getField(args, "time", (int)(1291635725), true);
                badTime = !(time is double || (time is int || time is uint));
            } else {
                badTime = false;
            }

            if (badTime) {
                throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", default(string)))) );
            }

            if (global::haxe.root.Reflect.hasField(args, "time") && ((bool) ((global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", (int)(1291635725), true), ((object) (((int) (0) )) )) <= 0)) )) {
                throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", default(string)))) );
            }

            // Both values are read again here because the checks above only tested them and kept
            // nothing.
            string resource_name = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "name", (int)(1224700491), true));
            // amount is read as a double and truncated to int. A value of 0 or less then returns
            // quietly with no change, unlike a bad time, which throws.
            int amount = ((int) (global::haxe.lang.Runtime.getField_f(args, "amount", (int)(1426264536), true)) );
            if (( amount <= 0 )) {
                return;
            }

            // The names are matched exactly, and each of the four known names goes to its own
            // player method with the same amount and a cheat reason.
            switch (resource_name) {
                case "food": {
                    global::haxe.root.globals.context.player.add_food(amount, global::mimevel.modules._Reason.Reason_Impl_.createCheat());
                    break;
                }

                case "gold": {
                    global::haxe.root.globals.context.player.add_game_balance(amount, global::mimevel.modules._Reason.Reason_Impl_.createCheat());
                    break;
                }

                case "real": {
                    global::haxe.root.globals.context.player.add_real_balance(amount, global::mimevel.modules._Reason.Reason_Impl_.createCheat());
                    break;
                }

                case "xp": {
                    global::haxe.root.globals.context.player.add_xp(amount, global::mimevel.modules._Reason.Reason_Impl_.createCheat());
                    break;
                }

                // Any other name is added only when the definitions have an entry for it under
                // "resources". An unknown name, or a wrong-case form such as "Gold", does nothing
                // and does not throw.
                default: {
                    if (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"resources", resource_name})) != null) {
                        global::mimevel.modules.ResourcesModule resources = global::haxe.root.globals.context.player.resources;
                        // Builds a one-entry object mapping the name to the amount, e.g. name "x"
                        // and amount 10 give {x: 10}, which addResources takes with its two
                        // trailing arguments left at their defaults.
                        global::haxe.lang.DynamicObject resource_amounts = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
                        global::haxe.root.Reflect.setField(resource_amounts, resource_name, ((object) (amount) ));
                        resources.addResources(resource_amounts, global::mimevel.modules._Reason.Reason_Impl_.createCheat(), default(global::haxe.root.Array<object>), default(global::haxe.lang.Null<bool>));
                    }

                    break;
                }

            }

        }


        /// <summary>
        /// Only the execute hash is handled; other names go to the base lookup.
        /// </summary>
        public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
            switch (hash) {
                case 1275922997: {
                    return new global::haxe.lang.Closure(this, "execute", (int)(1275922997));
                }

                default: {
                    return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
                }

            }

        }


        /// <summary>
        /// The first dynamic argument becomes args, and the call returns null.
        /// </summary>
        public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs) {
            switch (hash) {
                case 1275922997: {
                    this.execute(dynargs[0]);
                    break;
                }

                default: {
                    return base.__hx_invokeField(field, hash, dynargs);
                }

            }

            return default(object);
        }

    }
}
