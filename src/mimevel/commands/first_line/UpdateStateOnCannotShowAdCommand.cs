/*
 * Validates a dynamic argument object and passes an ad zone and a time to
 * updateStateOnCannotShowAd on the player's unityAds object. The optional time must be a double,
 * int or uint and greater than zero. The required zoneId must be a string. Checks run in that
 * order, and the first failure throws a wrapped Error before unityAds is called. Runtime lookups
 * by name hash reach execute through __hx_getField and __hx_invokeField.
 */
namespace mimevel.commands.first_line
{
    using System;
    using haxe.lang;
    using haxe.root;

    public class UpdateStateOnCannotShowAdCommand : haxe.lang.HxObject, mimevel.core.ICommand, mimevel.core.ICommand<object>
    {
        
        public UpdateStateOnCannotShowAdCommand(haxe.lang.EmptyObject empty)
        {
        }
        
        public UpdateStateOnCannotShowAdCommand() : 
                base()
        {
            global::mimevel.commands.first_line.UpdateStateOnCannotShowAdCommand.__hx_ctor_mimevel_commands_first_line_UpdateStateOnCannotShowAdCommand(this);
        }
        
        public static void __hx_ctor_mimevel_commands_first_line_UpdateStateOnCannotShowAdCommand(global::mimevel.commands.first_line.UpdateStateOnCannotShowAdCommand __hx_this)
        {
        }
        
        public virtual object mimevel_core_ICommand_cast<T_c>()
        {
            return this;
        }
        
        public virtual void execute(object args)
        {
            // Records whether time exists; both time checks depend on this flag.
            bool __temp_p3_1109 = global::haxe.root.Reflect.hasField(args, "time");
            bool __temp_p4_1110 = false;
            if (__temp_p3_1109)
            {
                bool __temp_p5_1112 = false;
                object __temp_p6_1113 = haxe.lang.Runtime.getField(args, "time", 1291635725, true);
                __temp_p5_1112 = ((__temp_p6_1113 is double || __temp_p6_1113 is int || __temp_p6_1113 is uint));
                __temp_p4_1110 = ((!(__temp_p5_1112)));
            }
            
            // A present time must be numeric; for example, "10" is rejected, while 10 or 10.5
            // pass.
            bool __temp_p5_1111 = ((__temp_p3_1109 && __temp_p4_1110));
            if (__temp_p5_1111)
            {
                throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error("args.time: Значение должно быть числом", ((string) (null)))) ));
            }
            
            // A present time must be above zero, so 0 and -4 throw here.
            if (__temp_p3_1109 && haxe.lang.Runtime.compare(haxe.lang.Runtime.getField(args, "time", 1291635725, true), ((object) (0) )) <= 0)
            {
                throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error("args.time: Значение должно быть больше 0", ((string) (null)))) ));
            }
            
            // zoneId is required even though time is not.
            if (!(global::haxe.root.Reflect.hasField(args, "zoneId")))
            {
                throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error("args.zoneId: Отсутствует обязательное поле : zoneId", ((string) (null)))) ));
            }
            
            // Only a string zoneId is accepted; a number such as 3 throws.
            if (!(((haxe.lang.Runtime.getField(args, "zoneId", 2047264039, true) is string))))
            {
                throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error("args.zoneId: Значение должно быть строкой", ((string) (null)))) ));
            }
            
            // Called only when all checks have passed, with zoneId as a string and time as a
            // double.
            global::haxe.root.globals.context.player.unityAds.updateStateOnCannotShowAd(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(args, "zoneId", 2047264039, true)), haxe.lang.Runtime.toDouble(haxe.lang.Runtime.getField(args, "time", 1291635725, true)));
        }
        
        /// <summary>
        /// Returns a new Closure for the hash paired with execute, bound to this instance; other
        /// hashes fall back to the base class.
        /// </summary>
        public override object __hx_getField(string @field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
        {
            int __temp_hash45 = hash;
            if (__temp_hash45 == 1275922997)
            {
                return new haxe.lang.Closure(this, "execute", 1275922997);
            }
            else
            {
                return base.__hx_getField(@field, hash, throwErrors, isCheck, handleProperties);
            }
            
        }
        
        /// <summary>
        /// Dispatches the execute hash to execute with the first argument and returns null; other
        /// hashes fall back to the base class.
        /// </summary>
        public override object __hx_invokeField(string @field, int hash, haxe.root.Array dynargs)
        {
            int __temp_hash46 = hash;
            if (__temp_hash46 == 1275922997)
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
