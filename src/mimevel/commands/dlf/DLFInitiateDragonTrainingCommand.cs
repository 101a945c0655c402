/*
 * Validates args for starting a dragon skill training, then confirms that the training center and
 * the dragon exist on the map before handing everything to the training module's
 * startDragonSkillTraining. buy_for_real_cost must be a boolean, and dragon_id, learn_item_id,
 * replace_item_id, slot_id and training_center_id must be whole numbers; time, if present, must be
 * a positive number. Each integer field goes through the same two-stage test: a direct integer
 * type first, then a numeric value with no fractional part.
 */
using System;
using haxe.lang;
using haxe.root;
using mimevel.core;

namespace mimevel.commands.dlf{
    public class DLFInitiateDragonTrainingCommand : HxObject, ICommand, ICommand<object>{
        /// <summary>
        /// Creates an instance without the static helper. The parameterless constructor calls that
        /// helper, but it is empty, so instances hold no state.
        /// </summary>
        public DLFInitiateDragonTrainingCommand( global::haxe.lang.EmptyObject empty ){
        }
        
        
        public DLFInitiateDragonTrainingCommand(){
            mimevel.commands.dlf.DLFInitiateDragonTrainingCommand.__hx_ctor_mimevel_commands_dlf_DLFInitiateDragonTrainingCommand(this);
        }
        
        
        public static void __hx_ctor_mimevel_commands_dlf_DLFInitiateDragonTrainingCommand( global::mimevel.commands.dlf.DLFInitiateDragonTrainingCommand __hx_this ){
        }
        
        
        /// <summary>
        /// Returns this for any T_c, with no conversion or check.
        /// </summary>
        public virtual object mimevel_core_ICommand_cast<T_c>(){
            return this;
        }
        
        
        /// <summary>
        /// All fields are required except time, and a present time has to pass the "&gt; 0" check. The
        /// checks run in a fixed order, so the first bad field decides which error is thrown.
        /// </summary>
        public virtual void execute( object args ){
            {
                // buy_for_real_cost comes first, so when several fields are bad, its error is the
                // one reported.
                if (( ! (global::haxe.root.Reflect.hasField(args, "buy_for_real_cost")) )) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.buy_for_real_cost: Отсутствует обязательное поле : buy_for_real_cost", default(string)));
                }
                
                // Only a boxed Boolean passes here. A value of 1 or "true" fails the type check
                // even though the field is present.
                if (( ! (((global::haxe.lang.Runtime.getField(args, "buy_for_real_cost", 1147470879, true) is global::System.Boolean))) )) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.buy_for_real_cost: Значение должно быть булевым", default(string)));
                }
                
                if (( ! (global::haxe.root.Reflect.hasField(args, "dragon_id")) )) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.dragon_id: Отсутствует обязательное поле : dragon_id", default(string)));
                }
                
