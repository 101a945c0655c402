/*
 * Validates args for finishing a dragon training, then passes the training center id and time to
 * the training module's finishDragonTraining. time is optional but must be a positive number when
 * given, training_center_id is required and must be a whole number, and the first failing check
 * throws an error wrapped in HaxeException.
 */
using System;
using haxe.lang;
using haxe.root;
using mimevel.core;

namespace mimevel.commands.dlf{
    public class DLFFinishDragonTrainingCommand : HxObject, ICommand, ICommand<object>{
        /// <summary>
        /// Creates an instance without the static helper. The parameterless constructor calls that
        /// helper, but it is empty, so instances carry no state.
        /// </summary>
        public DLFFinishDragonTrainingCommand( global::haxe.lang.EmptyObject empty ){
        }
        
        
        public DLFFinishDragonTrainingCommand(){
            mimevel.commands.dlf.DLFFinishDragonTrainingCommand.__hx_ctor_mimevel_commands_dlf_DLFFinishDragonTrainingCommand(this);
        }
        
        
        public static void __hx_ctor_mimevel_commands_dlf_DLFFinishDragonTrainingCommand( global::mimevel.commands.dlf.DLFFinishDragonTrainingCommand __hx_this ){
        }
        
        
        /// <summary>
        /// Returns this for any T_c, with no conversion or check.
        /// </summary>
        public virtual object mimevel_core_ICommand_cast<T_c>(){
            return this;
        }
        
        
        public virtual void execute( object args ){
            {
                // b records whether time exists and b1 whether its type is not numeric. Only a
                // boxed Double, Int32 or UInt32 is accepted, so a string such as "10" fails.
                bool b = global::haxe.root.Reflect.hasField(args, "time");
                bool b1 = false;
                if (b) {
                    bool c = false;
                    object v = global::haxe.lang.Runtime.getField(args, "time", 1291635725, true);
                    c = ( (( v is global::System.Double )) || (( (( v is global::System.Int32 )) || (( v is global::System.UInt32 )) )) );
                    b1 = ( ! (c) );
                }
                
                if (( b && b1 )) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", default(string)));
                }
                
                // time is only type-checked when present; this comparison likewise runs only when
                // time is present.
                if (( b && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), 0) <= 0 )) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", default(string)));
                }
                
                // training_center_id is required. The integer check below first accepts Int32,
                // UInt32 or anything Runtime.isInt accepts, and only then falls back to a numeric
                // value with no fraction.
                if (( ! (global::haxe.root.Reflect.hasField(args, "training_center_id")) )) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.training_center_id: Отсутствует обязательное поле : training_center_id", default(string)));
                }
                
                bool b2 = false;
                object v1 = global::haxe.lang.Runtime.getField(args, "training_center_id", 1226491296, true);
                b2 = ( (( v1 is global::System.Int32 )) || (( (( v1 is global::System.UInt32 )) || (( global::haxe.lang.Runtime.isInt(v1) )) )) );
                bool b3 = ( ! (b2) );
                bool b4 = ( b3 );
                bool b5 = false;
                if (b4) {
                    bool c1 = false;
                    object v2 = global::haxe.lang.Runtime.getField(args, "training_center_id", 1226491296, true);
                    c1 = ( (( v2 is global::System.Double )) || (( (( v2 is global::System.Int32 )) || (( v2 is global::System.UInt32 )) )) );
                    bool b6 = false;
                    if (c1) {
                        // "% 1" is taken on the double value, so a fractional Double fails here
                        // before the cast below.
                        b6 = ( ( global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "training_center_id", 1226491296, true)) % 1 ) == 0 );
                    }
                    
                    bool b7 = ( c1 && b6 );
                    b5 = ( ! (b7) );
                }
                
                // b8 throws only when both integer forms fail. For example, 4 and 4.0 pass, while
                // 4.5 and "4" throw.
                bool b8 = ( b3 && b5 );
                if (( b8 )) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.training_center_id: Значение должно быть целым", default(string)));
                }
                
                global::haxe.root.globals.context.player.training.finishDragonTraining(((int) (global::haxe.lang.Runtime.getField_f(args, "training_center_id", 1226491296, true)) ), global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)));
            }
        }
        
        
        /// <summary>
        /// Exposes execute as a Closure bound to this for dynamic access. Every other field goes to
        /// the base class.
        /// </summary>
        public override object __hx_getField( string field, int hash, bool throwErrors, bool isCheck, bool handleProperties ){
            switch (hash){
                case 1275922997:
                {
                    return new global::haxe.lang.Closure(this, "execute", 1275922997);
                }
                
                default:
                {
                    return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
                }
                
            }
        }
        
        
        /// <summary>
        /// Calls execute dynamically with the first argument as args and returns null afterwards.
        /// Other hashes go to the base class.
        /// </summary>
        public override object __hx_invokeField( string field, int hash, global::haxe.root.Array dynargs ){
            switch (hash){
                case 1275922997:
                {
                    this.execute(dynargs[0]);
                    break;
                }
                
                default:
                {
                    return base.__hx_invokeField(field, hash, dynargs);
                }
                
            }
            
            return null;
        }
    }
}
