/*
 * Sprays (consumes) a dragon placed on the map into a reward of essences stored on a map item,
 * here called the magic lab. execute validates the args, looks up how many essences the dragon
 * yields from its element count and evolution counter, and adjusts that count with perk and token
 * bonuses. It then weights each eligible essence by its cooldown and the rare perk, and draws
 * essences one at a time in proportion to weight. Finally it writes the reward and per-essence
 * timestamps into storage, advances the item's state, and removes the dragon. The timestamps
 * written here are what later sprays read to decide between max and min weight.
 */
using System;
using haxe.root;

namespace mimevel.commands.first_line {
	public class SprayMapDragonCommand : global::haxe.lang.HxObject, global::haxe.lang.IHxObject, global::haxe.lang.IGenericObject, mimevel.core.ICommand, mimevel.core.ICommand<object> {
		
		/// <summary>
		/// Builds an instance without running the static constructor body.
		/// </summary>
		public SprayMapDragonCommand(global::haxe.lang.EmptyObject empty) {
		}
		
		
		/// <summary>
		/// Delegates to the static constructor, whose body is empty, so a new command holds no
		/// state; every call to execute works only from its args and the shared context.
		/// </summary>
		public SprayMapDragonCommand() {
			global::mimevel.commands.first_line.SprayMapDragonCommand.__hx_ctor_mimevel_commands_first_line_SprayMapDragonCommand(((global::mimevel.commands.first_line.SprayMapDragonCommand) (this) ));
		}
		
		
		public static void __hx_ctor_mimevel_commands_first_line_SprayMapDragonCommand(global::mimevel.commands.first_line.SprayMapDragonCommand __hx_this) {
		}
		
		
		/// <summary>
		/// Returns the same instance whatever T_c is, so the cast changes only the static type.
		/// </summary>
		public virtual object mimevel_core_ICommand_cast<T_c>() {
			return this;
		}
		
		
		/// <summary>
		/// Checks every argument before touching storage, so a bad argument throws before anything
		/// is written. After validation it only reads until the upgrade completion, and the writes
		/// that follow depend on results computed first.
		/// </summary>
		public virtual void execute(object args) {
			if ( ! (global::haxe.root.Reflect.hasField(args, "dragon_id")) ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.dragon_id: Отсутствует обязательное поле : dragon_id", ((string) (null) )));
			}
			
			object dragonIdValue = global::haxe.lang.Runtime.getField(args, "dragon_id", 27282887, true);
			// A value passes as an integer if it is boxed as int or uint or if Runtime.isInt
			// accepts it; only values failing all three go on to the whole-number test below.
			bool dragonIdIsInt = ( ( dragonIdValue is int ) || ( dragonIdValue is uint ) || global::haxe.lang.Runtime.isInt(dragonIdValue) );
			bool dragonIdNotWhole = false;
			if ( ! (dragonIdIsInt) ) {
				bool dragonIdIsNumber = ( ( dragonIdValue is double ) || ( dragonIdValue is int ) || ( dragonIdValue is uint ) );
				bool dragonIdIsWhole = false;
				if (dragonIdIsNumber) {
					// The % 1 is taken on the double value, so only whole numbers pass; a value
					// like 3.7 is rejected, as are non-numbers.
					dragonIdIsWhole = ( ( global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "dragon_id", 27282887, true)) % 1 ) == 0 );
				}
				
				// True when the value is not a number at all, or is a number with a fractional
				// part.
				dragonIdNotWhole = ! (( dragonIdIsNumber && dragonIdIsWhole ));
			}
			
			// Throws only when both integer tests fail, so 7 and 7.0 pass while "7", 7.5 and null
			// are rejected.
			if (( ( ! (dragonIdIsInt) ) && dragonIdNotWhole )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.dragon_id: Значение должно быть целым", ((string) (null) )));
			}
			
