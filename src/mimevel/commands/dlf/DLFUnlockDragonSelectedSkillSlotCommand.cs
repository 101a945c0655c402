/*
 * Validates a dynamic argument object and then unlocks one skill slot of one dragon through the
 * player's training module. execute requires dragon_id and locked_slot_id to be present and whole
 * numbers. It accepts an optional time only if it is a number greater than 0. Any failed check
 * throws a wrapped haxe Error before any game state changes. Once every check passes, it confirms
 * the dragon exists on the map and hands both ids, cast to int, to the unlock call. The class
 * keeps no fields, so each call depends only on its args and the global context.
 */
namespace mimevel.commands.dlf {
    using System;
    using mimevel.core;
    
    public class DLFUnlockDragonSelectedSkillSlotCommand : haxe.lang.HxObject, haxe.lang.IHxObject, haxe.lang.IGenericObject, ICommand, ICommand<object> {
        /// <summary>
        /// This constructor skips the static constructor call, but that body is empty, so the
        /// result matches the default constructor.
        /// </summary>
        public DLFUnlockDragonSelectedSkillSlotCommand(haxe.lang.EmptyObject empty) {
        }
        
        public DLFUnlockDragonSelectedSkillSlotCommand() {
            mimevel.commands.dlf.DLFUnlockDragonSelectedSkillSlotCommand.__hx_ctor_mimevel_commands_dlf_DLFUnlockDragonSelectedSkillSlotCommand(this);
        }
        
        public static void __hx_ctor_mimevel_commands_dlf_DLFUnlockDragonSelectedSkillSlotCommand(mimevel.commands.dlf.DLFUnlockDragonSelectedSkillSlotCommand __hx_this) {
        }
        
        
        /// <summary>
        /// Returns this same instance for every T_c; nothing is converted.
        /// </summary>
        public virtual object mimevel_core_ICommand_cast<T_c>() {
            return this;
        }
        
        
        public virtual void execute(object args) {
            // A missing dragon_id throws at once, so the type checks below never read an absent
            // field.
            if ( ! (haxe.root.Reflect.hasField(args, "dragon_id"))) {
                throw haxe.lang.HaxeException.wrap(new haxe.root.Error("args.dragon_id: Отсутствует обязательное поле : dragon_id", default(string)));
            }
            
            bool arg = false;
            object val = haxe.lang.Runtime.getField(args, "dragon_id", 27282887, true);
            // The whole-number check has two stages. A native int or uint, or a value isInt
            // accepts, passes at once; only otherwise does the double test below decide.
            arg = ( ( val is int || val is uint ) || haxe.lang.Runtime.isInt(val) );
            bool cond1 = ! (arg);
            bool cond2 = false;
            if (cond1) {
                bool arg1 = false;
                object val1 = haxe.lang.Runtime.getField(args, "dragon_id", 27282887, true);
                arg1 = ( val1 is double || ( val1 is int || val1 is uint ) );
                bool cond = false;
                if (arg1) {
                    // The modulo is taken on the double value, so this test is true only for
                    // whole numbers. A fractional value such as 7.5 is rejected here.
                    cond = ((double) (((haxe.lang.Runtime.toDouble(haxe.lang.Runtime.getField(args, "dragon_id", 27282887, true))) )) % ((double) (1)) == ((double) (0)));
                }
                
                bool arg2 = ( arg1 && cond );
                cond2 = ! (arg2);
            }
            
            // Throws only when both stages fail. A double such as 12.0 that reaches the second
            // stage passes, because 12 % 1 == 0.
            bool cond3 = ( cond1 && cond2 );
            if (cond3) {
                throw haxe.lang.HaxeException.wrap(new haxe.root.Error("args.dragon_id: Значение должно быть целым", default(string)));
            }
            
            // locked_slot_id is required here and gets the same two-stage check as dragon_id.
            if ( ! (haxe.root.Reflect.hasField(args, "locked_slot_id"))) {
                throw haxe.lang.HaxeException.wrap(new haxe.root.Error("args.locked_slot_id: Отсутствует обязательное поле : locked_slot_id", default(string)));
            }
            
            bool arg3 = false;
            object val2 = haxe.lang.Runtime.getField(args, "locked_slot_id", 974741319, true);
            arg3 = ( ( val2 is int || val2 is uint ) || haxe.lang.Runtime.isInt(val2) );
            bool cond4 = ! (arg3);
            bool cond5 = false;
            if (cond4) {
                bool arg4 = false;
                object val3 = haxe.lang.Runtime.getField(args, "locked_slot_id", 974741319, true);
                arg4 = ( val3 is double || ( val3 is int || val3 is uint ) );
                bool cond6 = false;
                if (arg4) {
                    cond6 = ((double) (((haxe.lang.Runtime.toDouble(haxe.lang.Runtime.getField(args, "locked_slot_id", 974741319, true))) )) % ((double) (1)) == ((double) (0)));
                }
                
                bool arg5 = ( arg4 && cond6 );
                cond5 = ! (arg5);
            }
            
            bool cond7 = ( cond4 && cond5 );
            if (cond7) {
                throw haxe.lang.HaxeException.wrap(new haxe.root.Error("args.locked_slot_id: Значение должно быть целым", default(string)));
            }
            
            // time is optional; when present it must be a double, int or uint, and fractions are
            // allowed.
            bool cond8 = haxe.root.Reflect.hasField(args, "time");
            bool cond9 = false;
            if (cond8) {
                bool arg6 = false;
                object val4 = haxe.lang.Runtime.getField(args, "time", 1291635725, true);
                arg6 = ( val4 is double || ( val4 is int || val4 is uint ) );
                cond9 = ! (arg6);
            }
            
            bool cond10 = ( cond8 && cond9 );
            if (cond10) {
                throw haxe.lang.HaxeException.wrap(new haxe.root.Error("args.time: Значение должно быть числом", default(string)));
            }
            
            // This check runs only when time is present, so a missing time never reaches the
            // comparison.
            if ((cond8 && haxe.lang.Runtime.compare(haxe.lang.Runtime.getField(args, "time", 1291635725, true), ((int) (0) )) <= 0)) {
                throw haxe.lang.HaxeException.wrap(new haxe.root.Error("args.time: Значение должно быть больше 0", default(string)));
            }
            
            // Both ids are read again and cast to int; the checks above ensure they are whole
            // numbers. The existence check runs first, so the unlock call is reached only after it
            // returns.
            haxe.root.globals.context.map.checkItemExists(((int) (haxe.lang.Runtime.getField_f(args, "dragon_id", 27282887, true)) ));
            haxe.root.globals.context.player.training.unlockDragonSkillSlot(((int) (haxe.lang.Runtime.getField_f(args, "dragon_id", 27282887, true)) ), ((int) (haxe.lang.Runtime.getField_f(args, "locked_slot_id", 974741319, true)) ));
        }
        
        
        /// <summary>
        /// A dynamic lookup of the hash paired with "execute" gets a closure bound to this
        /// instance; any other field goes to the base class.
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
        /// Dynamic invocation passes only the first element of dynargs to execute and returns null,
        /// since execute has no result; other hashes go to the base class.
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
