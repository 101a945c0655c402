/*
 * Checks the arguments for using an item and then passes them to
 * context.player.itemsStorage.useItem. The checks run in a fixed order: archipelago_id, the
 * optional coords pair, item_id, the optional name, then the optional time. The first failure
 * throws, so an args object missing both archipelago_id and item_id reports only archipelago_id.
 * useItem is called only after every check has passed, so a rejected call changes nothing through
 * this command. The class has no fields, and the runtime can also reach execute by hash through
 * __hx_getField and __hx_invokeField.
 */
using haxe.lang;
using mimevel.core;

namespace mimevel.commands.first_line
{
	/// <summary>
	/// Declares no fields of its own; every value comes from args or the global context.
	/// </summary>
	public class UseDeferredItemCommand : global::haxe.lang.HxObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object>
	{
		/// <summary>
		/// This overload takes the EmptyObject marker and does not run the static initializer.
		/// </summary>
		public UseDeferredItemCommand(global::haxe.lang.EmptyObject empty)
		{
		}

		public UseDeferredItemCommand()
		{
			// Delegates to the static initializer, which is empty for this class.
			global::mimevel.commands.first_line.UseDeferredItemCommand.__hx_ctor_mimevel_commands_first_line_UseDeferredItemCommand(this);
		}

