/*
 * Two cheat commands that validate a loosely typed args object and then change shared game state
 * held in the global context. RemoveObstaclesCommand turns the items_type argument into a list of
 * map item definition ids through getDefsByFilters. It then passes each id to removeItemsByTypeId,
 * which deletes every placed map item of that type. SetLevelCommand reads the XP threshold of the
 * requested level from the level definitions and grants the player the missing XP. Both classes
 * check an optional time field with the same rule, and both expose their methods to dynamic
 * callers through __hx_getField and __hx_invokeField.
 */
using System;

namespace mimevel.commands.cheats {
	/// <summary>
	/// Keeps no fields, so any number of instances behave alike; all of its work goes through the
	/// global context.
	/// </summary>
	public class RemoveObstaclesCommand : global::haxe.lang.HxObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object> {
		/// <summary>
		/// Constructor overload that runs no initialisation at all, kept apart from the
		/// parameterless path.
		/// </summary>
		public    RemoveObstaclesCommand(global::haxe.lang.EmptyObject empty) {
		}
		
		
		/// <summary>
		/// Routes through the static initialiser, which holds no steps for this class.
		/// </summary>
		public RemoveObstaclesCommand() {
			global::mimevel.commands.cheats.RemoveObstaclesCommand.__hx_ctor_mimevel_commands_cheats_RemoveObstaclesCommand(this);
		}
		
		
		public static   void __hx_ctor_mimevel_commands_cheats_RemoveObstaclesCommand(global::mimevel.commands.cheats.RemoveObstaclesCommand __hx_this) {
		}
		
		
		/// <summary>
		/// Returns the instance itself for any requested T_c; no conversion or check happens.
		/// </summary>
		public virtual object mimevel_core_ICommand_cast<T_c>() {
			return ((object) (this) );
		}
		
		
		/// <summary>
		/// Validation runs fully before any item is removed, so a bad argument throws while the map
		/// is still untouched. Errors are raised as wrapped HaxeExceptions carrying Russian
		/// messages.
		/// </summary>
		public virtual void execute(object args) {
			// items_type is required and must be a string; it selects which obstacle definitions
			// are removed.
			if ( ! (global::haxe.root.Reflect.hasField(args, "items_type")) ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.items_type: Отсутствует обязательное поле : items_type", default(string)));
			}
			
			if ( ! ((global::haxe.lang.Runtime.getField(args, "items_type", ((int) (882762393) ), true) is string) ) ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.items_type: Значение должно быть строкой", default(string)));
			}
			
			// time is optional here, but when present it has to be a double, int or uint. Any
			// other type, including a numeric string, throws.
			bool cond = global::haxe.root.Reflect.hasField(args, "time");
			bool condResult = false;
			if ( cond ) {
				bool cond1 = false;
				object tmp = global::haxe.lang.Runtime.getField(args, "time", ((int) (1291635725) ), true);
				cond1 = ( ( ( tmp is double ) || ( tmp is int ) ) || ( tmp is uint ) );
				condResult = ( ! ( cond1 ) );
			}
			
			bool cond2 = ( cond && condResult );
			if ( cond2 ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", default(string)));
			}
			
			// This check runs only when "time" is present, so a missing time gets through as
			// optional.
			if ( cond && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", ((int) (1291635725) ), true), ((object) (0) )) <= 0 ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", default(string)));
			}
			
