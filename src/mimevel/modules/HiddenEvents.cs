/*
 * Manages claw hidden events for the player. It picks, from the hidden_events definitions, the
 * events that are live for the current time and player level, records a claw under
 * player.hidden_events, and clears records once their event has ended. createClaw calls
 * getCurrentClaw so that no second claw is added while one is active, and calls getAllowedEvents
 * to choose one. A stored record links to its definition through type_id and carries claw_kind,
 * claw_used and claw_pick_date. A claw counts as active while it is unused, within claw_duration
 * of its pick date, and inside its event's window.
 */
using System;
using haxe.@root;
using haxe.lang;

namespace mimevel.modules
{
	/// <summary>
	/// Holds no instance state; every method works on the global context's storage and definitions.
	/// </summary>
	public class HiddenEvents : haxe.lang.HxObject
	{

		public HiddenEvents(haxe.lang.EmptyObject empty) : base(empty)
		{
		}


		public HiddenEvents() : base(haxe.lang.EmptyObject.EMPTY)
		{
			mimevel.modules.HiddenEvents.__hx_ctor_mimevel_modules_HiddenEvents(this);
		}


		public static   void __hx_ctor_mimevel_modules_HiddenEvents(mimevel.modules.HiddenEvents __hx_this)
		{
		}

		/// <summary>
		/// Creates a claw record at time from the events getAllowedEvents returns, unless
		/// getCurrentClaw finds an active claw.
		/// </summary>
		public virtual   void createClaw(double time)
		{
			// This call also creates the player.hidden_events container when it is missing, so it
			// exists before the record is written below.
			if (this.getCurrentClaw(((double) (time) )) != null)
			{
				return;
			}
			
			object allowed_events = this.getAllowedEvents(((double) (time) ));
			object claw_event = null;
			string claw_event_type = ((string) (string.Empty) );
			{
				int _g = 0;
				global::haxe.root.Array<object> _g1 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(allowed_events);
				while (_g < _g1.length)
				{
					string event_type_id = global::haxe.lang.Runtime.toString(_g1[_g]);
					_g++;
					object current_event = haxe.root.Reflect.@field(allowed_events, event_type_id);
					// Later matches overwrite earlier ones, so the last claw event in key order is
					// the one used.
					if (string.Equals(global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(((object) (current_event) ), ((string) ("condition") ), ((int) (2083776923) ), true)), "claw"))
					{
						claw_event = current_event;
						claw_event_type = event_type_id;
					}
				}
			}
			
			if (claw_event == null)
			{
				return;
			}
			
			// A claw definition without claw_kind produces no record.
			if (!haxe.root.Reflect.hasField(((object) (claw_event) ), ((string) ("claw_kind") )))
			{
				return;
			}
			
