/*
 * Validates a dynamic args object for finishing a breed on a map item, then turns the item's
 * breeding result into a new egg in a free nursery. execute checks archipelago_id (a string),
 * item_id (a whole number above 0), an optional skip_tutorial (a boolean) and an optional time (a
 * number above 0), and throws a wrapped Error at the first failure. It then checks that the item
 * exists, finds a nursery on the archipelago and reads the item's definition from storage. After
 * those lookups it changes the item state, resets the activity of each listed dragon, clears the
 * item's dragon list, creates the egg and shows the effects. __hx_getField and __hx_invokeField
 * let dynamic code look up and call execute by its hash.
 */
using System;
using haxe.root;

namespace mimevel.commands
{
	/// <summary>
	/// Has no fields, so each execute call works only on its args and on the shared global context:
	/// map, storage, dragons and visual effects.
	/// </summary>
	public class FinishBreedCommand : global::haxe.lang.HxObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object>
	{
		/// <summary>
		/// Takes the EmptyObject path, which never calls the static constructor helper; the helper
		/// is empty anyway.
		/// </summary>
		public    FinishBreedCommand(global::haxe.lang.EmptyObject empty)
		{
		}
		
		
		/// <summary>
		/// Runs the static helper, which is empty, so a new command starts with no state.
		/// </summary>
		public    FinishBreedCommand()
		{
			global::mimevel.commands.FinishBreedCommand.__hx_ctor_mimevel_commands_FinishBreedCommand(this);
		}
		
		
		public static   void __hx_ctor_mimevel_commands_FinishBreedCommand(global::mimevel.commands.FinishBreedCommand __hx_this)
		{
		}
		
		
		/// <summary>
		/// Returns this same instance whatever T_c is; no conversion happens.
		/// </summary>
		public virtual   object mimevel_core_ICommand_cast<T_c>()
		{
			return this;
		}
		
		
		public virtual   void execute(object args)
		{
			// archipelago_id is checked only for presence and string type here; its value first
			// matters in the nursery lookup further down.
			if (( ! (global::haxe.root.Reflect.hasField(args, "archipelago_id")) ))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.archipelago_id: Отсутствует обязательное поле : archipelago_id", default(string)));
			}
			
			if (( ! (((global::haxe.lang.Runtime.getField(args, "archipelago_id", 1064340661, true) is global::System.String))) ))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.archipelago_id: Значение должно быть строкой", default(string)));
			}
			
