/*
 * Sets player.is_app_user to true in shared storage once the arguments pass validation. execute
 * checks an optional positive numeric time and a required boolean value, throwing a wrapped haxe
 * Error at the first failure, and then writes the flag. The dynamic field hooks let callers reach
 * execute through its hash.
 */
using System;
using haxe.lang;

namespace mimevel.commands.first_line {
    public class AddApplication : global::haxe.lang.HxObject, global::haxe.lang.IHxObject, global::haxe.lang.IGenericObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object> {
        
        public AddApplication(global::haxe.lang.EmptyObject empty) {
        }
        
        /// <summary>
        /// Runs the empty static __hx_ctor; the EmptyObject overload skips even that.
        /// </summary>
        public AddApplication() {
            unchecked {
                global::mimevel.commands.first_line.AddApplication.__hx_ctor_mimevel_commands_first_line_AddApplication(this);
            }
        }
        
        public static void __hx_ctor_mimevel_commands_first_line_AddApplication(global::mimevel.commands.first_line.AddApplication __hx_this) {
        }
        
        /// <summary>
        /// Ignores T_c and returns the same instance.
        /// </summary>
        public virtual object mimevel_core_ICommand_cast<T_c>() {
            unchecked {
                return this;
            }
        }
        
        public virtual void execute(object args) {
            unchecked {
                // time is optional. When present, it must be a double, int or uint and compare
                // above 0, so 0 or -1 is rejected.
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
                // As with the type check, this comparison runs only when "time" is present.
                if (( hasTime && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), 0) <= 0 )) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", default(string)));
                }
                // value must be present and a real bool; the string "true" or the number 1 fails
                // the is bool test below.
                if (! ( (global::haxe.root.Reflect.hasField(args, "value")) )) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.value: Отсутствует обязательное поле : value", default(string)));
                }
                if (! ( (global::haxe.lang.Runtime.getField(args, "value", 834174833, true) is bool) )) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.value: Значение должно быть булевым", default(string)));
                }
                global::mimevel.modules.Player player = global::haxe.root.globals.context.player;
                // The flag written is always true once every check has passed; execute writes
                // nothing else to storage.
                global::haxe.root.globals.context.storage.set_property("player.is_app_user", true);
            }
        }
        
        /// <summary>
        /// Resolves the execute hash to a Closure over this; other fields go to the base HxObject
        /// lookup.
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
        /// Calls execute with the first dynamic argument and returns null; the base class handles
        /// other hashes.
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