			// The first argument is passed as "obstacles". Example: with definitions tree_oak and
			// rock_big both filtered as obstacles, items_type "trees" yields [tree_oak] and "all"
			// yields both.
			global::haxe.root.Array<object> items = this.getDefsByFilters("obstacles", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "items_type", ((int) (882762393) ), true)));
			{
				int _g_current = 0;
				// Each definition id is handled on its own, so items of earlier types are already
				// gone if a later removal throws.
				while (( _g_current < items.length )) {
					string type_id = global::haxe.lang.Runtime.toString(items[_g_current]);
					_g_current++;
					this.removeItemsByTypeId(type_id);
				}
			}
			
		}
		
		
		/// <summary>
		/// Reads every item uid of the given type from the map, then removes them one by one with a
		/// null second argument. A type with no placed items leaves the map unchanged.
		/// </summary>
		public virtual void removeItemsByTypeId(string typeId) {
			global::haxe.root.Array<int> items = global::haxe.root.globals.context.map.items.getItemsByType(typeId);
			{
				int _g_current = 0;
				while (( _g_current < items.length )) {
					int uid = items[_g_current];
					_g_current++;
					global::haxe.root.globals.context.map.items.removeItem(uid, null);
				}
			}
			
		}
		
		
		/// <summary>
		/// Scans every id listed under map_items in the definitions and keeps those whose
		/// definition has filter equal to "obstacles". addition_filter then narrows that set.
		/// </summary>
		public virtual global::haxe.root.Array<object> getDefsByFilters(string filter, string addition_filter) {
			// A null addition_filter is treated the same as "all".
			if (string.Equals(addition_filter, default(string))) {
				addition_filter = "all";
			}
			
			global::haxe.root.Array<object> defs = global::haxe.root.globals.context.defs.list_defs("map_items");
			global::haxe.root.Array<object> list = new global::haxe.root.Array<object>(new object[]{});
			{
				int _g_current = 0;
				while (( _g_current < defs.length )) {
					string def_id = global::haxe.lang.Runtime.toString(defs[_g_current]);
					_g_current++;
					// The property lookup uses the path map_items then def_id; definitions whose
					// filter differs, or is missing, are skipped.
					if ( ! (string.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", def_id}))), "filter", ((int) (87367608) ), true)), "obstacles")) ) {
						continue;
					}
					
					// Only "all" and "trees" select anything. Any other value, for example
					// "rocks", skips every definition and returns an empty list.
					if ( ! (string.Equals(addition_filter, "all")) ) {
						if ( ! (string.Equals(addition_filter, "trees")) ) {
							continue;
						}
						
						// Case-sensitive substring match anywhere in the id, so big_tree_2 is kept
						// but Tree_1 is not.
						if (( global::haxe.lang.StringExt.indexOf(def_id, "tree", default(global::haxe.lang.Null<int>)) < 0 )) {
							continue;
						}
						
					}
					
					// The result keeps the order of the definition list.
					list.push(def_id);
				}
			}
			
			return list;
		}
		
		
		/// <summary>
		/// Dynamic field lookup by name hash: each known method comes back as a Closure bound to
		/// this instance, and unknown hashes fall to the base class.
		/// </summary>
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
			switch (hash) {
				case 362238272:
				{
					return new global::haxe.lang.Closure(((global::mimevel.commands.cheats.RemoveObstaclesCommand) (this) ), "getDefsByFilters", 362238272);
				}
				
				
				case 910875560:
				{
					return new global::haxe.lang.Closure(((global::mimevel.commands.cheats.RemoveObstaclesCommand) (this) ), "removeItemsByTypeId", 910875560);
				}
				
				
				case 1275922997:
				{
					return new global::haxe.lang.Closure(((global::mimevel.commands.cheats.RemoveObstaclesCommand) (this) ), "execute", 1275922997);
				}
				
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Dynamic call by name hash. Arguments are converted with Runtime.toString before the
		/// typed method runs.
		/// </summary>
		public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs) {
			switch (hash) {
				case 362238272:
				{
					return this.getDefsByFilters(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toString(dynargs[1]));
				}
				
				
				case 910875560:
				{
					this.removeItemsByTypeId(global::haxe.lang.Runtime.toString(dynargs[0]));
					break;
				}
				
				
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
			
			// Void methods reach this line, so dynamic callers get null from them.
			return null;
		}
		
		
	}
}


