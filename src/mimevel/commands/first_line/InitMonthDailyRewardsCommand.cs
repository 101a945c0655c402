/*
 * Validates the optional time argument and, when the player's month daily reward is judged
 * obsolete at that time, recreates it. Otherwise the command only logs that it is too early to
 * reinitialize.
 */
using haxe.lang;
using haxe.root;
using mimevel.core;

namespace mimevel.commands.first_line
{
	/// <summary>
	/// Command with no instance fields; its effects go through globals.context.
	/// </summary>
	public class InitMonthDailyRewardsCommand : global::haxe.lang.HxObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object>
	{
		public InitMonthDailyRewardsCommand(global::haxe.lang.EmptyObject empty)
		{
		}
		
		
		public InitMonthDailyRewardsCommand()
		{
			global::mimevel.commands.first_line.InitMonthDailyRewardsCommand.__hx_ctor_mimevel_commands_first_line_InitMonthDailyRewardsCommand(this);
		}
		
		
		public static   void __hx_ctor_mimevel_commands_first_line_InitMonthDailyRewardsCommand(global::mimevel.commands.first_line.InitMonthDailyRewardsCommand __hx_this)
		{
		}
		
		
		/// <summary>
		/// Returns this for any T_c, with no type check.
		/// </summary>
		public virtual   object mimevel_core_ICommand_cast<T_c>()
		{
			return this;
		}
		
		
		/// <summary>
		/// time is the only argument. It is optional, but when present it must pass the
		/// positive comparison below.
		/// </summary>
		public virtual   void execute(object args)
		{
			// A present time must be a double, int or uint, or "must be a number" is thrown.
			bool hx_1_is2 = global::haxe.root.Reflect.hasField(args, "time");
			bool hx_0_e2 = false;
			if (hx_1_is2)
			{
				bool hx_2_is2 = false;
				object hx_3_e1 = global::haxe.lang.Runtime.getField(args, "time", 1291635725, true);
				
				hx_2_is2 = ((hx_3_e1 is double) || ((hx_3_e1 is int) || (hx_3_e1 is uint)));
				hx_0_e2 = ( ! (hx_2_is2) );
			}
			if ((hx_1_is2 && hx_0_e2))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", default(string)));
			}
			
			// The sign test runs only when time exists; for example, time 0 or -5 throws "must be
			// greater than 0".
			if (hx_1_is2 && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), ((int) (0) )) <= 0)
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", default(string)));
			}
			
			// The same time, read as a double, is given to both the obsolescence test and the
			// recreation, so both calls see one moment.
			if (global::haxe.root.globals.context.player.monthDailyRewards.isObsoletedMonthReward(global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)))) {
				global::haxe.root.globals.context.player.monthDailyRewards.recreateDailyReward(global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)));
			} else {
				// The log text says MonthDailyRewards is still too early to reinitialize, and
				// nothing else changes on this branch.
				global::haxe.root.globals.context.env.log("MonthDailyRewards еще рано переиницилизировать!");
			}
		}
		
		
		/// <summary>
		/// Only execute is exposed by hash, as a closure bound to this instance; other names go to
		/// the base class.
		/// </summary>
		public override   object __hx_getField(string @field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			switch (hash)
			{
				case 1275922997:
				{
					return new global::haxe.lang.Closure(this, "execute", 1275922997);
				}
				
				
				default:
				{
					return base.__hx_getField(@field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
		}
		
		
		/// <summary>
		/// A dynamic call to execute passes dynargs[0] as args and returns null; other names go to
		/// the base class.
		/// </summary>
		public override   object __hx_invokeField(string @field, int hash, global::haxe.root.Array dynargs)
		{
			switch (hash)
			{
				case 1275922997:
				{
					this.execute(dynargs[0]);
					break;
				}
				
				
				default:
				{
					return base.__hx_invokeField(@field, hash, dynargs);
				}
				
			}
			
			return default(object);
		}
		
		
	}
}
