/*
 * Checks that the optional time in a dynamic args object is a positive number and passes it to
 * cleanClaws on the player's hidden_events. execute can be called directly, or reached through the
 * dynamic field lookup and invoke overrides, which send one hash to it. Any failed check throws a
 * wrapped haxe Error before the global context is used.
 */
using haxe.lang;
using mimevel.core;

namespace mimevel.commands.first_line {
    public class CleanClawsCommand : HxObject, IHxObject, IGenericObject, ICommand, ICommand<object> {
        /// <summary>
        /// Leaves the instance without running the shared constructor body, which only the
        /// parameterless constructor calls.
        /// </summary>
        public CleanClawsCommand(EmptyObject empty) {
            unchecked {
            }
        }
        
        public CleanClawsCommand() {
            unchecked {
                mimevel.commands.first_line.CleanClawsCommand.__hx_ctor_mimevel_commands_first_line_CleanClawsCommand(this);
            }
        }
        
        public static void __hx_ctor_mimevel_commands_first_line_CleanClawsCommand(mimevel.commands.first_line.CleanClawsCommand __hx_this) {
            unchecked {
            }
        }
        
        
        /// <summary>
        /// Returns this instance unchanged whatever T_c is; no conversion or type check is made.
        /// </summary>
        public virtual object mimevel_core_ICommand_cast<T_c>() {
            unchecked {
                return this;
            }
        }
        
        
        /// <summary>
        /// A time field that is absent passes the type check and skips the positive-value check
        /// below.
        /// </summary>
        public virtual void execute(object args) {
            unchecked {
                object time = global::haxe.root.Reflect.field(args, "time");
                bool isNumber = ((time is double) || ((time is int) || (time is uint)));
                if ((global::haxe.root.Reflect.hasField(args, "time") && (!(isNumber)))) {
                    throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error("args.time: Значение должно быть числом", default(string)))))) );
                }
                
                // Zero and negative times are rejected; a missing time skips this check.
                if ((global::haxe.root.Reflect.hasField(args, "time") && global::haxe.lang.Runtime.compare(global::haxe.root.Reflect.field(args, "time"), ((object) (0) )) <= 0)) {
                    throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error("args.time: Значение должно быть больше 0", default(string)))))) );
                }
                
                // Runs only once both checks have passed or time is absent; the value is read from
                // args again rather than taken from the local time.
                global::haxe.root.globals.context.player.hidden_events.cleanClaws((global::haxe.lang.Runtime.toDouble(global::haxe.root.Reflect.field(args, "time"))));
            }
        }
        
        
        /// <summary>
        /// Only the hash is compared, never the field name: a lookup with this hash gets a closure
        /// that calls execute on this instance, and any other hash goes to the base lookup.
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
        /// A matching hash runs execute with the first dynamic argument only and returns null,
        /// since execute returns nothing.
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
