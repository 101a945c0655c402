/*
 * Collects a map item and then advances it to its next state. The item's type_id is read from
 * storage, and the reward definition for that type is copied out of defs and credited through
 * player.rewards.add under "collect". The item is then moved to the next_state that defs lists for
 * its current state, stamped with args.time. Storage paths take the form "map.items.<item_id>...",
 * and defs are searched with arrays of keys.
 */
using System;

namespace mimevel.commands.first_line {
	public class ClickCommand___hx_ctor_mimevel_commands_first_line_ClickCommand_79__Fun : haxe.lang.Function {
		public static mimevel.commands.first_line.ClickCommand___hx_ctor_mimevel_commands_first_line_ClickCommand_79__Fun __hx_current;
		
		public ClickCommand___hx_ctor_mimevel_commands_first_line_ClickCommand_79__Fun() : base(1, 0) {}
		
		public override object __hx_invoke1_o(double __fn_float1, object __fn_dyn1) {
			object args = (( __fn_dyn1 == global::haxe.lang.Runtime.undefined ) ? ((object) (__fn_float1)) : __fn_dyn1);
			string itemTypeId = global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ))), ".type_id"), true));
			// For a type_id "t", the defs path is ["map_items", "t", "rewards"]; the result passes
			// through CopyObject.copyObject before it is credited.
			object data = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", itemTypeId, "rewards"})));
			global::haxe.root.globals.context.player.rewards.add(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ), data, "collect", default(global::haxe.root.Array<object>), new global::haxe.lang.Null<int>(31, true));
			// The current state is read before changeMapItemState runs, because that call replaces
			// it; for example, state_id 1 selects defs map_items/<type>/states/"1"/next_state
			// through Std.string.
			int oldStateId = global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ))), ".state.state_id"), true));
			int moveTo = global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", itemTypeId, "states", global::haxe.root.Std.@string(oldStateId), "next_state"})));
			global::haxe.root.globals.context.map.changeMapItemState(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ), moveTo, global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)), default(global::haxe.lang.Null<double>), default(global::haxe.lang.Null<double>), default(global::haxe.lang.Null<bool>));
			return null;
		}
	}
}
