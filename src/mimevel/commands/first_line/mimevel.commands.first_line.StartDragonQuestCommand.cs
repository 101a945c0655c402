/*
 * Validates item_id and an optional time on a dynamic argument object, then starts the quest tied
 * to a map item's type. The item's type_id is read from global storage, and its quest_id is looked
 * up in the definitions under map_items. The quest is cleared from the done entries, marked
 * accessible and accepted with the request time. The item's bought_dragon list is then emptied and
 * its state set to 0, while __hx_getField and __hx_invokeField route dynamic calls to execute.
 */
using System;

namespace mimevel.commands.first_line {
	public class StartDragonQuestCommand : haxe.lang.HxObject, haxe.lang.IHxObject, haxe.lang.IGenericObject, mimevel.core.ICommand, mimevel.core.ICommand<object> {
		
		public StartDragonQuestCommand(haxe.lang.EmptyObject empty)
		{
		}
		
		
		public StartDragonQuestCommand() {
			unchecked {
				global::mimevel.commands.first_line.StartDragonQuestCommand.__hx_ctor_mimevel_commands_first_line_StartDragonQuestCommand(this);
			}
		}
		
		
		public static void __hx_ctor_mimevel_commands_first_line_StartDragonQuestCommand(global::mimevel.commands.first_line.StartDragonQuestCommand __hx_this) {
		}
		
		
		/// <summary>
		/// Returns this unchanged for every T_c.
		/// </summary>
		public virtual object mimevel_core_ICommand_cast<T_c>() {
			return ((object) (this) );
		}
		
		
		/// <summary>
		/// All checks throw before the first storage write, so an invalid request changes no stored
		/// value.
		/// </summary>
		public virtual void execute(object args) {
			if (( ! (( global::haxe.root.Reflect.hasField(((object) (args) ), "item_id") )) )) {
				throw global::haxe.lang.HaxeException.wrap(((object) (new global::haxe.root.Error("args.item_id: Отсутствует обязательное поле : item_id", ((string) (null) ))) ));
			}
			
			// Whole-number test: 8 or 8.0 passes, while 8.5 fails because 8.5 % 1 is 0.5.
			bool a = false;
			object b = global::haxe.lang.Runtime.getField(((object) (args) ), "item_id", 1602280135, true);
			a = ( ( b is int || b is uint ) || global::haxe.lang.Runtime.isInt(b) );
			bool c = ( ! (( a )) );
			bool d = false;
			if (c) {
				bool e = false;
				object f = global::haxe.lang.Runtime.getField(((object) (args) ), "item_id", 1602280135, true);
				e = ( ( f is double || f is int || f is uint ) );
				bool g = false;
				if (e) {
					g = ( ( global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(((object) (args) ), "item_id", 1602280135, true)) % 1 ) == 0 );
				}
				
				bool h = ( ( e ) && ( g ) );
				d = ( ! (( h )) );
			}
			
			bool i = ( ( c ) && ( d ) );
			if (i) {
				throw global::haxe.lang.HaxeException.wrap(((object) (new global::haxe.root.Error("args.item_id: Значение должно быть целым", ((string) (null) ))) ));
			}
			
			// item_id is read as an int and must be greater than 0, so 0 and negative values
			// throw.
			if (( global::haxe.lang.Runtime.compare(((object) (((int)(global::haxe.lang.Runtime.getField_f(((object) (args) ), "item_id", 1602280135, true)) )) ), ((object) (((int)(0))) )) <= 0 )) {
				throw global::haxe.lang.HaxeException.wrap(((object) (new global::haxe.root.Error("args.item_id: Значение должно быть больше 0", ((string) (null) ))) ));
			}
			
			// time is optional, but when present it must be a number, and the check below also
			// requires it to be positive.
			bool j = ( global::haxe.root.Reflect.hasField(((object) (args) ), "time") );
			bool k = false;
			if (j) {
				bool l = false;
				object m = global::haxe.lang.Runtime.getField(((object) (args) ), "time", 1291635725, true);
				l = ( ( m is double || m is int || m is uint ) );
				k = ( ! (( l )) );
			}
			
			bool n = ( ( j ) && ( k ) );
			if (n) {
				throw global::haxe.lang.HaxeException.wrap(((object) (new global::haxe.root.Error("args.time: Значение должно быть числом", ((string) (null) ))) ));
			}
			
			// time must be positive when present; an absent time is skipped.
			if (( j && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(((object) (args) ), "time", 1291635725, true), ((object) (((int)(0))) )) <= 0 )) {
				throw global::haxe.lang.HaxeException.wrap(((object) (new global::haxe.root.Error("args.time: Значение должно быть больше 0", ((string) (null) ))) ));
			}
			
			// For item_id 12 the path read is map.items.12.type_id; the value is turned into a
			// string to key the definitions.
			string typeId = global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty(((string) (( "map.items." + global::haxe.lang.Runtime.toString(((object) (((int)(global::haxe.lang.Runtime.getField_f(((object) (args) ), "item_id", 1602280135, true)) )) )) )) + ".type_id" ), true));
			// searchProperty is given the path map_items, then the type id, then quest_id; the
			// result becomes the key in the storage paths below.
			string questId = global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{((object) ("map_items") ), ((object) (typeId) ), ((object) ("quest_id") )})));
			// The done entry is set to null and the accessible flag to true before acceptQuest
			// runs, so both storage entries are already in place during that call.
			global::haxe.root.globals.context.storage.set_property(((string) (("quests.done." + ((string) (questId) ))) ), default(object));
			global::haxe.root.globals.context.storage.set_property(((string) (("quests.accessible." + ((string) (questId) ))) ), ((object) (true) ));
			global::haxe.root.globals.context.quest.acceptQuest(((string) (questId) ), global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(((object) (args) ), "time", 1291635725, true)));
			// Replaces this item's bought_dragon list with an empty array.
			global::haxe.root.globals.context.storage.set_property(((string) (( "map.items." + global::haxe.lang.Runtime.toString(((object) (((int)(global::haxe.lang.Runtime.getField_f(((object) (args) ), "item_id", 1602280135, true)) )) )) )) + ".bought_dragon" ), ((object) (new global::haxe.root.Array<object>(new object[]{})) ));
			// Moves the item to state 0 at the request time; the three trailing arguments are
			// passed as empty nullable values.
			global::haxe.root.globals.context.map.changeMapItemState(((int) (((int)(global::haxe.lang.Runtime.getField_f(((object) (args) ), "item_id", 1602280135, true)) )) ), 0, global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(((object) (args) ), "time", 1291635725, true)), default(global::haxe.lang.Null<double>), default(global::haxe.lang.Null<double>), default(global::haxe.lang.Null<bool>));
		}
		
		
		/// <summary>
		/// A lookup of execute by its hash returns a closure bound to this instance; other fields
		/// go to the base class.
		/// </summary>
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
			unchecked {
				int idx = hash;
				if ((((int) (idx) ) == 1275922997)) {
					return ((object) (new global::haxe.lang.Closure(this, "execute", 1275922997)) );
				}
				else {
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
			}
		}
		
		
		/// <summary>
		/// Invokes execute with the first dynamic argument and returns null; other fields go to the
		/// base class.
		/// </summary>
		public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs) {
			unchecked {
				int idx = hash;
				if ((((int) (idx) ) == 1275922997)) {
					this.execute(((object) (dynargs[0]) ));
				}
				else {
					return base.__hx_invokeField(field, hash, dynargs);
				}
				
				return default(object);
			}
		}
		
	}
}
