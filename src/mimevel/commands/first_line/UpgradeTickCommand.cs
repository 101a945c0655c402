/*
 * Checks the arguments for a map item, marks it with a new upgrade record and moves it to the last
 * state listed in its def. After validating item_id and an optional time, it confirms the item
 * exists and loads the item from storage and its def from defs. Items whose def is not upgradable
 * are refused. It then rewrites the item's upgrade record, keeping the start date, and moves the
 * item to the last state in its def's states list. When the upgrade def's build reward has an xp
 * of exactly 0, it also completes the upgrade at once. All data comes from args and the shared
 * global context, and the runtime can also reach execute by hash through __hx_getField and
 * __hx_invokeField.
 */
using haxe.lang;
using mimevel.core;

namespace mimevel.commands.first_line
{
	/// <summary>
	/// Declares no fields of its own, so an instance can run execute any number of times; every
	/// value it works on comes from args or the global context.
	/// </summary>
	public class UpgradeTickCommand : global::haxe.lang.HxObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object>
	{
		/// <summary>
		/// This overload takes the runtime's EmptyObject marker and does not call the static
		/// initializer that the parameterless constructor runs.
		/// </summary>
		public UpgradeTickCommand(global::haxe.lang.EmptyObject empty)
		{
		}

		public UpgradeTickCommand()
		{
			// Construction work goes through the static initializer, which has nothing to set up
			// for this class.
			global::mimevel.commands.first_line.UpgradeTickCommand.__hx_ctor_mimevel_commands_first_line_UpgradeTickCommand(this);
		}

		public static void __hx_ctor_mimevel_commands_first_line_UpgradeTickCommand(global::mimevel.commands.first_line.UpgradeTickCommand __hx_this)
		{
		}

		/// <summary>
		/// Returns this same instance whatever T_c is; no conversion or check takes place.
		/// </summary>
		public virtual object mimevel_core_ICommand_cast<T_c>()
		{
			return this;
		}

