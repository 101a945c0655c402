/*
 * Recomputes the skills a dragon can use and then refreshes its skill slots and element progress.
 * execute requires a whole-number dragon_id and checks locked_slot_id and time only when they are
 * present. The first failed check throws a wrapped haxe Error. Once the checks pass, it confirms
 * the dragon exists and writes the result of getAvailableSkillsForDragon into storage under that
 * dragon's key. It then calls the slot and element-progress updates for the same id. The class has
 * no fields; all state lives in the global context's storage and modules.
 */
namespace mimevel.commands.dlf {
    using System;
    using mimevel.core;
    using mimevel.modules;
    
    public class DLFUpdateDragonAvailableSkillsCommand : haxe.lang.HxObject, haxe.lang.IHxObject, haxe.lang.IGenericObject, ICommand, ICommand<object> {
        /// <summary>
        /// This constructor skips the empty static constructor, so it leaves the same state as the
        /// default one.
        /// </summary>
        public DLFUpdateDragonAvailableSkillsCommand(haxe.lang.EmptyObject empty) {
        }
        
        public DLFUpdateDragonAvailableSkillsCommand() {
            mimevel.commands.dlf.DLFUpdateDragonAvailableSkillsCommand.__hx_ctor_mimevel_commands_dlf_DLFUpdateDragonAvailableSkillsCommand(this);
        }
        
        public static void __hx_ctor_mimevel_commands_dlf_DLFUpdateDragonAvailableSkillsCommand(mimevel.commands.dlf.DLFUpdateDragonAvailableSkillsCommand __hx_this) {
        }
        
        
        /// <summary>
        /// Returns this instance unchanged whatever T_c is.
        /// </summary>
        public virtual object mimevel_core_ICommand_cast<T_c>() {
            return this;
        }
        
        
        public virtual void execute(object args) {
            // dragon_id is the only required field of this command.
            if ( ! (haxe.root.Reflect.hasField(args, "dragon_id"))) {
                throw haxe.lang.HaxeException.wrap(new haxe.root.Error("args.dragon_id: Отсутствует обязательное поле : dragon_id", default(string)));
            }
            
            bool arg = false;
            object val = haxe.lang.Runtime.getField(args, "dragon_id", 27282887, true);
            // A native int or uint, or a value isInt accepts, passes at once; anything else falls
            // to the double test below.
            arg = ( ( val is int || val is uint ) || haxe.lang.Runtime.isInt(val) );
            bool cond1 = ! (arg);
            bool cond2 = false;
            if (cond1) {
                bool arg1 = false;
                object val1 = haxe.lang.Runtime.getField(args, "dragon_id", 27282887, true);
                arg1 = ( val1 is double || ( val1 is int || val1 is uint ) );
                bool cond = false;
                if (arg1) {
                    cond = ((double) (((haxe.lang.Runtime.toDouble(haxe.lang.Runtime.getField(args, "dragon_id", 27282887, true))) )) % ((double) (1)) == ((double) (0)));
                }
                
                bool arg2 = ( arg1 && cond );
                cond2 = ! (arg2);
            }
            
            // Throws only when both stages fail, as with a value that is none of double, int or
            // uint.
            bool cond3 = ( cond1 && cond2 );
            if (cond3) {
                throw haxe.lang.HaxeException.wrap(new haxe.root.Error("args.dragon_id: Значение должно быть целым", default(string)));
            }
            
            // locked_slot_id is optional in this command: when it is absent, cond5 stays false and
            // no error is raised.
            bool cond4 = haxe.root.Reflect.hasField(args, "locked_slot_id");
            bool cond5 = false;
            if (cond4) {
                bool arg3 = false;
                object val2 = haxe.lang.Runtime.getField(args, "locked_slot_id", 974741319, true);
                // The same whole-number test as for dragon_id: a native int passes, and a double
                // passes only when it has no fractional part.
                arg3 = ( ( val2 is int || val2 is uint ) || haxe.lang.Runtime.isInt(val2) );
                bool cond6 = ! (arg3);
                bool cond7 = false;
                if (cond6) {
                    bool arg4 = false;
                    object val3 = haxe.lang.Runtime.getField(args, "locked_slot_id", 974741319, true);
                    arg4 = ( val3 is double || ( val3 is int || val3 is uint ) );
                    bool cond8 = false;
                    if (arg4) {
                        cond8 = ((double) (((haxe.lang.Runtime.toDouble(haxe.lang.Runtime.getField(args, "locked_slot_id", 974741319, true))) )) % ((double) (1)) == ((double) (0)));
                    }
                    
                    bool arg5 = ( arg4 && cond8 );
                    cond7 = ! (arg5);
                }
                
                // arg6 is true only when both the int stage and the double stage failed, and that
                // is what makes cond9 throw.
                bool arg6 = ( cond6 && cond7 );
                cond5 = arg6;
            }
            
            bool cond9 = ( cond4 && cond5 );
            if (cond9) {
                throw haxe.lang.HaxeException.wrap(new haxe.root.Error("args.locked_slot_id: Значение должно быть целым", default(string)));
            }
            
            // time is optional but must be numeric when sent.
            bool cond10 = haxe.root.Reflect.hasField(args, "time");
            bool cond11 = false;
            if (cond10) {
                bool arg7 = false;
                object val4 = haxe.lang.Runtime.getField(args, "time", 1291635725, true);
                arg7 = ( val4 is double || ( val4 is int || val4 is uint ) );
                cond11 = ! (arg7);
            }
            
            bool cond12 = ( cond10 && cond11 );
            if (cond12) {
                throw haxe.lang.HaxeException.wrap(new haxe.root.Error("args.time: Значение должно быть числом", default(string)));
            }
            
            // A time of 0 or less throws: time 0 fails, time 1 passes.
            if ((cond10 && haxe.lang.Runtime.compare(haxe.lang.Runtime.getField(args, "time", 1291635725, true), ((int) (0) )) <= 0)) {
                throw haxe.lang.HaxeException.wrap(new haxe.root.Error("args.time: Значение должно быть больше 0", default(string)));
            }
            
            haxe.root.globals.context.map.checkItemExists(((int) (haxe.lang.Runtime.getField_f(args, "dragon_id", 27282887, true)) ));
            // The id is read once into idDragon and reused for each storage key and call below.
            int idDragon = ((int) (haxe.lang.Runtime.getField_f(args, "dragon_id", 27282887, true)) );
            int currentStateId = haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty(haxe.lang.Runtime.concat(haxe.lang.Runtime.concat("map.dragons.", haxe.lang.Runtime.toString(idDragon)), ".state.state_id"), true));
            // The key is built by joining strings, so dragon 12 gives
            // "map.dragons.12.available_skills", and the computed list is written there.
            haxe.root.globals.context.storage.set_property(haxe.lang.Runtime.concat(haxe.lang.Runtime.concat("map.dragons.", haxe.lang.Runtime.toString(idDragon)), ".available_skills"), haxe.root.globals.context.map.dragons.getAvailableSkillsForDragon(idDragon));
            // The slot update gets null as its second argument and runs after the new skill list
            // has been stored. The static element-progress update is called last.
            haxe.root.globals.context.map.dragons.DLFUpdateSkillSlotsForDragon(idDragon, null);
            mimevel.modules.Dragons.DLFUpdateDragonElementsProgress(idDragon);
        }
        
        
        /// <summary>
        /// Only the hash paired with "execute" yields a bound closure here; other lookups go to the
        /// base class.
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
        /// Calls execute with the first dynamic argument and returns null; other hashes go to the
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
