/*
 * Validates an amulet insertion request, hands it to the armors module, and then refreshes the
 * tournament team power. amulet_id, armor_id and slot must each be present and whole-numbered,
 * with no sign check. time is optional, but when present it must be a positive number.
 * insertAmulet is called only after every check passes, so a bad argument throws before the armors
 * module is reached.
 */
using System;
using haxe.lang;
using haxe.root;
using mimevel.core;

namespace mimevel.commands.first_line
{
	/// <summary>
	/// Command with no instance fields; everything it touches is reached through globals.context.
	/// </summary>
	public class InsertAmuletCommand : global::haxe.lang.HxObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object>
	{
		public InsertAmuletCommand(global::haxe.lang.EmptyObject empty)
		{
		}
		
		
		public InsertAmuletCommand()
		{
			global::mimevel.commands.first_line.InsertAmuletCommand.__hx_ctor_mimevel_commands_first_line_InsertAmuletCommand(this);
		}
		
		
		public static   void __hx_ctor_mimevel_commands_first_line_InsertAmuletCommand(global::mimevel.commands.first_line.InsertAmuletCommand __hx_this)
		{
		}
		
		
		/// <summary>
		/// Returns this for any T_c, with no type check.
		/// </summary>
		public virtual   object mimevel_core_ICommand_cast<T_c>()
		{
			return this;
		}
		
		
		/// <summary>
		/// Checks run in the order amulet_id, armor_id, slot, time, and the first failure throws a
		/// wrapped Error naming that field.
		/// </summary>
		public virtual   void execute(object args)
		{
			if ((! (global::haxe.root.Reflect.hasField(args, "amulet_id"))))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.amulet_id: Отсутствует обязательное поле : amulet_id", default(string)));
			}
			bool hx_1_is = false;
			object hx_5_e2 = global::haxe.lang.Runtime.getField(args, "amulet_id", 1815832520, true);
			
			// A boxed int or uint, or a value Runtime.isInt accepts, is accepted at once;
			// otherwise the fallback decides.
			hx_1_is = (((hx_5_e2 is int) || (hx_5_e2 is uint)) || global::haxe.lang.Runtime.isInt(hx_5_e2));
			bool hx_4_not = ( ! (hx_1_is) );
			bool hx_2_e3 = false;
			if (hx_4_not)
			{
				bool hx_3_is = false;
				object hx_6_e2 = global::haxe.lang.Runtime.getField(args, "amulet_id", 1815832520, true);
				
				// A value that is not a double, int or uint, such as a string, leaves both flags
				// false and is rejected at 429.
				hx_3_is = ((hx_6_e2 is double) || ((hx_6_e2 is int) || (hx_6_e2 is uint)));
				bool hx_0_mod = false;
				if (hx_3_is)
				{
					// The remainder is taken on the double value, so only a whole double passes
					// here before it is passed to insertAmulet.
					hx_0_mod = ((global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "amulet_id", 1815832520, true))) % 1) == 0;
				}
				
				bool hx_7_and = (hx_3_is && hx_0_mod);
				
