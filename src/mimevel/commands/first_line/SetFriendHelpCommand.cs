/*
 * Validates an argument object and stores, under player.friend_info.<friend_id>.help_info, the
 * habitats and time of help given to one friend. execute requires friend_id to be a string and
 * habitat_ids to be present, and lets time be absent but, if given, a positive number. It then
 * builds a new record from args plus the stored last_help_item_id and writes it back under the
 * same key. __hx_getField and __hx_invokeField let the runtime reach execute by its name hash.
 */
using System;
using haxe.lang;
namespace mimevel.commands.first_line{
	/// <summary>
	/// Информация об окончании помощи другу.
	/// </summary>
	public class SetFriendHelpCommand : global::haxe.lang.HxObject, global::haxe.lang.IHxObject, global::haxe.lang.IGenericObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object>
	{
		/// <summary>
		/// Takes the runtime's empty marker and runs no setup; the parameterless constructor goes
		/// through the static __hx_ctor method, which has nothing to initialize here.
		/// </summary>
		public    SetFriendHelpCommand(global::haxe.lang.EmptyObject empty)
		{
		}
		
		public    SetFriendHelpCommand()
		{
			global::mimevel.commands.first_line.SetFriendHelpCommand.__hx_ctor_mimevel_commands_first_line_SetFriendHelpCommand(this);
		}
		
		
		public static    void __hx_ctor_mimevel_commands_first_line_SetFriendHelpCommand(global::mimevel.commands.first_line.SetFriendHelpCommand __hx_this)
		{
		}
		
		/// <summary>
		/// Returns this same instance whatever the type argument is.
		/// </summary>
		public virtual object mimevel_core_ICommand_cast<T_c>()
		{
			return this;
		}
		
		
		public virtual    void execute(object args)
		{
			// Checks run in order and the first failure throws a wrapped Error naming the field,
			// so storage is untouched unless all pass; habitat_ids is only required to exist, its
			// element type is not checked.
			if (!global::haxe.root.Reflect.hasField(args, "friend_id"))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.friend_id: Отсутствует обязательное поле : friend_id", ((string) (null))));
			}
			
			if (!(global::haxe.lang.Runtime.getField(args, "friend_id", 225797724, true) is global::System.String))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.friend_id: Значение должно быть строкой", ((string) (null))));
			}
			
			if (!global::haxe.root.Reflect.hasField(args, "habitat_ids"))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.habitat_ids: Отсутствует обязательное поле : habitat_ids", ((string) (null))));
			}
			
			// time may be absent for the type check, and the positivity check below reads it only
			// when present, so an absent time is skipped.
			bool cond = global::haxe.root.Reflect.hasField(args, "time");
			bool cond2 = false;
			if (cond)
			{
				bool cond3 = false;
				object tmp = global::haxe.lang.Runtime.getField(args, "time", 1291635725, true);
				// Only Double, Int32 and UInt32 count as numbers, so a numeric string such as "5"
				// is rejected.
				cond3 = ((tmp is global::System.Double || (tmp is global::System.Int32) || (tmp is global::System.UInt32)));
				cond2 = !(cond3);
			}
			
			bool cond4 = (cond && cond2);
			if (cond4)
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", ((string) (null))));
			}
			
			// Comparing with 0 rejects zero and negatives: time 0 throws, time 0.5 passes.
			if ((cond && (int) (global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), 0)) <= 0))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", ((string) (null))));
			}
			
			// Reads the friend's stored record, or, when the key is absent, a default with an
			// empty habitat list and zeroed numeric fields.
			object oldHelpInfo = ( (global::haxe.root.globals.context.storage.has_property(((string) (global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("player.friend_info.", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "friend_id", 225797724, true))), ".help_info"))))) ? (global::haxe.root.globals.context.storage.getProperty(((string) (global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("player.friend_info.", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "friend_id", 225797724, true))), ".help_info"))), true)) : (new global::haxe.lang.DynamicObject(new int[]{379347488}, new object[]{new global::haxe.root.Array<int>(new int[0])}, new int[]{1306778322, 1473246273}, new double[]{0, 0})) );
			object helpInfo = default(object);
			// With no earlier record this is 0.
			int item_id = ((int) (global::haxe.lang.Runtime.getField_f(oldHelpInfo, "last_help_item_id", 1306778322, true)) );
			global::haxe.root.Array<int> habitat_ids = ((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(args, "habitat_ids", 379347488, true)) ))) );
			global::haxe.lang.Null<double> time = global::haxe.lang.Null<object>.ofDynamic<double>(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true));
			// habitat_ids and time are replaced wholesale by the values from args, not merged with
			// the old ones; only last_help_item_id carries over.
			helpInfo = new global::haxe.lang.DynamicObject(new int[]{379347488, 1473246273}, new object[]{habitat_ids, time.toDynamic()}, new int[]{1306778322}, new double[]{((double) (item_id) )});
			global::haxe.root.globals.context.storage.set_property(((string) (global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("player.friend_info.", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "friend_id", 225797724, true))), ".help_info"))), helpInfo);
		}
		
		
		/// <summary>
		/// Resolves the hash of execute to a closure bound to this instance; other hashes go to the
		/// base lookup.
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
		/// Runs execute with dynargs[0] and returns null, since execute has no result; unknown
		/// hashes fall through to the base class.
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
