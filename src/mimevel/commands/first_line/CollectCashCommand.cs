/*
 * Collects the cash a habitat has accumulated. execute validates args: item_id must be a positive
 * integer, and time is an optional positive number. It loads the habitat from storage at
 * map.items.<item_id> and refuses unless its state_id is 2 or 3. The amount comes from
 * Habitats.calculateHabitatCash, and a zero amount ends the call with nothing changed. Otherwise
 * the amount is added to the game balance, shown as an effect and stored in questTemp.money;
 * activateRubyPerk may also add one unit of real balance. Finally the habitat's cash fields, rate
 * and state are reset from args.time.
 */
using System;
using mimevel.modules;
using mimevel.modules._Reason;
using mimevel;
using mimevel.core;
using mimevel.commands.first_line;

namespace mimevel.commands.first_line
{
	public class CollectCashCommand : global::haxe.lang.HxObject, global::haxe.lang.IHxObject, global::haxe.lang.IGenericObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object>
	{
		public CollectCashCommand(global::haxe.lang.EmptyObject empty)
		{
		}
		
		
		public CollectCashCommand()
		{
			global::mimevel.commands.first_line.CollectCashCommand.__hx_ctor_mimevel_commands_first_line_CollectCashCommand(this);
		}
		
		
		public static void __hx_ctor_mimevel_commands_first_line_CollectCashCommand(global::mimevel.commands.first_line.CollectCashCommand __hx_this)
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
			