		public static void __hx_ctor_mimevel_commands_first_line_UseDeferredItemCommand(global::mimevel.commands.first_line.UseDeferredItemCommand __hx_this)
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
		/// Requires a string archipelago_id, a whole item_id above 0 and, when given, a numeric time above 0.
		/// coords and name are optional, but they are checked when present.
		/// </summary>
		public virtual void execute(object args)
		{
			// archipelago_id is checked first, so its error wins over every other field's error.
			if (!global::haxe.root.Reflect.hasField(args, "archipelago_id"))
			{
				throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error)(new global::haxe.root.Error("args.archipelago_id: Отсутствует обязательное поле : archipelago_id", null))));
			}
			
			// The value must already be a string; a number in this field is rejected, not
			// converted.
			if ((!((global::haxe.lang.Runtime.getField(args, "archipelago_id", 1064340661, true) is string))))
			{
				throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error)(new global::haxe.root.Error("args.archipelago_id: Значение должно быть строкой", null))));
			}
			
			// coords may be absent, but once it is present both x and y are required.
			if (global::haxe.root.Reflect.hasField(args, "coords"))
			{
				// x is tested for presence before type, so a missing x and a non-integer x give
				// different errors.
				if (!global::haxe.root.Reflect.hasField(global::haxe.lang.Runtime.getField(args, "coords", 1216652318, true), "x"))
				{
					throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error)(new global::haxe.root.Error("args.coords.x: Отсутствует обязательное поле : x", null))));
				}
				
				bool xIsInt = false;
				
				object xValue = global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(args, "coords", 1216652318, true), "x", 120, true);
				
				// Values already held as integers pass here without the modulo fallback.
				xIsInt = (xValue is int || xValue is uint || global::haxe.lang.Runtime.isInt(xValue));
				
				bool xNotInt = !(xIsInt);
				
				bool xNotWhole = false;
				
				// Fallback for doubles: x passes only when x % 1 == 0, so 3.0 passes and 3.25
				// fails. NaN and infinity leave NaN and fail, and non-numeric values fail.
				if (xNotInt)
				{
					bool xIsNumber = false;
					
					object xNumber = global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(args, "coords", 1216652318, true), "x", 120, true);
					
					xIsNumber = (((xNumber is double || (xNumber is int || xNumber is uint))));
					
					bool xWhole = false;
					
					if (xIsNumber)
					{
						xWhole = (((global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(args, "coords", 1216652318, true), "x", 120, true)) % ((double)(1)))) == (0));
					}
					
					bool xIsWholeNumber = (((xIsNumber && xWhole)));
					
					xNotWhole = !(xIsWholeNumber);
				}
				
				// No range check follows, so zero and negative coordinates are accepted.
				bool xInvalid = (((xNotInt && xNotWhole)));
				
				if (xInvalid)
				{
					throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error)(new global::haxe.root.Error("args.coords.x: Значение должно быть целым", null))));
				}
				
				// y follows the same rules as x and is reached only after x has passed.
				if (!global::haxe.root.Reflect.hasField(global::haxe.lang.Runtime.getField(args, "coords", 1216652318, true), "y"))
				{
					throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error)(new global::haxe.root.Error("args.coords.y: Отсутствует обязательное поле : y", null))));
				}
				
				bool yIsInt = false;
				
				object yValue = global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(args, "coords", 1216652318, true), "y", 121, true);
				
				yIsInt = (yValue is int || yValue is uint || global::haxe.lang.Runtime.isInt(yValue));
				
				bool yNotInt = !(yIsInt);
				
				bool yNotWhole = false;
				
				if (yNotInt)
				{
					bool yIsNumber = false;
					
					object yNumber = global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(args, "coords", 1216652318, true), "y", 121, true);
					
					yIsNumber = (((yNumber is double || (yNumber is int || yNumber is uint))));
					
					bool yWhole = false;
					
					if (yIsNumber)
					{
						yWhole = (((global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(args, "coords", 1216652318, true), "y", 121, true)) % ((double)(1)))) == (0));
					}
					
					bool yIsWholeNumber = (((yIsNumber && yWhole)));
					
					yNotWhole = !(yIsWholeNumber);
				}
				
				bool yInvalid = (((yNotInt && yNotWhole)));
				
				if (yInvalid)
				{
					throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error)(new global::haxe.root.Error("args.coords.y: Значение должно быть целым", null))));
				}
			}
			
			// item_id is required and is checked after coords, so a bad coords value is reported
			// even when item_id is missing.
			if (!global::haxe.root.Reflect.hasField(args, "item_id"))
			{
				throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error)(new global::haxe.root.Error("args.item_id: Отсутствует обязательное поле : item_id", null))));
			}
			else
			{
				bool itemIdIsInt = false;
				
				object itemIdValue = global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true);
				
				itemIdIsInt = (itemIdValue is int || itemIdValue is uint || global::haxe.lang.Runtime.isInt(itemIdValue));
				
				bool itemIdNotInt = !(itemIdIsInt);
				
				bool itemIdNotWhole = false;
				
				if (itemIdNotInt)
				{
					bool itemIdIsNumber = false;
					
					object itemIdNumber = global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true);
					
					itemIdIsNumber = (((itemIdNumber is double || (itemIdNumber is int || itemIdNumber is uint))));
					
					bool itemIdWhole = false;
					
					if (itemIdIsNumber)
					{
						itemIdWhole = (((global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true)) % ((double)(1)))) == (0));
					}
					
					bool itemIdIsWholeNumber = (((itemIdIsNumber && itemIdWhole)));
					
					itemIdNotWhole = !(itemIdIsWholeNumber);
				}
				
				// The value fails only when it is neither integer-typed nor a whole double.
				bool itemIdInvalid = (((itemIdNotInt && itemIdNotWhole)));
				
				if (itemIdInvalid)
				{
					throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error)(new global::haxe.root.Error("args.item_id: Значение должно быть целым", null))));
				}
				
				// The value is truncated to int before comparing, so 0 is rejected and 1 is the
				// smallest id accepted.
				if (((global::haxe.lang.Runtime.compare(((object)(((int)(global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true))))), ((object)(((int)(0)))))) <= (0)))
				{
					throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error)(new global::haxe.root.Error("args.item_id: Значение должно быть больше 0", null))));
				}
				
				// name may be absent. When present, only its type is checked, so an empty string
				// passes.
				if ((global::haxe.root.Reflect.hasField(args, "name") && (!((global::haxe.lang.Runtime.getField(args, "name", 1224700491, true) is string)))))
				{
					throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error)(new global::haxe.root.Error("args.name: Значение должно быть строкой", null))));
				}
				
				// When time is absent, both time checks below are skipped.
				bool hasTime = global::haxe.root.Reflect.hasField(args, "time");
				
				bool timeNotNumber = false;
				
				if (hasTime)
				{
					bool timeIsNumber = false;
					
					object timeValue = global::haxe.lang.Runtime.getField(args, "time", 1291635725, true);
					
					// Only numeric types count, so a string such as "10" is rejected as not a
					// number.
					timeIsNumber = (((timeValue is double || (timeValue is int || timeValue is uint))));
					
					timeNotNumber = !(timeIsNumber);
				}
				
				bool timeInvalid = (((hasTime && timeNotNumber)));
				
				if (timeInvalid)
				{
					throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error)(new global::haxe.root.Error("args.time: Значение должно быть числом", null))));
				}
				
				// This runs only with a numeric time; 0 and negative values throw.
				if ((hasTime && (global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true),   ((int)(0)))) <= (0)))
				{
					throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error)(new global::haxe.root.Error("args.time: Значение должно быть больше 0", null))));
				}
				
				global::haxe.root.globals.context.player.itemsStorage.useItem(((int)(global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true))), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "archipelago_id", 1064340661, true)), global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)), global::haxe.lang.Runtime.getField(args, "coords", 1216652318, true), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "name", 1224700491, true)));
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
		/// The same hash runs execute with the first dynamic argument and returns null.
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
