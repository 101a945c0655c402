/*
 * Sells the player a refill of missing energy for real currency. After validating an optional
 * time, execute works out how much energy is missing. It looks up the price for exactly that
 * amount in the dlf definitions, charges the real balance and then restores energy. The charge and
 * the restore each carry their own reason value.
 */
namespace mimevel.commands.dlf {
    using System;
    using System.Linq;
    using mimevel.core;
    
    public class DLFUpdateEnergyCommand : haxe.lang.HxObject, haxe.lang.IHxObject, haxe.lang.IGenericObject, ICommand, ICommand<object> {
        public DLFUpdateEnergyCommand(haxe.lang.EmptyObject empty) {
        }
        
        public DLFUpdateEnergyCommand() {
            mimevel.commands.dlf.DLFUpdateEnergyCommand.__hx_ctor_mimevel_commands_dlf_DLFUpdateEnergyCommand(this);
        }
        
        public static void __hx_ctor_mimevel_commands_dlf_DLFUpdateEnergyCommand(mimevel.commands.dlf.DLFUpdateEnergyCommand __hx_this) {
        }
        
        
        public virtual object mimevel_core_ICommand_cast<T_c>() {
            return this;
        }
        
        
        public virtual void execute(object args) {
            bool cond = haxe.root.Reflect.hasField(args, "time");
            bool cond1 = false;
            if (cond) {
                bool arg = false;
                object val = haxe.lang.Runtime.getField(args, "time", 1291635725, true);
                arg = ( val is double || ( val is int || val is uint ) );
                cond1 = ! (arg);
            }
            
            bool cond2 = ( cond && cond1 );
            if (cond2) {
                throw haxe.lang.HaxeException.wrap(new haxe.root.Error("args.time: Значение должно быть числом", default(string)));
            }
            
            // Reached only when time is present; 0 or a negative time throws.
            if ((cond && haxe.lang.Runtime.compare(haxe.lang.Runtime.getField(args, "time", 1291635725, true), ((int) (0) )) <= 0)) {
                throw haxe.lang.HaxeException.wrap(new haxe.root.Error("args.time: Значение должно быть больше 0", default(string)));
            }
            
            mimevel.modules.Player pl = haxe.root.globals.context.player;
            // A missing max_energy counts as 0.
            int plMax = ( haxe.root.globals.context.storage.has_property("player.max_energy") ? haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("player.max_energy", true)) : 0 );
            mimevel.modules.Player pl1 = haxe.root.globals.context.player;
            // The missing amount is max minus current, floored at 0 and cast to int; a missing
            // energy counts as 0. Max 100 with energy 30 gives 70, while energy 120 gives 0 rather
            // than -30.
            int difference = ((int) (global::System.Math.Max(((double) (0) ), ((double) ((plMax - ( haxe.root.globals.context.storage.has_property("player.energy") ? haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("player.energy", true)) : 0 ))) ))) );
            // The last key of the definitions path is the missing amount as a string, e.g.
            // dlf/dlf_common/energy_recovery_cost/70, so each amount has its own price entry.
            int price = haxe.lang.Runtime.toInt(haxe.root.globals.context.defs.searchProperty(( (haxe.root.Array<object>) (new haxe.root.Array<object>(new object[]{((object) ("dlf") ), ((object) ("dlf_common") ), ((object) ("energy_recovery_cost") ), ((object) (haxe.root.Std.@string(((object) (difference) )))) })) )));
            // The charge comes before recover_energy is called, and the two calls pass different
            // reason values.
            haxe.root.globals.context.player.reduce_real_balance(price, mimevel.modules._Reason.Reason_Impl_.DLFSpendRealOnEnergyRecover());
            haxe.root.globals.context.player.recover_energy(mimevel.modules._Reason.Reason_Impl_.DLFEnergyRecoverBought());
        }
        
        
        /// <summary>
        /// The hash paired with "execute" yields a bound closure; other lookups go to the base
        /// class.
        /// </summary>
        public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
            unchecked {
                if (( hash == 1275922997 )) {
                    return new haxe.lang.Closure(this, "execute", 1275922997);
                }
            }
            
            return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
        }
        
        
        /// <summary>
        /// Calls execute with the first dynamic argument and returns null.
        /// </summary>
        public override object __hx_invokeField(string field, int hash, haxe.root.Array dynargs) {
            unchecked {
                if (( hash == 1275922997 )) {
                    this.execute(dynargs[0]);
                    return null;
                }
            }
            
            return base.__hx_invokeField(field, hash, dynargs);
        }
    }
}
