/*
 * Rerolls the random reward stored on one map item and writes the new reward ID back to storage.
 * execute validates a loosely typed args object: item_id is required, while pure,
 * save_const_reward and time are optional. It then reads the item's stored state and its map_items
 * definition by type_id. It calls chooseRandomReward on the reward_set, and unless
 * save_const_reward is true, calls it again on const_reward_set when the definition has one. Both
 * results are written under map.items.<item_id>. All data moves through dynamic field access on
 * the shared global context, and every validation failure throws a wrapped Error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using haxe.lang;
namespace mimevel.commands
{
	/// <summary>
	/// Command object invoked with one dynamic args object; it has no fields of its own, so nothing
	/// carries over between calls.
	/// </summary>
	public class RandomRewardForDragonQuestCommand : haxe.lang.HxObject, haxe.lang.IHxObject, haxe.lang.IGenericObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object>
	{
		/// <summary>
		/// The EmptyObject overload skips the static constructor helper, while the parameterless
		/// overload runs it; that helper is empty here, so both leave the instance in the same
		/// state.
		/// </summary>
		public    RandomRewardForDragonQuestCommand(haxe.lang.EmptyObject empty)
		{
		}
		
		
		public    RandomRewardForDragonQuestCommand()
		{
			global::mimevel.commands.RandomRewardForDragonQuestCommand.__hx_ctor_mimevel_commands_RandomRewardForDragonQuestCommand(this);
		}
		
		
		public static   void __hx_ctor_mimevel_commands_RandomRewardForDragonQuestCommand(global::mimevel.commands.RandomRewardForDragonQuestCommand __hx_this)
		{
		}
		
		
		/// <summary>
		/// Returns this instance as it is, whatever T_c is; no conversion or type check is done.
		/// </summary>
		public virtual   object mimevel_core_ICommand_cast<T_c>()
		{
			unchecked
			{
				return this;
			}
		}
		
		
		public virtual   void execute(object args)
		{
			unchecked
			{
				// item_id is the only required field; if it is missing, the command throws before
				// anything else is read.
				if (( ! (global::haxe.root.Reflect.hasField(args, "item_id")) ))
				{
					throw haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Отсутствует обязательное поле : item_id", default(string)));
				}
				
				object item_id = global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true);
				// Boxed int and uint values pass at once, as does anything Runtime.isInt reports
				// as an integer; every other value goes on to the fractional check below.
				bool item_id_is_int = ( ( ( item_id is int ) || ( item_id is uint ) ) || global::haxe.lang.Runtime.isInt(item_id) );
				if (( ! (item_id_is_int) ))
				{
					bool item_id_is_number = ( ( item_id is double ) || ( ( item_id is int ) || ( item_id is uint ) ) );
					// A double with no fractional part is still accepted: 5.0 % 1 is 0 and passes,
					// 5.5 % 1 is 0.5 and throws; strings and other non-numbers throw because
					// item_id_is_number is false.
					if (( ! (( item_id_is_number && ( ( global::haxe.lang.Runtime.toDouble(item_id) % 1 ) == 0 ) )) ))
					{
						throw haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть целым", default(string)));
					}
					
				}
				
				// The value is read as a number and cast to int before the comparison, so 3.0
				// becomes 3 and passes, while 0 and negative values throw.
				if (( global::haxe.lang.Runtime.compare(((object) (((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) )) ), ((object) (0) )) <= 0 ))
				{
					throw haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть больше 0", default(string)));
				}
				
				// pure and save_const_reward may be absent, but when present they must be boxed
				// bools; 1 or "true" is rejected rather than coerced.
				if (( (global::haxe.root.Reflect.hasField(args, "pure")) && ( ! ((global::haxe.lang.Runtime.getField(args, "pure", 1247875320, true) is bool)) ) )) 
				{
					throw haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.pure: Значение должно быть булевым", default(string)));
				}
				
				if (( (global::haxe.root.Reflect.hasField(args, "save_const_reward")) && ( ! ((global::haxe.lang.Runtime.getField(args, "save_const_reward", 1038711693, true) is bool)) ) )) 
				{
					throw haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.save_const_reward: Значение должно быть булевым", default(string)));
				}
				
				// time may be absent, but when present it must be a double, int or uint.
				if (global::haxe.root.Reflect.hasField(args, "time"))
				{
					object time = global::haxe.lang.Runtime.getField(args, "time", 1291635725, true);
					bool time_is_number = ( ( time is double ) || ( ( time is int ) || ( time is uint ) ) );
					if (( ! (time_is_number) ))
					{
						throw haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", default(string)));
					}
					
				}
				
				// This runs only when time is present, so a missing time is skipped as optional.
				if (( global::haxe.root.Reflect.hasField(args, "time") && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), ((object) (0) )) <= 0 ))
				{
					throw haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", default(string)));
				}
				
				// The item is checked through the map module before the storage and defs reads
				// that depend on it.
				global::haxe.root.globals.context.map.checkItemExists(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ));
				// pure counts as false when the field is absent; when true, the item's current
				// reward_id is not handed to chooseRandomReward as the exclusion.
				bool pure = ( (global::haxe.root.Reflect.hasField(args, "pure")) && global::haxe.lang.Runtime.toBool(global::haxe.lang.Runtime.getField(args, "pure", 1247875320, true)) );
				object map_item = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((object) (((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) )) ))), true);
				// The definition is found under map_items by the stored item's type_id; its
				// reward_set, and its const_reward_set if present, feed the two draws.
				object def_map_item = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(map_item, "type_id", 2027188096, true))})));
				// Without pure, the current reward_id is excluded, so the draw returns a different
				// reward whenever another eligible one remains; time is passed on so event-bound
				// rewards can be filtered.
				string reward_id = this.chooseRandomReward(global::haxe.lang.Runtime.getField(def_map_item, "reward_set", 442556306, true), (( pure ) ? (string.Empty) : (global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(map_item, "reward_id", 59762155, true)))), global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)));
				global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((object) (((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) )) ))), ".reward_id"), reward_id);
				// The constant reward is re-rolled unless save_const_reward is present and true;
				// an absent field counts as false.
				if ((( ! (global::haxe.root.Reflect.hasField(args, "save_const_reward")) ) || ( ! (global::haxe.lang.Runtime.toBool(global::haxe.lang.Runtime.getField(args, "save_const_reward", 1038711693, true))) )))
				{
					if (global::haxe.root.Reflect.hasField(def_map_item, "const_reward_set"))
					{
						// No ID is excluded here, so the previous const_reward_id can be drawn
						// again.
						string const_reward_id = this.chooseRandomReward(global::haxe.lang.Runtime.getField(def_map_item, "const_reward_set", 1414838318, true), string.Empty, global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)));
						global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((object) (((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) )) ))), ".const_reward_id"), const_reward_id);
					}
					
				}
				
			}
		}
		
		
		/// <summary>
		/// Makes a weighted pick over rewardSet, where each key is a reward ID and each value
		/// carries an integer weight and may carry an event_id. A key equal to exception (compared
		/// ordinally) is skipped, and so is an entry whose event isEventAllowed rejects for time.
		/// If no entry remains, the method throws.
		/// </summary>
		public virtual   string chooseRandomReward(object rewardSet, string exception, double time)
		{
			unchecked
			{
				global::haxe.root.Array<object> rewardIDs = new global::haxe.root.Array<object>(new object[]{});
				// Holds the weight of each eligible reward ID so the second pass can rebuild the
				// running sum in sorted order.
				object potentialWeights = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
				int totalWeight = 0;
				{
					int _g = 0;
					global::haxe.root.Array<object> keys = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(rewardSet);
					
					while (( _g < keys.length ))
					{
						string prewardID = global::haxe.lang.Runtime.toString(keys[_g]);
						 ++ _g;
						if (( global::System.String.Equals(prewardID,exception, System.StringComparison.Ordinal) ))
						{
							continue;
						}
						
						object preward = ((object) (global::haxe.root.Reflect.@field(rewardSet, prewardID)) );
						// Entries without event_id are always eligible; an entry with event_id is
						// eligible only when the events module allows that event at the given
						// time.
						if (( (global::haxe.root.Reflect.hasField(preward, "event_id")) && ( ! (((bool) (global::haxe.root.globals.context.events.isEventAllowed(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(preward, "event_id", 1088435744, true)), time)) )) ) )) 
						{
							continue;
						}
						
						rewardIDs.push(((object) (prewardID) ));
						// weight is read as a number and cast to int, so a weight of 2.7 counts as
						// 2 both in the stored map and in the total.
						global::haxe.root.Reflect.setField(potentialWeights, prewardID, ((object) (((int) (global::haxe.lang.Runtime.getField_f(preward, "weight", 27685240, true)) )) ));
						totalWeight += ((int) (global::haxe.lang.Runtime.getField_f(preward, "weight", 27685240, true)) );
					}
				}
				
				// If every key was excluded or filtered out, the method throws instead of
				// returning an empty pick.
				if (( rewardIDs.length == 0 ))
				{
					throw haxe.lang.HaxeException.wrap(new global::haxe.root.Error("No reward at the reward_set", default(string)));
				}
				
				// Sorting the IDs ordinally fixes the order of the cumulative sum, so a given
				// random value always maps to the same reward, whatever key order rewardSet
				// produced.
				global::System.Array.Sort(((global::System.Array) (rewardIDs.__a) ), 0, rewardIDs.length, ((global::System.Collections.IComparer) (global::System.StringComparer.Ordinal) ));
				// The random value is scaled by the total weight; totalWeight is then reset to 0
				// and reused as the running sum.
				double random = ((double) (( global::haxe.root.globals.context.random.get_random() * ((double) (totalWeight) )) ) );
				totalWeight = 0;
				{
					int _g1 = 0;
					
					while (( _g1 < rewardIDs.length ))
					{
						string currentRewardID = global::haxe.lang.Runtime.toString(rewardIDs[_g1]);
						 ++ _g1;
						totalWeight += global::haxe.lang.Runtime.toInt(global::haxe.root.Reflect.@field(potentialWeights, currentRewardID));
						// Example: with weights a=2 and b=3 the total is 5, and a random value of
						// 0.5 scales to 2.5. The sum 2 after a is not above 2.5, but the sum 5
						// after b is, so b is returned.
						if (( totalWeight > random ))
						{
							return currentRewardID;
						}
						
					}
				}
				
				// Reached when no running sum exceeds random, for example when every weight is 0
				// and random is 0; the first ID in sorted order is then returned.
				return global::haxe.lang.Runtime.toString(rewardIDs[0]);
			}
		}
		
		
		/// <summary>
		/// Dynamic member lookup by hash: each of the two method hashes returns a Closure bound to
		/// this instance, and any other hash is passed to the base class.
		/// </summary>
		public override   object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			switch (hash)
			{
				case 1787994953:
				{
					return ((global::haxe.lang.Function) (new global::haxe.lang.Closure(this, "chooseRandomReward", 1787994953)) );
				}
				
				
				case 1275922997:
				{
					return ((global::haxe.lang.Function) (new global::haxe.lang.Closure(this, "execute", 1275922997)) );
				}
				
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
		}
		
		
		/// <summary>
		/// Dynamic call dispatch: dynargs is unpacked by position, into rewardSet, exception and
		/// time, or into args alone. The execute branch breaks out of the switch and returns null.
		/// </summary>
		public override   object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs)
		{
			switch (hash)
			{
				case 1787994953:
				{
					object rewardSet = ((object) (dynargs[0]) );
					
					string exception = global::haxe.lang.Runtime.toString(dynargs[1]);
					
					double time = global::haxe.lang.Runtime.toDouble(dynargs[2]);
					
					return this.chooseRandomReward(rewardSet, exception, time);
				}
				
				
				case 1275922997:
				{
					object args = ((object) (dynargs[0]) );
					
					this.execute(args);
					
					break;
				}
				
				
				default:
				{
					return base.__hx_invokeField(field, hash, dynargs);
				}
				
			}
			
			return default(object);
		}
		
		
	}
}
