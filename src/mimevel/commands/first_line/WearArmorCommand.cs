/*
 * Checks the arguments for putting an armor on a dragon and passes them to
 * context.map.dragons.armors.wearArmor. The checks run as armor_id, then dragon_id, then an
 * optional time, and the first failure throws, so wearArmor is reached only when every check has
 * passed. The class holds no fields, and the runtime can also reach execute by hash through
 * __hx_getField and __hx_invokeField.
 */
using haxe.lang;
using mimevel.core;

namespace mimevel.commands.first_line
{
	public class WearArmorCommand : global::haxe.lang.HxObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object>
	{
		/// <summary>
		/// This overload takes the EmptyObject marker and does not run the static initializer.
		/// </summary>
		public WearArmorCommand(global::haxe.lang.EmptyObject empty)
		{
		}

		public WearArmorCommand()
		{
			// Delegates to the static initializer, which is empty for this class.
			global::mimevel.commands.first_line.WearArmorCommand.__hx_ctor_mimevel_commands_first_line_WearArmorCommand(this);
		}

		public static void __hx_ctor_mimevel_commands_first_line_WearArmorCommand(global::mimevel.commands.first_line.WearArmorCommand __hx_this)
		{
		}

		/// <summary>
		/// Returns this same instance for any T_c.
		/// </summary>
		public virtual object mimevel_core_ICommand_cast<T_c>()
		{
			return this;
		}