			if ( ! (global::haxe.root.Reflect.hasField(args, "item_id")) ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Отсутствует обязательное поле : item_id", ((string) (null) )));
			}
			
			object itemIdValue = global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true);
			// Same integer test as for dragon_id, applied to item_id.
			bool itemIdIsInt = ( ( itemIdValue is int ) || ( itemIdValue is uint ) || global::haxe.lang.Runtime.isInt(itemIdValue) );
			bool itemIdNotWhole = false;
			if ( ! (itemIdIsInt) ) {
				bool itemIdIsNumber = ( ( itemIdValue is double ) || ( itemIdValue is int ) || ( itemIdValue is uint ) );
				bool itemIdIsWhole = false;
				if (itemIdIsNumber) {
					itemIdIsWhole = ( ( global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true)) % 1 ) == 0 );
				}
				
				itemIdNotWhole = ! (( itemIdIsNumber && itemIdIsWhole ));
			}
			
			if (( ( ! (itemIdIsInt) ) && itemIdNotWhole )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть целым", ((string) (null) )));
			}
			
			// Unlike dragon_id, item_id must also be positive: 0 and -3 both throw here.
			if ( (global::haxe.lang.Runtime.compare(((object) (((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) )) ), 0) <= 0)) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть больше 0", ((string) (null) )));
			}
			
			// time is optional at this point. When present it must be a number and, below, greater
			// than zero.
			bool hasTime = global::haxe.root.Reflect.hasField(args, "time");
			bool timeNotNumber = false;
			if (hasTime) {
				object timeValue = global::haxe.lang.Runtime.getField(args, "time", 1291635725, true);
				timeNotNumber = ! (( ( timeValue is double ) || ( timeValue is int ) || ( timeValue is uint ) ));
			}
			
			if (( hasTime && timeNotNumber )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", ((string) (null) )));
			}
			
			// This runs only when time is present, so a missing time passes; a present time must be
			// greater than 0.
			if ( (hasTime && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), 0) <= 0)) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", ((string) (null) )));
			}
			
			// Both ids must refer to existing map items before any storage reads, the item first
			// and then the dragon.
			global::haxe.root.globals.context.map.checkItemExists(((int) (global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true))) ));
			global::haxe.root.globals.context.map.checkItemExists(((int) (global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(args, "dragon_id", 27282887, true))) ));
			// time is read as a nullable double; its value later feeds the weight cooldown test
			// and the essences_time stamps.
			global::haxe.lang.Null<double> time = global::haxe.lang.Null<object>.ofDynamic<double>(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true));
			int id = ((int) (global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true))) );
			// The dragon record is read from the key "map.dragons.<id>", for example
			// "map.dragons.7" when dragon_id is 7.
			object dragonItem = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.dragons.", global::haxe.lang.Runtime.toString(((object) (((int) (global::haxe.lang.Runtime.getField_f(args, "dragon_id", 27282887, true)) )) ))), true);
			// The dragon's definition comes from map_items under the dragon's type_id; its
			// element_types and spray_time fields are used below.
			object deadDragonDef = CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(dragonItem, "type_id", 2027188096, true))})));
			object essencesTable = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
			// The whole resources table is loaded so that every resource can be checked for its
			// type in the loop.
			object defsResources = CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"resources"})));
			{
				int _g = 0;
				global::haxe.root.Array<object> _g1 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(defsResources);
				while (( _g < _g1.length )) {
					string resource = global::haxe.lang.Runtime.toString(_g1[_g]);
					 ++ _g;
					object resourceDef = global::haxe.root.Reflect.field(defsResources, resource);
					// Only resources whose resource_type is "essence" go into essencesTable. That
					// table is later the source of each essence's drop_scheme, is_rare and
					// is_global fields.
					if (string.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(resourceDef, "resource_type", 472942347, true)), "essence")) {
						global::haxe.root.Reflect.setField(essencesTable, resource, resourceDef);
					}
					
				}
				
			}
			
			// countElements turns the definition's element_types value into an element count,
			// which selects the row of the spray table below.
			int nElements = mimevel.modules.Dragons.countElements(((int) (global::haxe.lang.Runtime.getField_f(deadDragonDef, "element_types", 880876406, true)) ));
			// A dragon with no evolution_counter field counts as evolution 0.
			global::haxe.lang.Null<int> evolutionCount = ( global::haxe.root.Reflect.hasField(dragonItem, "evolution_counter") ? (global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.lang.Runtime.getField(dragonItem, "evolution_counter", 380003768, true))) : (new global::haxe.lang.Null<int>(0, true)) );
			// Looks up the spray amount at evolution_spray_essences[nElements -
			// 1][evolutionCount], both keys as strings. For example, a two-element dragon with
			// evolution counter 1 reads keys "1" and "1".
			global::haxe.lang.Null<int> nEssencesToGive = global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"common_data", "dragons", "evolution_spray_essences", global::haxe.root.Std.@string((nElements - 1)), global::haxe.root.Std.@string(evolutionCount.toDynamic())})));
			// A missing table entry throws, with nElements and evolutionCount in the message, so
			// the lookup result is known to have a value from here on.
			if ( ! (nEssencesToGive.hasValue)) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Отсутствуют настройки распыления для nElements=", global::haxe.lang.Runtime.toString(((object) (nElements) ))), " и evolutionCount="), global::haxe.lang.Runtime.toString(evolutionCount.toDynamic())), ((string) (null) )));
			}
			
			// A zero amount also throws. Spraying never proceeds without essences to give.
			if ( global::haxe.lang.Runtime.eq(nEssencesToGive.toDynamic(), 0)) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Невозможно распылить дракона если в резльтате не получаешь эсенций", ((string) (null) )));
			}
			
			// If the lab has an upgrade record, it is checked before the reward is built.
			if (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((object) (id) ))), ".upgrade")) ){
				object upgradeObject = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((object) (id) ))), ".upgrade"), true);
				// An upgrade whose start date is set but whose expiry date is 0 is completed
				// first, at the command's time.
				if (( ( global::haxe.lang.Runtime.getField_f(upgradeObject, "upgrade_start_date", 1930510446, true) != 0.0 ) && ( global::haxe.lang.Runtime.getField_f(upgradeObject, "upgrade_expires_date", 1680462492, true) == 0.0 ) )) {
					global::haxe.root.globals.context.map.items.completeItemUpgrade(id, global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)));
				}
				
			}
			
			// The bonuses are applied in a fixed order: double, then add, then tokens. For
			// example, 4 essences doubled to 8, plus an essence_bonus of 2 gives 10, and a winning
			// token roll gives 11. Swapping the first two steps would double the bonus as well.
			nEssencesToGive = new global::haxe.lang.Null<int>(this.applyDoubleEssencePerk(dragonItem, nEssencesToGive.@value), nEssencesToGive.hasValue);
			nEssencesToGive = new global::haxe.lang.Null<int>(this.applyBonusEssencePerk(dragonItem, nEssencesToGive.@value), nEssencesToGive.hasValue);
			nEssencesToGive = new global::haxe.lang.Null<int>(this.applyTokenBonus(dragonItem, nEssencesToGive.@value), nEssencesToGive.hasValue);
			// Weights are computed before this spray's essences_time stamps are written below, so
			// cooldowns use the timestamps from earlier sprays.
			object essenceWeights = this.getEssenceWeights(dragonItem, id, essencesTable, time.@value);
			// Draws the final count of essences by weight. The result maps each essence name to
			// how many times it was drawn.
			object essencesToGive = this.generateEssencesToGive(nEssencesToGive.@value, essenceWeights, essencesTable);
			// Stores the sprayed dragon's type_id on the lab item, because the dragon itself is
			// removed at the end.
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((object) (id) ))), ".spray_type_id"), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(dragonItem, "type_id", 2027188096, true)));
			// The reward is stored as an object with one field that holds the drawn counts.
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((object) (id) ))), ".reward"), new global::haxe.lang.DynamicObject(new int[]{967890917}, new object[]{essencesToGive}, new int[]{}, new double[]{}));
			{
				int _g2 = 0;
				global::haxe.root.Array<object> _g11 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, int>(essencesToGive);
				while (( _g2 < _g11.length )) {
					string essenceName = global::haxe.lang.Runtime.toString(_g11[_g2]);
					 ++ _g2;
					// Stamps each drawn essence with the current time. On the next spray that
					// essence uses min_weight until its cooldown has passed.
					global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((object) (id) ))), ".essences_time."), essenceName), time.toDynamic());
				}
				
			}
			
			// The state is read after the possible upgrade completion above, so the next state is
			// computed from whatever that step left in storage.
			object item = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((object) (id) ))), ".state"), true);
			global::haxe.lang.Null<int> temp = default(global::haxe.lang.Null<int>);
			// Moves the lab to state_id + 1 at the command's time. The definition's spray_time is
			// passed as a nullable double: if the field is absent, no value is passed.
			global::haxe.root.globals.context.map.changeMapItemState(((int) (global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true))) ), ((int) (( global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(item, "state_id", 1602706569, true)) + 1 )) ), global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)), new global::haxe.lang.Null<double>(-1.0, true), ( ( temp = global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.lang.Runtime.getField(deadDragonDef, "spray_time", 1181166431, true)) ).hasValue ? (new global::haxe.lang.Null<double>(temp.@value, true)) : (new global::haxe.lang.Null<double>(((double) (0) ), false)) ), default(global::haxe.lang.Null<bool>));
			// The dragon is removed only after its record and definition have been fully used.
			global::haxe.root.globals.context.map.dragons.remove_dragon(((int) (global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(args, "dragon_id", 27282887, true))) ), global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)));
			// The dragon count update is tagged with a spray reason built from the dragon's
			// type_id.
			global::haxe.root.globals.context.map.dragons.updateDragonCount(mimevel.modules._Reason.Reason_Impl_.createSprayDragon(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(dragonItem, "type_id", 2027188096, true))));
		}
		
		
		/// <summary>
		/// Builds a map from essence name to weight in two passes: first the essences listed under
		/// the dragon's map_items definition, then every essence marked is_global in essencesTable.
		/// Any essence whose weight works out to 0 is left out, so it can never be drawn.
		/// </summary>
		public virtual object getEssenceWeights(object dragon, int magicLabId, object essencesTable, double currentTime) {
			object essenceWeights = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
			// Only the keys of this essences entry are used; each key is looked up in
			// essencesTable for its drop scheme.
			object defsMapItemEssences = global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(dragon, "type_id", 2027188096, true)), "essences"}));
			{
				int _g = 0;
				global::haxe.root.Array<object> _g1 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, int>(defsMapItemEssences);
				while (( _g < _g1.length )) {
					string essenceName = global::haxe.lang.Runtime.toString(_g1[_g]);
					 ++ _g;
					int essenceWeight = this.calculateEssenceWeight(essenceName, dragon, magicLabId, essencesTable, currentTime);
					if ( ! ((essenceWeight == 0))) {
						global::haxe.root.Reflect.setField(essenceWeights, essenceName, essenceWeight);
					}
					
				}
				
			}
			
			{
				int _g2 = 0;
				global::haxe.root.Array<object> _g11 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(essencesTable);
				while (( _g2 < _g11.length )) {
					string resource = global::haxe.lang.Runtime.toString(_g11[_g2]);
					 ++ _g2;
					object resourceDef = global::haxe.root.Reflect.field(essencesTable, resource);
					// Skips entries with no is_global field or with is_global false.
					if ( ! ((new global::haxe.lang.Null<bool>(( global::haxe.root.Reflect.hasField(resourceDef, "is_global") && global::haxe.lang.Runtime.toBool(global::haxe.lang.Runtime.getField(resourceDef, "is_global", 1289132120, true)) ), true).@value))) {
						continue;
					}
					
					int essenceWeight1 = this.calculateEssenceWeight(resource, dragon, magicLabId, essencesTable, currentTime);
					if (( essenceWeight1 == 0 )) {
						continue;
					}
					
					global::haxe.root.Reflect.setField(essenceWeights, resource, essenceWeight1);
				}
				
			}
			
			return essenceWeights;
		}
		
		
		/// <summary>
		/// Takes the cooldown-based weight from the essence's drop_scheme and, for an essence
		/// marked is_rare, scales it with the dragon's rare_essence perk.
		/// </summary>
		public virtual int calculateEssenceWeight(string essenceName, object dragon, int magicLabId, object essencesTable, double currentTime) {
			object essenceDef = global::haxe.root.Reflect.field(essencesTable, essenceName);
			int resultWeight = this.getEssenceWeightFromEssencesTable(essenceName, essenceDef, magicLabId, currentTime);
			if ((new global::haxe.lang.Null<bool>(( global::haxe.root.Reflect.hasField(essenceDef, "is_rare") && global::haxe.lang.Runtime.toBool(global::haxe.lang.Runtime.getField(essenceDef, "is_rare", 135110871, true)) ), true).@value)) {
				resultWeight = this.applyRareEssencePerk(dragon, resultWeight);
			}
			
			return resultWeight;
		}
		
		
		/// <summary>
		/// Picks between the two weights in the essence's drop_scheme, using the time stored under
		/// "map.items.&lt;lab&gt;.essences_time.&lt;name&gt;".
		/// </summary>
		public virtual int getEssenceWeightFromEssencesTable(string essenceName, object essenceDef, int magicLabId, double currentTime) {
			if ( ! (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((object) (magicLabId) ))), ".essences_time."), essenceName)) )  ) {
				// An essence never stamped on this lab always gets max_weight.
				return ((int) (global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(essenceDef, "drop_scheme", 604106101, true), "max_weight", 217109747, true))) );
			}
			
			// The elapsed time is truncated to an int before it is compared with cooldown. For
			// example, at time 1000 with a stamp of 900 and a cooldown of 200, the elapsed 100 is
			// below 200, so the essence falls through to min_weight. At time 1100 or later it gets
			// max_weight.
			if ( (global::haxe.lang.Runtime.compare(((object) (((int) (( currentTime - global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((object) (magicLabId) ))), ".essences_time."), essenceName), true)) )) )) ), ((object) (((int) (global::haxe.lang.Runtime.getField_f(global::haxe.lang.Runtime.getField(essenceDef, "drop_scheme", 604106101, true), "cooldown", 2040679339, true)) )) )) >= 0)) {
				return ((int) (global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(essenceDef, "drop_scheme", 604106101, true), "max_weight", 217109747, true))) );
			}
			
			return ((int) (global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(essenceDef, "drop_scheme", 604106101, true), "min_weight", 1753458629, true))) );
		}
		
		
		/// <summary>
		/// Draws essences one at a time by weighted roulette until nEssencesToGive have been given
		/// or no essence is left. It changes essenceWeights in place by deleting entries that hit
		/// their row limit.
		/// </summary>
		public virtual object generateEssencesToGive(int nEssencesToGive, object essenceWeights, object essencesTable) {
			object essencesToGive = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
			int totalWeight = 0;
			{
				int _g = 0;
				global::haxe.root.Array<object> _g1 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, int>(essenceWeights);
				while (( _g < _g1.length )) {
					string essenceName = global::haxe.lang.Runtime.toString(_g1[_g]);
					 ++ _g;
					// totalWeight is the sum of all starting weights and shrinks as essences are
					// removed.
					totalWeight += global::haxe.lang.Runtime.toInt(global::haxe.root.Reflect.field(essenceWeights, essenceName));
				}
				
			}
			
			{
				int _g2 = 0;
				while (( _g2 < nEssencesToGive )) {
					// The names are fetched again on each draw because refused essences are
					// deleted from the map.
					global::haxe.root.Array<object> essenceNames = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, int>(essenceWeights);
					if (( essenceNames.length <= 0 )) {
						break;
					}
					
					// Ordinal sorting fixes the walk order, so the same random value always
					// selects the same essence whatever order the keys are stored in.
					global::System.Array.Sort(((global::System.Array) (essenceNames.__a) ), 0, ((int) (essenceNames.length) ), ((global::System.Collections.IComparer) (global::System.StringComparer.Ordinal) ));
					int counter = 0;
					// The target is a point scaled to the current total weight. The walk below
					// picks the first essence whose running sum reaches it.
					double target = ( global::haxe.root.globals.context.random.get_random() * totalWeight );
					{
						int _g11 = 0;
						int _g21 = essenceNames.length;
						while (( _g11 < _g21 )) {
							string essenceName1 = global::haxe.lang.Runtime.toString(essenceNames[_g11]);
							 ++ _g11;
							counter += global::haxe.lang.Runtime.toInt(global::haxe.root.Reflect.field(essenceWeights, essenceName1));
							// The selection is cumulative. For example, with fire 30 and water 10
							// (total 40) and a target of 35, fire's running sum of 30 is below 35,
							// so the walk goes on and water, at 40, is picked.
							if (( target > counter )) {
								continue;
							}
							
							// A refused essence is removed from the pool and its weight taken off
							// the total. The draw is then repeated without counting toward the
							// amount.
							if ( ! ((this.canAddEssence(essenceName1, global::haxe.root.Reflect.field(essencesTable, essenceName1), essencesToGive)))) {
								totalWeight -= global::haxe.lang.Runtime.toInt(global::haxe.root.Reflect.field(essenceWeights, essenceName1));
								global::haxe.root.Reflect.deleteField(essenceWeights, essenceName1);
								break;
							}
							
							// Adds one to the essence's count, starting from 0 on its first draw.
							// Only a successful pick advances _g2.
							global::haxe.root.Reflect.setField(essencesToGive, essenceName1, ( ( global::haxe.root.Reflect.hasField(essencesToGive, essenceName1) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.Reflect.field(essencesToGive, essenceName1))) : 0 ) + 1 ));
							 ++ _g2;
							break;
						}
						
					}
					
				}
				
			}
			
			return essencesToGive;
		}
		
		
		/// <summary>
		/// Decides whether an essence may be drawn once more given its current count in this
		/// reward.
		/// </summary>
		public virtual bool canAddEssence(string essenceName, object essenceDef, object essencesToGive) {
			if ( ! (global::haxe.root.Reflect.hasField(essencesToGive, essenceName)) ) {
				return true;
			}
			
			// An essence not drawn yet, or one whose drop_scheme has no max_count_in_row, is
			// always allowed.
			if ( ! (global::haxe.root.Reflect.hasField(global::haxe.lang.Runtime.getField(essenceDef, "drop_scheme", 604106101, true), "max_count_in_row")) ) {
				return true;
			}
			
			// Otherwise the count must still be below the limit. With max_count_in_row 2, the
			// first two draws pass and a third is refused.
			return ( global::haxe.lang.Runtime.compare(global::haxe.root.Reflect.field(essencesToGive, essenceName), global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(essenceDef, "drop_scheme", 604106101, true), "max_count_in_row", 600055787, true)) < 0 );
		}
		
		
		/// <summary>
		/// Each "double_essence_chance" entry in the dragon's perks list adds one level. A dragon
		/// with no perks field, or no matching entries, keeps its amount.
		/// </summary>
		public virtual int applyDoubleEssencePerk(object dragon, int currentAmount) {
			if ( ! (global::haxe.root.Reflect.hasField(dragon, "perks")) ) {
				return currentAmount;
			}
			
			int skillLevel = 0;
			{
				int _g = 0;
				global::haxe.root.Array<object> _g1 = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(dragon, "perks", 1073374149, true)) ))) );
				while (( _g < _g1.length )) {
					string perkName = global::haxe.lang.Runtime.toString(_g1[_g]);
					 ++ _g;
					if (string.Equals(perkName, "double_essence_chance")) {
						 ++ skillLevel;
					}
					
				}
				
			}
			
			if ( (skillLevel == 0) ) {
				return currentAmount;
			}
			
			// The chance grows linearly with level. With a table value of 10 and two entries, the
			// amount doubles when get_random() * 100 is below 20.
			if ( (( ( global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"perks_table", "double_essence_chance", "value"}))).@value * skillLevel ) > ( global::haxe.root.globals.context.random.get_random() * 100.0 ) )) ) {
				return ( currentAmount * 2 );
			}
			
			return currentAmount;
		}
		
		
		/// <summary>
		/// Counts "essence_bonus" entries in the perks list the same way and adds a flat bonus per
		/// level.
		/// </summary>
		public virtual int applyBonusEssencePerk(object dragon, int currentAmount) {
			if ( ! (global::haxe.root.Reflect.hasField(dragon, "perks")) ) {
				return currentAmount;
			}
			
			int skillLevel = 0;
			{
				int _g = 0;
				global::haxe.root.Array<object> _g1 = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(dragon, "perks", 1073374149, true)) ))) );
				while (( _g < _g1.length )) {
					string perkName = global::haxe.lang.Runtime.toString(_g1[_g]);
					 ++ _g;
					if (string.Equals(perkName, "essence_bonus")) {
						 ++ skillLevel;
					}
					
				}
				
			}
			
			if ( (skillLevel <= 0) ) {
				return currentAmount;
			}
			
			// For example, 5 essences with a table value of 2 and three entries gives 5 + 6 = 11.
			return ( currentAmount + ( global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"perks_table", "essence_bonus", "value"}))).@value * skillLevel ) );
		}
		
		
		/// <summary>
		/// Raises a rare essence's weight by a percentage per "rare_essence" perk level.
		/// </summary>
		public virtual int applyRareEssencePerk(object dragon, int currentWeight) {
			if ( ! (global::haxe.root.Reflect.hasField(dragon, "perks")) ) {
				return currentWeight;
			}
			
			int skillLevel = 0;
			{
				int _g = 0;
				global::haxe.root.Array<object> _g1 = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(dragon, "perks", 1073374149, true)) ))) );
				while (( _g < _g1.length )) {
					string perkName = global::haxe.lang.Runtime.toString(_g1[_g]);
					 ++ _g;
					if (string.Equals(perkName, "rare_essence")) {
						 ++ skillLevel;
					}
					
				}
				
			}
			
			if ( (skillLevel == 0) ) {
				return currentWeight;
			}
			
			// Integer math truncates the result. A weight of 30 with a table value of 25 at level
			// 1 gives 30 * 125 / 100 = 37.
			return ( ( currentWeight * ( 100 + ( global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"perks_table", "rare_essence", "value"}))).@value * skillLevel ) ) ) / 100 );
		}
		
		
		/// <summary>
		/// Every bonus chance from the token system for this dragon type gets its own roll. Each
		/// roll that succeeds adds exactly one essence, so n chances can add up to n.
		/// </summary>
		public virtual int applyTokenBonus(object dragon, int currentAmount) {
			global::haxe.root.Array<double> bonus_chances = global::haxe.root.globals.context.tokens.getBonusValuesForDragon(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(dragon, "type_id", 2027188096, true)), "chance_to_get_additional_essence");
			{
				int _g = 0;
				while (( _g < bonus_chances.length )) {
					double chance = bonus_chances[_g];
					 ++ _g;
					if (( global::haxe.root.globals.context.random.get_random() < chance )) {
						 ++ currentAmount;
					}
					
				}
				
			}
			
			return currentAmount;
		}
		
		
		/// <summary>
		/// Returns a closure for each method of this class by its numeric case key, and defers
		/// every other key to the base class.
		/// </summary>
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
			unchecked {
				switch (hash) {
					case 1842727924:
					{
						return new global::haxe.lang.Closure(this, "applyTokenBonus", 1842727924);
					}
					
					
					case 799805262:
					{
						return new global::haxe.lang.Closure(this, "applyRareEssencePerk", 799805262);
					}
					
					
					case 1074032717:
					{
						return new global::haxe.lang.Closure(this, "applyBonusEssencePerk", 1074032717);
					}
					
					
					case 505323071:
					{
						return new global::haxe.lang.Closure(this, "applyDoubleEssencePerk", 505323071);
					}
					
					
					case 2113126943:
					{
						return new global::haxe.lang.Closure(this, "canAddEssence", 2113126943);
					}
					
					
					case 965379012:
					{
						return new global::haxe.lang.Closure(this, "generateEssencesToGive", 965379012);
					}
					
					
					case 126349135:
					{
						return new global::haxe.lang.Closure(this, "getEssenceWeightFromEssencesTable", 126349135);
					}
					
					
					case 1250365026:
					{
						return new global::haxe.lang.Closure(this, "calculateEssenceWeight", 1250365026);
					}
					
					
					case 2023532289:
					{
						return new global::haxe.lang.Closure(this, "getEssenceWeights", 2023532289);
					}
					
					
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
			
		}
		
		
		public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs) {
			switch (hash) {
				case 1842727924:
				{
					return this.applyTokenBonus(dynargs[0], global::haxe.lang.Runtime.toInt(dynargs[1]));
				}
				
				
				case 799805262:
				{
					return this.applyRareEssencePerk(dynargs[0], global::haxe.lang.Runtime.toInt(dynargs[1]));
				}
				
				
				case 1074032717:
				{
					return this.applyBonusEssencePerk(dynargs[0], global::haxe.lang.Runtime.toInt(dynargs[1]));
				}
				
				
				case 505323071:
				{
					return this.applyDoubleEssencePerk(dynargs[0], global::haxe.lang.Runtime.toInt(dynargs[1]));
				}
				
				
				case 2113126943:
				{
					return this.canAddEssence(global::haxe.lang.Runtime.toString(dynargs[0]), dynargs[1], dynargs[2]);
				}
				
				
				case 965379012:
				{
					return this.generateEssencesToGive(global::haxe.lang.Runtime.toInt(dynargs[0]), dynargs[1], dynargs[2]);
				}
				
				
				case 126349135:
				{
					return this.getEssenceWeightFromEssencesTable(global::haxe.lang.Runtime.toString(dynargs[0]), dynargs[1], global::haxe.lang.Runtime.toInt(dynargs[2]), global::haxe.lang.Runtime.toDouble(dynargs[3]));
				}
				
				
				case 1250365026:
				{
					return this.calculateEssenceWeight(global::haxe.lang.Runtime.toString(dynargs[0]), dynargs[1], global::haxe.lang.Runtime.toInt(dynargs[2]), dynargs[3], global::haxe.lang.Runtime.toDouble(dynargs[4]));
				}
				
				
				case 2023532289:
				{
					return this.getEssenceWeights(dynargs[0], global::haxe.lang.Runtime.toInt(dynargs[1]), dynargs[2], global::haxe.lang.Runtime.toDouble(dynargs[3]));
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
			
			// Reached only after execute, which returns nothing, so dynamic calls to execute yield
			// null.
			return null;
		}
		
	}
}
