/*
 * Validates a hatch request, then turns a dragon record in storage into a hatched dragon placed at
 * a chosen location. execute checks item_id, location_id, name and an optional time in the dynamic
 * args. It then requires both map.dragons.<item_id> and map.items.<location_id> to exist and the
 * dragon's state_id to be 1, and moves the dragon from its current location to the target. A
 * record carrying random_dragon_type_id is replaced by a newly created dragon, and every later
 * step works on the new id. Rewards, dragon counts, tokens and tracking are updated last, and
 * locationHasEggsToCollect decides whether the egg-taking effect is shown at the old location.
 */
using System;
using haxe.lang;
using haxe.root;
using mimevel.core;

namespace mimevel.commands.first_line
{
	/// <summary>
	/// Command with no instance fields; all data comes from args and the shared globals.context.
	/// </summary>
	public class HatchDragonCommand : global::haxe.lang.HxObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object>
	{
		/// <summary>
		/// Constructor taking the runtime's empty marker; it does not run __hx_ctor_..., which the
		/// parameterless constructor calls.
		/// </summary>
		public HatchDragonCommand(global::haxe.lang.EmptyObject empty)
		{
		}
		
		
		/// <summary>
		/// Calls the static initializer, whose body is empty, so both constructors leave the object
		/// in the same state.
		/// </summary>
		public HatchDragonCommand()
		{
			global::mimevel.commands.first_line.HatchDragonCommand.__hx_ctor_mimevel_commands_first_line_HatchDragonCommand(this);
		}
		
		
		public static   void __hx_ctor_mimevel_commands_first_line_HatchDragonCommand(global::mimevel.commands.first_line.HatchDragonCommand __hx_this)
		{
		}
		
		
		/// <summary>
		/// Returns the instance itself for any T_c, with no conversion or type check.
		/// </summary>
		public virtual   object mimevel_core_ICommand_cast<T_c>()
		{
			return this;
		}
		
		
		/// <summary>
		/// Every validation and existence check comes before removeDragonFromLocation, so a
		/// rejected request throws a wrapped Error before the dragon is moved.
		/// </summary>
		public virtual   void execute(object args)
		{
			if ((! (global::haxe.root.Reflect.hasField(args, "item_id"))))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Отсутствует обязательное поле : item_id", default(string)));
			}
			bool hx_1_is3 = false;
			object hx_5_e2 = global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true);
			
			// Integer test: a boxed int or uint, or a value Runtime.isInt accepts, passes at once;
			// otherwise the fallback below decides.
			hx_1_is3 = (((hx_5_e2 is int) || (hx_5_e2 is uint)) || global::haxe.lang.Runtime.isInt(hx_5_e2));
			bool hx_4_not3 = ( ! (hx_1_is3) );
			bool hx_2_e3 = false;
			if (hx_4_not3)
			{
				bool hx_3_is3 = false;
				object hx_6_e2 = global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true);
				
