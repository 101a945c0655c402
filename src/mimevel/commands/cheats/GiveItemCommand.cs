/*
 * Puts a map item into the player's item storage by its type id. execute checks that an optional
 * time, if given, is a positive number and that type_id is present and is a string. It then
 * confirms the id exists under "map_items" in the definitions. After that it writes a new record,
 * holding item_type "map_item" and the given type_id, under "player.item_storage.items.<n>", where
 * n comes from the item storage's incremenId. If any check fails, it throws before the write.
 */
using System;
using haxe.lang;
using mimevel.core;

namespace mimevel.commands.cheats {
    public class GiveItemCommand : HxObject, IHxObject, IGenericObject, ICommand, ICommand<object> {
        public GiveItemCommand(EmptyObject empty) {
        }
        public GiveItemCommand() {
            __hx_ctor_mimevel_commands_cheats_GiveItemCommand(this);
        }

        public static void __hx_ctor_mimevel_commands_cheats_GiveItemCommand(global::mimevel.commands.cheats.GiveItemCommand __hx_this) {
        }

        virtual public object mimevel_core_ICommand_cast<T_c>() {
            return this;
        }

        virtual public void execute(object args) {
            // time is optional: an absent field skips both time checks, while a present one must
            // be a double, int or uint.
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

            // Zero counts as too small, so time 0 throws as well as negatives.
            if (global::haxe.root.Reflect.hasField(args, "time") && ((bool) ((global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", (int)(1291635725), true), ((object) (((int) (0) )) )) <= 0)) )) {
                throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", default(string)))) );
            }

            if (!(global::haxe.root.Reflect.hasField(args, "type_id"))) {
                throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.type_id: Отсутствует обязательное поле : type_id", default(string)))) );
            }

            if (!(( ((global::haxe.lang.Runtime.getField(args, "type_id", (int)(2027188096), true)) is string) ))) {
                throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.type_id: Значение должно быть строкой", default(string)))) );
            }

            string type_id = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "type_id", (int)(2027188096), true));
            // Only the "map_items" section is searched, so a type id that exists only in another
            // section throws "There is no def with type_id".
            if (( global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", type_id})) == null )) {
                throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("There is no def with type_id: ", type_id), default(string)))) );
            }

            // incremenId is called once per execution, and its result becomes the key suffix, e.g.
            // 4 gives "player.item_storage.items.4". The record's two fields use the same hashes
            // that CraftItem's lookups use for item_type and type_id.
            global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("player.item_storage.items.", global::haxe.lang.Runtime.toString(((object) (global::haxe.root.globals.context.player.itemsStorage.incremenId()) ))), new global::haxe.lang.DynamicObject(new int[]{1826096294, 2027188096}, new object[]{"map_item", type_id}, new int[]{}, new double[]{}));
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
