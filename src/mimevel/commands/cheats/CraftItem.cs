/*
 * Cheat command that checks its args and asks the forge to create an item of a given kind and type
 * id. execute requires item_type and type_id as strings and accepts an optional time, which must
 * be a positive number. Before calling createForgeItem, it confirms that type_id exists in the
 * definitions section for that kind: "amulets" for "amulet" and "armor" for "armor". Any other
 * item_type leaves def null and throws, so only those two kinds ever reach the forge.
 */
using System;
using haxe.lang;
using mimevel.core;

namespace mimevel.commands.cheats {
    public class CraftItem : HxObject, IHxObject, IGenericObject, ICommand, ICommand<object> {
        public CraftItem(EmptyObject empty) {
        }
        public CraftItem() {
            __hx_ctor_mimevel_commands_cheats_CraftItem(this);
        }

        public static void __hx_ctor_mimevel_commands_cheats_CraftItem(global::mimevel.commands.cheats.CraftItem __hx_this) {
        }

        virtual public object mimevel_core_ICommand_cast<T_c>() {
            return this;
        }

        /// <summary>
        /// The checks run in order item_type, time, type_id, and the first failure throws.
        /// </summary>
        virtual public void execute(object args) {
            if (!(global::haxe.root.Reflect.hasField(args, "item_type"))) {
                throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_type: Отсутствует обязательное поле : item_type", default(string)))) );
            }

            if (!(( ((global::haxe.lang.Runtime.getField(args, "item_type", (int)(1826096294), true)) is string) ))) {
                throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_type: Значение должно быть строкой", default(string)))) );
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

            if (!(global::haxe.root.Reflect.hasField(args, "type_id"))) {
                throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.type_id: Отсутствует обязательное поле : type_id", default(string)))) );
            }

            if (!(( ((global::haxe.lang.Runtime.getField(args, "type_id", (int)(2027188096), true)) is string) ))) {
                throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.type_id: Значение должно быть строкой", default(string)))) );
            }

            string type = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "type_id", (int)(2027188096), true));
            object def = null;
            string item_type = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "item_type", (int)(1826096294), true));
            // item_type is matched exactly, so "Amulet" or "amulets" take no branch and end up in
            // the null check below.
            switch (item_type) {
                case "amulet": {
                    def = global::haxe.root.CopyObject.copyObject<object>(( global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"amulets", type})) ));
                    break;
                }

                case "armor": {
                    def = global::haxe.root.CopyObject.copyObject<object>(( global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"armor", type})) ));
                    break;
                }

            }

            // A single error covers both an unknown item_type and a type_id that is missing from
            // its section; the message names only the type_id.
            if (( def == null )) {
                throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("Wrong type id for craft :", type), default(string)))) );
            }

            // def serves only as an existence check here. The forge receives the raw item_type and
            // type_id strings from args, and the validated time is not passed on.
            global::haxe.root.globals.context.forge.createForgeItem(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "item_type", (int)(1826096294), true)), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "type_id", (int)(2027188096), true)), default(global::haxe.lang.Null<bool>));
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
