/*
 * Handles a command that buys the dragon in one slot of an obstacle on the map, charging its cost
 * and recording the purchase on that obstacle. execute first checks the args: dragon_slot and
 * item_id must be present and whole numbers, item_id must be above 0, and time, when given, must
 * be a number above 0. It then checks that the map item exists, looks up the obstacle's type in
 * defs to find the dragon for the slot, charges that dragon's substitution_cost, and appends a
 * purchase record to the obstacle's bought_dragon list in storage. The two field hooks let the
 * runtime find and call execute by name.
 */
namespace mimevel.commands.first_line {
	public class BuyObstacleDragonCommand : global::haxe.lang.HxObject, global::haxe.lang.IHxObject, global::haxe.lang.IGenericObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object> {
		
		/// <summary>
		/// Builds an instance without running the static initialiser. The initialiser is empty
		/// here, so both constructors give the same object.
		/// </summary>
		public BuyObstacleDragonCommand(global::haxe.lang.EmptyObject empty) {
		}
		
		
		public BuyObstacleDragonCommand() {
			global::mimevel.commands.first_line.BuyObstacleDragonCommand.__hx_ctor_mimevel_commands_first_line_BuyObstacleDragonCommand(this);
		}
		
		
		public static void __hx_ctor_mimevel_commands_first_line_BuyObstacleDragonCommand(global::mimevel.commands.first_line.BuyObstacleDragonCommand __hx_this) {
		}
		
		
		public virtual object mimevel_core_ICommand_cast<T_c>() {
			return this;
		}
		
		
		/// <summary>
		/// Every check throws a wrapped haxe Error whose message starts with the field path, such
		/// as "args.item_id". No state is touched until all checks pass.
		/// </summary>
		public virtual void execute(object args) {
			if ( ! (global::haxe.root.Reflect.hasField(args, "dragon_slot"))) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("args.dragon_slot", ": Отсутствует обязательное поле : dragon_slot"), null));
			}
			
			// Whole-number test. An int or uint passes at once. Otherwise the value must be
			// numeric with no fractional part. For example, 3.0 gives 3.0 % 1 == 0 and passes,
			// while 2.5 or the string "5" throws.
			bool tmp = false;
			object tmp1 = global::haxe.lang.Runtime.getField(args, "dragon_slot", (int) (1799824106), true);
			if (((tmp1 is int) || (tmp1 is uint))) {
				tmp = true;
			}
			else {
				tmp = global::haxe.lang.Runtime.isInt(tmp1);
			}
			
			bool tmp2 = ! (tmp);
			bool tmp3 = false;
			if (tmp2) {
				bool tmp4 = false;
				object tmp5 = global::haxe.lang.Runtime.getField(args, "dragon_slot", (int) (1799824106), true);
				if (((tmp5 is double) || ((tmp5 is int) || (tmp5 is uint)))) {
					tmp4 = ((global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "dragon_slot", (int) (1799824106), true)) % 1) == 0);
				}
				
				tmp3 = ! (tmp4);
			}
			
			bool tmp6 = tmp2 && tmp3;
			if (tmp6) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("args.dragon_slot", ": Значение должно быть целым"), null));
			}
			
			// item_id goes through the same whole-number test and must then also be greater than
			// 0, so 0 or -4 throws.
			if ( ! (global::haxe.root.Reflect.hasField(args, "item_id"))) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("args.item_id", ": Отсутствует обязательное поле : item_id"), null));
			}
			
			bool tmp7 = false;
			object tmp8 = global::haxe.lang.Runtime.getField(args, "item_id", (int) (1602280135), true);
			if (((tmp8 is int) || (tmp8 is uint))) {
				tmp7 = true;
			}
			else {
				tmp7 = global::haxe.lang.Runtime.isInt(tmp8);
			}
			
			bool tmp9 = ! (tmp7);
			bool tmp10 = false;
			if (tmp9) {
				bool tmp11 = false;
				object tmp12 = global::haxe.lang.Runtime.getField(args, "item_id", (int) (1602280135), true);
				if (((tmp12 is double) || ((tmp12 is int) || (tmp12 is uint)))) {
					tmp11 = ((global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "item_id", (int) (1602280135), true)) % 1) == 0);
				}
				
				tmp10 = ! (tmp11);
			}
			
			bool tmp13 = tmp9 && tmp10;
			if (tmp13) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("args.item_id", ": Значение должно быть целым"), null));
			}
			
			if (global::haxe.lang.Runtime.compare(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", (int) (1602280135), true)) ), 0) <= 0) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("args.item_id", ": Значение должно быть больше 0"), null));
			}
			
			// time is optional: if it is absent none of these checks run, and if present it must
			// be a double, int or uint above 0. It is validated here but not used later in this
			// method.
			bool tmp14 = global::haxe.root.Reflect.hasField(args, "time");
			bool tmp15 = false;
			if (tmp14) {
				bool tmp16 = false;
				object tmp17 = global::haxe.lang.Runtime.getField(args, "time", (int) (1291635725), true);
				if (((tmp17 is double) || ((tmp17 is int) || (tmp17 is uint)))) {
					tmp16 = true;
				}
				
				tmp15 = ! (tmp16);
			}
			
			bool tmp18 = tmp14 && tmp15;
			if (tmp18) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("args.time", ": Значение должно быть числом"), null));
			}
			
			if (tmp14 && (global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", (int) (1291635725), true), 0) <= 0)) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("args.time", ": Значение должно быть больше 0"), null));
			}
			
			// The item is checked to exist before its document is read from storage. dragon_slot
			// is passed to Utils.check_int_positive_or_0 with the label "dragon_slot".
			global::haxe.root.globals.context.map.checkItemExists(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", (int) (1602280135), true)) ));
			Utils.check_int_positive_or_0(((int) (global::haxe.lang.Runtime.getField_f(args, "dragon_slot", (int) (1799824106), true)) ), "dragon_slot");
			// Reads the obstacle's stored document. Its type_id picks the defs entry, and its
			// bought_dragon list is extended below.
			object obstacle_doc = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", (int) (1602280135), true)) ))), true);
			// Defs path map_items.<type_id>.clean_dragons.dragons gives a list that is copied and
			// then indexed by slot. For example, type_id "rock" and dragon_slot 1 take the second
			// entry of map_items.rock.clean_dragons.dragons.
			object dragon_properties = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.CopyObject.copyObject<object>(((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(obstacle_doc, "type_id", (int) (2027188096), true)), "clean_dragons", "dragons"}))) ))) ))) ))) )[((int) (global::haxe.lang.Runtime.getField_f(args, "dragon_slot", (int) (1799824106), true)) )];
			// The cost is charged before anything is recorded, so if change_resource_balance
			// throws, the obstacle's bought_dragon list is never written. The reason records the
			// obstacle type and the slot.
			global::haxe.root.globals.context.player.change_resource_balance(global::haxe.lang.Runtime.getField(dragon_properties, "substitution_cost", (int) (893542415), true), false, global::mimevel.modules._Reason.Reason_Impl_.CreateBuyObstacleDragon(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(obstacle_doc, "type_id", (int) (2027188096), true)), global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(args, "dragon_slot", (int) (1799824106), true))), null, default(global::haxe.lang.Null<bool>));
			// The slot is stored as a string in the purchase record, not as a number.
			string dragon_slot = global::haxe.root.Std.@string(((int) (global::haxe.lang.Runtime.getField_f(args, "dragon_slot", (int) (1799824106), true)) ));
			// Uses the obstacle's existing bought_dragon list if it has one, or starts an empty
			// list. Repeat purchases of the same slot each append another record.
			global::haxe.root.Array<object> bought_dragon = ( global::haxe.root.Reflect.hasField(obstacle_doc, "bought_dragon") ? (((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(obstacle_doc, "bought_dragon", (int) (1685959911), true))))) )) : (((global::haxe.root.Array<object>) (new global::haxe.root.Array<object>(new object[]{}))) ));
			object bought_dragon1 = default(object);
			string substitution_view = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(dragon_properties, "substitution_view", (int) (1103942695), true));
			// Each purchase record holds the dragon's substitution_view and the slot string.
			bought_dragon1 = new global::haxe.lang.DynamicObject(new int[]{224463350, 1041537810}, new object[]{substitution_view, dragon_slot}, new int[]{}, new double[]{});
			((global::haxe.root.Array<object>) (bought_dragon) ).push(((global::haxe.lang.DynamicObject) (bought_dragon1) ));
			// Writes the whole list back to map.items.<item_id>.bought_dragon, so the storage key
			// is updated even when the list read above was new.
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", (int) (1602280135), true)) ))), ".bought_dragon"), ((object) (bought_dragon) ));
		}
		
		
		/// <summary>
		/// Dynamic field lookup: a request for execute returns a closure bound to this instance.
		/// Any other name falls through to the base class.
		/// </summary>
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
			switch (hash) {
				case 1275922997:
				{
					return new global::haxe.lang.Closure(this, "execute", (int) (1275922997));
				}
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Dynamic call: execute receives the first dynamic argument. Because execute returns
		/// nothing, the method returns null.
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
