/*
 * Checks a quest-reward request and then grants the rewards defined for that quest. execute checks
 * that archipelago_id and quest_id are strings and that an optional time is a positive number. It
 * then marks the quest done and reads the quest's rewards from the game definitions. Dragons
 * become eggs, buildings become placed map items and resources change the balance, in that order.
 * All game state is reached through the shared haxe.root.globals.context, and a failed argument
 * check throws a wrapped Haxe Error before any state changes.
 */
using System;
using haxe.lang;
using Reflect = haxe.root.Reflect;
using StringBuf = System.Text.StringBuilder;
namespace mimevel.commands.first_line
{
	public class CollectQuestRewardCommand : global::haxe.lang.HxObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object>
	{
		
		/// <summary>
		/// Runs only the base constructor; the parameterless constructor below also calls the
		/// static __hx_ctor helper, which has nothing to set up here.
		/// </summary>
		public CollectQuestRewardCommand(global::haxe.lang.EmptyObject empty) : base(empty)
		{
		}
		
		public CollectQuestRewardCommand() : base(global::haxe.lang.EmptyObject.EMPTY)
		{
			global::mimevel.commands.first_line.CollectQuestRewardCommand.__hx_ctor_mimevel_commands_first_line_CollectQuestRewardCommand(this);
		}
		
		public static   void __hx_ctor_mimevel_commands_first_line_CollectQuestRewardCommand(global::mimevel.commands.first_line.CollectQuestRewardCommand __hx_this)
		{
		}
		
		
		public virtual   object mimevel_core_ICommand_cast<T_c>()
		{
			return this;
		}
		
		
		/// <summary>
		/// Argument checks run in a fixed order: archipelago_id, then quest_id, then time. A
		/// request with several bad fields reports the first one in that order.
		/// </summary>
		public virtual   void execute(object args)
		{
			if (!global::haxe.root.Reflect.hasField(args, "archipelago_id"))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.archipelago_id: Отсутствует обязательное поле : archipelago_id", default(string)));
			}
			
			if (!(global::haxe.lang.Runtime.getField(args, "archipelago_id", 1064340661, true) is string))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.archipelago_id: Значение должно быть строкой", default(string)));
			}
			
