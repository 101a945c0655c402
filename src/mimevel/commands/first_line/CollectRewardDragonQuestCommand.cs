/*
 * Collects the reward of a finished dragon quest for one map item. execute checks that item_id is
 * a positive integer and that an optional time is a positive number. It then loads the item's
 * stored record and its map_items definition and runs the "complete_dragon_quest" executor. Next
 * it grants the constant reward and, when the record asks for it, the regular reward through
 * GiveReward. Finally it clears the item's waiting flag, changes its map state and runs the
 * "finish_dragon_quest" executor. Executors are looked up in the shared Executors registry and may
 * be a class or a function.
 */
using System;
using haxe.lang;
using Reflect = haxe.root.Reflect;
using StringBuf = System.Text.StringBuilder;
namespace mimevel.commands.first_line
{
	
	public class CollectRewardDragonQuestCommand : global::haxe.lang.HxObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object>
	{
		/// <summary>
		/// Runs only the base constructor; the parameterless constructor below also calls the empty
		/// __hx_ctor helper.
		/// </summary>
		public CollectRewardDragonQuestCommand(global::haxe.lang.EmptyObject empty) : base(empty)
		{
		}
		
		public CollectRewardDragonQuestCommand() : base(global::haxe.lang.EmptyObject.EMPTY)
		{
			global::mimevel.commands.first_line.CollectRewardDragonQuestCommand.__hx_ctor_mimevel_commands_first_line_CollectRewardDragonQuestCommand(this);
		}
		
		
		public static   void __hx_ctor_mimevel_commands_first_line_CollectRewardDragonQuestCommand(global::mimevel.commands.first_line.CollectRewardDragonQuestCommand __hx_this)
		{
		}
		
		
		/// <summary>
		/// Returns this same instance for any T_c; no conversion takes place.
		/// </summary>
		public virtual   object mimevel_core_ICommand_cast<T_c>()
		{
			return this;
		}
		
		
		/// <summary>
		/// Every argument check finishes before anything is read from storage, and the first
		/// failing check throws a wrapped Haxe Error.
		/// </summary>
		public virtual   void execute(object args)
		{
			if (!global::haxe.root.Reflect.hasField(args, "item_id"))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Отсутствует обязательное поле : item_id", default(string)));
			}
			
