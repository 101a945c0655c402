/*
 * Records one invite time per friend. For each id in friend_ids it writes the args time to storage
 * under player.friend_invite_dates.<id>. friend_ids is only checked for presence, not for type.
 * time is optional, but when given it must be a number above 0.
 */
using System;
namespace mimevel.commands.first_line
{
	public class SaveFriendsInviteDateCommand : global::haxe.lang.HxObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object>
	{
		public SaveFriendsInviteDateCommand(global::haxe.lang.EmptyObject empty)
		{
		}
		
		public SaveFriendsInviteDateCommand()
		{
			global::mimevel.commands.first_line.SaveFriendsInviteDateCommand.__hx_ctor_mimevel_commands_first_line_SaveFriendsInviteDateCommand(this);
		}
		
		public static void __hx_ctor_mimevel_commands_first_line_SaveFriendsInviteDateCommand(global::mimevel.commands.first_line.SaveFriendsInviteDateCommand __hx_this)
		{
		}
		
		
		public virtual object mimevel_core_ICommand_cast<T_c>()
		{
			return this;
		}
		
		
		public virtual void execute(object args)
		{
			// friend_ids must exist; its elements are not type-checked, and each is turned into a
			// string to build its key.
			if (( ! (((bool) (global::haxe.root.Reflect.hasField(args, "friend_ids")) )) )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.friend_ids: Отсутствует обязательное поле : friend_ids", null));
			}
			
			bool hasTime = global::haxe.root.Reflect.hasField(args, "time");
			bool timeNotNumber = false;
			if (hasTime) {
				object timeValue = global::haxe.lang.Runtime.getField(args, "time", 1291635725, true);
				bool timeIsNumber = ( ( timeValue is double ) || ( ( timeValue is int ) || ( timeValue is uint ) ) );
				timeNotNumber = ( ! (timeIsNumber) );
			}
			if (( hasTime && timeNotNumber )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", null));
			}
			
			if ((hasTime && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), ((int) (0) )) <= 0)) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", null));
			}
			
			{
				int index = 0;
				// The field is cast to an array. An empty list writes nothing, and a repeated id
				// writes the same key again with the same time.
				global::haxe.root.Array<object> friendIds = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(args, "friend_ids", 960768663, true)) ))) );
				while (( (index < friendIds.length) )) {
					string friendId = global::haxe.lang.Runtime.toString(friendIds[index]);
					 ++index;
					// The time value is stored as read from args with no conversion, so its number
					// type is kept.
					global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("player.friend_invite_dates.", friendId), global::haxe.lang.Runtime.getField(args, "time", 1291635725, true));
				}
				
			}
			
		}
		
		
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			switch (hash) {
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
		/// Calls execute with the first dynamic argument; other hashes fall through to the base.
		/// </summary>
		public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs)
		{
			switch (hash) {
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
			
			return default(object);
		}
		
	}
}
