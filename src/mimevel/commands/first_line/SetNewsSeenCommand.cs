/*
 * Marks news as read: execute checks that an optional time, if present, is a positive number and
 * then passes it as a double to context.player.news.read. No other field of the argument object is
 * read. __hx_getField and __hx_invokeField expose execute to the runtime by its name hash.
 */
using System;
using haxe.lang;
namespace mimevel.commands.first_line{
	/// <summary>
	/// Отмечает, что новости просмотрены
	/// </summary>
	public class SetNewsSeenCommand : global::haxe.lang.HxObject, global::haxe.lang.IHxObject, global::haxe.lang.IGenericObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object>
	{
		public    SetNewsSeenCommand(global::haxe.lang.EmptyObject empty)
		{
		}
		
		public    SetNewsSeenCommand()
		{
			global::mimevel.commands.first_line.SetNewsSeenCommand.__hx_ctor_mimevel_commands_first_line_SetNewsSeenCommand(this);
		}
		
		
		public static    void __hx_ctor_mimevel_commands_first_line_SetNewsSeenCommand(global::mimevel.commands.first_line.SetNewsSeenCommand __hx_this)
		{
		}
		
		/// <summary>
		/// Any type argument yields this same instance.
		/// </summary>
		public virtual object mimevel_core_ICommand_cast<T_c>()
		{
			return this;
		}
		
		
		public virtual    void execute(object args)
		{
			bool cond = global::haxe.root.Reflect.hasField(args, "time");
			bool cond2 = false;
			if (cond)
			{
				bool cond3 = false;
				object tmp = global::haxe.lang.Runtime.getField(args, "time", 1291635725, true);
				// Only Double, Int32 or UInt32 values pass, so a numeric string such as "10"
				// throws below.
				cond3 = ((tmp is global::System.Double || (tmp is global::System.Int32) || (tmp is global::System.UInt32)));
				cond2 = !(cond3);
			}
			
			bool cond4 = (cond && cond2);
			if (cond4)
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", ((string) (null))));
			}
			
			// This check runs only when time is present.
			if (cond && ((int) (global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), 0)) <= 0))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", ((string) (null))));
			}
			
			// The converted time is the only value forwarded; an Int32 1500, for example, arrives
			// as 1500.0.
			global::haxe.root.globals.context.player.news.read(((double) (global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true))) ));
		}
		
		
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
		/// Runs execute for its hash and returns null; other hashes go to the base class.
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
