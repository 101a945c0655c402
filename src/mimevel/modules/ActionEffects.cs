/*
 * Applies an effects object from some game action to the player's state. handle checks each known
 * field in a fixed order (rewards, show_window, give_access, dragon_level_up,
 * dragon_perks_available, evolve_dragon, publish) and runs those that are present, so one effects
 * object can do several things. Rewards go to the player's resource balance with a visual effect,
 * and window and publish requests become storage events. Dragon level-ups and perks target the
 * first dragon of a given type found on the map.
 */
using System;

namespace mimevel.modules
{
	public class ActionEffects : haxe.lang.HxObject
	{
		public ActionEffects(haxe.lang.EmptyObject empty)
		{
		}
		
		
		public ActionEffects()
		{
			global::mimevel.modules.ActionEffects.__hx_ctor_mimevel_modules_ActionEffects(this);
		}
		
		
		public static void __hx_ctor_mimevel_modules_ActionEffects(global::mimevel.modules.ActionEffects __hx_this)
		{
		}
		
		
		/// <summary>
		/// A null effects object does nothing, and absent or null fields are skipped. item_id is
		/// passed on for the reward display and also names the dragon to evolve.
		/// </summary>
		public virtual void handle(object effects, double time, global::haxe.root.Array<object> reason, haxe.lang.Null<int> item_id)
		{
			if ((effects == null))
			{
				return;
			}
			
			if (((global::haxe.root.Reflect.hasField(effects, "rewards")) && ((haxe.lang.Runtime.getField(effects, "rewards", 733865508, true) != null))))
			{
				this.handleRewards(haxe.lang.Runtime.getField(effects, "rewards", 733865508, true), ((int) (((item_id).@value)) ), reason);
			}
			
			if (global::haxe.root.Reflect.hasField(effects, "show_window") && ((global::haxe.root.Array<object>) global::haxe.root.Array<object>.__hx_cast<object>((global::haxe.root.Array) haxe.lang.Runtime.getField(effects, "show_window", 1347295794, true))) != null)
			{
				int i = 0;
				global::haxe.root.Array<object> windows = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (haxe.lang.Runtime.getField(effects, "show_window", 1347295794, true))) )) );
				while (i < windows.length)
				{
					object showEffect = ((object) (windows[i]) );
					++i;
					// One show_window event is set per array entry, in array order, each carrying
					// that entry's window_name and window_params.
					object showWindowEvent = new haxe.lang.DynamicObject(new int[]{1236850421, 1505080378}, new object[]{haxe.lang.Runtime.getField(showEffect, "window_params", 1236850421, true), haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(showEffect, "window_name", 1505080378, true))}, new int[]{}, new double[]{} );
					global::haxe.root.globals.context.storage.set_event("show_window", showWindowEvent);
				}
				
			}
			
			if (global::haxe.root.Reflect.hasField(effects, "give_access") && ((global::haxe.root.Array<object>) global::haxe.root.Array<object>.__hx_cast<object>((global::haxe.root.Array) haxe.lang.Runtime.getField(effects, "give_access", 2108908946, true))) != null)
			{
				string clientType = haxe.lang.Runtime.toString(global::haxe.root.globals.context.env.getInfo("client_type"));
				int i = 0;
				global::haxe.root.Array<object> questIds = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (haxe.lang.Runtime.getField(effects, "give_access", 2108908946, true))) )) );
				while (i < questIds.length)
				{
					string questId = haxe.lang.Runtime.toString(questIds[i]);
					++i;
					// A quest whose excluded_client_types lists the current client_type is
					// skipped; a quest with no such list applies to every client type.
					global::haxe.root.Array<object> excludedClientTypes = (global::haxe.root.Array<object>) global::haxe.root.Array<object>.__hx_cast<object>((global::haxe.root.Array) global::haxe.root.CopyObject.copyObject<object>((global::haxe.root.Array<object>) global::haxe.root.Array<object>.__hx_cast<object>((global::haxe.root.Array) global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"quests", questId, "excluded_client_types"})))));
					if (( excludedClientTypes != null ))
					{
						if ((excludedClientTypes.indexOf(((object) (((string) (clientType) ))), default(haxe.lang.Null<int>)) != -1))
						{
							continue;
						}
						
					}
					
					// The quest is made ready only if it is in none of the accepted, ready,
					// completed or done storage branches, so a quest already in any of those
					// states is left alone here.
					if (( ! (global::haxe.root.globals.context.storage.has_property(haxe.lang.Runtime.concat("quests.accepted.", questId))) ) && ( ! (global::haxe.root.globals.context.storage.has_property(haxe.lang.Runtime.concat("quests.ready.", questId))) ) && ( ! (global::haxe.root.globals.context.storage.has_property(haxe.lang.Runtime.concat("quests.completed.", questId))) ) && ( ! (global::haxe.root.globals.context.storage.has_property(haxe.lang.Runtime.concat("quests.done.", questId))) ))
					{
						global::haxe.root.globals.context.quest.quest_make_ready(questId);
					}
					
				}
				
			}
			
			if (((global::haxe.root.Reflect.hasField(effects, "dragon_level_up")) && ((haxe.lang.Runtime.getField(effects, "dragon_level_up", 871685218, true) != null))))
			{
				object dragon = this.getFirstDragonOfType(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(effects, "dragon_level_up", 871685218, true), "type_id", 2027188096, true)));
				if (( dragon != null ))
				{
					int current_level = global::haxe.root.globals.context.map.dragons.get_level(dragon);
					int max_level = global::haxe.root.globals.context.map.dragons.get_max_dragon_level(dragon);
					// Levels the dragon one step at a time until it reaches target_level or its
					// max level, whichever is lower. Example: level 3, target 6 and max 5 give two
					// level-ups, to 4 and then 5; a dragon already at or above the target is not
					// changed.
					while ((current_level < ((int) haxe.lang.Runtime.getField_f(haxe.lang.Runtime.getField(effects, "dragon_level_up", 871685218, true), "target_level", 1983521494, true))) && (current_level < max_level))
					{
						global::haxe.root.globals.context.map.dragons.levelUpDragon(dragon, time);
						++current_level;
					}
					
				}
				
			}
			
			if (((global::haxe.root.Reflect.hasField(effects, "dragon_perks_available")) && ((haxe.lang.Runtime.getField(effects, "dragon_perks_available", 143182883, true) != null))))
			{
				object dragon = this.getFirstDragonOfType(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(effects, "dragon_perks_available", 143182883, true), "type_id", 2027188096, true)));
				if (( dragon != null ))
				{
					// The perks array is queued on the first dragon of type_id; if no such dragon
					// exists, nothing happens.
					global::haxe.root.globals.context.map.dragons.addPerksToQueue(dragon, ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(effects, "dragon_perks_available", 143182883, true), "perks", 1073374149, true))) )) ));
				}
				
			}
			
			if (((global::haxe.root.Reflect.hasField(effects, "evolve_dragon")) && ((haxe.lang.Runtime.toBool(haxe.lang.Runtime.getField(effects, "evolve_dragon", 1836584661, true))))
			))
			{
				// Any truthy evolve_dragon value evolves the dragon whose item id is item_id, not
				// one looked up by type.
				global::haxe.root.globals.context.map.dragons.evolveDragon(((int) (((item_id).@value)) ), time);
			}
			
			if (global::haxe.root.Reflect.hasField(effects, "publish"))
			{
				// The publish field's params and reason are forwarded together as a publish event.
				object publishEvent = new haxe.lang.DynamicObject(new int[]{1836776262, 2090667972}, new object[]{haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(effects, "publish", 773661071, true), "params", 1836776262, true), haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(effects, "publish", 773661071, true), "reason", 2090667972, true))}, new int[]{}, new double[]{} );
				global::haxe.root.globals.context.storage.set_event("publish", publishEvent);
			}
			
		}
		
		
		/// <summary>
		/// Credits rewards to the player's resource balance with the given reason, then shows the
		/// resource effect at source_item_id.
		/// </summary>
		public virtual void handleRewards(object rewards, int source_item_id, global::haxe.root.Array<object> reason)
		{
			global::haxe.root.globals.context.player.change_resource_balance(rewards, true, reason, default(haxe.lang.Null<int>), new haxe.lang.Null<bool>(true, true));
			global::haxe.root.globals.context.visualEffect.showResourceEffects(source_item_id, rewards, 31);
		}
		
		
		/// <summary>
		/// Returns the storage record under map.dragons for the first item id that getItemsByType
		/// gives for typeId, or null when there is none. Which dragon counts as first depends on
		/// the order of that list.
		/// </summary>
		public virtual object getFirstDragonOfType(string typeId)
		{
			global::haxe.root.Array<int> dragons = global::haxe.root.globals.context.map.items.getItemsByType(typeId);
			if (dragons.length > 0)
			{
				return global::haxe.root.globals.context.storage.getProperty(haxe.lang.Runtime.concat("map.dragons.", haxe.lang.Runtime.toString(((object) (dragons[0]) ))), true);
			}
			
			return null;
		}
		
		
		/// <summary>
		/// Maps a method name hash to a closure bound to this instance for dynamic access; other
		/// hashes go to the base class.
		/// </summary>
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			switch (hash)
			{
				case 935792830:
				{
					return new haxe.lang.Closure(this, "getFirstDragonOfType", 935792830);
				}
				
				
				case 1144180572:
				{
					return new haxe.lang.Closure(this, "handleRewards", 1144180572);
				}
				
				
				case 939361192:
				{
					return new haxe.lang.Closure(this, "handle", 939361192);
				}
				
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Invokes a method by name hash with converted arguments; the void methods break out of
		/// the switch, and the call then returns null.
		/// </summary>
		public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs)
		{
			switch (hash)
			{
				case 935792830:
				{
					return this.getFirstDragonOfType(haxe.lang.Runtime.toString(dynargs[0]));
				}
				
				
				case 1144180572:
				{
					this.handleRewards(((object) (dynargs[0]) ), ((int) haxe.lang.Runtime.toInt(dynargs[1]) ), ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (dynargs[2])) )) ));
					break;
				}
				
				
				case 939361192:
				{
					this.handle(((object) (dynargs[0]) ), ((double) haxe.lang.Runtime.toDouble(dynargs[1]) ), ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (dynargs[2])) )) ), haxe.lang.Null<object>.ofDynamic<int>(dynargs[3]));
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