			// Integer check, step one: a value that is already an int or uint, or that
			// Runtime.isInt accepts, passes without further tests.
			bool cond_type_2 = false;
			object @value = global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true);
			cond_type_2 = ( ( (@value is int) || (@value is uint) ) || (((bool) (global::haxe.lang.Runtime.isInt(@value)) )) );
			bool condition = ! (cond_type_2);
			bool condition1 = false;
			// Step two runs only for values that failed step one: a double with no fractional part
			// also passes, so 7.0 is accepted, while 7.5 or "7" throw below.
			if (condition)
			{
				bool cond_type_3 = false;
				object numericValue = global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true);
				cond_type_3 = ( ( (numericValue is double) || (numericValue is int) ) || (numericValue is uint) );
				bool cond_mod_0 = false;
				if (cond_type_3)
				{
					cond_mod_0 = ( ((double) (global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true))) ) % 1 == 0 );
				}
				
				bool cond_all_0 = ( cond_type_3 && cond_mod_0 );
				condition1 = ! (cond_all_0);
			}
			
			bool cond_all_1 = ( condition && condition1 );
			if (cond_all_1)
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть целым", ((string) (null) )));
			}
			
			// item_id is cast to int before the comparison, so 0 and negative ids are rejected.
			if ((global::haxe.lang.Runtime.compare(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ), 0) <= 0))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть больше 0", ((string) (null) )));
			}
			
			
			// time is optional at validation. When present, it must be a double, int or uint
			// greater than 0.
			bool time_field = global::haxe.root.Reflect.hasField(args, "time");
			bool condition2 = false;
			if (time_field)
			{
				bool cond_type_4 = false;
				object timeValue = global::haxe.lang.Runtime.getField(args, "time", 1291635725, true);
				cond_type_4 = ( ( (timeValue is double) || (timeValue is int) ) || (timeValue is uint) );
				condition2 = ! (cond_type_4);
			}
			
			if ((time_field && condition2))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", ((string) (null) )));
			}
			
			if ((time_field && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), 0) <= 0))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", ((string) (null) )));
			}
			
			// The whole habitat record is fetched once and reused for the state check, the cash
			// calculation, the reason and the rate.
			object habitat = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ))), true);
			this.ensureHabitatStateIsCorrect(habitat);
			int balance = global::haxe.root.globals.context.map.habitats.calculateHabitatCash(habitat, global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)));
			// A zero amount returns early, so balances, questTemp, the ruby perk and the habitat's
			// stored timestamps all stay untouched.
			if ((balance == 0))
			{
				return ;
			}
			
			
			// One reason, built from the habitat's type_id, is shared by the game balance credit
			// and by any ruby credit below.
			global::haxe.root.Array<object> reason = global::mimevel.modules._Reason.Reason_Impl_.CreateCollectCash(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(habitat, "type_id", 2027188096, true)));
			global::haxe.root.globals.context.player.add_game_balance(balance, reason);
			global::haxe.root.globals.context.visualEffect.showGameBalanceTakeEffect(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ), balance);
			// questTemp.money holds the amount just collected.
			global::haxe.root.Reflect.setField(global::haxe.root.globals.context.quest.questTemp, "money", balance);
			// activateRubyPerk returns a summed chance and also moves ruby_chance_time forward for
			// every dragon it counts, even when the roll below fails. The roll succeeds when the
			// chance is greater than get_random() * 100; for example, a chance of 15 with
			// get_random() at 0.1 gives 10, so one unit of real balance is added.
			double activatedChance = this.activateRubyPerk(habitat, global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)));
			if ((((activatedChance > 0) && ( activatedChance > (global::haxe.root.globals.context.random.get_random() * 100) ))))
			{
				global::haxe.root.globals.context.player.add_real_balance(1, reason);
			}
			
			global::mimevel.modules.Habitats habitats = global::haxe.root.globals.context.map.habitats;
			int itemId = ((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) );
			double time = global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true));
			// Cash bookkeeping restarts at args.time: temp_cash is set to 0 and cash_changed_time
			// to time.
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(itemId)), ".temp_cash"), 0);
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(itemId)), ".cash_changed_time"), time);
			// The rate is recomputed from the habitat's own item_id and stored on the item.
			int rate = global::haxe.root.globals.context.map.habitats.calculateHabitatRate(((int) (global::haxe.lang.Runtime.getField_f(habitat, "item_id", 1602280135, true)) ));
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ))), ".rate"), rate);
			// cashReachedMaxTime stays 0 when the rate is 0. Otherwise it is time plus the
			// accumulation duration; for example, time 1000 and duration 3600 give 4600.
			double cashReachedMaxTime = 0;
			if ((rate != 0))
			{
				int cashAccumulateDuration = global::haxe.root.globals.context.map.habitats.calculateCashAccumulateDuration(((int) (global::haxe.lang.Runtime.getField_f(habitat, "item_id", 1602280135, true)) ), rate, 0);
				cashReachedMaxTime = ( global::haxe.lang.Null<object>.ofDynamic<double>(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)).@value + cashAccumulateDuration );
			}
			
			// The item is put into state 2 at args.time, with cashReachedMaxTime passed as the
			// fourth argument; the two remaining optional arguments are left unset.
			global::haxe.root.globals.context.map.changeMapItemState(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ), 2, global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)), new global::haxe.lang.Null<double>(cashReachedMaxTime, true), default(global::haxe.lang.Null<double>), default(global::haxe.lang.Null<bool>));
		}
		
		
		/// <summary>
		/// Allows collection only from habitats whose state.state_id is 2 or 3; any other value,
		/// such as 1, throws.
		/// </summary>
		public virtual void ensureHabitatStateIsCorrect(object habitat)
		{
			if (( ( ((int) (global::haxe.lang.Runtime.getField_f(global::haxe.lang.Runtime.getField(habitat, "state", 67859985, true), "state_id", 1602706569, true)) ) != 2 ) && ( ((int) (global::haxe.lang.Runtime.getField_f(global::haxe.lang.Runtime.getField(habitat, "state", 67859985, true), "state_id", 1602706569, true)) ) != 3 ) ))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Can\'t collect money in this state!", ((string) (null) )));
			}
			
		}
		
		
		/// <summary>
		/// Sums the ruby_chance contribution of the habitat's dragons at the given time. A habitat
		/// without dragons_id gives 0, and a listed id with no map.dragons.&lt;id&gt; entry in
		/// storage throws. A dragon counts only when it has no activity field and its
		/// ruby_chance_time is present and not later than time. Each counted dragon adds
		/// perks_table.ruby_chance.value times its ruby_chance perk count, and its ruby_chance_time
		/// becomes time + 86400000. For example, a value of 5 with two counted dragons holding 1
		/// and 2 perks returns 15.
		/// </summary>
		public virtual double activateRubyPerk(object habitat, double time)
		{
			if ((!(global::haxe.root.Reflect.hasField(habitat, "dragons_id"))))
			{
				return 0;
			}
			
			double chance = 0;
			int i = 0;
			global::haxe.root.Array<int> dragonIds = ((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(habitat, "dragons_id", 2010411770, true)) ))) );
			while (( i < dragonIds.length ))
			{
				int dragonId = dragonIds[i];
				i = ( i + 1 );
				if ((! (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("map.dragons.", global::haxe.lang.Runtime.toString(dragonId))))))
				{
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Хабитат с id ", global::haxe.lang.Runtime.toString(((int) (global::haxe.lang.Runtime.getField_f(habitat, "item_id", 1602280135, true)) ))), " ссылается на несуществующего дракона с id "), global::haxe.lang.Runtime.toString(dragonId)), ((string) (null) )));
				}
				
				
				object dragon = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.dragons.", global::haxe.lang.Runtime.toString(dragonId)), true);
				if (global::haxe.root.Reflect.hasField(dragon, "activity"))
				{
					continue;
				}
				
				
				if ((! (global::haxe.root.Reflect.hasField(dragon, "ruby_chance_time"))))
				{
					continue;
				}
				
				
				// A ruby_chance_time later than time causes the dragon to be skipped; a time equal
				// to the current one still counts.
				if ((global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(dragon, "ruby_chance_time", 455181011, true), time) > 0))
				{
					continue;
				}
				
				
				int perkCount = global::haxe.root.globals.context.map.dragons.get_perk_count(dragon, "ruby_chance");
				chance = ( chance + ( global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"perks_table", "ruby_chance", "value"}))).@value * perkCount ) );
				global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.dragons.", global::haxe.lang.Runtime.toString(dragonId)), ".ruby_chance_time"), ( time + 86400000 ));
			}
			
			return chance;
		}
		
		
		/// <summary>
		/// Maps the hashes of activateRubyPerk, ensureHabitatStateIsCorrect and execute to bound
		/// closures; any other field goes to the base class.
		/// </summary>
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			int fieldHash = hash;
			switch (fieldHash)
			{
				case 1235681595:
				{
					return new global::haxe.lang.Closure(this, "activateRubyPerk", 1235681595);
				}
				
				
				case 1471170168:
				{
					return new global::haxe.lang.Closure(this, "ensureHabitatStateIsCorrect", 1471170168);
				}
				
				
				case 1275922997:
				{
					return new global::haxe.lang.Closure(this, "execute", 1275922997);
				}
				
			}
			
			return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
		}
		
		
		public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs)
		{
			int fieldHash = hash;
			switch (fieldHash)
			{
				case 1235681595:
				{
					return this.activateRubyPerk(dynargs[0], global::haxe.lang.Runtime.toDouble(dynargs[1]));
				}
				
				
				case 1471170168:
				{
					this.ensureHabitatStateIsCorrect(dynargs[0]);
					break;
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
			
			return null;
		}
		
		
	}
}