			object itemIdValue = global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true);
			// a accepts values already held as integers. Any other value must be a double, int or
			// uint whose remainder mod 1 is 0, checked through d and f. So 5.0 passes, while 5.5
			// and the string "5" throw.
			bool a = ( ( itemIdValue is int ) || ( itemIdValue is uint ) || ( global::haxe.lang.Runtime.isInt(itemIdValue) ) );
			bool b = ( !( a ) );
			bool c = false;
			
			
			if (b)
			{
				bool d = false;
				
				object e = global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true);
				d = (((e is double || e is int || e is uint)));
				bool f = false;
				
				
				if (d)
				{
					f = ( ( ( ( global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true)) ) % 1 ) == 0 ) );
				}
				bool g = ( d && f );
				c = !(g);
			}
			bool h = ( b && c );
			
			if (h)
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть целым", default(string)));
			}
			
			// The positivity check casts item_id to int first, so 0 or a negative id throws.
			if (global::haxe.lang.Runtime.compare(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ), 0) <= 0)
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть больше 0", default(string)));
			}
			
			// A present time must be a double, int or uint; a missing time passes this check and
			// the positivity check below.
			bool i = global::haxe.root.Reflect.hasField(args, "time");
			bool j = false;
			
			
			if (i)
			{
				bool k = false;
				
				object l = global::haxe.lang.Runtime.getField(args, "time", 1291635725, true);
				k = (((l is double || l is int || l is uint)));
				j = !(k);
			}
			bool m = (i && j);
			
			if (m)
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", default(string)));
			}
			
			// This runs only when "time" is present, so a missing time is accepted.
			if (i && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), 0) <= 0)
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", default(string)));
			}
			
			// The stored record is read from "map.items." plus item_id, for example "map.items.42"
			// for item_id 42. Its type_id selects the definition under map_items and also builds
			// the reason.
			object dragonInfo = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.items.", ((string) (global::haxe.lang.Runtime.toString(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ))) )), true);
			object dragonDef = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(dragonInfo, "type_id", 2027188096, true))})));
			global::haxe.root.Array<object> reason = global::mimevel.modules._Reason.Reason_Impl_.CreateCollectDragonQuestReward(((string) (global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(dragonInfo, "type_id", 2027188096, true))) ));
			
			
			{
				// The name must be registered, and an executor flagged onlyInGuild throws when the
				// player is not in a guild. Because Name is fixed here, the comparison with
				// "Guild_UseGuildServiceResultCommand" never matches and grants no exemption.
				string Name = "complete_dragon_quest";
				if (!global::mimevel.core.Executors.isRegistered(Name))
				{
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Для данного типа ", ((string) (Name) )), " не установлен исполнитель!"), "guild_command_execution_not_in_guild"));
				}
				
				global::mimevel.core.ExecutorRecord executor = ((global::mimevel.core.ExecutorRecord) (global::haxe.root.Reflect.field(global::mimevel.core.Executors.instance.classBindings, Name)) );
				if (( executor.onlyInGuild ) && ( !(string.Equals("Guild_UseGuildServiceResultCommand", Name)) ) && ( !(global::haxe.root.globals.context.player.guild.isInGuild()) ))
				{
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Попытка выполнения команды ", ((string) (Name) )), " не в гильдии"), "guild_command_execution_not_in_guild"));
				}
				
				// A bound class takes priority, and getExecutor(Name).execute receives the same
				// args. Otherwise the stored function is called with args as its only argument. A
				// record with neither throws.
				if (!(global::haxe.lang.Runtime.typeEq(executor.executorClass, null)))
				{
					global::mimevel.core.Executors.instance.getExecutor(Name).execute(args);
					global::haxe.root.globals.context.env.log(global::haxe.lang.Runtime.concat("execute class ", ((string) (Name) )));
				}
				else if (executor.executorFunction != null)
				{
					global::haxe.root.Array args1 = new global::haxe.root.Array<object>(new object[]{args});
					global::haxe.root.Reflect.callMethod(null, executor.executorFunction, args1);
					global::haxe.root.globals.context.env.log(global::haxe.lang.Runtime.concat("execute func ", ((string) (Name) )));
				}
				else
				{
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Для данного типа ", ((string) (Name) )), " некорректная запись!"), ((string) ("executor_not_found") )));
				}
				
			}
			// The constant reward applies only when the definition has const_reward_set and that
			// set has a key equal to the record's const_reward_id as a string.
			if (( global::haxe.root.Reflect.hasField(dragonDef, "const_reward_set") ) && ( global::haxe.root.Reflect.hasField(global::haxe.lang.Runtime.getField(dragonDef, "const_reward_set", 1414838318, true), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(dragonInfo, "const_reward_id", 1277498575, true))) ))
			{
				object constReward = global::haxe.lang.Runtime.getField(global::haxe.root.Reflect.field(global::haxe.lang.Runtime.getField(dragonDef, "const_reward_set", 1414838318, true), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(dragonInfo, "const_reward_id", 1277498575, true))), "rewards", 733865508, true);
				// time is converted to double and passed on, so eggs created in GiveReward carry
				// the request's time.
				this.GiveReward(global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)), ((object) (constReward) ), reason);
				// Resource effects are shown at the item id from args, and only when the constant
				// reward included resources.
				if (global::haxe.root.Reflect.hasField(constReward, "resources"))
				{
					global::haxe.root.globals.context.visualEffect.showResourceEffects(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ), global::haxe.lang.Runtime.getField(constReward, "resources", 967890917, true), 6);
				}
			}
			
			// should_get_reward on the record adds a second grant from reward_set keyed by
			// reward_id, with the same reason, so both grants can apply in one call.
			if (global::haxe.lang.Null<object>.ofDynamic<bool>(global::haxe.lang.Runtime.getField(dragonInfo, "should_get_reward", 999327492, true)).value)
			{
				this.GiveReward(global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)), ((object) (global::haxe.lang.Runtime.getField(global::haxe.root.Reflect.field(global::haxe.lang.Runtime.getField(dragonDef, "reward_set", 442556306, true), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(dragonInfo, "reward_id", 59762155, true))), "rewards", 733865508, true)) ), reason);
			}
			
			// The flag path uses the item_id stored in the record, for example
			// "map.items.42.wait_for_reward_collect", and is set to false once the rewards above
			// have been granted.
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", ((string) (global::haxe.lang.Runtime.toString(((int) (global::haxe.lang.Runtime.getField_f(dragonInfo, "item_id", 1602280135, true)) ))) )), ".wait_for_reward_collect"), false);
			
			// The state change uses the request time, and the trailing optional arguments stay at
			// their defaults.
			global::haxe.root.globals.context.map.changeMapItemState(((int) (global::haxe.lang.Runtime.getField_f(dragonInfo, "item_id", 1602280135, true)) ), 3, global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)), default(global::haxe.lang.Null<double>), default(global::haxe.lang.Null<double>), default(global::haxe.lang.Null<bool>));
			
			{
				// The finish executor runs last, after rewards, the flag and the state change,
				// under the same dispatch rules as the complete executor above.
				string Name1 = "finish_dragon_quest";
				if (!global::mimevel.core.Executors.isRegistered(Name1))
				{
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Для данного типа ", ((string) (Name1) )), " не установлен исполнитель!"), "guild_command_execution_not_in_guild"));
				}
				
				global::mimevel.core.ExecutorRecord executor1 = ((global::mimevel.core.ExecutorRecord) (global::haxe.root.Reflect.field(global::mimevel.core.Executors.instance.classBindings, Name1)) );
				if (( executor1.onlyInGuild ) && ( !(string.Equals("Guild_UseGuildServiceResultCommand", Name1)) ) && ( !(global::haxe.root.globals.context.player.guild.isInGuild()) ))
				{
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Попытка выполнения команды ", ((string) (Name1) )), " не в гильдии"), "guild_command_execution_not_in_guild"));
				}
				
				if (!(global::haxe.lang.Runtime.typeEq(executor1.executorClass, null)))
				{
					global::mimevel.core.Executors.instance.getExecutor(Name1).execute(args);
					global::haxe.root.globals.context.env.log(global::haxe.lang.Runtime.concat("execute class ", ((string) (Name1) )));
				}
				else if (executor1.executorFunction != null)
				{
					global::haxe.root.Array args2 = new global::haxe.root.Array<object>(new object[]{args});
					global::haxe.root.Reflect.callMethod(null, executor1.executorFunction, args2);
					global::haxe.root.globals.context.env.log(global::haxe.lang.Runtime.concat("execute func ", ((string) (Name1) )));
				}
				else
				{
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Для данного типа ", ((string) (Name1) )), " некорректная запись!"), ((string) ("executor_not_found") )));
				}
				
			}
		}
		
		
		/// <summary>
		/// Grants one reward object: resources go to the player balance first, then each entry of
		/// dragons becomes an egg.
		/// </summary>
		public virtual   void GiveReward(double time, object reward, global::haxe.root.Array<object> reason)
		{
			if (global::haxe.root.Reflect.hasField(reward, "resources"))
			{
				global::haxe.root.globals.context.player.change_resource_balance(((object) (global::haxe.lang.Runtime.getField(reward, "resources", 967890917, true)) ), true, reason, null, new global::haxe.lang.Null<bool>(true, true));
			}
			
			// The nursery is chosen once, before checking for dragons. All eggs of one reward go
			// to the same nursery, and the lookup runs even when the reward has no dragons.
			int nursery_id = global::haxe.root.globals.context.map.getAvailableNurseryToPlaceEgg();
			if (global::haxe.root.Reflect.hasField(reward, "dragons"))
			{
				global::haxe.root.Array<object> dragons = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(reward, "dragons", 1901682432, true)) ))) );
				int itemAddress = 0;
				while (itemAddress < dragons.length)
				{
					string dragonTypeId = global::haxe.lang.Runtime.toString(dragons[itemAddress]);
					++itemAddress;
					global::haxe.root.globals.context.map.dragons.createEgg(dragonTypeId, nursery_id, time, reason);
				}
			}
		}
		
		
		/// <summary>
		/// Dynamic lookup returns a Closure for GiveReward or execute; other hashes go to the base
		/// class.
		/// </summary>
		public override   object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			switch (hash)
			{
				case 1586648128:
				{
					return new global::haxe.lang.Closure(this, "GiveReward", 1586648128);
				}
				
				case 1275922997:
				{
					return new global::haxe.lang.Closure(this, "execute", 1275922997);
				}
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
		}
		
		
		/// <summary>
		/// For GiveReward, the three dynamic arguments become time as a double, the reward object
		/// and the reason array. Both known cases return null.
		/// </summary>
		public override   object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs)
		{
			switch (hash)
			{
				case 1586648128:
				{
					this.GiveReward(global::haxe.lang.Runtime.toDouble(dynargs[0]), ((object) (dynargs[1]) ), ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (dynargs[2]) ))) ));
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
