/*
 * Validates a request to merge two armors and passes it to the armors module, provided the defs
 * flag dlf.dlf_common.armor_merge_enabled is truthy. armor1_id and armor2_id must be present and
 * whole-numbered, with no sign check. time is optional, but when given it must be greater than 0.
 * Argument errors are reported before the feature flag is read, and the merge is called only after
 * both the arguments and the flag pass.
 */
using haxe.lang;
using haxe.root;
using mimevel.core;

namespace mimevel.commands.first_line
{
	/// <summary>
	/// Command with no instance fields; its effects go through globals.context.
	/// </summary>
	public class MergeArmorsCommand : global::haxe.lang.HxObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object>
	{
		public MergeArmorsCommand(global::haxe.lang.EmptyObject empty)
		{
		}
		
		
		public MergeArmorsCommand()
		{
			global::mimevel.commands.first_line.MergeArmorsCommand.__hx_ctor_mimevel_commands_first_line_MergeArmorsCommand(this);
		}
		
		
		public static   void __hx_ctor_mimevel_commands_first_line_MergeArmorsCommand(global::mimevel.commands.first_line.MergeArmorsCommand __hx_this)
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
		/// Checks run in the order armor1_id, armor2_id, time, then the feature flag, and the first
		/// failure throws a wrapped Error.
		/// </summary>
		public virtual   void execute(object args)
		{
			if ((! (global::haxe.root.Reflect.hasField(args, "armor1_id"))))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.armor1_id: Отсутствует обязательное поле : armor1_id", default(string)));
			}
			bool hx_1_is = false;
			object hx_5_e2 = global::haxe.lang.Runtime.getField(args, "armor1_id", 1082802280, true);
			
			// A boxed int or uint, or a value Runtime.isInt accepts, passes directly; otherwise
			// the whole-number fallback decides.
			hx_1_is = (((hx_5_e2 is int) || (hx_5_e2 is uint)) || global::haxe.lang.Runtime.isInt(hx_5_e2));
			bool hx_4_not = ( ! (hx_1_is) );
			bool hx_2_e3 = false;
			if (hx_4_not)
			{
				bool hx_3_is = false;
				object hx_6_e2 = global::haxe.lang.Runtime.getField(args, "armor1_id", 1082802280, true);
				
				// A non-numeric value, such as a string, skips the remainder test and is rejected
				// at 790.
				hx_3_is = ((hx_6_e2 is double) || ((hx_6_e2 is int) || (hx_6_e2 is uint)));
				bool hx_0_mod = false;
				if (hx_3_is)
				{
					// For example, 9.0 has remainder 0 and passes, while 9.25 has remainder 0.25
					// and is rejected.
					hx_0_mod = ((global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "armor1_id", 1082802280, true))) % 1) == 0;
				}
				
				bool hx_7_and = (hx_3_is && hx_0_mod);
				
				hx_2_e3 = ( ! (hx_7_and) );
			}
			if ((hx_4_not && hx_2_e3))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.armor1_id: Значение должно быть целым", default(string)));
			}
			// armor2_id goes through the same presence and integer checks as armor1_id.
			if ((! (global::haxe.root.Reflect.hasField(args, "armor2_id"))))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.armor2_id: Отсутствует обязательное поле : armor2_id", default(string)));
			}
			bool hx_9_is = false;
			object hx_13_e2 = global::haxe.lang.Runtime.getField(args, "armor2_id", 1093891847, true);
			
			hx_9_is = (((hx_13_e2 is int) || (hx_13_e2 is uint)) || global::haxe.lang.Runtime.isInt(hx_13_e2));
			bool hx_12_not = ( ! (hx_9_is) );
			bool hx_10_e3 = false;
			if (hx_12_not)
			{
				bool hx_11_is = false;
				object hx_14_e2 = global::haxe.lang.Runtime.getField(args, "armor2_id", 1093891847, true);
				
				hx_11_is = ((hx_14_e2 is double) || ((hx_14_e2 is int) || (hx_14_e2 is uint)));
				bool hx_8_mod = false;
				if (hx_11_is)
				{
					hx_8_mod = ((global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "armor2_id", 1093891847, true))) % 1) == 0;
				}
				
				bool hx_15_and = (hx_11_is && hx_8_mod);
				
				hx_10_e3 = ( ! (hx_15_and) );
			}
			if ((hx_12_not && hx_10_e3))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.armor2_id: Значение должно быть целым", default(string)));
			}
			// time is optional; when present it must be numeric here and greater than 0 at 839.
			bool hx_18_is = global::haxe.root.Reflect.hasField(args, "time");
			bool hx_16_e2 = false;
			if (hx_18_is)
			{
				bool hx_17_is = false;
				object hx_19_e2 = global::haxe.lang.Runtime.getField(args, "time", 1291635725, true);
				
				hx_17_is = ((hx_19_e2 is double) || ((hx_19_e2 is int) || (hx_19_e2 is uint)));
				hx_16_e2 = ( ! (hx_17_is) );
			}
			if ((hx_18_is && hx_16_e2))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", default(string)));
			}
			
			if (hx_18_is && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), ((int) (0) )) <= 0)
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", default(string)));
			}
			
			// The flag is converted with Runtime.toBool, and a false value throws the message that
			// armor merging is disabled.
			if ((! (global::haxe.lang.Runtime.toBool(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"dlf", "dlf_common", "armor_merge_enabled"})))))) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Функционал слияния доспехов отключен", default(string)));
			}
			
			// Arguments are passed in the order armor1, armor2, for_real_balance, then time as a
			// double; for_real_balance is false when absent.
			global::haxe.root.globals.context.map.dragons.armors.mergeArmors(((int) (global::haxe.lang.Runtime.getField_f(args, "armor1_id", 1082802280, true)) ), ((int) (global::haxe.lang.Runtime.getField_f(args, "armor2_id", 1093891847, true)) ), ( global::haxe.root.Reflect.hasField(args, "for_real_balance") && global::haxe.lang.Null<object>.ofDynamic<bool>(global::haxe.lang.Runtime.getField(args, "for_real_balance", 1614621233, true)).value ), global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)));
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
