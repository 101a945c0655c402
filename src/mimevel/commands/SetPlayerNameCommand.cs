/*
 * Validates a dynamic argument object and stores a new player name under the "player.name" key of
 * the shared context storage. execute checks that new_name is present and is a string, and that an
 * optional time, when given, is a number above zero. Only after every check passes does it touch
 * storage, so a failed check throws a wrapped Error before anything is written. The two dispatch
 * overrides let the runtime read "execute" as a closure, or call it, by its field hash.
 */
using System;
using haxe.lang;
using mimevel.core;

namespace mimevel.commands {
    public class SetPlayerNameCommand : HxObject, IHxObject, IGenericObject, ICommand, ICommand<object> {
        public SetPlayerNameCommand(EmptyObject empty) {
        }
        public SetPlayerNameCommand() {
            __hx_ctor_mimevel_commands_SetPlayerNameCommand(this);
        }

        public static void __hx_ctor_mimevel_commands_SetPlayerNameCommand(global::mimevel.commands.SetPlayerNameCommand __hx_this) {
        }

        virtual public object mimevel_core_ICommand_cast<T_c>() {
            return this;
        }

        /// <summary>
        /// The checks run in a fixed order and each one throws on the first failure, so args with a
        /// missing new_name and also a bad time report only the new_name problem.
        /// </summary>
        virtual public void execute(object args) {
            if (!(global::haxe.root.Reflect.hasField(args, "new_name"))) {
                throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.new_name: Отсутствует обязательное поле : new_name", default(string)))) );
            }

            if (!(( ((global::haxe.lang.Runtime.getField(args, "new_name", (int)(204300746), true)) is string) ))) {
                throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.new_name: Значение должно быть строкой", default(string)))) );
            }

            // time is optional: an absent field leaves badTime false, but a present one must be a
            // double, int or uint, so a string such as "5" is rejected.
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

            // When time is absent, the comparison is skipped, so a missing time is accepted.
            if (global::haxe.root.Reflect.hasField(args, "time") && ((bool) ((global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", (int)(1291635725), true), ((object) (((int) (0) )) )) <= 0)) )) {
                throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", default(string)))) );
            }

            // If storage already holds the same name, the method returns without calling
            // set_property, so an unchanged name causes no write; both sides are compared as
            // strings after Runtime.toString.
            if (( global::haxe.root.globals.context.storage.has_property("player.name") )) {
                string cur_name = global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty("player.name", true));
                if (string.Equals(cur_name, global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "new_name", (int)(204300746), true)))) {
                    return;
                }

            }

            // Reached when no name is stored yet or the stored one differs, e.g. "Ann" stored and
            // "Bob" requested, which overwrites the key with "Bob".
            global::haxe.root.globals.context.storage.set_property("player.name", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "new_name", (int)(204300746), true)));
        }


        /// <summary>
        /// Only the execute hash is handled here; any other field name falls through to the base
        /// lookup.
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


        public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs) {
            switch (hash) {
                case 1275922997: {
                    // The first dynamic argument becomes args, any further entries are ignored,
                    // and the call returns null.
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
