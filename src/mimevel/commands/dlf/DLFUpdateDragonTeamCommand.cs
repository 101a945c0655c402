/*
 * Replaces the player's battle team with the dragons listed in args.selectedDragons and then
 * recalculates the team's tournament power. selectedDragons is the only required field. Its
 * contents are not type-checked; they are only cast to an int array when passed on. An optional
 * time must be a number above 0, and a failed check throws a wrapped haxe Error before any change.
 */
namespace mimevel.commands.dlf {
    using System;
    using mimevel.core;
    using mimevel.modules;
    
    public class DLFUpdateDragonTeamCommand : haxe.lang.HxObject, haxe.lang.IHxObject, haxe.lang.IGenericObject, ICommand, ICommand<object> {
        public DLFUpdateDragonTeamCommand(haxe.lang.EmptyObject empty) {
        }
        
        public DLFUpdateDragonTeamCommand() {
            mimevel.commands.dlf.DLFUpdateDragonTeamCommand.__hx_ctor_mimevel_commands_dlf_DLFUpdateDragonTeamCommand(this);
        }
        
        public static void __hx_ctor_mimevel_commands_dlf_DLFUpdateDragonTeamCommand(mimevel.commands.dlf.DLFUpdateDragonTeamCommand __hx_this) {
        }
        
        
        public virtual object mimevel_core_ICommand_cast<T_c>() {
            return this;
        }
        
        
        public virtual void execute(object args) {
            // Only the presence of selectedDragons is checked, so an empty array passes.
            if ( ! (haxe.root.Reflect.hasField(args, "selectedDragons"))) {
                throw haxe.lang.HaxeException.wrap(new haxe.root.Error("args.selectedDragons: Отсутствует обязательное поле : selectedDragons", default(string)));
            }
            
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
            
            // Runs only when time is present; a time of 0 or below throws.
            if (( cond && ( haxe.lang.Runtime.compare(haxe.lang.Runtime.getField(args, "time", 1291635725, true), ((int) (0) )) <= 0 ) )) {
                throw haxe.lang.HaxeException.wrap(new haxe.root.Error("args.time: Значение должно быть больше 0", default(string)));
            }
            
            // The value is cast to Array<int> for setBattleTeam. The power update comes next, so
            // it runs on the team just set.
            haxe.root.globals.context.map.dragons.setBattleTeam(((haxe.root.Array<int>) (haxe.root.Array<object>.__hx_cast<int>(((haxe.root.Array) (haxe.lang.Runtime.getField(args, "selectedDragons", 1619340773, true)) ))) ));
            haxe.root.globals.context.player.tournament.updateDragonsTeamPower();
        }
        
        
        /// <summary>
        /// The hash paired with "execute" yields a closure bound to this instance; other lookups go
        /// to the base class.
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
        /// Forwards the first dynamic argument to execute and returns null.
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
