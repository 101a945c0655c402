/*
 * Validates an optional positive time and passes it, converted to double, to
 * player.hidden_events.createClaw. Unlike the similar commands that only validate time, this one
 * hands the value to the game logic, so it is the only input that shapes the result.
 */
using System;
using haxe.lang;
using Reflect = haxe.root.Reflect;
using StringBuf = System.Text.StringBuilder;
namespace mimevel.commands.first_line
{
	
	public class CreateClawCommand : global::haxe.lang.HxObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object>
	{
		public CreateClawCommand(global::haxe.lang.EmptyObject empty) : base(empty)
		{
		}
		
		public CreateClawCommand() : base(global::haxe.lang.EmptyObject.EMPTY)
		{
			global::mimevel.commands.first_line.CreateClawCommand.__hx_ctor_mimevel_commands_first_line_CreateClawCommand(this);
		}
		
		
		public static   void __hx_ctor_mimevel_commands_first_line_CreateClawCommand(global::mimevel.commands.first_line.CreateClawCommand __hx_this)
		{
		}
		
		
		public virtual   object mimevel_core_ICommand_cast<T_c>()
		{
			return this;
		}
		
		
		/// <summary>
		/// b is true only when time exists and is not a double, int or uint, so only a wrong type
		/// reaches the throw below.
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
			
			// A present time must be positive; this comparison runs only when "time" is present.
			if (a && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), 0) <= 0)
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", default(string)));
			}
			
			global::haxe.root.globals.context.player.hidden_events.createClaw(global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)));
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
