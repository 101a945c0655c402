/*
 * Validates a loosely typed argument object and then assigns up to three dragons to clear an
 * obstacle on the map. Each field check throws a wrapped Haxe error on the first failure. State is
 * read and written through a shared global context (map, storage, defs, market). The per-slot
 * dragon list built from id_1 to id_3 is matched by position against the obstacle definition's
 * clean_dragons.dragons list. The loop skips slots already filled by a bought dragon. At the end,
 * the obstacle's assigned dragons, an optional purchase and its next state are written, using a
 * watch duration that dragon perks can shorten.
 */
using System;
using haxe.lang;
namespace mimevel.commands.first_line{
	/// <summary>
	/// Command with no instance state; every call to execute works only on its argument and the
	/// global context, so one instance can be reused.
	/// </summary>
	public class CleanObstacleDragonCommand : global::haxe.lang.HxObject, global::haxe.lang.IHxObject, global::haxe.lang.IGenericObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object> {
		public CleanObstacleDragonCommand(global::haxe.lang.EmptyObject empty){
		}
		
		
		public CleanObstacleDragonCommand(){
			global::mimevel.commands.first_line.CleanObstacleDragonCommand.__hx_ctor_mimevel_commands_first_line_CleanObstacleDragonCommand(this);
		}
		
		
		/// <summary>
		/// Empty body: there are no fields to initialise, so both constructors leave the object in
		/// the same state.
		/// </summary>
		public static   void __hx_ctor_mimevel_commands_first_line_CleanObstacleDragonCommand(global::mimevel.commands.first_line.CleanObstacleDragonCommand __hx_this){
		}
		
		
		/// <summary>
		/// Returns this instance unchanged whatever T_c is.
		/// </summary>
		public virtual   object mimevel_core_ICommand_cast<T_c>(){
			return this;
		}
		
		
		/// <summary>
		/// Every check below runs before any state is changed, up to the dragon loop. The loop
		/// mixes checks with writes, so a failure in a later slot throws after earlier slots'
		/// dragons have already had setActivity called.
		/// </summary>
		public virtual   void execute(object args){
			// clean_for_real is optional, but if present it must be a real bool; a number or a
			// string is rejected rather than coerced.
			if (( global::haxe.root.Reflect.hasField(args, "clean_for_real") && ! (global::haxe.lang.Runtime.getField(args, "clean_for_real", 1206783050, true) is bool) )){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.clean_for_real: Значение должно быть булевым", default(string)));
			}
			
			// id_1 is the only required dragon id; it fills slot 0.
			if ( ! (global::haxe.root.Reflect.hasField(args, "id_1")) ){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.id_1: Отсутствует обязательное поле : id_1", default(string)));
			}
			
			 bool id1_is_int = default(bool);
			
			 object id1_value = global::haxe.lang.Runtime.getField(args, "id_1", 1169398669, true);
			
			// A value counts as an integer if it is boxed as int or uint, or if the runtime's
			// isInt accepts it.
			id1_is_int = ( ( ( id1_value is int ) || ( id1_value is uint ) ) || global::haxe.lang.Runtime.isInt(id1_value) );
			
			 bool id1_not_int = ! (id1_is_int);
			
			 bool id1_not_whole = default(bool);
			
			// Fallback for values that fail the integer test: a number with no fractional part is
			// still accepted. For example 4.0 gives 4.0 % 1 == 0 and passes, while a string is not
			// a number, so id1_not_whole stays true and the id is rejected.
			if (id1_not_int){
				 bool id1_is_number = default(bool);
				
				 object id1_number = global::haxe.lang.Runtime.getField(args, "id_1", 1169398669, true);
				
				id1_is_number = ( ( id1_number is double ) || ( ( id1_number is int ) || ( id1_number is uint ) ) );
				
				 bool id1_whole = default(bool);
				
				if (id1_is_number){
					// % 1 is taken on the double value, so the whole test fails for a
					// fractional id.
					id1_whole = ( global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "id_1", 1169398669, true)) % 1 ) == 0;
				}
				
				 bool id1_whole_number = ( id1_is_number && id1_whole );
				
				id1_not_whole = ! (id1_whole_number);
			}
			
			 // Invalid only when both tests fail, so either an integer box or a whole double is
			 // enough.
			 bool id1_invalid = ( id1_not_int && id1_not_whole );
			
			if (id1_invalid){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.id_1: Значение должно быть целым", default(string)));
			}
			
