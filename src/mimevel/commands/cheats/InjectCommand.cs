/*
 * Cheat command that calls a method reached by walking a dotted path from the global context.
 * execute requires method and path as strings, params as present and time as a positive number;
 * unlike the other commands, time is mandatory here. The path is split on ".", and each part is
 * read with Reflect.field from the object before it. The object at the end receives a call to the
 * named method, with the params array as its arguments.
 */
using System;
using haxe.lang;
using mimevel.core;

namespace mimevel.commands.cheats {
    public class InjectCommand : HxObject, IHxObject, IGenericObject, ICommand, ICommand<object> {
        public InjectCommand(EmptyObject empty) {
        }
        public InjectCommand() {
            __hx_ctor_mimevel_commands_cheats_InjectCommand(this);
        }

        public static void __hx_ctor_mimevel_commands_cheats_InjectCommand(global::mimevel.commands.cheats.InjectCommand __hx_this) {
        }

        virtual public object mimevel_core_ICommand_cast<T_c>() {
            return this;
        }

        /// <summary>
        /// The checks run in order method, params, path, time; the first failure throws before any
        /// lookup or call.
        /// </summary>
        virtual public void execute(object args) {
            if (!(global::haxe.root.Reflect.hasField(args, "method"))) {
                throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.method: Отсутствует обязательное поле : method", default(string)))) );
            }

            if (!(( ((global::haxe.lang.Runtime.getField(args, "method", (int)(156956385), true)) is string) ))) {
                throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.method: Значение должно быть строкой", default(string)))) );
            }

            if (!(global::haxe.root.Reflect.hasField(args, "params"))) {
                throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.params: Отсутствует обязательное поле : params", default(string)))) );
            }

            if (!(global::haxe.root.Reflect.hasField(args, "path"))) {
                throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.path: Отсутствует обязательное поле : path", default(string)))) );
            }

            if (!(( ((global::haxe.lang.Runtime.getField(args, "path", (int)(1246881189), true)) is string) ))) {
                throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.path: Значение должно быть строкой", default(string)))) );
            }

            if (!(global::haxe.root.Reflect.hasField(args, "time"))) {
                throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Отсутствует обязательное поле : time", default(string)))) );
            }

            // The type is checked before the sign, so a string time reports "must be a number" and
            // a numeric 0 or negative reports "must be greater than 0".
            object time = global::haxe.lang.Runtime.getField(args, "time", (int)(1291635725), true);
            if (time is double || (time is int || time is uint)) {
                if (((bool) ((global::haxe.lang.Runtime.compare(((object) (global::haxe.lang.Runtime.getField_f(args, "time", (int)(1291635725), true)) ), ((object) (((int) (0) )) )) <= 0)) )) {
                    throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", default(string)))) );
                }

            } else {
                throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", default(string)))) );
            }

            // The walk starts at the global context, so every path is relative to it.
            object ctx = global::haxe.root.globals.context;
            {
                // Example: the path "player.resources" moves ctx from the context to its player
                // field and then to that object's resources field.
                global::haxe.root.Array<object> parts = global::haxe.lang.StringExt.split(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "path", (int)(1246881189), true)), ".");
                int index = 0;
                while (( index < parts.length )) {
                    string part = global::haxe.lang.Runtime.toString(parts[index]);
                    index = ( index + 1 );
                    // Each step keeps the object as found, whatever its type.
                    ctx = global::haxe.root.Reflect.@field(ctx, part);
                }

            }

            // The method is looked up by name on the final object and called with that object as
            // the receiver. params is cast to a haxe Array for the argument list, so a params
            // value of any other type throws at the cast.
            global::haxe.root.Reflect.callMethod(ctx, global::haxe.root.Reflect.@field(ctx, global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "method", (int)(156956385), true))), ((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(args, "params", (int)(1836776262), true)) ));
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