			if (!global::haxe.root.Reflect.hasField(args, "quest_id"))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.quest_id: Отсутствует обязательное поле : quest_id", default(string)));
			}
			
			if (!(global::haxe.lang.Runtime.getField(args, "quest_id", 648609624, true) is string))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.quest_id: Значение должно быть строкой", default(string)));
			}
			
			// a records whether time is present. b becomes true only when time is present but is
			// not a double, int or uint, so e throws for a wrong type and never for absence.
			bool a = global::haxe.root.Reflect.hasField(args, "time");
			bool b = false;
			
			
			if (a)
			{
				bool c = false;
				
				object d = global::haxe.lang.Runtime.getField(args, "time", 1291635725, true);
				c = (((d is double || d is int || d is uint)));
				b = !(c);
			}
			bool e = (a && b);
			
			if (e)
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", default(string)));
			}
			
			// This comparison runs only when "time" is present, so a missing time is accepted.
			if (a && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), 0) <= 0)
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", default(string)));
			}
			
			string questId = ((string) (global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "quest_id", 648609624, true))) );
			
			string archipelagoId = ((string) (global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "archipelago_id", 1064340661, true))) );
			
			// time is read whether or not it was supplied, and its value feeds both createEgg and
			// addItem below.
			global::haxe.lang.Null<double> time = global::haxe.lang.Null<object>.ofDynamic<double>(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true));
			
			object rewardData = global::haxe.lang.Runtime.getField(args, "data", 1113806378, true);
			
			// One reason value, built from the quest id, is shared by the egg and resource grants;
			// addItem receives none.
			global::haxe.root.Array<object> reason = global::mimevel.modules._Reason.Reason_Impl_.CreateCollectQuestReward(questId);
			
			// The quest is marked done before its rewards are looked up, so a quest with no
			// rewards entry is still marked when the method returns below.
			global::haxe.root.globals.context.quest.markCompletedQuestDone(questId);
			
			
			// Rewards come from the definitions path quests, questId, rewards; for quest_id "q7"
			// the path is ["quests", "q7", "rewards"].
			object rewards = global::haxe.root.CopyObject.copyObject<object>(((object) (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"quests", questId, "rewards"}))) ));
			
			if (((object) (rewards) == null))
			{
				return;
			}
			
			if (global::haxe.root.Reflect.hasField(rewards, "dragons"))
			{
				// The nursery is looked up once for the archipelago, so every egg from this reward
				// targets the same nursery.
				int nurseryId = global::haxe.root.globals.context.map.tryFindNurseryInArhipelago(archipelagoId);
				int itemAddress = 0;
				global::haxe.root.Array<object> dragons = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(rewards, "dragons", 1901682432, true)) ))) );
				while (itemAddress < dragons.length)
				{
					string dragonTypeId = global::haxe.lang.Runtime.toString(dragons[itemAddress]);
					++itemAddress;
					
					global::haxe.root.globals.context.map.dragons.createEgg(dragonTypeId, nurseryId, time.value, reason);
				}
			}
			
			if (global::haxe.root.Reflect.hasField(rewards, "buildings"))
			{
				global::haxe.root.Array<object> buildings = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(rewards, "buildings", 2065580927, true)) ))) );
				// Placing buildings needs caller-supplied data. A non-empty buildings list without
				// data throws, while an empty list is accepted even when data is null.
				bool isDataMissing = ( ( buildings.length > 0 ) ) && ( rewardData == null );
				
				if (((bool) (isDataMissing) ))
				{
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("No data in accepting reward", default(string)));
				}
				
				int item_address = 0;
				int item_length = buildings.length;
				while (((int) (item_address) ) < item_length)
				{
					// The building's position in the list, as a string, is its key into
					// rewardData: for buildings ["a", "b"], data must hold fields "0" and "1".
					int item_index = item_address++;
					
					string buildingTypeId = global::haxe.lang.Runtime.toString(buildings[item_index]);
					
					string index = item_index.ToString();
					
					if (!global::haxe.root.Reflect.hasField(rewardData, index))
					{
						throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("No according data", default(string)));
					}
					
					object data = global::haxe.root.Reflect.field(rewardData, index);
					// Each entry is checked inside the loop, so buildings before a failing entry
					// have already been added, along with any eggs granted above.
					if (( !global::haxe.root.Reflect.hasField(data, "coords") ) || ( !global::haxe.root.Reflect.hasField(data, "rotation") ))
					{
						throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("No needed data", default(string)));
					}
					
					// rotation is read as a number and cast to int before it is wrapped in
					// Null<int>.
					global::haxe.root.globals.context.map.items.addItem(buildingTypeId, global::haxe.lang.Runtime.getField(data, "coords", 1216652318, true), archipelagoId, time.value, new global::haxe.lang.Null<int>((int) (global::haxe.lang.Runtime.getField_f(data, "rotation", 143015230, true)), true));
				}
			}
			
			// Resources are granted last, after eggs and buildings, using the shared reason.
			if (global::haxe.root.Reflect.hasField(rewards, "resources"))
			{
				global::haxe.root.globals.context.player.change_resource_balance(((object) (global::haxe.lang.Runtime.getField(rewards, "resources", 967890917, true)) ), true, reason, null, new global::haxe.lang.Null<bool>(true, true));
			}
		}
		
		
		/// <summary>
		/// Dynamic field lookup: the execute case returns a Closure bound to this instance, and any
		/// other hash goes to the base class.
		/// </summary>
		public override   object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			switch (hash)
			{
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
		/// Dynamic call path: the execute case passes the first dynamic argument as args and
		/// returns null; other names defer to the base class.
		/// </summary>
		public override   object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs)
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
					return base.__hx_invokeField(field, hash, dynargs);
				}
				
			}
			
			return null;
		}
		
		
	}
}