				hx_2_e3 = ( ! (hx_7_and) );
			}
			if ((hx_4_not && hx_2_e3))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.amulet_id: Значение должно быть целым", default(string)));
			}
			// armor_id goes through the same checks as amulet_id: first presence, then the
			// whole-number test.
			if ((! (global::haxe.root.Reflect.hasField(args, "armor_id"))))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.armor_id: Отсутствует обязательное поле : armor_id", default(string)));
			}
			bool hx_9_is = false;
			object hx_13_e2 = global::haxe.lang.Runtime.getField(args, "armor_id", 2058329307, true);
			
			hx_9_is = (((hx_13_e2 is int) || (hx_13_e2 is uint)) || global::haxe.lang.Runtime.isInt(hx_13_e2));
			bool hx_12_not = ( ! (hx_9_is) );
			bool hx_10_e3 = false;
			if (hx_12_not)
			{
				bool hx_11_is = false;
				object hx_14_e2 = global::haxe.lang.Runtime.getField(args, "armor_id", 2058329307, true);
				
				hx_11_is = ((hx_14_e2 is double) || ((hx_14_e2 is int) || (hx_14_e2 is uint)));
				bool hx_8_mod = false;
				if (hx_11_is)
				{
					hx_8_mod = ((global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "armor_id", 2058329307, true))) % 1) == 0;
				}
				
				bool hx_15_and = (hx_11_is && hx_8_mod);
				
				hx_10_e3 = ( ! (hx_15_and) );
			}
			if ((hx_12_not && hx_10_e3))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.armor_id: Значение должно быть целым", default(string)));
			}
			// slot has the same checks; for example, slot 2 passes and 2.5 throws "must be
			// integer".
			if ((! (global::haxe.root.Reflect.hasField(args, "slot"))))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.slot: Отсутствует обязательное поле : slot", default(string)));
			}
			bool hx_17_is = false;
			object hx_21_e2 = global::haxe.lang.Runtime.getField(args, "slot", 1280695806, true);
			
			hx_17_is = (((hx_21_e2 is int) || (hx_21_e2 is uint)) || global::haxe.lang.Runtime.isInt(hx_21_e2));
			bool hx_20_not = ( ! (hx_17_is) );
			bool hx_18_e3 = false;
			if (hx_20_not)
			{
				bool hx_19_is = false;
				object hx_22_e2 = global::haxe.lang.Runtime.getField(args, "slot", 1280695806, true);
				
				hx_19_is = ((hx_22_e2 is double) || ((hx_22_e2 is int) || (hx_22_e2 is uint)));
				bool hx_16_mod = false;
				if (hx_19_is)
				{
					hx_16_mod = ((global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "slot", 1280695806, true))) % 1) == 0;
				}
				
				bool hx_23_and = (hx_19_is && hx_16_mod);
				
				hx_18_e3 = ( ! (hx_23_and) );
			}
			if ((hx_20_not && hx_18_e3))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.slot: Значение должно быть целым", default(string)));
			}
			// time is optional; when present it must be numeric here and greater than 0 at 508.
			bool hx_26_is = global::haxe.root.Reflect.hasField(args, "time");
			bool hx_24_e2 = false;
			if (hx_26_is)
			{
				bool hx_25_is = false;
				object hx_27_e2 = global::haxe.lang.Runtime.getField(args, "time", 1291635725, true);
				
				hx_25_is = ((hx_27_e2 is double) || ((hx_27_e2 is int) || (hx_27_e2 is uint)));
				hx_24_e2 = ( ! (hx_25_is) );
			}
			if ((hx_26_is && hx_24_e2))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", default(string)));
			}
			
			// time is only validated; insertAmulet does not receive it.
			if (hx_26_is && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), ((int) (0) )) <= 0)
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", default(string)));
			}
			
			// Arguments are passed in the order armor, amulet, slot, which differs from the
			// validation order. for_real_balance is false when absent; when present, it is unboxed
			// as a nullable bool and its value is used.
			global::haxe.root.globals.context.map.dragons.armors.insertAmulet(((int) (global::haxe.lang.Runtime.getField_f(args, "armor_id", 2058329307, true)) ), ((int) (global::haxe.lang.Runtime.getField_f(args, "amulet_id", 1815832520, true)) ), ((int) (global::haxe.lang.Runtime.getField_f(args, "slot", 1280695806, true)) ), ( global::haxe.root.Reflect.hasField(args, "for_real_balance") && global::haxe.lang.Null<object>.ofDynamic<bool>(global::haxe.lang.Runtime.getField(args, "for_real_balance", 1614621233, true)).value ));
			// Runs only after insertAmulet returns, so it is skipped if the insertion throws.
			global::haxe.root.globals.context.player.tournament.updateDragonsTeamPower();
		}
		
		
		/// <summary>
		/// Only execute is exposed by hash, as a closure bound to this instance.
		/// </summary>
		public override   object __hx_getField(string @field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			switch (hash)
			{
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
		/// A dynamic call to execute passes dynargs[0] as args and returns null; other names go to
		/// the base class.
		/// </summary>
		public override   object __hx_invokeField(string @field, int hash, global::haxe.root.Array dynargs)
		{
			switch (hash)
			{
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
			
			return default(object);
		}
		
		
	}
}
