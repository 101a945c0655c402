/*
 * Validates an argument object about invitation bonuses and hands its friends value, time and
 * first-time flag to context.inviteGifts.registerGifts. execute requires friends to be present and
 * is_first_time to be a Boolean, and accepts an absent time but rejects a present one that is not
 * a positive number. Each failed check throws a wrapped Error naming the field, before anything is
 * registered. The runtime reaches execute through its name hash in __hx_getField and
 * __hx_invokeField.
 */
using System;
using haxe.lang;
namespace mimevel.commands.first_line{
	/// <summary>
	/// Информация о том, что пользователю пришли бонусы из приглашений
	/// </summary>
	public class SetInviteGiftsCommand : global::haxe.lang.HxObject, global::haxe.lang.IHxObject, global::haxe.lang.IGenericObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object>
	{
		public    SetInviteGiftsCommand(global::haxe.lang.EmptyObject empty)
		{
		}
		
		public    SetInviteGiftsCommand()
		{
			global::mimevel.commands.first_line.SetInviteGiftsCommand.__hx_ctor_mimevel_commands_first_line_SetInviteGiftsCommand(this);
		}
		
		
		public static    void __hx_ctor_mimevel_commands_first_line_SetInviteGiftsCommand(global::mimevel.commands.first_line.SetInviteGiftsCommand __hx_this)
		{
		}
		
		/// <summary>
		/// Returns this same instance for any type argument.
		/// </summary>
		public virtual object mimevel_core_ICommand_cast<T_c>()
		{
			return this;
		}
		
		
		public virtual    void execute(object args)
		{
			// friends must exist but is passed on as gifts without any check of its shape.
			if (!global::haxe.root.Reflect.hasField(args, "friends"))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.friends: Отсутствует обязательное поле : friends", ((string) (null))));
			}
			
			if (!global::haxe.root.Reflect.hasField(args, "is_first_time"))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.is_first_time: Отсутствует обязательное поле : is_first_time", ((string) (null))));
			}
			
			// Only a real Boolean passes; 0, 1 or the string "true" are rejected.
			if (!(global::haxe.lang.Runtime.getField(args, "is_first_time", 574244657, true) is global::System.Boolean))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.is_first_time: Значение должно быть булевым", ((string) (null))));
			}
			
			// An absent time passes the type check, and the comparison below is skipped for it.
			bool cond = global::haxe.root.Reflect.hasField(args, "time");
			bool cond2 = false;
			if (cond)
			{
				bool cond3 = false;
				object tmp = global::haxe.lang.Runtime.getField(args, "time", 1291635725, true);
				// Double, Int32 and UInt32 are the accepted number types.
				cond3 = ((tmp is global::System.Double || (tmp is global::System.Int32) || (tmp is global::System.UInt32)));
				cond2 = !(cond3);
			}
			
			bool cond4 = (cond && cond2);
			if (cond4)
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", ((string) (null))));
			}
			
			// Zero or a negative time, for example -1, throws here.
			if ((cond && (int) (global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), 0)) <= 0))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", ((string) (null))));
			}
			
			object gifts = global::haxe.lang.Runtime.getField(args, "friends", 1583724629, true);
			double time = global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true));
			bool is_first_time = global::haxe.lang.Runtime.toBool(global::haxe.lang.Runtime.getField(args, "is_first_time", 574244657, true));
			// All three values go to registerGifts in one call, only after every check has passed.
			global::haxe.root.globals.context.inviteGifts.registerGifts(((double) (time) ), ((bool) (is_first_time) ), gifts);
		}
		
		
		/// <summary>
		/// Only the execute hash is resolved here; other hashes fall back to the base lookup.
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
		/// Dispatches the execute hash with dynargs[0] as the argument object and returns null.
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
