/*
 * Collects the essence reward waiting on a map item. execute validates args: item_id must be a
 * positive integer, and time is optional but must be positive. It loads the item from storage at
 * map.items.<item_id> and requires a reward field on it. The reward is credited through
 * change_resource_balance with a reason built from the item's spray_type_id; then the stored
 * reward is set to null, and the item moves to state 2 at args.time. Each resource amount in the
 * reward is written into questTemp under its own key, and the amounts are summed for the effect
 * and the all_essences total.
 */
using System;
using mimevel.modules;
using mimevel.modules._Reason;
using mimevel;
using mimevel.core;

namespace mimevel.commands.first_line
{
	public class CollectEssencesCommand : global::haxe.lang.HxObject, global::haxe.lang.IHxObject, global::haxe.lang.IGenericObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object>
	{
		/// <summary>
		/// The EmptyObject constructor skips __hx_ctor, whose body is empty here, so both
		/// constructors produce the same object.
		/// </summary>
		public CollectEssencesCommand(global::haxe.lang.EmptyObject empty)
		{
		}
		
		
		public CollectEssencesCommand()
		{
			global::mimevel.commands.first_line.CollectEssencesCommand.__hx_ctor_mimevel_commands_first_line_CollectEssencesCommand(this);
		}
		
		
		public static void __hx_ctor_mimevel_commands_first_line_CollectEssencesCommand(global::mimevel.commands.first_line.CollectEssencesCommand __hx_this)
		{
		}
		
		
		public virtual object mimevel_core_ICommand_cast<T_c>()
		{
			return ((object) (this));
		}
		
		public virtual void execute(object args)
		{
			if ((!(global::haxe.root.Reflect.hasField(args, "item_id"))))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Отсутствует обязательное поле : item_id", ((string) (null) )));
			}
			
			// An item_id passes the integer test either directly (int, uint or Runtime.isInt) or,
			// failing that, as a number with no fractional part; for example, 12.0 passes, while
			// 12.5 and "12" throw.
			bool cond_type_4 = false;
			object itemIdValue = global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true);
			cond_type_4 = ( ( (itemIdValue is int) || (itemIdValue is uint) ) || (((bool) (global::haxe.lang.Runtime.isInt(itemIdValue)) )) );
			bool condition = ! (cond_type_4);
			bool condition1 = false;
			if (condition)
			{
				bool cond_type_5 = false;
				object numericValue = global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true);
				cond_type_5 = ( ( (numericValue is double) || (numericValue is int) ) || (numericValue is uint) );
				bool cond_mod_1 = false;
				if (cond_type_5)
				{
					cond_mod_1 = ( global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true)) % 1 == 0 );
				}
				
				bool cond_all_0 = ( cond_type_5 && cond_mod_1 );
				condition1 = ! (cond_all_0);
			}
			
			bool cond_all_1 = ( condition && condition1 );
			if (cond_all_1)
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть целым", ((string) (null) )));
			}
			
			// Compared after casting to int, so 0 or a negative id throws.
			if ((global::haxe.lang.Runtime.compare(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ), 0) <= 0))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть больше 0", ((string) (null) )));
			}
			
			
			// An absent time passes validation; a present one must be numeric and greater than 0.
			bool time_field = global::haxe.root.Reflect.hasField(args, "time");
			bool condition2 = false;
			if (time_field)
			{
				bool cond_type_6 = false;
				object time = global::haxe.lang.Runtime.getField(args, "time", 1291635725, true);
				cond_type_6 = ( ( (time is double) || (time is int) ) || (time is uint) );
				condition2 = ! (cond_type_6);
			}
			
			if ((time_field && condition2))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", ((string) (null) )));
			}
			
			if ((time_field && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), 0) <= 0))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", ((string) (null) )));
			}
			
			
			// The item record is fetched once from storage by item_id and reused for every read
			// below.
			object item = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString((object)(int)global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true))), true);
			// An item without a reward field throws before anything is credited.
			if ((!(global::haxe.root.Reflect.hasField(item, "reward"))))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Item with id: ", global::haxe.lang.Runtime.toString((object)(int)global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true))), " has no \'reward\' field!"), ((string) (null) )));
			}
			
			global::haxe.root.globals.context.player.change_resource_balance(global::haxe.lang.Runtime.getField(item, "reward", 186260335, true), true, global::mimevel.modules._Reason.Reason_Impl_.createCollectEssences(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(item, "spray_type_id", 1059254126, true))), default(global::haxe.root.Array<string>), new global::haxe.lang.Null<bool>(true, true));
			// After crediting, map.items.<item_id>.reward is set to null, and the item's state
			// becomes 2.
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString((object)(int)global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true))), ".reward"), null);
			global::haxe.root.globals.context.map.changeMapItemState((int)global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true), 2, global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)), default(global::haxe.lang.Null<double>), default(global::haxe.lang.Null<double>), default(global::haxe.lang.Null<bool>));
			// The total is built from the item object loaded at the start, not reread from
			// storage.
			int essencesCount = 0;
			if (global::haxe.root.Reflect.hasField(global::haxe.lang.Runtime.getField(item, "reward", 186260335, true), "resources"))
			{
				object essences = global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(item, "reward", 186260335, true), "resources", 967890917, true);
				int keyIndex = 0;
				// Keys are walked in DynamicMapBase order. Each amount is copied to questTemp[key]
				// as a double and added to the total; for example, resources {a: 3, b: 2} set
				// questTemp.a to 3, questTemp.b to 2 and essencesCount to 5.
				global::haxe.root.Array<object> keys = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, int>(essences);
				while (( keyIndex < keys.length ))
				{
					string key = global::haxe.lang.Runtime.toString(keys[keyIndex]);
					keyIndex = ( keyIndex + 1 );
					global::haxe.lang.Null<int> amount = global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.Reflect.field(essences, key));
					global::haxe.root.Reflect.setField(global::haxe.root.globals.context.quest.questTemp, key, ((double) (amount.@value) ));
					essencesCount += amount.@value;
				}
				
			}
			
			// The effect and all_essences are skipped when the total is 0, which includes a reward
			// with no resources field.
			if (( essencesCount > 0 ))
			{
				global::haxe.root.globals.context.visualEffect.showRealBalanceTakeEffect((int)global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true), essencesCount);
				global::haxe.root.Reflect.setField(global::haxe.root.globals.context.quest.questTemp, "all_essences", essencesCount);
			}
			
		}
		
		
		/// <summary>
		/// Exposes only execute as a bound closure; other names go to the base class.
		/// </summary>
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			int fieldHash = hash;
			switch (fieldHash)
			{
				case 1275922997:
				{
					return new global::haxe.lang.Closure(this, "execute", 1275922997);
				}
				
			}
			
			return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
		}
		
		
		/// <summary>
		/// Dynamic execute calls pass the first dynamic argument and return null; other names go to
		/// the base class.
		/// </summary>
		public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs)
		{
			int fieldHash = hash;
			switch (fieldHash)
			{
				case 1275922997:
				{
					this.execute(dynargs[0]);
					return null;
				}
				
			}
			
			return base.__hx_invokeField(field, hash, dynargs);
		}
		
		
	}
}
