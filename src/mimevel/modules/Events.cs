/*
 * Decides which timed events are live for the player. Each method reads the player's level from
 * context storage, defaulting to 0, and event definitions from context.defs. An event counts as
 * active when start_date <= time < expires_date and the level is at least min_level.
 * isEventAllowed checks one event, getAllowedEvents gathers every active one in key order, and the
 * two override methods return the first active event's entry for a type id. isQuestAvailable
 * delegates to isEventAllowed, and doEvent gets its list through context.events rather than this
 * instance.
 */
using System.Runtime.CompilerServices;
using System;
using mimevel.modules;
using haxe.ds;
using haxe.lang;
namespace mimevel.modules
{
	public class Events : global::haxe.lang.HxObject
	{
		public Events(global::haxe.lang.EmptyObject empty)
		{
		}
		
		
		public Events()
		{
			global::mimevel.modules.Events.__hx_ctor_mimevel_modules_Events(this);
		}
		
		
		public static void __hx_ctor_mimevel_modules_Events(global::mimevel.modules.Events __hx_this)
		{
		}
		
		
		/// <summary>
		/// Returns false for an event id that is missing from defs. For an event with start 100,
		/// expiry 200 and min_level 5, a time of 100 passes but 200 fails, and a player at level 4
		/// fails either way.
		/// </summary>
		public virtual bool isEventAllowed(string eventId, double time)
		{
			// When storage has no player.level, the level stays 0, so only events with a min_level
			// of at most 0 can pass.
			int player_level = 0;
			if (global::haxe.root.globals.context.storage.has_property("player.level"))
			{
				player_level = global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true));
			}
			