namespace mimevel.commands.cheats {
	/// <summary>
	/// Cheat command that raises the player to a given level by adding XP; it keeps no state of its
	/// own.
	/// </summary>
	public class SetLevelCommand : global::haxe.lang.HxObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object> {
		public    SetLevelCommand(global::haxe.lang.EmptyObject empty) {
		}
		
		
		public SetLevelCommand() {
			global::mimevel.commands.cheats.SetLevelCommand.__hx_ctor_mimevel_commands_cheats_SetLevelCommand(this);
		}
		
		
		public static   void __hx_ctor_mimevel_commands_cheats_SetLevelCommand(global::mimevel.commands.cheats.SetLevelCommand __hx_this) {
		}
		
		
		public virtual object mimevel_core_ICommand_cast<T_c>() {
			return ((object) (this) );
		}
		
		
		/// <summary>
		/// Checks level and time first, then computes and applies the XP difference, so invalid
		/// input never reaches the player.
		/// </summary>
		public virtual void execute(object args) {
			// level is required.
			if ( ! (global::haxe.root.Reflect.hasField(args, "level")) ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.level: Отсутствует обязательное поле : level", default(string)));
			}
			
			object levelValue = global::haxe.lang.Runtime.getField(args, "level", ((int) (1919096196) ), true);
			// A value that is not an int is still accepted when it is a number that passes the
			// whole-number test. That test takes % 1 on the double value, so a fraction such as
			// 3.7 is rejected before the lookup below.
			bool tmp = ( ( ( levelValue is int ) || ( levelValue is uint ) ) || global::haxe.lang.Runtime.isInt(levelValue) );
			// cond is true only when the value is not already an int; only then does the number
			// and whole-number test below run.
			bool cond = ( ! ( tmp ) );
			bool condResult = false;
			if ( cond ) {
				bool tmp1 = false;
				object levelNumber = global::haxe.lang.Runtime.getField(args, "level", ((int) (1919096196) ), true);
				bool isNumber = ( ( levelNumber is double ) || ( ( levelNumber is int ) || ( levelNumber is uint ) ) );
				bool isWholeResult = false;
				if ( isNumber ) {
					isWholeResult = ( global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "level", ((int) (1919096196) ), true)) % 1 == 0 );
				}
				
				tmp1 = isNumber && isWholeResult;
				condResult = ( ! ( tmp1 ) );
			}
			
			// Throws when level is neither an int nor a whole-valued number. A string such as "3"
			// fails because it is not a number.
			if ( cond && condResult ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.level: Значение должно быть целым", default(string)));
			}
			
			// Optional time follows the same type rule as RemoveObstaclesCommand: double, int or
			// uint.
			bool cond1 = global::haxe.root.Reflect.hasField(args, "time");
			bool condResult1 = false;
			if ( cond1 ) {
				bool isNumber = false;
				object tmp2 = global::haxe.lang.Runtime.getField(args, "time", ((int) (1291635725) ), true);
				isNumber = ( ( ( tmp2 is double ) || ( tmp2 is int ) ) || ( tmp2 is uint ) );
				condResult1 = ( ! ( isNumber ) );
			}
			
			bool cond2 = ( cond1 && condResult1 );
			if ( cond2 ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", default(string)));
			}
			
			// Same time rule as RemoveObstaclesCommand: when present it has to be numeric and
			// greater than zero. This compare runs only when "time" is present.
			if ( cond1 && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", ((int) (1291635725) ), true), ((object) (0) )) <= 0 ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", default(string)));
			}
			
			// The level list is read from the definitions under levels, and the cast expects an
			// array.
			global::haxe.root.Array<object> levels = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.CopyObject.copyObject<object>(((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"levels"})))) )) ))) ))) );
			// Levels are 1-based. Example: level 3 reads levels[2].xp, which is truncated to int.
			int xp_to_assign = ((int) (global::haxe.lang.Runtime.getField_f(levels[((int) (((int) (global::haxe.lang.Runtime.getField_f(args, "level", ((int) (1919096196) ), true) - 1) )) )], "xp", ((int) (26872) ), true)) );
			// A player with no stored player.exp counts as having 0 XP.
			double xpForCurrentLevel = ((bool) (global::haxe.root.globals.context.storage.has_property("player.exp")) ) ? (global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("player.exp", true))) : (((double) (0) ));
			// The double difference is truncated toward zero. Example: target 500 and current
			// 320.5 give 179.5, which becomes 179.
			int diff = ((int) (xp_to_assign - xpForCurrentLevel) );
			// Asking for a level whose threshold is below the current XP throws. Asking for the
			// current threshold gives diff 0 and still calls add_xp.
			if (( diff < 0 )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Идем на понижение уровня ?", default(string)));
			}
			
			// XP is granted through add_xp rather than by writing player.exp directly, with the
			// second argument left at its default.
			global::haxe.root.globals.context.player.add_xp(diff, default(global::haxe.root.Array<object>));
		}
		
		
		/// <summary>
		/// Only execute is exposed dynamically; any other hash goes to the base class.
		/// </summary>
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
			switch (hash) {
				case 1275922997:
				{
					return new global::haxe.lang.Closure(((global::mimevel.commands.cheats.SetLevelCommand) (this) ), "execute", 1275922997);
				}
				
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
			
		}
		
		
		/// <summary>
		/// execute is void, so a dynamic call to it returns null.
		/// </summary>
		public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs) {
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
			
			return null;
		}
		
		
	}
}
