/*
 * Checks that an optional time argument is a positive number, then asks the player's
 * monthDailyRewards module to convert its random reward type. No other argument is read, and the
 * time value is not passed on.
 */
using System;
using haxe.lang;
using Reflect = haxe.root.Reflect;
using StringBuf = System.Text.StringBuilder;
namespace mimevel.commands.first_line
{
	public class ConvertRandomRewardTypeCommand : global::haxe.lang.HxObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object>
	{
		
		public ConvertRandomRewardTypeCommand(global::haxe.lang.EmptyObject empty) : base(empty)
		{
		}
		
		public ConvertRandomRewardTypeCommand() : base(global::haxe.lang.EmptyObject.EMPTY)
		{
			global::mimevel.commands.first_line.ConvertRandomRewardTypeCommand.__hx_ctor_mimevel_commands_first_line_ConvertRandomRewardTypeCommand(this);
		}
		
		
		public static   void __hx_ctor_mimevel_commands_first_line_ConvertRandomRewardTypeCommand(global::mimevel.commands.first_line.ConvertRandomRewardTypeCommand __hx_this)
		{
		}
		
		
		/// <summary>
		/// Returns this same instance for any T_c.
		/// </summary>
		public virtual   object mimevel_core_ICommand_cast<T_c>()
		{
			return this;
		}
		
		
		/// <summary>
		/// A present time that is not a double, int or uint throws before any state changes; an
		/// absent time passes both checks.
		/// </summary>
		public virtual   void execute(object args)
		{
			bool a = global::haxe.root.Reflect.hasField(args, "time");
			bool b = false;
			
			
			if (a)
			{
				bool c = false;
				
				object d = global::haxe.lang.Runtime.getField(args, "time", 1291635725, true);
				c = (((d is double || d is int || d is uint)));
				b = !(c);
			}
			bool e = (a && b);
			
			if (e)
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", default(string)));
			}
			
			// This check applies only when "time" is present, so time stays optional.
			if (a && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), 0) <= 0)
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", default(string)));
			}
			
			// Called with no arguments, so the module works only from its own state.
			global::haxe.root.globals.context.player.monthDailyRewards.convertRandomRewardType();
		}
		
		
		/// <summary>
		/// The execute case returns a Closure bound to this instance; other hashes defer to the
		/// base class.
		/// </summary>
		public override   object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			switch (hash)
			{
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
		/// Calls execute with the first dynamic argument and returns null.
		/// </summary>
		public override   object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs)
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
					return base.__hx_invokeField(field, hash, dynargs);
				}
				
			}
			
			return null;
		}
		
		
	}
}