		/// <summary>
		/// Requires a whole armor_id, a whole dragon_id and, when given, a numeric time above 0. The ids are not
		/// checked for sign, so 0 and negative values reach wearArmor.
		/// </summary>
		public virtual void execute(object args)
		{
			// armor_id is tested for presence first, so a missing armor_id gets its own error
			// before any type check.
			if (!global::haxe.root.Reflect.hasField(args, "armor_id"))
			{
				throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error)(new global::haxe.root.Error("args.armor_id: Отсутствует обязательное поле : armor_id", null))));
			}
			else
			{
				bool armorIdIsInt = false;
				
				object armorIdValue = global::haxe.lang.Runtime.getField(args, "armor_id", 2058329307, true);
				
				// Values already held as integers pass without the modulo fallback.
				armorIdIsInt = (armorIdValue is int || armorIdValue is uint || global::haxe.lang.Runtime.isInt(armorIdValue));
				
				bool armorIdNotInt = !(armorIdIsInt);
				
				bool armorIdNotWhole = false;
				
				if (armorIdNotInt)
				{
					bool armorIdIsNumber = false;
					
					object armorIdNumber = global::haxe.lang.Runtime.getField(args, "armor_id", 2058329307, true);
					
					armorIdIsNumber = (((armorIdNumber is double || (armorIdNumber is int || armorIdNumber is uint))));
					
					bool armorIdWhole = false;
					
					if (armorIdIsNumber)
					{
						// Fallback for doubles: 5.0 % 1 == 0.0 passes, 5.5 fails, and NaN or
						// infinity fail.
						armorIdWhole = (((global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "armor_id", 2058329307, true)) % ((double)(1)))) == (0.0));
					}
					
					bool armorIdIsWholeNumber = (((armorIdIsNumber && armorIdWhole)));
					
					armorIdNotWhole = !(armorIdIsWholeNumber);
				}
				
				// The value is invalid only when both the integer test and the whole-double test
				// fail.
				bool armorIdInvalid = (((armorIdNotInt && armorIdNotWhole)));
				
				if (armorIdInvalid)
				{
					throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error)(new global::haxe.root.Error("args.armor_id: Значение должно быть целым", null))));
				}
				
				// dragon_id is looked at only after armor_id has passed, so a bad armor_id hides a
				// missing dragon_id.
				if (!global::haxe.root.Reflect.hasField(args, "dragon_id"))
				{
					throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error)(new global::haxe.root.Error("args.dragon_id: Отсутствует обязательное поле : dragon_id", null))));
				}
				
				bool dragonIdIsInt = false;
				
				object dragonIdValue = global::haxe.lang.Runtime.getField(args, "dragon_id", 27282887, true);
				
				dragonIdIsInt = (dragonIdValue is int || dragonIdValue is uint || global::haxe.lang.Runtime.isInt(dragonIdValue));
				
				bool dragonIdNotInt = !(dragonIdIsInt);
				
				bool dragonIdNotWhole = false;
				
				if (dragonIdNotInt)
				{
					bool dragonIdIsNumber = false;
					
					object dragonIdNumber = global::haxe.lang.Runtime.getField(args, "dragon_id", 27282887, true);
					
					dragonIdIsNumber = (((dragonIdNumber is double || (dragonIdNumber is int || dragonIdNumber is uint))));
					
					bool dragonIdWhole = false;
					
					if (dragonIdIsNumber)
					{
						// dragon_id uses the same fallback: a double passes only when it has no
						// fractional part.
						dragonIdWhole = (((global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "dragon_id", 27282887, true)) % ((double)(1)))) == (0.0));
					}
					
					bool dragonIdIsWholeNumber = (((dragonIdIsNumber && dragonIdWhole)));
					
					dragonIdNotWhole = !(dragonIdIsWholeNumber);
				}
				
				bool dragonIdInvalid = (((dragonIdNotInt && dragonIdNotWhole)));
				
				if (dragonIdInvalid)
				{
					throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error)(new global::haxe.root.Error("args.dragon_id: Значение должно быть целым", null))));
				}
				
				// When time is absent, both time checks below are skipped.
				bool hasTime = global::haxe.root.Reflect.hasField(args, "time");
				
				bool timeNotNumber = false;
				
				if (hasTime)
				{
					bool timeIsNumber = false;
					
					object timeValue = global::haxe.lang.Runtime.getField(args, "time", 1291635725, true);
					
					// Only double, int or uint count as numbers, so a numeric string is rejected.
					timeIsNumber = (((timeValue is double || (timeValue is int || timeValue is uint))));
					
					timeNotNumber = !(timeIsNumber);
				}
				
				bool timeInvalid = (((hasTime && timeNotNumber)));
				
				if (timeInvalid)
				{
					throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error)(new global::haxe.root.Error("args.time: Значение должно быть числом", null))));
				}
				
				// This runs only once time is numeric; 0 and negative values throw.
				if ((hasTime && (global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true),   ((int)(0)))) <= (0)))
				{
					throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error)(new global::haxe.root.Error("args.time: Значение должно быть больше 0", null))));
				}
				
				// The call takes dragon_id first and armor_id second, the reverse of the order
				// they were validated in. Both ids are read as doubles and truncated to int.
				global::haxe.root.globals.context.map.dragons.armors.wearArmor(((int)(global::haxe.lang.Runtime.getField_f(args, "dragon_id", 27282887, true))), ((int)(global::haxe.lang.Runtime.getField_f(args, "armor_id", 2058329307, true))), global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)));
			}
		}

		/// <summary>
		/// The hash given to the Closure with "execute" returns execute bound to this instance; any
		/// other hash goes to the base lookup.
		/// </summary>
		public override object __hx_getField(string @field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			int data0 = hash;
			
			if ((data0 == (1275922997)))
			{
				return new global::haxe.lang.Closure(this, "execute", (1275922997));
			}
			
			return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
		}

		/// <summary>
		/// That same hash runs execute with the first dynamic argument and returns null.
		/// </summary>
		public override object __hx_invokeField(string @field, int hash, global::haxe.root.Array dynargs)
		{
			int data0 = hash;
			
			if ((data0 == (1275922997)))
			{
				this.execute(dynargs[0]);
				return null;
			}
			else
			{
				return base.__hx_invokeField(field, hash, dynargs);
			}
		}
	}
}
