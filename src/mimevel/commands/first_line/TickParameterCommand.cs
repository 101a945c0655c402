/*
 * Validates a dynamic argument object and routes a tick to one of two player subsystems, chosen by
 * its parameter_name text. execute checks that parameter_name exists and is a string, and that
 * time, when present, is a number above zero. It then calls tickTournamentState on the player's
 * tournament for "tournament", or calculate_energy on the player for "energy", passing time as a
 * double. Any other name throws. __hx_getField and __hx_invokeField let the Haxe runtime reach
 * execute by its name hash.
 */
namespace mimevel.commands.first_line
{
    using System;
    using haxe.lang;
    using haxe.root;

    public class TickParameterCommand : haxe.lang.HxObject, mimevel.core.ICommand, mimevel.core.ICommand<object>
    {
        
        /// <summary>
        /// Holds the same text that execute compares parameter_name against to pick the tournament
        /// branch.
        /// </summary>
        public static string TOURNAMENT_PARAMETER = "tournament";
        
        /// <summary>
        /// Holds the same text that execute compares parameter_name against to pick the energy
        /// branch.
        /// </summary>
        public static string ENERGY_PARAMETER = "energy";
        
        /// <summary>
        /// Constructor taking the runtime's empty marker; it skips the shared constructor body,
        /// which sets nothing here.
        /// </summary>
        public TickParameterCommand(haxe.lang.EmptyObject empty)
        {
        }
        
        public TickParameterCommand() : 
                base()
        {
            global::mimevel.commands.first_line.TickParameterCommand.__hx_ctor_mimevel_commands_first_line_TickParameterCommand(this);
        }
        
        /// <summary>
        /// Shared constructor body called by the parameterless constructor; it sets no state, so
        /// instances carry nothing from one execute call to the next.
        /// </summary>
        public static void __hx_ctor_mimevel_commands_first_line_TickParameterCommand(global::mimevel.commands.first_line.TickParameterCommand __hx_this)
        {
        }
        
        /// <summary>
        /// Returns this instance unchanged for any T_c, so the cast never converts or fails.
        /// </summary>
        public virtual object mimevel_core_ICommand_cast<T_c>()
        {
            return this;
        }
        
        public virtual void execute(object args)
        {
            // parameter_name is required; if it is absent, this throws before any other field is
            // read.
            if (!(global::haxe.root.Reflect.hasField(args, "parameter_name")))
            {
                throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error("args.parameter_name: Отсутствует обязательное поле : parameter_name", ((string) (null)))) ));
            }
            
            if (!(((haxe.lang.Runtime.getField(args, "parameter_name", 835728353, true) is string))))
            {
                throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error("args.parameter_name: Значение должно быть строкой", ((string) (null)))) ));
            }
            
            // The type check and the positive-value check below only fire when time is present.
            bool __temp_p3_1074 = global::haxe.root.Reflect.hasField(args, "time");
            bool __temp_p4_1075 = false;
            if (__temp_p3_1074)
            {
                bool __temp_p5_1077 = false;
                object __temp_p6_1078 = haxe.lang.Runtime.getField(args, "time", 1291635725, true);
                __temp_p5_1077 = ((__temp_p6_1078 is double || __temp_p6_1078 is int || __temp_p6_1078 is uint));
                __temp_p4_1075 = ((!(__temp_p5_1077)));
            }
            
            // Throws only when time is present and its value is not a double, int or uint; for
            // example, the string "5" fails, while 5 and 2.5 pass.
            bool __temp_p5_1076 = ((__temp_p3_1074 && __temp_p4_1075));
            if (__temp_p5_1076)
            {
                throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error("args.time: Значение должно быть числом", ((string) (null)))) ));
            }
            
            // A present non-positive time is rejected here; a missing time is skipped.
            if (__temp_p3_1074 && haxe.lang.Runtime.compare(haxe.lang.Runtime.getField(args, "time", 1291635725, true), ((object) (0) )) <= 0)
            {
                throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error("args.time: Значение должно быть больше 0", ((string) (null)))) ));
            }
            
            // The comparison is exact and case-sensitive, so "Tournament" falls through to the
            // unknown-name error below.
            if (string.Equals(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(args, "parameter_name", 835728353, true)), "tournament"))
            {
                global::haxe.root.globals.context.player.tournament.tickTournamentState(haxe.lang.Runtime.toDouble(haxe.lang.Runtime.getField(args, "time", 1291635725, true)));
            }
            else
            {
                if (string.Equals(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(args, "parameter_name", 835728353, true)), "energy"))
                {
                    global::haxe.root.globals.context.player.calculate_energy(haxe.lang.Runtime.toDouble(haxe.lang.Runtime.getField(args, "time", 1291635725, true)));
                }
                else
                {
                    throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error(haxe.lang.Runtime.concat("Unknown parameter_name received in TickParameterCommand : ", haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(args, "parameter_name", 835728353, true))), ((string) (null)))) ));
                }
                
            }
            
        }
        
        /// <summary>
        /// Returns a new Closure bound to this instance for the hash paired with execute, on every
        /// lookup; every other hash goes to the base class.
        /// </summary>
        public override object __hx_getField(string @field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
        {
            int __temp_hash36 = hash;
            if (__temp_hash36 == 1275922997)
            {
                return new haxe.lang.Closure(this, "execute", 1275922997);
            }
            else
            {
                return base.__hx_getField(@field, hash, throwErrors, isCheck, handleProperties);
            }
            
        }
        
        /// <summary>
        /// Runs execute with the first dynamic argument and returns null, since execute has no
        /// result; other hashes go to the base class.
        /// </summary>
        public override object __hx_invokeField(string @field, int hash, haxe.root.Array dynargs)
        {
            int __temp_hash37 = hash;
            if (__temp_hash37 == 1275922997)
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