			string claw_kind = ((string) (global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(((object) (claw_event) ), ((string) ("claw_kind") ), ((int) (81308916) ), true))) );
			// The record is keyed by the event's start_date and holds claw_kind, claw_used false,
			// type_id and claw_pick_date equal to time. A later claw for the same event writes to
			// the same key and replaces the record.
			haxe.root.globals.context.storage.set_property(((string) (haxe.lang.Runtime.concat(((string) ("player.hidden_events.") ), global::haxe.root.Std.@string(((object) (haxe.lang.Runtime.getField_f(claw_event, "start_date", ((int) (2120079979) ), true)) )))) ), ((object) (new haxe.lang.DynamicObject(new int[]{81308916, 192699869, 2027188096}, new object[]{((object) (claw_kind) ), ((object) (false) ), ((object) (claw_event_type) )}, new int[]{1955252716}, new double[]{((double) (time) )})) ));
			haxe.root.globals.context.tracker.logClawDrop(((string) (claw_kind) ));
		}

		/// <summary>
		/// Removes stored claw records whose definition is gone or whose event has ended.
		/// </summary>
		public virtual   void cleanClaws(double time)
		{
			if (!haxe.root.globals.context.storage.has_property(((string) ("player.hidden_events") )))
			{
				return;
			}
			
			object events = haxe.root.globals.context.storage.getProperty(((string) ("player.hidden_events") ), ((bool) (true) ));
			haxe.root.globals.context.env.log(haxe.lang.Runtime.concat(((string) ("Claw model count: ") ), global::haxe.lang.Runtime.toString(((object) (haxe.root.Reflect.fields(haxe.root.globals.context.storage.getProperty(((string) ("player.hidden_events") ), ((bool) (true) ))).length) ))));
			{
				int _g = 0;
				global::haxe.root.Array<object> _g1 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(events);
				while (_g < _g1.length)
				{
					string id = global::haxe.lang.Runtime.toString(_g1[_g]);
					_g++;
					object current_event = haxe.root.Reflect.@field(events, id);
					object event_properties = CopyObject.copyObject<object>(((object) (haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{((string) ("hidden_events") ), ((object) (global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(current_event, "type_id", ((int) (2027188096) ), true))) )}))) ));
					// A record is cleared when its type_id has no definition, or when the event's
					// expires_date is at or before time and either claw_duration has run out since
					// claw_pick_date or the claw was used. Example: expires 500, pick 100,
					// duration 50, unused: kept at time 400, removed at 500.
					if ((event_properties == null) || (((double) (((double) (global::haxe.lang.Runtime.getField_f(current_event, "claw_pick_date", ((int) (1955252716) ), true)) + global::haxe.lang.Runtime.toDouble(haxe.lang.Runtime.getField(event_properties, "claw_duration", ((int) (1228614388) ), true)) )) <= ((double) (time) ) && ((double) (global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField_f(event_properties, "expires_date", ((int) (1330554329) ), true), ((object) (time) )) ) <= 0)) || (global::haxe.lang.Runtime.toBool(haxe.lang.Runtime.getField(current_event, "claw_used", ((int) (192699869) ), true)) && ((double) (global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField_f(event_properties, "expires_date", ((int) (1330554329) ), true), ((object) (time) )) ) <= 0))))
					{
						// Cleared by writing null under its key; the key list was taken before the
						// loop.
						haxe.root.globals.context.storage.set_property(((string) (haxe.lang.Runtime.concat(((string) ("player.hidden_events.") ), id))) ,null);
					}
				}
			}
		}

		/// <summary>
		/// Returns a new object mapping event id to definition for each hidden event whose window
		/// holds time and whose min_level the player has reached.
		/// </summary>
		public virtual   object getAllowedEvents(double time)
		{
			object allowed_events = ((object) (new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{})) );
			// A missing player.level counts as level 0.
			int playerLevel = ((int) ((haxe.root.globals.context.storage.has_property(((string) ("player.level") )) ? ((int) (global::haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty(((string) ("player.level") ), ((bool) (true) )))) ) : ((int) (0) ))) );
			object events = CopyObject.copyObject<object>(((object) (haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{((string) ("hidden_events") )})))) );
			{
				int _g = 0;
				global::haxe.root.Array<object> _g1 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(events);
				while (_g < _g1.length)
				{
					string id = global::haxe.lang.Runtime.toString(_g1[_g]);
					_g++;
					object current_event = haxe.root.Reflect.@field(events, id);
					// The window includes start_date and excludes expires_date: for start 100 and
					// expires 200, time 100 passes and 200 is skipped.
					if ((((int) (global::haxe.lang.Runtime.compare(((object) (time) ), ((object) (global::haxe.lang.Runtime.getField_f(current_event, "start_date", ((int) (2120079979) ), true)) ))) ) < 0) || (((int) (global::haxe.lang.Runtime.compare(((object) (time) ), ((object) (global::haxe.lang.Runtime.getField_f(current_event, "expires_date", ((int) (1330554329) ), true)) ))) ) >= 0))
					{
						continue;
					}
					
					// Skips events whose min_level is above the player's level; an equal level
					// passes.
					if (((int) (global::haxe.lang.Runtime.compare(((object) (playerLevel) ), global::haxe.lang.Runtime.getField(current_event, "min_level", ((int) (318629847) ), true))) ) < 0)
					{
						continue;
					}
					
					haxe.root.Reflect.setField(((object) (allowed_events) ), ((string) (id) ), ((object) (current_event) ));
				}
			}
			
			return allowed_events;
		}

		/// <summary>
		/// Returns the first stored record in key order that is unused and whose definition has
		/// condition claw and a window holding time, with claw_pick_date ≤ time &lt; claw_pick_date
		/// + claw_duration; otherwise returns null.
		/// </summary>
		public virtual   object getCurrentClaw(double time)
		{
			// Creates an empty player.hidden_events when it is absent, even when the result is
			// null.
			if (!haxe.root.globals.context.storage.has_property(((string) ("player.hidden_events") )))
			{
				haxe.root.globals.context.storage.set_property(((string) ("player.hidden_events") ), ((object) (new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{})) ));
			}
			
			object player_events = haxe.root.globals.context.storage.getProperty(((string) ("player.hidden_events") ), ((bool) (true) ));
			{
				int _g = 0;
				global::haxe.root.Array<object> _g1 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(player_events);
				while (_g < _g1.length)
				{
					string id = global::haxe.lang.Runtime.toString(_g1[_g]);
					_g++;
					object player_event = haxe.root.Reflect.@field(player_events, id);
					if (global::haxe.lang.Runtime.toBool(haxe.lang.Runtime.getField(player_event, "claw_used", ((int) (192699869) ), true)))
					{
						continue;
					}
					
					object global_event = ((object) (CopyObject.copyObject<object>(((object) (haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{((string) ("hidden_events") ), ((object) (global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(player_event, "type_id", ((int) (2027188096) ), true))) )}))))) ));
					if (global_event == null)
					{
						continue;
					}
					if (string.Equals(global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(global_event, "condition", ((int) (2083776923) ), true)), ((string) ("claw") )) && (global::haxe.lang.Runtime.compare(((object) (time) ), ((object) (global::haxe.lang.Runtime.getField_f(global_event, "start_date", ((int) (2120079979) ), true)) )) >= 0) && (global::haxe.lang.Runtime.compare(((object) (global::haxe.lang.Runtime.getField_f(global_event, "expires_date", ((int) (1330554329) ), true)) ), ((object) (time) )) > 0))
					{
						// A definition without claw_duration never yields an active claw. Example:
						// pick 1000 and duration 500 are active from time 1000 up to, but not
						// including, 1500.
						if (haxe.root.Reflect.hasField(((object) (global_event) ), ((string) ("claw_duration") )) && (global::haxe.lang.Runtime.compare(((object) (time) ), ((object) (global::haxe.lang.Runtime.getField_f(player_event, "claw_pick_date", ((int) (1955252716) ), true)) )) >= 0) && (global::haxe.lang.Runtime.getField_f(player_event, "claw_pick_date", ((int) (1955252716) ), true) + global::haxe.lang.Runtime.toDouble(haxe.lang.Runtime.getField(global_event, "claw_duration", ((int) (1228614388) ), true)) > ((double) (time) )))
						{
							return player_event;
						}
					}
				}
			}
			
			return null;
		}
		/// <summary>
		/// When hash matches one of the four methods, returns a closure bound to this instance for
		/// it; any other field goes to the base lookup.
		/// </summary>
		public override   object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			unchecked 
			{
				switch (hash)
				{
					case 32674754:
					{
						return new global::haxe.lang.Closure(this, "getCurrentClaw", 32674754);
					}
					
					
					case 2071047147:
					{
						return new global::haxe.lang.Closure(this, "getAllowedEvents", 2071047147);
					}
					
					
					case 66406763:
					{
						return new global::haxe.lang.Closure(this, "cleanClaws", 66406763);
					}
					
					
					case 1414539515:
					{
						return new global::haxe.lang.Closure(this, "createClaw", 1414539515);
					}
					
					
					default:
					{
						return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
					}
					
				}
			}
		}
		
		public override   object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs)
		{
			unchecked 
			{
				switch (hash)
				{
					case 32674754:
					{
						return this.getCurrentClaw(((double) (global::haxe.lang.Runtime.toDouble(dynargs[0])) ));
					}
					
					
					case 2071047147:
					{
						return this.getAllowedEvents(((double) (global::haxe.lang.Runtime.toDouble(dynargs[0])) ));
					}
					
					
					case 66406763:
					{
						this.cleanClaws(((double) (global::haxe.lang.Runtime.toDouble(dynargs[0])) ));
						break;
					}
					
					
					case 1414539515:
					{
						this.createClaw(((double) (global::haxe.lang.Runtime.toDouble(dynargs[0])) ));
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
}
