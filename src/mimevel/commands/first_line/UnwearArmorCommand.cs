/*
 * Validates a dynamic argument object and asks the map's dragon armor store to take armor off one
 * dragon. execute requires dragon_id to be a whole number and, when present, time to be a number
 * above zero. Only after every check passes does it call unwearArmor with dragon_id as an int and
 * time as a double. Each failed check throws a wrapped Error before unwearArmor is reached.
 * __hx_getField and __hx_invokeField expose execute to the runtime by name hash.
 */
namespace mimevel.commands.first_line
{
    using System;
    using haxe.lang;
    using haxe.root;

    public class UnwearArmorCommand : haxe.lang.HxObject, mimevel.core.ICommand, mimevel.core.ICommand<object>
    {
        
        /// <summary>
        /// Constructor taking the runtime's empty marker; it does not run the shared constructor
        /// body.
        /// </summary>
        public UnwearArmorCommand(haxe.lang.EmptyObject empty)
        {
        }
        
        public UnwearArmorCommand() : 
                base()
        {
            global::mimevel.commands.first_line.UnwearArmorCommand.__hx_ctor_mimevel_commands_first_line_UnwearArmorCommand(this);
        }
        
        /// <summary>
        /// Shared constructor body; it sets nothing, so the command holds no state between calls.
        /// </summary>
        public static void __hx_ctor_mimevel_commands_first_line_UnwearArmorCommand(global::mimevel.commands.first_line.UnwearArmorCommand __hx_this)
        {
        }
        
        /// <summary>
        /// Returns this instance for any T_c; no conversion takes place.
        /// </summary>
        public virtual object mimevel_core_ICommand_cast<T_c>()
        {
            return this;
        }
        
        public virtual void execute(object args)
        {
            // dragon_id is required; if it is missing, this throws before any type checks.
            if (!(global::haxe.root.Reflect.hasField(args, "dragon_id")))
            {
                throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error("args.dragon_id: Отсутствует обязательное поле : dragon_id", ((string) (null)))) ));
            }
            
            bool __temp_p5_1080 = false;
            object __temp_p6_1081 = haxe.lang.Runtime.getField(args, "dragon_id", 27282887, true);
            // First test: the value already is an int or uint, or the runtime reports it as an
            // integer; if so, the fallback test is skipped.
            __temp_p5_1080 = ((__temp_p6_1081 is int || __temp_p6_1081 is uint || haxe.lang.Runtime.isInt(__temp_p6_1081)));
            bool __temp_p3_1083 = ((!(__temp_p5_1080)));
            bool __temp_p4_1085 = false;
            // Fallback for values that are not integers at runtime; the whole-number test below
            // runs only on a double, int or uint.
            if (__temp_p3_1083)
            {
                bool __temp_p6_1086 = false;
                object __temp_p7_1087 = haxe.lang.Runtime.getField(args, "dragon_id", 27282887, true);
                __temp_p6_1086 = ((__temp_p7_1087 is double || __temp_p7_1087 is int || __temp_p7_1087 is uint));
                bool __temp_p7_1088 = false;
                if (__temp_p6_1086)
                {
                    // % 1 is taken on the double value, so this test passes only for whole
                    // numbers; a fractional double is rejected here.
                    __temp_p7_1088 = ((haxe.lang.Runtime.toDouble(haxe.lang.Runtime.getField(args, "dragon_id", 27282887, true)) % 1) == 0);
                }
                
                bool __temp_p8_1091 = ((__temp_p6_1086 && __temp_p7_1088));
                __temp_p4_1085 = ((!(__temp_p8_1091)));
            }
            
            // Throws only if both tests failed; for example, 7 passes the first, 7.0 passes the
            // second, and 7.5 or "7" fail both.
            bool __temp_p4_1094 = ((__temp_p3_1083 && __temp_p4_1085));
            if (__temp_p4_1094)
            {
                throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error("args.dragon_id: Значение должно быть целым", ((string) (null)))) ));
            }
            
            // time is optional; the number and positivity checks below apply only when the field
            // exists.
            bool __temp_p3_1096 = global::haxe.root.Reflect.hasField(args, "time");
            bool __temp_p4_1097 = false;
            if (__temp_p3_1096)
            {
                bool __temp_p5_1099 = false;
                object __temp_p6_1100 = haxe.lang.Runtime.getField(args, "time", 1291635725, true);
                __temp_p5_1099 = ((__temp_p6_1100 is double || __temp_p6_1100 is int || __temp_p6_1100 is uint));
                __temp_p4_1097 = ((!(__temp_p5_1099)));
            }
            
            // A present time that is not a double, int or uint, such as a string, is rejected
            // here.
            bool __temp_p5_1098 = ((__temp_p3_1096 && __temp_p4_1097));
            if (__temp_p5_1098)
            {
                throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error("args.time: Значение должно быть числом", ((string) (null)))) ));
            }
            
            // Requires a present time to be greater than 0 before any state is touched.
            if (__temp_p3_1096 && haxe.lang.Runtime.compare(haxe.lang.Runtime.getField(args, "time", 1291635725, true), ((object) (0) )) <= 0)
            {
                throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error("args.time: Значение должно быть больше 0", ((string) (null)))) ));
            }
            
            // dragon_id is read as an int here; validation has shown it whole, so no fraction is
            // lost.
            global::haxe.root.globals.context.map.dragons.armors.unwearArmor(((int) (haxe.lang.Runtime.getField_f(args, "dragon_id", 27282887, true)) ), haxe.lang.Runtime.toDouble(haxe.lang.Runtime.getField(args, "time", 1291635725, true)));
        }
        
        /// <summary>
        /// Returns a new Closure bound to this instance for the hash paired with execute; other
        /// hashes go to the base class.
        /// </summary>
        public override object __hx_getField(string @field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
        {
            int __temp_hash39 = hash;
            if (__temp_hash39 == 1275922997)
            {
                return new haxe.lang.Closure(this, "execute", 1275922997);
            }
            else
            {
                return base.__hx_getField(@field, hash, throwErrors, isCheck, handleProperties);
            }
            
        }
        
        /// <summary>
        /// Calls execute with the first dynamic argument and returns null; other hashes go to the
        /// base class.
        /// </summary>
        public override object __hx_invokeField(string @field, int hash, haxe.root.Array dynargs)
        {
            int __temp_hash40 = hash;
            if (__temp_hash40 == 1275922997)
            {
                this.execute(dynargs[0]);
                return null;
            }
            else
            {
                return base.__hx_invokeField(@field, hash, dynargs);
            }
            
        }
        
    }
}