			if (( ! (global::haxe.root.Reflect.hasField(args, "item_id")) ))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Отсутствует обязательное поле : item_id", default(string)));
			}
			
			bool __temp_stmt573 = default(bool);
			object __temp_expr574 = global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true);
			// True when the value is already an integer; doubles fall through to the whole-number
			// test below.
			__temp_stmt573 = (( ( global::haxe.lang.Runtime.isInt(__temp_expr574) || ((__temp_expr574 is global::System.Int32||__temp_expr574 is global::System.UInt32)) ) || global::haxe.lang.Runtime.isInt(__temp_expr574) ));
			bool __temp_stmt575 = default(bool);
			if (( ! (__temp_stmt573) ))
			{
				bool __temp_stmt576 = default(bool);
				object __temp_expr577 = global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true);
				// The modulo is taken on the double value, so "% 1 == 0" holds only for whole
				// numbers and a double such as 2.5 is rejected here.
				__temp_stmt576 = ( ( (( (__temp_expr577 is global::System.Double) || ((__temp_expr577 is global::System.Int32||__temp_expr577 is global::System.UInt32)) ))) && ((global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true)) % 1 == 0)) );
				__temp_stmt575 = ( ! (__temp_stmt576) );
			}
			
			// Throws only when the value is neither an integer nor a whole-valued number: 7 and
			// 7.0 pass, while 7.5 or the string "7" fail.
			if (( ( ! (__temp_stmt573) ) && __temp_stmt575 ))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть целым", default(string)));
			}
			
			// The value is read as a double and cast to int; it is whole by now, so 0 or -3 is
			// rejected and 1 is the smallest value accepted.
			if (( global::haxe.lang.Runtime.compare(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ), ((int) (0) )) <= 0 ))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть больше 0", default(string)));
			}
			
			// skip_tutorial may be absent, but when present it must be a Boolean.
			if (( global::haxe.root.Reflect.hasField(args, "skip_tutorial") && ( ! (((global::haxe.lang.Runtime.getField(args, "skip_tutorial", 378874014, true) is global::System.Boolean))) ) ))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.skip_tutorial: Значение должно быть булевым", default(string)));
			}
			
			// time is type-checked and compared with 0 only when present, so a missing time never
			// reaches Runtime.compare.
			bool __temp_stmt578 = global::haxe.root.Reflect.hasField(args, "time");
			bool __temp_stmt579 = default(bool);
			if (__temp_stmt578)
			{
				bool __temp_stmt580 = default(bool);
				object __temp_expr581 = global::haxe.lang.Runtime.getField(args, "time", 1291635725, true);
				__temp_stmt580 = (( (__temp_expr581 is global::System.Double) || ((__temp_expr581 is global::System.Int32||__temp_expr581 is global::System.UInt32)) ));
				__temp_stmt579 = ( ! (__temp_stmt580) );
			}
			
			if (( __temp_stmt578 && __temp_stmt579 ))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", default(string)));
			}
			
			if (( __temp_stmt578 && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), ((int) (0) )) <= 0 ))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", default(string)));
			}
			
			// Runs before the nursery search and the definition lookup, and nothing later in this
			// method writes state until all of these succeed.
			global::haxe.root.globals.context.map.checkItemExists(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ));
			int nurseryId = global::haxe.root.globals.context.map.tryFindAvailableNurseryOnArchipelago(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "archipelago_id", 1064340661, true)));
			// Any id of 0 or below means no free nursery was found.
			if (( nurseryId <= 0 ))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Не найдено свободных икубаторов, все слоты для яиц заняты", default(string)));
			}
			
			// The definition path is built from the id: item_id 42 reads "map.items.42".
			object itemDef = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((object) (((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) )) ))), true);
			// breeding_type must exist because it later becomes the egg type; checking it here
			// means a bad definition throws before the item state, dragon activities or dragon
			// list are touched.
			if (( ! (global::haxe.root.Reflect.hasField(itemDef, "breeding_type")) ))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("Отсутствует type_id результата селекции в ", global::haxe.lang.Runtime.toString(((object) (((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) )) ))), default(string)));
			}
			
			// Puts the item in state 2 at the given time; the three trailing arguments are passed
			// as empty Null values.
			global::haxe.root.globals.context.map.changeMapItemState(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ), 2, global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)), new global::haxe.lang.Null<double>(default(double), false), new global::haxe.lang.Null<double>(default(double), false), new global::haxe.lang.Null<bool>(default(bool), false));
			int _g = 0;
			// dragons_id comes from the definition object read earlier and is cast to an int array
			// for the loop.
			global::haxe.root.Array<int> __temp_expr583 = ((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(itemDef, "dragons_id", 2010411770, true)) ))) );
			while (( _g < __temp_expr583.length ))
			{
				int dragonId = __temp_expr583[_g];
				_g++;
				// Each listed dragon gets a null activity at the same time value.
				global::haxe.root.globals.context.map.dragons.setActivity(dragonId, default(object), global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)), new global::haxe.lang.Null<bool>(default(bool), false));
			}
			
			// Comes after the loop, so the ids are walked before this item's dragons_id in storage
			// is replaced with an empty array.
			global::haxe.root.globals.context.storage.@set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((object) (((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) )) ))), ".dragons_id"), new global::haxe.root.Array<int>(new int[]{}));
			object __temp_expr584 = global::haxe.lang.Runtime.getField(itemDef, "breeding_type", 421759659, true);
			string type = global::haxe.lang.Runtime.toString(__temp_expr584);
			// The egg id returned here feeds the fly effect, and the reason value is built from
			// the same breeding type as the egg.
			int eggId = global::haxe.root.globals.context.map.dragons.createEgg(type, nurseryId, global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)), global::mimevel.modules._Reason.Reason_Impl_.createBreedNewDragon(type));
			// The take effect is shown on every call that gets this far.
			global::haxe.root.globals.context.visualEffect.showBreedTakeEffect(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ));
			// The fly effect is shown unless skip_tutorial converts to true.
			if ( ! (global::haxe.lang.Runtime.toBool(global::haxe.lang.Runtime.getField(args, "skip_tutorial", 378874014, true))) )
			{
				global::haxe.root.globals.context.visualEffect.showBreedEggFlyEffect(eggId, type);
			}
			
		}
		
		
		public override   object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			// Only execute is handled here; any other hash goes to the base lookup.
			switch (((int) (hash) ))
			{
				case 1275922997:
				{
					// Returns a closure bound to this instance, so the caller can invoke execute
					// later.
					return new global::haxe.lang.Closure(this, "execute", 1275922997);
				}
				
			}
			
			return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
		}
		
		
		public override   object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs)
		{
			switch (((int) (hash) ))
			{
				case 1275922997:
				{
					// Only the first dynamic argument is passed on; execute returns nothing, so
					// null is returned.
					this.execute(dynargs[0]);
					return null;
				}
				
			}
			
			return base.__hx_invokeField(field, hash, dynargs);
		}
		
	}
}
