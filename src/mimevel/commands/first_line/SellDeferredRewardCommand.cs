/*
 * Validates the optional time argument and then sells the player's deferred reward through the
 * player's resources. If time is present it must be a number greater than zero; otherwise a
 * wrapped Error is thrown and nothing is sold. time is only validated and is not passed to
 * sellDeferredReward.
 */
namespace mimevel.commands.first_line {
    public class SellDeferredRewardCommand : global::haxe.lang.HxObject, global::haxe.lang.IHxObject, global::haxe.lang.IGenericObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object> {
        /// <summary>
        /// Does nothing; the static constructor body is not run.
        /// </summary>
        public SellDeferredRewardCommand(global::haxe.lang.EmptyObject empty) {
        }
        
        public SellDeferredRewardCommand() {
            global::mimevel.commands.first_line.SellDeferredRewardCommand.__hx_ctor_mimevel_commands_first_line_SellDeferredRewardCommand(this);
        }
        
        
        public static   void __hx_ctor_mimevel_commands_first_line_SellDeferredRewardCommand(global::mimevel.commands.first_line.SellDeferredRewardCommand __hx_this) {
        }
        
        
        /// <summary>
        /// Returns this unchanged for any T_c.
        /// </summary>
        public virtual object mimevel_core_ICommand_cast<T_c>() {
            return this;
        }
        
        
        public virtual void execute(object args) {
            // A missing time skips both checks; a present one must be a double, int or uint.
            if (global::haxe.root.Reflect.hasField(args, "time")) {
                object timeField = global::haxe.lang.Runtime.getField(args, "time", 1291635725, true);
                bool isNumber = timeField is double || timeField is int || timeField is uint;
                if (!isNumber) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", null));
                }
            }
            
            // Zero counts as invalid, so only strictly positive times reach the sale.
            if (global::haxe.root.Reflect.hasField(args, "time") && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), ((object) (0) )) <= 0) {
                throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", null));
            }
            
            // Takes nothing from args; the sale works only from the player's own state.
            global::haxe.root.globals.context.player.resources.sellDeferredReward();
        }
        
        
        /// <summary>
        /// The "execute" hash returns a closure over this instance; other hashes fall through to
        /// the base.
        /// </summary>
        public override  object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
            int _hx_tmp = hash;
            if (_hx_tmp == 1275922997) {
                return new global::haxe.lang.Closure(((object) (this) ), "execute", 1275922997);
            }
            
            return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
        }
        
        
        /// <summary>
        /// Invokes execute with the first dynamic argument only and returns null.
        /// </summary>
        public override  object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs) {
            int _hx_tmp = hash;
            if (_hx_tmp == 1275922997) {
                this.execute(dynargs[0]);
                return null;
            }
            
            return base.__hx_invokeField(field, hash, dynargs);
        }
    }
}