				// Fallback for values that failed the first test: a double, int or uint goes on to
				// the whole-number test, while anything else, such as the string "4", leaves the
				// flag false and is rejected at 63.
				hx_3_is3 = ((hx_6_e2 is double) || ((hx_6_e2 is int) || (hx_6_e2 is uint)));
				bool hx_0_mod3 = false;
				if (hx_3_is3)
				{
					// The remainder mod 1 is taken on the double value, so this fallback
					// accepts only whole doubles, e.g. 3.7 fails.
					hx_0_mod3 = ((global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true))) % 1) == 0;
				}
				
				bool hx_7_and3 = (hx_3_is3 && hx_0_mod3);
				
				hx_2_e3 = ( ! (hx_7_and3) );
			}
			// Throws only when both the direct test and the fallback failed.
			if ((hx_4_not3 && hx_2_e3))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть целым", default(string)));
			}
			
			// The value is read as an int and compared with 0, so 0 and negatives are rejected;
			// for example, item_id 7 passes and -2 throws "must be greater than 0".
			if (global::haxe.lang.Runtime.compare(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ), ((int) (0) )) <= 0)
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть больше 0", default(string)));
			}
			if ((! (global::haxe.root.Reflect.hasField(args, "location_id"))))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.location_id: Отсутствует обязательное поле : location_id", default(string)));
			}
			// location_id gets the same integer test but no sign check; its only other constraint
			// is the storage lookup at 139.
			bool hx_9_is4 = false;
			object hx_13_e2 = global::haxe.lang.Runtime.getField(args, "location_id", 54727397, true);
			
			hx_9_is4 = (((hx_13_e2 is int) || (hx_13_e2 is uint)) || global::haxe.lang.Runtime.isInt(hx_13_e2));
			bool hx_12_not4 = ( ! (hx_9_is4) );
			bool hx_10_e3 = false;
			if (hx_12_not4)
			{
				bool hx_11_is4 = false;
				object hx_14_e2 = global::haxe.lang.Runtime.getField(args, "location_id", 54727397, true);
				
				hx_11_is4 = ((hx_14_e2 is double) || ((hx_14_e2 is int) || (hx_14_e2 is uint)));
				bool hx_8_mod4 = false;
				if (hx_11_is4)
				{
					hx_8_mod4 = ((global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "location_id", 54727397, true))) % 1) == 0;
				}
				
				bool hx_15_and4 = (hx_11_is4 && hx_8_mod4);
				
				hx_10_e3 = ( ! (hx_15_and4) );
			}
			if ((hx_12_not4 && hx_10_e3))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.location_id: Значение должно быть целым", default(string)));
			}
			if ((! (global::haxe.root.Reflect.hasField(args, "name"))))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.name: Отсутствует обязательное поле : name", default(string)));
			}
			// name must be a string; it is written to storage unchanged at 160.
			if ((! ((global::haxe.lang.Runtime.getField(args, "name", 1224700491, true) is string))))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.name: Значение должно быть строкой", default(string)));
			}
			// time is optional: when present it must be a double, int or uint here and greater
			// than 0 at 126.
			bool hx_18_is5 = global::haxe.root.Reflect.hasField(args, "time");
			bool hx_16_e2 = false;
			if (hx_18_is5)
			{
				bool hx_17_is5 = false;
				object hx_19_e2 = global::haxe.lang.Runtime.getField(args, "time", 1291635725, true);
				
				hx_17_is5 = ((hx_19_e2 is double) || ((hx_19_e2 is int) || (hx_19_e2 is uint)));
				hx_16_e2 = ( ! (hx_17_is5) );
			}
			if ((hx_18_is5 && hx_16_e2))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", default(string)));
			}
			
			// This check runs only when time is present, so an absent time gets through.
			if (hx_18_is5 && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), ((int) (0) )) <= 0)
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", default(string)));
			}
			int itemId = ((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) );
			int locationId = ((int) (global::haxe.lang.Runtime.getField_f(args, "location_id", 54727397, true)) );
			// time is kept as a nullable double, and its value is passed to each time-stamped call
			// below.
			global::haxe.lang.Null<double> time = global::haxe.lang.Null<object>.ofDynamic<double>(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true));
			// The storage key is "map.dragons." plus the id, so item_id 12 gives "map.dragons.12";
			// a missing key throws with the id in the message.
			if ((! (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("map.dragons.", global::haxe.lang.Runtime.toString(((int) (itemId) ))))))) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("No dragon to move (id = ", global::haxe.lang.Runtime.toString(((int) (itemId) ))), ")"), default(string)));
			}
			
			object dragon;
			
			// The target location must exist as map.items.<location_id>, and this is checked
			// before the dragon record is read.
			if ((! (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((int) (locationId) ))))))) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Nowhere to move dragon (id = ", global::haxe.lang.Runtime.toString(((int) (locationId) ))), ")"), default(string)));
			}
			
			dragon = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.dragons.", global::haxe.lang.Runtime.toString(((int) (itemId) ))), true);
			// Only a dragon whose state.state_id is 1 proceeds; any other state throws.
			if (((int) (global::haxe.lang.Runtime.getField_f(global::haxe.lang.Runtime.getField(dragon, "state", 67859985, true), "state_id", 1602706569, true)) ) != 1) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Can't move unhatched dragon", default(string)));
			}
			
			// The source location is read before removal because it is still needed after the
			// move, for the egg check at 163.
			int currentLocationId = ((int) (global::haxe.lang.Runtime.getField_f(dragon, "location_id", 54727397, true)) );
			
			global::haxe.root.globals.context.map.dragons.removeDragonFromLocation(((int) (itemId) ), ((int) (currentLocationId) ));
			// A dragon with random_dragon_type_id is swapped out: the old record is removed, a new
			// dragon is created from that type, and itemId and dragon then refer to the new one.
			if ((global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.dragons.", global::haxe.lang.Runtime.toString(((int) (itemId) ))), ".random_dragon_type_id"))))
			{
				global::haxe.root.globals.context.map.dragons.remove_dragon(((int) (itemId) ), time.value);
				// The type is read from the old dragon object, which dragon still holds until the
				// next line reassigns it.
				itemId = ((int) (global::haxe.root.globals.context.map.dragons.createDragonFromRandomEgg(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(dragon, "random_dragon_type_id", 985393168, true)), time.value)) );
				// The record is re-read so that the type_id lookups from here on (defs, rewards,
				// tokens, tracking) use the new dragon.
				dragon = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.dragons.", global::haxe.lang.Runtime.toString(((int) (itemId) ))), true);
			}
			
			// The current itemId, which may be the new dragon's, is set to map item state 2 at the
			// request time and then added to the target location.
			global::haxe.root.globals.context.map.changeMapItemState(itemId, 2, time.value, default(global::haxe.lang.Null<double>), default(global::haxe.lang.Null<double>), default(global::haxe.lang.Null<bool>));
			global::haxe.root.globals.context.map.dragons.addDragonToLocation(itemId, locationId, time.value);
			// The name is stored under the current itemId, for example "map.dragons.12.name".
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.dragons.", global::haxe.lang.Runtime.toString(((int) (itemId) ))), ".name"), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "name", 1224700491, true)));
			
			// show egg animation only if there are no eggs left at hatching location
			if (!locationHasEggsToCollect(currentLocationId))
			{
				globals.context.visualEffect.showEggTakeEffect(currentLocationId);
			}
			
			// The egg definition is looked up in defs at map_items.<type_id> and copied; its
			// rewards field is used by the rewards call at 176.
			object eggDef = CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(dragon, "type_id", 2027188096, true))})));
			// locationKind is the type_id of the target location item; it is used both for the
			// map_item_type lookup and by CreateHatch.
			string locationKind = global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((int) (locationId) ))), ".type_id"), true));
			// When the target location's def has map_item_type "storage", rewards are credited to
			// the location id instead of the dragon id; for example, dragon 12 hatched into
			// storage location 5 uses 5. After this, itemId is used only by the rewards call.
			if (string.Equals(global::haxe.lang.Runtime.toString(CopyObject.copyObject<object>(global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", locationKind, "map_item_type"}))))), "storage"))
			{
				itemId = locationId;
			}
			
			// altarCount comes from CreateHatch for the dragon type and location kind, and the
			// same array is passed to rewards and to updateDragonCount.
			global::haxe.root.Array<object> altarCount = global::mimevel.modules._Reason.Reason_Impl_.CreateHatch(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(dragon, "type_id", 2027188096, true)), locationKind);
			global::haxe.root.globals.context.player.rewards.@add(((int) (itemId) ), global::haxe.lang.Runtime.getField(eggDef, "rewards", 733865508, true), "hatch", altarCount, new global::haxe.lang.Null<int>(2, true));
			global::haxe.root.globals.context.map.dragons.updateDragonCount(altarCount);
			global::haxe.root.globals.context.tokens.changeTokensByChangeCountDragon(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(dragon, "type_id", 2027188096, true)), time.value);
			global::haxe.root.globals.context.tracker.logEgg(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(dragon, "type_id", 2027188096, true)), false);
		}
		
		
		/// <summary>
		/// Walks map.items.&lt;locationId&gt;.dragons_id and returns true at the first dragon whose
		/// state.state_id is 1, the same state execute requires. An empty list returns false. For
		/// example, with list [3, 8] where only dragon 8 is in state 1, the method returns true
		/// after two checks.
		/// </summary>
		public virtual   bool locationHasEggsToCollect(int locationId)
		{
			{
				global::haxe.root.Array<int> _g = ((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (((global::haxe.root.Array) (global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((int) (locationId) ))), ".dragons_id"), false)) ))))) );
				int _g1 = 0;
				while (( _g1 < _g.length ))
				{
					int dragonId = _g[_g1];
					_g1 = ( _g1 + 1 );
					if ((((int) (global::haxe.lang.Runtime.getField_f(global::haxe.lang.Runtime.getField(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.dragons.", global::haxe.lang.Runtime.toString(((int) (dragonId) ))), false), "state", 67859985, true), "state_id", 1602706569, true)) ) == 1))
					{
						return true;
					}
				}
				
			}
			
			return false;
		}
		
		
		/// <summary>
		/// Dynamic field lookup: the two method names, matched by hash, come back as closures bound
		/// to this instance, and any other name goes to the base class.
		/// </summary>
		public override   object __hx_getField(string @field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			switch (hash)
			{
				case 1499210012:
				{
					return new global::haxe.lang.Closure(this, "locationHasEggsToCollect", 1499210012);
				}
				
				
				case 1275922997:
				{
					return new global::haxe.lang.Closure(this, "execute", 1275922997);
				}
				
				
				default:
				{
					return base.__hx_getField(@field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
		}
		
		
		/// <summary>
		/// Dynamic call path: locationHasEggsToCollect converts its first argument with
		/// Runtime.toInt and returns a boxed bool, execute receives dynargs[0] as args, and any
		/// other name goes to the base class.
		/// </summary>
		public override   object __hx_invokeField(string @field, int hash, global::haxe.root.Array dynargs)
		{
			switch (hash)
			{
				case 1499210012:
				{
					return this.locationHasEggsToCollect(((int) (global::haxe.lang.Runtime.toInt(dynargs[0])) ));
				}
				
				
				case 1275922997:
				{
					this.execute(dynargs[0]);
					break;
				}
				
				
				default:
				{
					return base.__hx_invokeField(@field, hash, dynargs);
				}
				
			}
			
			// Reached only after execute, which returns nothing, so the dynamic call yields null.
			return default(object);
		}
		
		
	}
}
