/*
 * Moves a dragon from its current location to another map item after validating the args object
 * and checking stored state. execute requires a whole-number item_id above 0, a whole-number
 * location_id, and an optional positive numeric time. It then confirms in storage that the dragon
 * and the target item exist and that the dragon's state_id is at least 2. When the current
 * location's defs type is "habitat", cash is stored before the move, and that habitat's rates and
 * maximum cash are recomputed after it. Every successful call removes the dragon from the old
 * location, adds it to the new one and updates the dragon count.
 */
using System;
using mimevel.modules;
using haxe.root;
using mimevel.core;
using haxe.lang;
namespace mimevel.commands.first_line{
	/// <summary>
	/// Stateless command: each execute call works only from its args and the global context.
	/// </summary>
	public class PlaceDragonCommand : global::haxe.lang.HxObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object>{
		/// <summary>
		/// Allocates without running the construction body, which is empty, so both constructors
		/// yield the same object.
		/// </summary>
		public PlaceDragonCommand(global::haxe.lang.EmptyObject empty){
		}
		
		public PlaceDragonCommand(){
			global::mimevel.commands.first_line.PlaceDragonCommand.__hx_ctor_mimevel_commands_first_line_PlaceDragonCommand(this);
		}
		
		public static   void __hx_ctor_mimevel_commands_first_line_PlaceDragonCommand(global::mimevel.commands.first_line.PlaceDragonCommand __hx_this){
		}
		
		
		/// <summary>
		/// Any T_c yields this same instance.
		/// </summary>
		public virtual   object mimevel_core_ICommand_cast<T_c>(){
			return this;
		}
		
		
		/// <summary>
		/// Argument checks come first and throw before any storage is read. Storage checks then run
		/// before any state is changed, so a rejected move leaves the map as it was.
		/// </summary>
		public virtual   void execute(object args){
			if (( ! (global::haxe.root.Reflect.hasField(args, "item_id")) )){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Отсутствует обязательное поле : item_id", ((string) (null) )));
			}
			{
				object value = global::haxe.lang.Runtime.getField(args, "item_id", ((int) (1602280135) ), true);
				// Whole-number test: 12 or 12.0 passes, 12.5 throws "value must be an integer".
				bool isInteger = ( ( value is int ) || ( value is uint ) || global::haxe.lang.Runtime.isInt(value) );
				bool isWholeNumber = false;
				if (( ! (isInteger) )){
					bool isNumber = ( ( value is double ) || ( ( value is int ) || ( value is uint ) ) );
					if (isNumber){
						isWholeNumber = ( ( global::haxe.lang.Runtime.toDouble(value) % 1 ) == 0 );
					}
				}
				
				if (( ( ! (isInteger) ) && ( ! (isWholeNumber) ) )){
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть целым", ((string) (null) )));
				}
			}
			// The id is cast to int and must be above 0. For example, 0 or -1 throws.
			if (( global::haxe.lang.Runtime.compare(((object) (((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", ((int) (1602280135) ), true)) ))), ((object) (((int) (0) ))) ) <= 0 )){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть больше 0", ((string) (null) )));
			}
			if (( ! (global::haxe.root.Reflect.hasField(args, "location_id")) )){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.location_id: Отсутствует обязательное поле : location_id", ((string) (null) )));
			}
			{
				// location_id must be whole but, unlike item_id, is not required to be above 0
				// here. Whether it exists is checked later against storage.
				object value = global::haxe.lang.Runtime.getField(args, "location_id", ((int) (54727397) ), true);
				bool isInteger = ( ( value is int ) || ( value is uint ) || global::haxe.lang.Runtime.isInt(value) );
				bool isWholeNumber = false;
				if (( ! (isInteger) )){
					bool isNumber = ( ( value is double ) || ( ( value is int ) || ( value is uint ) ) );
					if (isNumber){
						isWholeNumber = ( ( global::haxe.lang.Runtime.toDouble(value) % 1 ) == 0 );
					}
				}
				
				if (( ( ! (isInteger) ) && ( ! (isWholeNumber) ) )){
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.location_id: Значение должно быть целым", ((string) (null) )));
				}
			}
			{
				// time is optional; if present it must be a double, int or uint, and the next
				// check requires it to be above 0.
				bool hasTime = global::haxe.root.Reflect.hasField(args, "time");
				bool timeIsNotNumber = false;
				if (hasTime){
					object timeValue = global::haxe.lang.Runtime.getField(args, "time", ((int) (1291635725) ), true);
					timeIsNotNumber = ( ! (( timeValue is double ) || ( ( timeValue is int ) || ( timeValue is uint ) )) );
				}
				
				if (( hasTime && timeIsNotNumber )){
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", ((string) (null) )));
				}
			}
			if (( global::haxe.root.Reflect.hasField(args, "time") && global::haxe.lang.Runtime.compare(((object) (global::haxe.lang.Runtime.getField(args, "time", ((int) (1291635725) ), true)) ), ((object) (((int) (0) ))) ) <= 0 )){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", ((string) (null) )));
			}
			// After validation, item_id names the dragon and location_id names the target.
			int dragonItemId = ((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", ((int) (1602280135) ), true)) );
			int targetHabitat = ((int) (global::haxe.lang.Runtime.getField_f(args, "location_id", ((int) (54727397) ), true)) );
			// time is kept as a Null<double>, and its @value is what the habitat and dragon calls
			// below receive.
			global::haxe.lang.Null<double> time = global::haxe.lang.Null<object>.ofDynamic<double>(global::haxe.lang.Runtime.getField(args, "time", ((int) (1291635725) ), true));
			// Storage keys are built by concatenation: dragon 12 is looked up as "map.dragons.12"
			// and target 5 as "map.items.5". A missing key throws with the id in the message.
			if (( ! (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("map.dragons.", global::haxe.lang.Runtime.toString(((object) (dragonItemId) ))))) )){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("No dragon to move (id = ", global::haxe.lang.Runtime.toString(((object) (dragonItemId) ))), ")"), ((string) (null) )));
			}
			if (( ! (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((object) (targetHabitat) ))))) )){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Nowhere to move dragon (id = ", global::haxe.lang.Runtime.toString(((object) (targetHabitat) ))), ")"), ((string) (null) )));
			}
			object dragon = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.dragons.", global::haxe.lang.Runtime.toString(((object) (dragonItemId) ))), true);
			// A stored state.state_id below 2 throws "Can't move dragon yet"; 2 and higher pass.
			if (( global::haxe.lang.Runtime.compare(((object) (((int) (global::haxe.lang.Runtime.getField_f(global::haxe.lang.Runtime.getField(dragon, "state", ((int) (67859985) ), true), "state_id", ((int) (1602706569) ), true)) ))), ((object) (((int) (2) ))) ) < 0 )){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Can't move dragon yet", ((string) (null) )));
			}
			// The old location comes from the stored dragon, not from args. Its type is then read
			// from "map.items.<previousHabitat>.type_id", e.g. "map.items.3.type_id".
			int previousHabitat = ((int) (global::haxe.lang.Runtime.getField_f(dragon, "location_id", ((int) (54727397) ), true)) );
			string previousHabitatTypeId = global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((object) (previousHabitat) ))), ".type_id"), true));
			// The type id is resolved through defs map_items, then <type_id>, then map_item_type.
			// The result is compared to "habitat" with exact, case-sensitive string equality; any
			// other value leaves the flag false.
			bool tryingToGetDragonsOut = string.Equals(global::haxe.lang.Runtime.toString(CopyObject.copyObject<object>(global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", previousHabitatTypeId, "map_item_type"}))))), "habitat");
			if (( (bool) (tryingToGetDragonsOut) )) {
				// Runs before removeDragonFromLocation, while the dragon is still recorded at the
				// previous habitat.
				global::haxe.root.globals.context.map.habitats.storeHabitatCash(((int) (previousHabitat) ), time.@value);
			}
			// Removal from the old location comes before adding to the target, both using the same
			// dragon id.
			global::haxe.root.globals.context.map.dragons.removeDragonFromLocation(dragonItemId, previousHabitat);
			global::haxe.root.globals.context.map.dragons.addDragonToLocation(dragonItemId, targetHabitat, time.@value);
			if (( (bool) (tryingToGetDragonsOut) )) {
				// The previous habitat's dragon rates are recomputed only when this dragon has at
				// least one other_rate_bonus perk, with false as the last argument.
				if (( global::haxe.root.globals.context.map.dragons.get_perk_count(dragon, "other_rate_bonus") > 0 )) {
					global::haxe.root.globals.context.map.dragons.recalculateHabitatDragonRates(((int) (previousHabitat) ), time.@value, ((bool) (false) ));
				}
				// The habitat's rate and then its maximum cash are updated after the dragon has
				// left. This call re-reads time from args as a double instead of using
				// time.@value.
				global::haxe.root.globals.context.map.habitats.updateHabitatRate(((int) (previousHabitat) ), global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", ((int) (1291635725) ), true)));
				global::haxe.root.globals.context.map.habitats.updateMaxCash(((int) (previousHabitat) ));
			}
			// Runs for every successful move, whatever the old location's type, with a reason
			// built from the dragon's stored type_id.
			global::haxe.root.globals.context.map.dragons.updateDragonCount(global::mimevel.modules._Reason.Reason_Impl_.createPlaceDragon(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(dragon, "type_id", ((int) (2027188096) ), true))));
		}
		
		
		/// <summary>
		/// Name lookup for the dynamic runtime: the execute key returns a Closure bound to this
		/// instance, and other fields use the base lookup.
		/// </summary>
		public override   object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties){
			switch (hash){
				case 1275922997:
				{
					return new global::haxe.lang.Closure(this, "execute", ((int) (1275922997) ));
				}
				
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Calls execute with dynargs[0] as args and returns null. Other names are delegated to the
		/// base class.
		/// </summary>
		public override   object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs){
			switch (hash){
				case 1275922997:
				{
					this.execute(((object) (dynargs[0]) ));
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
