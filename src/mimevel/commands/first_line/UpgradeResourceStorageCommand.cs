/*
 * Validates an optional time on a dynamic argument object, then calls upgradeResourceStorage on
 * the player's resources with no arguments. A present time must be a double, int or uint and above
 * zero; otherwise a wrapped Error is thrown before the upgrade runs. The class keeps no state and
 * exposes execute to the runtime by name hash.
 */
namespace mimevel.commands.first_line
{
    using System;
    using haxe.lang;
    using haxe.root;

    public class UpgradeResourceStorageCommand : haxe.lang.HxObject, mimevel.core.ICommand, mimevel.core.ICommand<object>
    {
        
        public UpgradeResourceStorageCommand(haxe.lang.EmptyObject empty)
        {
        }
        
        public UpgradeResourceStorageCommand() : 
                base()
        {
            global::mimevel.commands.first_line.UpgradeResourceStorageCommand.__hx_ctor_mimevel_commands_first_line_UpgradeResourceStorageCommand(this);
        }
        
        public static void __hx_ctor_mimevel_commands_first_line_UpgradeResourceStorageCommand(global::mimevel.commands.first_line.UpgradeResourceStorageCommand __hx_this)
        {
        }
        
        /// <summary>
        /// Returns this instance for any T_c, without conversion.
        /// </summary>
        public virtual object mimevel_core_ICommand_cast<T_c>()
        {
            return this;
        }
        
        public virtual void execute(object args)
        {
            // time is optional; with no time field, both checks are skipped and the upgrade still
            // runs.
            bool __temp_p2_1172 = global::haxe.root.Reflect.hasField(args, "time");
            bool __temp_p3_1173 = false;
            if (__temp_p2_1172)
            {
                bool __temp_p4_1175 = false;
                object __temp_p5_1176 = haxe.lang.Runtime.getField(args, "time", 1291635725, true);
                __temp_p4_1175 = ((__temp_p5_1176 is double || __temp_p5_1176 is int || __temp_p5_1176 is uint));
                __temp_p3_1173 = ((!(__temp_p4_1175)));
            }
            
            // Throws when time is present but is not a double, int or uint, for example the string
            // "3".
            bool __temp_p4_1174 = ((__temp_p2_1172 && __temp_p3_1173));
            if (__temp_p4_1174)
            {
                throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error("args.time: Значение должно быть числом", ((string) (null)))) ));
            }
            
            // Rejects a present time of 0 or below, such as -1, while 0.1 passes.
            if (__temp_p2_1172 && haxe.lang.Runtime.compare(haxe.lang.Runtime.getField(args, "time", 1291635725, true), ((object) (0) )) <= 0)
            {
                throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error("args.time: Значение должно быть больше 0", ((string) (null)))) ));
            }
            
            // Runs only when the time checks above have passed.
            global::haxe.root.globals.context.player.resources.upgradeResourceStorage();
        }
        
        /// <summary>
        /// Returns a new Closure bound to this instance for the hash paired with execute; other
        /// hashes go to the base class.
        /// </summary>
        public override object __hx_getField(string @field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
        {
            int __temp_hash51 = hash;
            if (__temp_hash51 == 1275922997)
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
            int __temp_hash52 = hash;
            if (__temp_hash52 == 1275922997)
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