		/// <summary>
		/// Requires a whole item_id above 0 and, when given, a numeric time above 0. Each failed check throws a
		/// wrapped haxe Error naming the field, so storage is not touched until every check has
		/// passed.
		/// </summary>
		public virtual void execute(object args)
		{
			// Presence is tested before any read, so a missing item_id gets its own error rather
			// than a type error.
			if (!global::haxe.root.Reflect.hasField(args, "item_id"))
			{
				throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error)(new global::haxe.root.Error("args.item_id: Отсутствует обязательное поле : item_id", null))));
			}
			else
			{
				bool itemIdIsInt = false;
				
				object itemIdValue = global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true);
				
				// Values the runtime already holds as integers pass here without needing the
				// modulo fallback below.
				itemIdIsInt = (itemIdValue is int || itemIdValue is uint || global::haxe.lang.Runtime.isInt(itemIdValue));
				
				bool itemIdNotInt = !(itemIdIsInt);
				
				bool itemIdNotWhole = false;
				
				// Fallback for values held as double: 12.0 % 1 is 0 and passes, 12.5 % 1 is 0.5
				// and fails, and NaN or infinity give NaN and fail. Strings, null and other
				// objects are not numbers and fail too.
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
				
				// The value is invalid only when both tests fail, so either an integer type or a
				// whole double is enough.
				bool itemIdInvalid = (((itemIdNotInt && itemIdNotWhole)));
				
				if (itemIdInvalid)
				{
					throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error)(new global::haxe.root.Error("args.item_id: Значение должно быть целым", null))));
				}
				
				// The value is read as a double and truncated to int before the sign check; after
				// the test above it is whole, so 0 throws and 1 is the smallest id that passes.
				if (((global::haxe.lang.Runtime.compare(((object)(((int)(global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true))))), ((object)(((int)(0)))))) <= (0)))
				{
					throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error)(new global::haxe.root.Error("args.item_id: Значение должно быть больше 0", null))));
				}
				
				// time may be absent; in that case both time checks below are skipped.
				bool hasTime = global::haxe.root.Reflect.hasField(args, "time");
				
				bool timeNotNumber = false;
				
				if (hasTime)
				{
					bool timeIsNumber = false;
					
					object timeValue = global::haxe.lang.Runtime.getField(args, "time", 1291635725, true);
					
					// Only double, int or uint count as numbers, so a numeric string such as "5"
					// is rejected.
					timeIsNumber = (((timeValue is double || (timeValue is int || timeValue is uint))));
					
					timeNotNumber = !(timeIsNumber);
				}
				
				bool timeInvalid = (((hasTime && timeNotNumber)));
				
				if (timeInvalid)
				{
					throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error)(new global::haxe.root.Error("args.time: Значение должно быть числом", null))));
				}
				
				// This is reached only once time is known to be numeric; 0 and negative values
				// throw.
				if ((hasTime && (global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true),   ((int)(0)))) <= (0)))
				{
					throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error)(new global::haxe.root.Error("args.time: Значение должно быть больше 0", null))));
				}
				
				// The id is checked against context.map before the storage path is built, so an
				// unknown id stops here, before any read from map.items.
				global::haxe.root.globals.context.map.checkItemExists(((int)(global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true))));
				
				// The storage path is "map.items." followed by the id, for example "map.items.42".
				object item = global::haxe.root.globals.context.storage.getProperty(((string)(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((object)(((int)(global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true))))))))), true);
				
				// The item def is looked up under the path ["map_items", type_id], using the
				// type_id from the stored item.
				object itemDef = ((object)(global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{((object)("map_items")), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(item, "type_id", 2027188096, true))})))));
				
				// A def without upgradable, or with upgradable false, aborts with an error that
				// carries the id and type id, for example [42:7]. Nothing has been written to
				// storage at this point.
				if ((!((global::haxe.root.Reflect.hasField(itemDef, "upgradable") && global::haxe.lang.Null<object>.ofDynamic<bool>(global::haxe.lang.Runtime.getField(itemDef, "upgradable", 1352267203, true)).@value))))
				{
					throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error)(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Невозможно улучшить [", global::haxe.lang.Runtime.toString(((object)(((int)(global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true))))))), ":"), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(item, "type_id", 2027188096, true))), "] Поле upgradable в дефе отсутствует или равно false"), null))));
				}
				
				// The upgrade def is found through the item def's upgrade_type, not the item's own
				// type. It is read only for the xp test at the end.
				object upgradeDef = ((object)(global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{((object)("map_items")), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(itemDef, "upgrade_type", 132654205, true))})))));
				
				object upgrade = default(object);
				
				// The start date is taken from the upgrade record the item holds now.
				double upgradeStartDate = global::haxe.lang.Runtime.getField_f(global::haxe.lang.Runtime.getField(item, "upgrade", 1664201884, true), "upgrade_start_date", 1930510446, true);
				
				// These field hashes are paired by index with the values below. The second hash is
				// the one used above to read upgrade_start_date, so the start date carries over
				// while the first field is set to 0.
				int[] upgradeFieldHashes = new int[2] {1680462492, 1930510446};
				
				double[] upgradeFieldValues = new double[2] {((double)(0)), upgradeStartDate};
				
				// This builds a dynamic object with no object-typed fields and two numeric ones.
				upgrade = ((object)(new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, upgradeFieldHashes, upgradeFieldValues)));
				
				// This replaces the whole record at map.items.<id>.upgrade, so any other field the
				// old record had is not kept.
				global::haxe.root.globals.context.storage.set_property(((string)(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((object)(((int)(global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true))))))), ".upgrade"))), upgrade);
				
				// The target state is the last index of the def's states array; for example, 4
				// states give index 3. The three trailing optional arguments are passed as null.
				global::haxe.root.globals.context.map.changeMapItemState(((int)(global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true))), ((int)((((global::haxe.root.Array<object>)(global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array)(global::haxe.lang.Runtime.getField(itemDef, "states", 100391234, true)))))).length - 1))), global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)), default(global::haxe.lang.Null<double>), default(global::haxe.lang.Null<double>), default(global::haxe.lang.Null<bool>));
				
				// The upgrade is completed at once only when rewards.build.xp exists and equals 0.
				// A missing step in that path, or any other xp value, leaves the item in the state
				// set above.
				if ((((((((global::haxe.root.Reflect.hasField(upgradeDef, "rewards") && global::haxe.root.Reflect.hasField(global::haxe.lang.Runtime.getField(upgradeDef, "rewards", 733865508, true), "build"))) && global::haxe.root.Reflect.hasField(global::haxe.root.Reflect.field(global::haxe.lang.Runtime.getField(upgradeDef, "rewards", 733865508, true), "build"), "xp"))) && global::haxe.lang.Runtime.eq(global::haxe.lang.Runtime.getField(global::haxe.root.Reflect.field(global::haxe.lang.Runtime.getField(upgradeDef, "rewards", 733865508, true), "build"), "xp", 26872, true), ((object)(((int)(0)))))))))
				{
					// This is called only after the storage write and the state change above.
					global::haxe.root.globals.context.map.items.completeItemUpgrade(((int)(global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true))), global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)));
				}
			}
		}

		/// <summary>
		/// For dynamic reads, the hash given to the Closure together with "execute" returns execute
		/// bound to this instance; any other hash goes to the base lookup.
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
		/// For dynamic calls, that same hash runs execute with the first dynamic argument and
		/// returns null, because execute has no result.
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