			object cur_event = global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"events", eventId}));
			if (cur_event == null)
			{
				return false;
			}
			
			// The window is half-open: the start time is included and the expiry time is excluded.
			if (global::haxe.lang.Runtime.compare(((double) (time) ), ((double) (global::haxe.lang.Runtime.getField_f(cur_event, "start_date", 2120079979, true)) )) >= 0 && global::haxe.lang.Runtime.compare(((double) (time) ), ((double) (global::haxe.lang.Runtime.getField_f(cur_event, "expires_date", 1330554329, true)) )) < 0)
			{
				return global::haxe.lang.Runtime.compare(((double) (player_level) ), ((double) ((int) (global::haxe.lang.Runtime.getField_f(cur_event, "min_level", 318629847, true)) ) )) >= 0;
			}
			
			return false;
		}
		
		
		/// <summary>
		/// Returns the definitions of every active event the player's level allows. They come in
		/// the order orderedKeys gives for the events map, which fixes the order in which doEvent
		/// sees them.
		/// </summary>
		public virtual global::haxe.root.Array<object> getAllowedEvents(double time)
		{
			global::haxe.root.Array<object> result = new global::haxe.root.Array<object>(new object[]{});
			int player_level = 0;
			if (global::haxe.root.globals.context.storage.has_property("player.level"))
			{
				player_level = global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true));
			}
			
			object events_map = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"events"})));
			{
				int _g = 0;
				global::haxe.root.Array<object> _g1 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(events_map);
				while (( _g < _g1.length ))
				{
					string key_id = global::haxe.lang.Runtime.toString(_g1[_g]);

					_g++;
					object cur_event = global::haxe.root.Reflect.field(((object) (events_map) ), key_id);
					// This negated form is the same half-open window that isEventAllowed uses.
					if (!(global::haxe.lang.Runtime.compare(((double) (time) ), ((double) (global::haxe.lang.Runtime.getField_f(cur_event, "start_date", 2120079979, true)) )) < 0) && !(global::haxe.lang.Runtime.compare(((double) (time) ), ((double) (global::haxe.lang.Runtime.getField_f(cur_event, "expires_date", 1330554329, true)) )) >= 0))
					{
						// A level below min_level skips only this event, and the loop goes on to
						// the next key.
						if (global::haxe.lang.Runtime.compare(((double) (player_level) ), ((double) ((int) (global::haxe.lang.Runtime.getField_f(cur_event, "min_level", 318629847, true)) ) )) < 0)
						{
							continue;
						}
						
						result.push(cur_event);
					}
					
				}
				
			}
			
			return result;
		}
		
		
		/// <summary>
		/// A quest whose definition yields a null event_id is treated as available at any time;
		/// otherwise availability follows its event.
		/// </summary>
		public virtual bool isQuestAvailable(string questId, double time)
		{
			string eventId = global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"quests", questId, "event_id"})));
			if (string.Equals(eventId, ((string) (null) )))
			{
				return true;
			}
			
			return this.isEventAllowed(eventId, time);
		}
		
		
		/// <summary>
		/// Walks active events in key order and returns the first non-null entry for typeId under
		/// map_item_overrides, so later matching events are never consulted. Returns null when no
		/// active event has an entry.
		/// </summary>
		public virtual object getMapItemOverrides(string typeId, double time)
		{
			int player_level = 0;
			if (global::haxe.root.globals.context.storage.has_property("player.level"))
			{
				player_level = global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true));
			}
			
			object events_map = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"events"})));
			{
				int _g = 0;
				global::haxe.root.Array<object> _g1 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(events_map);
				while (( _g < _g1.length ))
				{
					string key_id = global::haxe.lang.Runtime.toString(_g1[_g]);

					_g++;
					object cur_event = global::haxe.root.Reflect.field(((object) (events_map) ), key_id);
					if (!(global::haxe.lang.Runtime.compare(((double) (time) ), ((double) (global::haxe.lang.Runtime.getField_f(cur_event, "start_date", 2120079979, true)) )) < 0) && !(global::haxe.lang.Runtime.compare(((double) (time) ), ((double) (global::haxe.lang.Runtime.getField_f(cur_event, "expires_date", 1330554329, true)) )) >= 0))
					{
						if (global::haxe.lang.Runtime.compare(((double) (player_level) ), ((double) ((int) (global::haxe.lang.Runtime.getField_f(cur_event, "min_level", 318629847, true)) ) )) < 0)
						{
							continue;
						}
						
						// Needs both the overrides object and the key. A key present with a null
						// value falls through to the next event.
						if (global::haxe.lang.Runtime.getField(cur_event, "map_item_overrides", 981722302, true) != null && global::haxe.root.Reflect.hasField(global::haxe.lang.Runtime.getField(cur_event, "map_item_overrides", 981722302, true), typeId))
						{
							object res = ((object) (global::haxe.root.Reflect.field(global::haxe.lang.Runtime.getField(cur_event, "map_item_overrides", 981722302, true), typeId)) );
							if (res != null)
							{
								return res;
							}
							
						}
						
					}
					
				}
				
			}
			
			return null;
		}
		
		
		/// <summary>
		/// Same scan as getMapItemOverrides, but over quest_level_access_overrides. It returns the
		/// first entry that converts to an int, or -1 when none does.
		/// </summary>
		public virtual int getQuestOverrides(string typeId, double time)
		{
			int player_level = 0;
			if (global::haxe.root.globals.context.storage.has_property("player.level"))
			{
				player_level = global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true));
			}
			
			object events_map = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"events"})));
			{
				int _g = 0;
				global::haxe.root.Array<object> _g1 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(events_map);
				while (( _g < _g1.length ))
				{
					string key_id = global::haxe.lang.Runtime.toString(_g1[_g]);

					_g++;
					object cur_event = global::haxe.root.Reflect.field(((object) (events_map) ), key_id);
					if (!(global::haxe.lang.Runtime.compare(((double) (time) ), ((double) (global::haxe.lang.Runtime.getField_f(cur_event, "start_date", 2120079979, true)) )) < 0) && !(global::haxe.lang.Runtime.compare(((double) (time) ), ((double) (global::haxe.lang.Runtime.getField_f(cur_event, "expires_date", 1330554329, true)) )) >= 0))
					{
						if (global::haxe.lang.Runtime.compare(((double) (player_level) ), ((double) ((int) (global::haxe.lang.Runtime.getField_f(cur_event, "min_level", 318629847, true)) ) )) < 0)
						{
							continue;
						}
						
						if (global::haxe.lang.Runtime.getField(cur_event, "quest_level_access_overrides", 696023908, true) != null && global::haxe.root.Reflect.hasField(global::haxe.lang.Runtime.getField(cur_event, "quest_level_access_overrides", 696023908, true), typeId))
						{
							// Entries that do not convert to an int with a value are passed over,
							// and the scan continues.
							global::haxe.lang.Null<int> res = global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.Reflect.field(global::haxe.lang.Runtime.getField(cur_event, "quest_level_access_overrides", 696023908, true), typeId));
							if (res.hasValue)
							{
								return res.@value;
							}
							
						}
						
					}
					
				}
				
			}
			
			return -1;
		}
		
		
		/// <summary>
		/// Asks context.events, not this instance, for the active events. The actions of the first
		/// one with non-null actions go to converter, and the result is cast to T. Later events are
		/// ignored, and originalValue comes back when no active event has actions.
		/// </summary>
		public virtual T doEvent<T>(double time, T originalValue, global::haxe.lang.Function converter)
		{
			global::haxe.root.Array<object> allowed_events = global::haxe.root.globals.context.events.getAllowedEvents(time);
			{
				int _g = 0;
				while (( _g < allowed_events.length ))
				{
					object cur_event = allowed_events[_g];
					_g++;
					if (global::haxe.lang.Runtime.getField(cur_event, "actions", 1731068925, true) != null)
					{
						return global::haxe.lang.Runtime.genericCast<T>(converter.__hx_invoke1_o(default(double), global::haxe.lang.Runtime.getField(cur_event, "actions", 1731068925, true)));
					}
					
				}
				
			}
			
			return originalValue;
		}
		
		
		/// <summary>
		/// Returns a Closure bound to this instance for each of the six method names; all other
		/// names go to the base class.
		/// </summary>
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
{
				switch (hash)
				{
					case 686925967:
					{
						return new global::haxe.lang.Closure(this, "doEvent", 686925967);
					}
					
					
					case 333862811:
					{
						return new global::haxe.lang.Closure(this, "getQuestOverrides", 333862811);
					}
					
					
					case 1790147982:
					{
						return new global::haxe.lang.Closure(this, "getMapItemOverrides", 1790147982);
					}
					
					
					case 689919761:
					{
						return new global::haxe.lang.Closure(this, "isQuestAvailable", 689919761);
					}
					
					
					case 2071047147:
					{
						return new global::haxe.lang.Closure(this, "getAllowedEvents", 2071047147);
					}
					
					
					case 1881392952:
					{
						return new global::haxe.lang.Closure(this, "isEventAllowed", 1881392952);
					}
					
					
					default:
					{
						return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
					}
					
				}
				
			}
		}
		
		
		public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs)
		{
{
				switch (hash)
				{
					case 686925967:
					{
						return this.doEvent<object>(global::haxe.lang.Runtime.toDouble(dynargs[0]), ((object) (dynargs[1]) ), ((global::haxe.lang.Function) (dynargs[2]) ));
					}
					
					
					case 333862811:
					{
						return this.getQuestOverrides(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toDouble(dynargs[1]));
					}
					
					
					case 1790147982:
					{
						return this.getMapItemOverrides(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toDouble(dynargs[1]));
					}
					
					
					case 689919761:
					{
						return this.isQuestAvailable(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toDouble(dynargs[1]));
					}
					
					
					case 2071047147:
					{
						return this.getAllowedEvents(global::haxe.lang.Runtime.toDouble(dynargs[0]));
					}
					
					
					case 1881392952:
					{
						return this.isEventAllowed(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toDouble(dynargs[1]));
					}
					
					
					default:
					{
						return base.__hx_invokeField(field, hash, dynargs);
					}
					
				}
				
			}
		}
		
		
	}
}
