/*
 * Recalculates the tournament power of the player's dragon team. execute has no required fields.
 * It only validates an optional time, which must be a number greater than 0, and throws a wrapped
 * haxe Error otherwise. With valid args, the single call to updateDragonsTeamPower is the whole
 * effect.
 */
namespace mimevel.commands.dlf {
    using System;
    using mimevel.core;
    
    public class DLFUpdateDragonsTeamPowerCommand : haxe.lang.HxObject, haxe.lang.IHxObject, haxe.lang.IGenericObject, ICommand, ICommand<object> {
        public DLFUpdateDragonsTeamPowerCommand(haxe.lang.EmptyObject empty) {
        }
        
        public DLFUpdateDragonsTeamPowerCommand() {
            mimevel.commands.dlf.DLFUpdateDragonsTeamPowerCommand.__hx_ctor_mimevel_commands_dlf_DLFUpdateDragonsTeamPowerCommand(this);
        }
        
        public static void __hx_ctor_mimevel_commands_dlf_DLFUpdateDragonsTeamPowerCommand(mimevel.commands.dlf.DLFUpdateDragonsTeamPowerCommand __hx_this) {
        }
        
        
        public virtual object mimevel_core_ICommand_cast<T_c>() {
            return this;
        }
        
        
        public virtual void execute(object args) {
            // cond records whether time was sent. When it is absent, both time checks are skipped
            // and the args are accepted.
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
            
            // A numeric time of 0 or less throws; a value of -5, for example, passes the type
            // check above and fails here.
            if (( cond && ( haxe.lang.Runtime.compare(haxe.lang.Runtime.getField(args, "time", 1291635725, true), ((int) (0) )) <= 0 ) )) {
                throw haxe.lang.HaxeException.wrap(new haxe.root.Error("args.time: Значение должно быть больше 0", default(string)));
            }
            
            haxe.root.globals.context.player.tournament.updateDragonsTeamPower();
        }
        
        
        /// <summary>
        /// A dynamic lookup of the hash paired with "execute" returns a closure bound to this
        /// instance.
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
        /// Forwards the first dynamic argument to execute and returns null; other hashes go to the
        /// base class.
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