			 // id_2 is optional; when present it must pass the same integer-or-whole-number rule
			 // as id_1.
			 bool has_id2 = global::haxe.root.Reflect.hasField(args, "id_2");
			
			 bool id2_invalid = default(bool);
			
			if (has_id2){
				 bool id2_is_int = default(bool);
				
				 object id2_value = global::haxe.lang.Runtime.getField(args, "id_2", 1169398670, true);
				
				id2_is_int = ( ( ( id2_value is int ) || ( id2_value is uint ) ) || global::haxe.lang.Runtime.isInt(id2_value) );
				
				 bool id2_not_int = ! (id2_is_int);
				
				 bool id2_not_whole = default(bool);
				
				if (id2_not_int){
					 bool id2_is_number = default(bool);
					
					 object id2_number = global::haxe.lang.Runtime.getField(args, "id_2", 1169398670, true);
					
					id2_is_number = ( ( id2_number is double ) || ( ( id2_number is int ) || ( id2_number is uint ) ) );
					
					 bool id2_whole = default(bool);
					
					if (id2_is_number){
						id2_whole = ( global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "id_2", 1169398670, true)) % 1 ) == 0;
					}
					
					 bool id2_whole_number = ( id2_is_number && id2_whole );
					
					id2_not_whole = ! (id2_whole_number);
				}
				
				id2_invalid = ( id2_not_int && id2_not_whole );
			}
			
			if (( has_id2 && id2_invalid )){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.id_2: Значение должно быть целым", default(string)));
			}
			
			 // id_3 follows the same optional rule as id_2, checked on its own, so id_3 may be
			 // given without id_2.
			 bool has_id3 = global::haxe.root.Reflect.hasField(args, "id_3");
			
			 bool id3_invalid = default(bool);
			
			if (has_id3){
				 bool id3_is_int = default(bool);
				
				 object id3_value = global::haxe.lang.Runtime.getField(args, "id_3", 1169398671, true);
				
				id3_is_int = ( ( ( id3_value is int ) || ( id3_value is uint ) ) || global::haxe.lang.Runtime.isInt(id3_value) );
				
				 bool id3_not_int = ! (id3_is_int);
				
				 bool id3_not_whole = default(bool);
				
				if (id3_not_int){
					 bool id3_is_number = default(bool);
					
					 object id3_number = global::haxe.lang.Runtime.getField(args, "id_3", 1169398671, true);
					
					id3_is_number = ( ( id3_number is double ) || ( ( id3_number is int ) || ( id3_number is uint ) ) );
					
					 bool id3_whole = default(bool);
					
					if (id3_is_number){
						id3_whole = ( global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "id_3", 1169398671, true)) % 1 ) == 0;
					}
					
					 bool id3_whole_number = ( id3_is_number && id3_whole );
					
					id3_not_whole = ! (id3_whole_number);
				}
				
				id3_invalid = ( id3_not_int && id3_not_whole );
			}
			
			if (( has_id3 && id3_invalid )){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.id_3: Значение должно быть целым", default(string)));
			}
			
			// item_id names the obstacle and is required.
			if ( ! (global::haxe.root.Reflect.hasField(args, "item_id")) ){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Отсутствует обязательное поле : item_id", default(string)));
			}
			
			 bool item_id_is_int = default(bool);
			
			 object item_id_value = global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true);
			
			item_id_is_int = ( ( ( item_id_value is int ) || ( item_id_value is uint ) ) || global::haxe.lang.Runtime.isInt(item_id_value) );
			
			 bool item_id_not_int = ! (item_id_is_int);
			
			 bool item_id_not_whole = default(bool);
			
			if (item_id_not_int){
				 bool item_id_is_number = default(bool);
				
				 object item_id_number = global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true);
				
				item_id_is_number = ( ( item_id_number is double ) || ( ( item_id_number is int ) || ( item_id_number is uint ) ) );
				
				 bool item_id_whole = default(bool);
				
				if (item_id_is_number){
					item_id_whole = ( global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true)) % 1 ) == 0;
				}
				
				 bool item_id_whole_number = ( item_id_is_number && item_id_whole );
				
				item_id_not_whole = ! (item_id_whole_number);
			}
			
			 bool item_id_invalid = ( item_id_not_int && item_id_not_whole );
			
			if (item_id_invalid){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть целым", default(string)));
			}
			
			// Reads item_id as an int after the integer check, so 0 or any negative id is
			// rejected.
			if ( global::haxe.lang.Runtime.compare(((object) (((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) )) ), ((object) (0) )) <= 0 ){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть больше 0", default(string)));
			}
			
			 // time is optional, but when present it must be a boxed double, int or uint.
			 bool has_time = global::haxe.root.Reflect.hasField(args, "time");
			
			 bool time_not_number = default(bool);
			
			if (has_time){
				 object time_value = global::haxe.lang.Runtime.getField(args, "time", 1291635725, true);
				
				 bool time_is_number = ( ( time_value is double ) || ( ( time_value is int ) || ( time_value is uint ) ) );
				
				time_not_number = ! (time_is_number);
			}
			
			if (( has_time && time_not_number )){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", default(string)));
			}
			
			// This runs only when time is present, so time stays optional: a missing field skips
			// both the type check and the compare.
			if ( has_time && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), ((object) (0) )) <= 0 ){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", default(string)));
			}
			
			// Existence is checked before the item is read from storage below.
			global::haxe.root.globals.context.map.checkItemExists(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ));
			
			 // Slots are filled in order id_1, id_2, id_3 with no gaps, so if id_2 is absent, id_3
			 // lands in slot 1.
			 global::haxe.root.Array<int> dr_for_slot = new global::haxe.root.Array<int>(new int[]{((int) (global::haxe.lang.Runtime.getField_f(args, "id_1", 1169398669, true)) )});
			
			if (global::haxe.root.Reflect.hasField(args, "id_2")){
				dr_for_slot.push(global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(args, "id_2", 1169398670, true)));
			}
			
			if (global::haxe.root.Reflect.hasField(args, "id_3")){
				dr_for_slot.push(global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(args, "id_3", 1169398671, true)));
			}
			
			 // The obstacle record lives at storage path map.items.<item_id>.
			 object item = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((object) (((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) )) ))), true);
			
			 // The definition is looked up by the item's type_id under map_items. It is copied, so
			 // reads from it cannot affect the shared defs.
			 object obstacle_def = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(item, "type_id", 2027188096, true))})));
			
			// The number of ids passed must equal the number of dragon requirements in the
			// definition. Example: a definition listing two requirements accepts id_1 with id_2,
			// or id_1 with id_3, but not id_1 alone.
			if (( ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(obstacle_def, "clean_dragons", 955734794, true), "dragons", 1901682432, true)) )))).length != dr_for_slot.length )){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Количество переданых в команду драконов не соответствует необходимому количеству драконов для отчистки объекта [", global::haxe.lang.Runtime.toString(((object) (((int) (global::haxe.lang.Runtime.getField_f(item, "item_id", 1602280135, true)) )) ))), ":"), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(item, "type_id", 2027188096, true))), "]"), default(string)));
			}
			
			 // Collects only dragons actually sent in this call; bought slots contribute nothing.
			 global::haxe.root.Array<int> arr_park_dragon = new global::haxe.root.Array<int>(new int[]{});
			
			double value_for_perk = 0;
			
			 // With no bought_dragon field the list is empty, so no slot is skipped.
			 global::haxe.root.Array<object> arr_bought_dragon = ( global::haxe.root.Reflect.hasField(item, "bought_dragon") ? ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(item, "bought_dragon", 1685959911, true)) )))) : new global::haxe.root.Array<object>(new object[]{}) );
			
			 int slot_index = 0;
			
			 int slot_count = dr_for_slot.length;
			
			while (( slot_index < slot_count )){
				 int i = slot_index++;
				
				// A slot covered by a bought dragon gets no ownership, busy, level, element or
				// type check. It sets no activity, adds no perk, and is left out of dragons_id.
				if (this.chech_bought_dragon_in_slot(arr_bought_dragon, i)){
					continue;
				}
				
				// The dragon must exist at map.dragons.<id>.
				if ( ! (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("map.dragons.", global::haxe.lang.Runtime.toString(((object) (dr_for_slot[i]) ))))) ){
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("Не куплен дракон в слот ", global::haxe.lang.Runtime.toString(((object) (i) ))), default(string)));
				}
				
				 object dragon = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.dragons.", global::haxe.lang.Runtime.toString(((object) (dr_for_slot[i]) ))), true);
				
				 // The requirement for slot i is the entry at the same index in
				 // clean_dragons.dragons, so argument order decides which requirement each dragon
				 // must meet.
				 object school_dragon_clean_def = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(obstacle_def, "clean_dragons", 955734794, true), "dragons", 1901682432, true)) )))) [i];
				
				 object dragon_def = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(dragon, "type_id", 2027188096, true))})));
				
				// Any activity field on the dragon means it is busy, whatever its value.
				if (global::haxe.root.Reflect.hasField(dragon, "activity")){
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Дракон уже занят [", global::haxe.lang.Runtime.toString(((object) (((int) (global::haxe.lang.Runtime.getField_f(dragon, "item_id", 1602280135, true)) )) ))), "]"), default(string)));
				}
				
				if (global::haxe.root.Reflect.hasField(school_dragon_clean_def, "level")){
					 // Level is derived as feed_counter divided by feeds_per_level, before
					 // rounding.
					 double curr_level = ( ((double) (((int) (global::haxe.lang.Runtime.getField_f(dragon, "feed_counter", 616977883, true)) )) ) / ((double) (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"common_data", "dragons", "feeds_per_level"})))) ) );
					
					 double precision = global::System.Math.Pow(10, 2);
					
					// The level is rounded to two decimals, truncated by the int cast, then
					// increased by 1. Example: feed_counter 25 and feeds_per_level 10 give 2.5,
					// then 250 / 100 = 2.5, int 2, level 3. A requirement of 3 passes and 4 fails.
					if ( global::haxe.lang.Runtime.compare(((object) (( ((int) (( global::haxe.root.Math.round(( curr_level * precision )) / precision )) ) + 1 )) ), ((object) (((int) (global::haxe.lang.Runtime.getField_f(school_dragon_clean_def, "level", 1919096196, true)) )) )) < 0 ){
						throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Дракон ниже необходимого уровня [", global::haxe.lang.Runtime.toString(((object) (((int) (global::haxe.lang.Runtime.getField_f(dragon, "item_id", 1602280135, true)) )) ))), "]"), default(string)));
					}
				}
				
				// elems is a bitmask, and the dragon must have every required bit. Example: elems
				// 6 with element_types 7 gives 7 & 6 = 6 and passes; element_types 5 gives 4 and
				// fails.
				if ((( global::haxe.root.Reflect.hasField(school_dragon_clean_def, "elems") ) && ! (global::haxe.lang.Runtime.eq(((object) (( ((int) (global::haxe.lang.Runtime.getField_f(dragon_def, "element_types", 880876406, true)) ) & global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(school_dragon_clean_def, "elems", 1864934660, true)) )) ), global::haxe.lang.Runtime.getField(school_dragon_clean_def, "elems", 1864934660, true))) )){
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Дракон не той стихии [", global::haxe.lang.Runtime.toString(((object) (((int) (global::haxe.lang.Runtime.getField_f(dragon, "item_id", 1602280135, true)) )) ))), "]"), default(string)));
				}
				
				if (global::haxe.root.Reflect.hasField(school_dragon_clean_def, "dragon_type_id")){
					 // dragon_type_id is a list of allowed type ids; the dragon's type_id is
					 // compared in its string form.
					 int idx = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(school_dragon_clean_def, "dragon_type_id", 352585236, true)) )))).indexOf(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(dragon, "type_id", 2027188096, true)), default(global::haxe.lang.Null<int>));
					
					if (( idx == -1 )){
						throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Неверный тип дракона [", global::haxe.lang.Runtime.toString(((object) (((int) (global::haxe.lang.Runtime.getField_f(dragon, "item_id", 1602280135, true)) )) ))), "]"), default(string)));
					}
				}
				
				 int useId = ((int) (global::haxe.lang.Runtime.getField_f(dragon, "item_id", 1602280135, true)) );
				
				 object data = default(object);
				
				 int obstacle_id = ((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) );
				
				// Activity payload, keyed by field hashes, holding the string "obstacle" and the
				// obstacle's item_id as a double.
				data = new global::haxe.lang.DynamicObject(new int[]{1292432058}, new object[]{"obstacle"}, new int[]{54727397}, new double[]{((double) (obstacle_id) )});
				
				// The same time argument goes to every dragon's activity and later to the state
				// change.
				global::haxe.root.globals.context.map.dragons.setActivity(useId, data, global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)), default(global::haxe.lang.Null<bool>));
				
				arr_park_dragon.push(dr_for_slot[i]);
				
				// Perk counts are summed across all dragons sent, so two dragons with 1 each give
				// 2.
				value_for_perk = ( value_for_perk + global::haxe.root.globals.context.map.dragons.get_perk_count(dragon, "obstacle_speed") );
			}
			
			// Overwrites dragons_id with only the dragons sent in this call.
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((object) (((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) )) ))), ".dragons_id"), arr_park_dragon);
			
			 // The duration is taken from states[1], the same state index the obstacle is moved to
			 // at the end.
			 double watch_duration = global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(obstacle_def, "states", 100391234, true)) )))) [1], "duration", 344854356, true));
			
			if ((value_for_perk > 0) ){
				 // Perks shorten the duration by a percentage: d - d * perks * table value * 0.01.
				 // Example: d 100, perks 2 and table value 10 give 100 - 20 = 80.
				 double new_duration = ( watch_duration - ( ( ( watch_duration * value_for_perk ) * global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"perks_table", "obstacle_speed", "value"}))).@value ) * 0.01 ) );
				
				// Clamped at 0, so a total reduction of 100% or more yields 0, not a negative
				// duration.
				watch_duration = global::System.Math.Max(0, new_duration);
			}
			
			 string item_type = global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((object) (((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) )) ))), ".type_id"), true));
			
			 int key_index = 0;
			
			 // The keys are taken from a copy of ruin_buildings.buildings and scanned for the
			 // obstacle's type.
			 global::haxe.root.Array<object> ruin_keys = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object,object>(global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"ruin_buildings", "buildings"}))));
			
			while (( key_index < ruin_keys.length )){
				 object key = ruin_keys[key_index];
				
				key_index++;
				
				if (( item_type == global::haxe.lang.Runtime.toString(key) )){
					// A matching ruin type forces clean_for_real to true, overriding a false sent
					// by the caller, and writes it back into args.
					global::haxe.lang.Runtime.setField(args, "clean_for_real", 1206783050, ((object) (true) ));
				}
			}
			
			// The buy happens only when clean_for_real ends up true, either from the caller or
			// from the ruin match above.
			if ((( global::haxe.root.Reflect.hasField(args, "clean_for_real") ) && global::haxe.lang.Runtime.toBool(global::haxe.lang.Runtime.getField(args, "clean_for_real", 1206783050, true)) )){
				 object curr_cost = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", item_type, "buy_cost"})));
				
				// Always true inside this branch, since it repeats the condition just tested.
				global::haxe.lang.Null<bool> for_real = new global::haxe.lang.Null<bool>(( global::haxe.root.Reflect.hasField(args, "clean_for_real") && global::haxe.lang.Runtime.toBool(global::haxe.lang.Runtime.getField(args, "clean_for_real", 1206783050, true)) ), true);
				
				global::haxe.root.globals.context.market.buy(item_type, curr_cost, global::mimevel.modules._Reason.Reason_Impl_.CreateCleanObstacle(item_type), for_real);
			}
			
			// Moves the obstacle to state 1 with the given time, -1 and the perk-adjusted
			// duration.
			global::haxe.root.globals.context.map.changeMapItemState(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ), 1, global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)), new global::haxe.lang.Null<double>(( - 1 ), true), new global::haxe.lang.Null<double>(watch_duration, true), default(global::haxe.lang.Null<bool>));
		}
		
		
		/// <summary>
		/// Scans bought_dragons linearly and returns true on the first entry whose index field
		/// matches slot. The comparison is on string forms, so a stored index of 1 or "1" both
		/// match slot 1. An empty list returns false.
		/// </summary>
		public virtual   bool chech_bought_dragon_in_slot(global::haxe.root.Array<object> bought_dragons, int slot){
			 int index = 0;
			
			 int count = bought_dragons.length;
			
			while (( index < count )){
				 object bd = bought_dragons[index];
				
				++index;
				
				if (( global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(bd, "index", 1041537810, true)) == global::haxe.root.Std.@string(((object) (slot) )) )){
					return true;
				}
			}
			
			return false;
		}
		
		
		/// <summary>
		/// Resolves the two methods by name hash into closures bound to this instance; other hashes
		/// fall back to the base class.
		/// </summary>
		public override   object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties){
			switch (hash){
				case 1734400774:
				{
					return new global::haxe.lang.Closure(this, "chech_bought_dragon_in_slot", 1734400774);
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
		
		
		/// <summary>
		/// Dynamic call dispatch by hash. execute has no result, so that case breaks and returns
		/// null, while chech_bought_dragon_in_slot converts its two arguments and returns its
		/// boolean result boxed.
		/// </summary>
		public override   object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs){
			switch (hash){
				case 1734400774:
				{
					return this.chech_bought_dragon_in_slot(((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (dynargs[0]) )))), global::haxe.lang.Runtime.toInt(dynargs[1]));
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
			
			return default(object);
		}

	}
}
