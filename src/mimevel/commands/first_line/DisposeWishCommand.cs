/*
 * Resets the stored incoming-wish fields of one friend entry. execute checks that friend_id is a
 * string and that an optional time is a positive number. It then requires a
 * "player.friend_info.<friend_id>" entry in storage and sets its incoming_wish_time to 0 and its
 * incoming_wish_gift_id to an empty string. An unknown friend id throws instead.
 */
using System;
using haxe.lang;
using Reflect = haxe.root.Reflect;
using StringBuf = System.Text.StringBuilder;
namespace mimevel.commands.first_line
{
	/// <summary>
	/// Удаляет желание от друга
	/// </summary>
	public class DisposeWishCommand : global::haxe.lang.HxObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object>
	{
		
		public DisposeWishCommand(global::haxe.lang.EmptyObject empty) : base(empty)
		{
		}
		
		public DisposeWishCommand() : base(global::haxe.lang.EmptyObject.EMPTY)
		{
			global::mimevel.commands.first_line.DisposeWishCommand.__hx_ctor_mimevel_commands_first_line_DisposeWishCommand(this);
		}
		
		
		public static   void __hx_ctor_mimevel_commands_first_line_DisposeWishCommand(global::mimevel.commands.first_line.DisposeWishCommand __hx_this)
		{
		}
		
		
		public virtual   object mimevel_core_ICommand_cast<T_c>()
		{
			return this;
		}
		
		
		/// <summary>
		/// The friend_id checks come before the time checks, so a request wrong in both reports
		/// friend_id.
		/// </summary>
		public virtual   void execute(object args)
		{
			if (!global::haxe.root.Reflect.hasField(args, "friend_id"))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.friend_id: Отсутствует обязательное поле : friend_id", default(string)));
			}
			
			if (!(global::haxe.lang.Runtime.getField(args, "friend_id", 225797724, true) is string))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.friend_id: Значение должно быть строкой", default(string)));
			}
			
			// A present time must be a double, int or uint and greater than 0; a missing time
			// passes and is not used later.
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
			
			if (a && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), 0) <= 0)
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", default(string)));
			}
			
			// The storage key is rebuilt from friend_id for each access. For friend_id "f1" it is
			// "player.friend_info.f1", with ".incoming_wish_time" or ".incoming_wish_gift_id"
			// appended for the two writes.
			if (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("player.friend_info.", ((string) (global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "friend_id", 225797724, true))) ))))
			{
				// Both fields are reset together, the time first and then the gift id.
				global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("player.friend_info.", ((string) (global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "friend_id", 225797724, true))) )), ".incoming_wish_time"), 0);
				
				global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("player.friend_info.", ((string) (global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "friend_id", 225797724, true))) )), ".incoming_wish_gift_id"), string.Empty);
			}
			else
			{
				// An unknown friend id throws rather than returning, so nothing is written for it.
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Friend with specified id doesn't exist!", default(string)));
			}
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