                // In the integer test, b is true for Int32, UInt32 or a value Runtime.isInt
                // accepts. Only when that fails is the value rechecked as a Double, Int32 or
                // UInt32 with no fraction, and the error is thrown only when both stages fail, so
                // dragon_id 12 and 12.0 pass while 12.5 fails.
                bool b = false;
                object v = global::haxe.lang.Runtime.getField(args, "dragon_id", 27282887, true);
                b = ( (( v is global::System.Int32 )) || (( (( v is global::System.UInt32 )) || (( global::haxe.lang.Runtime.isInt(v) )) )) );
                bool b1 = ( ! (b) );
                bool b2 = ( b1 );
                bool b3 = false;
                if (b2) {
                    bool c = false;
                    object v1 = global::haxe.lang.Runtime.getField(args, "dragon_id", 27282887, true);
                    c = ( (( v1 is global::System.Double )) || (( (( v1 is global::System.Int32 )) || (( v1 is global::System.UInt32 )) )) );
                    bool b4 = false;
                    if (c) {
                        // "% 1" is taken on the double value, so a fractional Double fails here
                        // before the int cast below.
                        b4 = ( ( global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "dragon_id", 27282887, true)) % 1 ) == 0 );
                    }
                    
                    bool b5 = ( c && b4 );
                    b3 = ( ! (b5) );
                }
                
                bool b6 = ( b1 && b3 );
                if (( b6 )) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.dragon_id: Значение должно быть целым", default(string)));
                }
                
                // learn_item_id uses the same two-stage integer test: 3.0 passes, while 3.25 or
                // "3" throw the integer error.
                if (( ! (global::haxe.root.Reflect.hasField(args, "learn_item_id")) )) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.learn_item_id: Отсутствует обязательное поле : learn_item_id", default(string)));
                }
                
                bool b7 = false;
                object v2 = global::haxe.lang.Runtime.getField(args, "learn_item_id", 270502348, true);
                b7 = ( (( v2 is global::System.Int32 )) || (( (( v2 is global::System.UInt32 )) || (( global::haxe.lang.Runtime.isInt(v2) )) )) );
                bool b8 = ( ! (b7) );
                bool b9 = ( b8 );
                bool b10 = false;
                if (b9) {
                    bool c1 = false;
                    object v3 = global::haxe.lang.Runtime.getField(args, "learn_item_id", 270502348, true);
                    c1 = ( (( v3 is global::System.Double )) || (( (( v3 is global::System.Int32 )) || (( v3 is global::System.UInt32 )) )) );
                    bool b11 = false;
                    if (c1) {
                        b11 = ( ( global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "learn_item_id", 270502348, true)) % 1 ) == 0 );
                    }
                    
                    bool b12 = ( c1 && b11 );
                    b10 = ( ! (b12) );
                }
                
                bool b13 = ( b8 && b10 );
                if (( b13 )) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.learn_item_id: Значение должно быть целым", default(string)));
                }
                
                // replace_item_id is checked the same way. It is passed to the training call ahead
                // of learn_item_id, the reverse of the order in which they are checked here.
                if (( ! (global::haxe.root.Reflect.hasField(args, "replace_item_id")) )) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.replace_item_id: Отсутствует обязательное поле : replace_item_id", default(string)));
                }
                
                bool b14 = false;
                object v4 = global::haxe.lang.Runtime.getField(args, "replace_item_id", 1794297980, true);
                b14 = ( (( v4 is global::System.Int32 )) || (( (( v4 is global::System.UInt32 )) || (( global::haxe.lang.Runtime.isInt(v4) )) )) );
                bool b15 = ( ! (b14) );
                bool b16 = ( b15 );
                bool b17 = false;
                if (b16) {
                    bool c2 = false;
                    object v5 = global::haxe.lang.Runtime.getField(args, "replace_item_id", 1794297980, true);
                    c2 = ( (( v5 is global::System.Double )) || (( (( v5 is global::System.Int32 )) || (( v5 is global::System.UInt32 )) )) );
                    bool b18 = false;
                    if (c2) {
                        b18 = ( ( global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "replace_item_id", 1794297980, true)) % 1 ) == 0 );
                    }
                    
                    bool b19 = ( c2 && b18 );
                    b17 = ( ! (b19) );
                }
                
                bool b20 = ( b15 && b17 );
                if (( b20 )) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.replace_item_id: Значение должно быть целым", default(string)));
                }
                
                // slot_id is validated the same way. A missing slot_id throws even when every
                // earlier field is valid, and the fields after it are never examined.
                if (( ! (global::haxe.root.Reflect.hasField(args, "slot_id")) )) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.slot_id: Отсутствует обязательное поле : slot_id", default(string)));
                }
                
                bool b21 = false;
                object v6 = global::haxe.lang.Runtime.getField(args, "slot_id", 320792252, true);
                b21 = ( (( v6 is global::System.Int32 )) || (( (( v6 is global::System.UInt32 )) || (( global::haxe.lang.Runtime.isInt(v6) )) )) );
                bool b22 = ( ! (b21) );
                bool b23 = ( b22 );
                bool b24 = false;
                if (b23) {
                    bool c3 = false;
                    object v7 = global::haxe.lang.Runtime.getField(args, "slot_id", 320792252, true);
                    c3 = ( (( v7 is global::System.Double )) || (( (( v7 is global::System.Int32 )) || (( v7 is global::System.UInt32 )) )) );
                    bool b25 = false;
                    if (c3) {
                        b25 = ( ( global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "slot_id", 320792252, true)) % 1 ) == 0 );
                    }
                    
                    bool b26 = ( c3 && b25 );
                    b24 = ( ! (b26) );
                }
                
                bool b27 = ( b22 && b24 );
                if (( b27 )) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.slot_id: Значение должно быть целым", default(string)));
                }
                
                // time is checked after slot_id and before training_center_id, so a bad time is
                // reported ahead of a missing center. Its numeric test also accepts fractions such
                // as 12.5, unlike the id fields.
                bool b28 = global::haxe.root.Reflect.hasField(args, "time");
                bool b29 = false;
                if (b28) {
                    bool c4 = false;
                    object v8 = global::haxe.lang.Runtime.getField(args, "time", 1291635725, true);
                    c4 = ( (( v8 is global::System.Double )) || (( (( v8 is global::System.Int32 )) || (( v8 is global::System.UInt32 )) )) );
                    b29 = ( ! (c4) );
                }
                
                if (( b28 && b29 )) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", default(string)));
                }
                
                // Like the type check above, this runs only when the field is present, so a missing
                // time passes.
                if (( b28 && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), 0) <= 0 )) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", default(string)));
                }
                
                // training_center_id is required and is the last field checked, although it is the
                // first one used below.
                if (( ! (global::haxe.root.Reflect.hasField(args, "training_center_id")) )) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.training_center_id: Отсутствует обязательное поле : training_center_id", default(string)));
                }
                
                bool b30 = false;
                object v9 = global::haxe.lang.Runtime.getField(args, "training_center_id", 1226491296, true);
                b30 = ( (( v9 is global::System.Int32 )) || (( (( v9 is global::System.UInt32 )) || (( global::haxe.lang.Runtime.isInt(v9) )) )) );
                bool b31 = ( ! (b30) );
                bool b32 = ( b31 );
                bool b33 = false;
                if (b32) {
                    bool c5 = false;
                    object v10 = global::haxe.lang.Runtime.getField(args, "training_center_id", 1226491296, true);
                    c5 = ( (( v10 is global::System.Double )) || (( (( v10 is global::System.Int32 )) || (( v10 is global::System.UInt32 )) )) );
                    bool b34 = false;
                    if (c5) {
                        b34 = ( ( global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "training_center_id", 1226491296, true)) % 1 ) == 0 );
                    }
                    
                    bool b35 = ( c5 && b34 );
                    b33 = ( ! (b35) );
                }
                
                // For example, training_center_id 7.0 is a Double, so it fails the first stage but
                // passes the fraction test; b33 is then false and nothing is thrown. The value 7.5
                // makes both b31 and b33 true and throws.
                bool b36 = ( b31 && b33 );
                if (( b36 )) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.training_center_id: Значение должно быть целым", default(string)));
                }
                
                // Existence is checked for the training center and then the dragon, only after
                // every type check has passed. The ids are read through getField_f and cast, so a
                // whole double like 7.0 becomes 7.
                global::haxe.root.globals.context.map.checkItemExists(((int) (global::haxe.lang.Runtime.getField_f(args, "training_center_id", 1226491296, true)) ));
                global::haxe.root.globals.context.map.checkItemExists(((int) (global::haxe.lang.Runtime.getField_f(args, "dragon_id", 27282887, true)) ));
                // Arguments go in the order dragon, time, training center, replace item, learn
                // item, slot, buy flag. buy_for_real_cost is converted with toBool after having
                // been checked as a Boolean.
                global::haxe.root.globals.context.player.training.startDragonSkillTraining(((int) (global::haxe.lang.Runtime.getField_f(args, "dragon_id", 27282887, true)) ), global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)), ((int) (global::haxe.lang.Runtime.getField_f(args, "training_center_id", 1226491296, true)) ), ((int) (global::haxe.lang.Runtime.getField_f(args, "replace_item_id", 1794297980, true)) ), ((int) (global::haxe.lang.Runtime.getField_f(args, "learn_item_id", 270502348, true)) ), ((int) (global::haxe.lang.Runtime.getField_f(args, "slot_id", 320792252, true)) ), global::haxe.lang.Runtime.toBool(global::haxe.lang.Runtime.getField(args, "buy_for_real_cost", 1147470879, true)));
            }
        }
        
        
        /// <summary>
        /// Exposes execute as a Closure bound to this. Any other field goes to the base class.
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
        /// Unknown hashes go to the base class.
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
