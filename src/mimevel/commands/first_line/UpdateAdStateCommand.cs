/*
 * Validates a dynamic argument object and forwards an ad zone and a time to the player's unityAds
 * object through updateAdState. time is checked first and must be a number above zero if present.
 * Then zoneId must exist and be a string. The first failing check throws a wrapped Error, and the
 * update is not made. The class holds no state, so one instance can run execute repeatedly.
 */
namespace mimevel.commands.first_line
{
    using System;
    using haxe.lang;
    using haxe.root;

    public class UpdateAdStateCommand : haxe.lang.HxObject, mimevel.core.ICommand, mimevel.core.ICommand<object>
    {
        
        public UpdateAdStateCommand(haxe.lang.EmptyObject empty)
        {
        }
        
        public UpdateAdStateCommand() : 
                base()
        {
            global::mimevel.commands.first_line.UpdateAdStateCommand.__hx_ctor_mimevel_commands_first_line_UpdateAdStateCommand(this);
        }
        
        public static void __hx_ctor_mimevel_commands_first_line_UpdateAdStateCommand(global::mimevel.commands.first_line.UpdateAdStateCommand __hx_this)
        {
        }
        
        public virtual object mimevel_core_ICommand_cast<T_c>()
        {
            return this;
        }
        
        public virtual void execute(object args)
        {
            // time is optional at this point; when it is absent, both time checks are skipped.
            bool __temp_p3_1103 = global::haxe.root.Reflect.hasField(args, "time");
            bool __temp_p4_1104 = false;
            if (__temp_p3_1103)
            {
                bool __temp_p5_1106 = false;
                object __temp_p6_1107 = haxe.lang.Runtime.getField(args, "time", 1291635725, true);
                __temp_p5_1106 = ((__temp_p6_1107 is double || __temp_p6_1107 is int || __temp_p6_1107 is uint));
                __temp_p4_1104 = ((!(__temp_p5_1106)));
            }
            
            // Throws when time is present but is not a double, int or uint.
            bool __temp_p5_1105 = ((__temp_p3_1103 && __temp_p4_1104));
            if (__temp_p5_1105)
            {
                throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error("args.time: Значение должно быть числом", ((string) (null)))) ));
            }
            
            // Rejects a zero or negative time; a missing time is skipped.
            if (__temp_p3_1103 && haxe.lang.Runtime.compare(haxe.lang.Runtime.getField(args, "time", 1291635725, true), ((object) (0) )) <= 0)
            {
                throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error("args.time: Значение должно быть больше 0", ((string) (null)))) ));
            }
            
            // zoneId is checked after time, so input with both a bad time and no zoneId reports
            // the time error.
            if (!(global::haxe.root.Reflect.hasField(args, "zoneId")))
            {
                throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error("args.zoneId: Отсутствует обязательное поле : zoneId", ((string) (null)))) ));
            }
            
            if (!(((haxe.lang.Runtime.getField(args, "zoneId", 2047264039, true) is string))))
            {
                throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error("args.zoneId: Значение должно быть строкой", ((string) (null)))) ));
            }
            
            // Reached only after every check has passed; zoneId is passed as a string and time as
            // a double.
            global::haxe.root.globals.context.player.unityAds.updateAdState(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(args, "zoneId", 2047264039, true)), haxe.lang.Runtime.toDouble(haxe.lang.Runtime.getField(args, "time", 1291635725, true)));
        }
        
        /// <summary>
        /// Returns a new Closure bound to this instance for the hash paired with execute; other
        /// hashes go to the base class.
        /// </summary>
        public override object __hx_getField(string @field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
        {
            int __temp_hash42 = hash;
            if (__temp_hash42 == 1275922997)
            {
                return new haxe.lang.Closure(this, "execute", 1275922997);
            }
            else
            {
                return base.__hx_getField(@field, hash, throwErrors, isCheck, handleProperties);
            }
            
        }
        
        /// <summary>
        /// Runs execute with the first dynamic argument and returns null; other hashes go to the
        /// base class.
        /// </summary>
        public override object __hx_invokeField(string @field, int hash, haxe.root.Array dynargs)
        {
            int __temp_hash43 = hash;
            if (__temp_hash43 == 1275922997)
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
