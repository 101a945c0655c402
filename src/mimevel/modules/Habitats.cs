/*
 * Tracks how much cash each map item with dragons builds up over time. Per-item and per-dragon
 * values come from the shared storage, and type defaults come from the definitions store. The rate
 * is the sum of current_rate over the item's listed dragons. The cap is a stored max_cash, or the
 * type's max_cash plus max_cash_bonus perks. Accrued cash is a stored temp_cash plus rate times
 * the time elapsed since cash_changed_time; storeHabitatCash and setHabitatCash move that baseline
 * forward, and updateHabitatRate refreshes the stored rate and, for items with state_id 2,
 * state_expires_date.
 */
using System;
using haxe.@root;
using haxe.lang;

namespace mimevel.modules
{
	/// <summary>
	/// Has no fields of its own: every method reads and writes the global context, so results
	/// depend only on what storage and definitions hold at call time.
	/// </summary>
	public class Habitats : haxe.lang.HxObject
	{

		/// <summary>
		/// Passes straight to the base without running the setup routine; the parameterless
		/// constructor below does run it, though its body is empty.
		/// </summary>
		public Habitats(haxe.lang.EmptyObject empty) : base(empty)
		{
		}


		public Habitats() : base(haxe.lang.EmptyObject.EMPTY)
		{
			mimevel.modules.Habitats.__hx_ctor_mimevel_modules_Habitats(this);
		}


		public static   void __hx_ctor_mimevel_modules_Habitats(mimevel.modules.Habitats __hx_this)
		{
		}

		/// <summary>
		/// Sums current_rate over the dragons listed in the item's dragons_id and returns the total
		/// as an int; an item with no dragons_id list has rate 0.
		/// </summary>
		public virtual   int calculateHabitatRate(int itemId)
		{
			if (!(haxe.root.globals.context.storage.has_property(((string) (haxe.lang.Runtime.concat(haxe.lang.Runtime.concat(((string) ("map.items.") ), global::haxe.lang.Runtime.toString(((object) (itemId) ))), ((string) (".dragons_id") ))) ))))
			{
				return 0;
			}
			
			double total_rate = ((double) (0) );
			global::haxe.root.Array<int> dragon_ids = ((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (haxe.root.globals.context.storage.getProperty(((string) (haxe.lang.Runtime.concat(haxe.lang.Runtime.concat(((string) ("map.items.") ), global::haxe.lang.Runtime.toString(((object) (itemId) ))), ((string) (".dragons_id") )))), ((bool) (true) ) )) )) ));
			{
				int _g = 0;
				while (_g < dragon_ids.length)
				{
					int id = dragon_ids[_g];
					_g++;
					// A dragon with an activity entry contributes nothing. Only dragons without
					// one add their current_rate, and a dragon with neither property adds nothing.
					if (haxe.root.globals.context.storage.has_property(((string) (haxe.lang.Runtime.concat(haxe.lang.Runtime.concat(((string) ("map.dragons.") ), global::haxe.lang.Runtime.toString(((object) (id) ))), ((string) (".activity") ))) )))
					{
					}
					else
					{
						if (haxe.root.globals.context.storage.has_property(((string) (haxe.lang.Runtime.concat(haxe.lang.Runtime.concat(((string) ("map.dragons.") ), global::haxe.lang.Runtime.toString(((object) (id) ))), ((string) (".current_rate") ))) )))
						{
							total_rate += global::haxe.lang.Runtime.toDouble(haxe.root.globals.context.storage.getProperty(((string) (haxe.lang.Runtime.concat(haxe.lang.Runtime.concat(((string) ("map.dragons.") ), global::haxe.lang.Runtime.toString(((object) (id) ))), ((string) (".current_rate") ))) ), ((bool) (true) )));
						}
					}
				}
			}
			
			// Rounds to two decimals, then the int cast drops the fraction: a total of 2.456 gives
			// round(245.6) = 246, 246 / 100 = 2.46, returned as 2.
			double adjust = global::System.Math.Pow(((double) (10) ), ((double) (2) ));
			return ((int) (global::haxe.root.Math.round(((double) (total_rate * adjust) )) / ((double) (adjust) )) );
		}

		/// <summary>
		/// Computes the cash an item record holds at time without storing temp_cash or
		/// cash_changed_time. item is the dynamic record under map.items.&lt;id&gt; and must carry
		/// item_id and state.
		/// </summary>
		public virtual   int calculateHabitatCash(object item, double time)
		{
			// For a record without cash_changed_time, the accrual baseline is
			// state.state_start_date. When that is still 0, it is first set to time both in
			// storage and on the record. The baseline itself is written only on the record object.
			if (!haxe.root.Reflect.hasField(((object) (item) ), ((string) ("cash_changed_time") )))
			{
				if (((double) (haxe.lang.Runtime.getField_f(haxe.lang.Runtime.getField(((object) (item) ), ((string) ("state") ), ((int) (67859985) ), true), ((string) ("state_start_date") ), ((int) (486160665) ), true)) ) == ((double) (0) ))
				{
					haxe.root.globals.context.storage.set_property(((string) (haxe.lang.Runtime.concat(haxe.lang.Runtime.concat(((string) ("map.items.") ), haxe.lang.Runtime.toString(((object) ((int) (haxe.lang.Runtime.getField_f(item, "item_id", 1602280135, true)) )))), ((string) (".state.state_start_date") ))) ), ((object) (time) ));
					haxe.lang.Runtime.setField_f(haxe.lang.Runtime.getField(((object) (item) ), ((string) ("state") ), ((int) (67859985) ), true), ((string) ("state_start_date") ), ((int) (486160665) ), ((double) (time) ));
				}
				
				haxe.lang.Runtime.setField(((object) (item) ), ((string) ("cash_changed_time") ), ((int) (834814660) ), ((object) (haxe.lang.Runtime.getField_f(haxe.lang.Runtime.getField(((object) (item) ), ((string) ("state") ), ((int) (67859985) ), true), ((string) ("state_start_date") ), ((int) (486160665) ), true)) ));
			}
			
			// A missing temp_cash counts as nothing accrued so far.
			if (!haxe.root.Reflect.hasField(((object) (item) ), ((string) ("temp_cash") )))
			{
				haxe.lang.Runtime.setField(((object) (item) ), ((string) ("temp_cash") ), ((int) (397528830) ), ((object) (0) ));
			}
			
			int rate = this.calculateHabitatRate(((int) (haxe.lang.Runtime.getField_f(item, "item_id", 1602280135, true)) ));
			int max_cash = this.getMaxCash(((int) (haxe.lang.Runtime.getField_f(item, "item_id", 1602280135, true)) ));
			// Accrued cash is temp_cash plus rate per 60000 units of elapsed time: temp_cash 10,
			// elapsed 120000 and rate 5 give 10 + 2 × 5 = 20.
			double cur_cash = ((double) (global::haxe.lang.Null<object>.ofDynamic<int>(haxe.lang.Runtime.getField(item, "temp_cash", ((int) (397528830) ), true)).value + ((((double) (time) ) - haxe.lang.Runtime.toDouble(haxe.lang.Runtime.getField(item, "cash_changed_time", ((int) (834814660) ), true))) / ((double) (60000) )) * ((double) (rate) )) );
			// Clamped only from above, to the cap from getMaxCash.
			if (cur_cash > ((double) (max_cash) ))
			{
				cur_cash = ((double) (max_cash) );
			}
			
			// Same two-decimal round and int cast as calculateHabitatRate: 19.996 becomes 20 and
			// 19.4 becomes 19.
			double adjust = global::System.Math.Pow(((double) (10) ), ((double) (2) ));
			return ((int) (global::haxe.root.Math.round(((double) (cur_cash * adjust) )) / ((double) (adjust) )) );
		}

		/// <summary>
		/// Returns the time needed to grow from currentCash to habitat_tick_percentage of the cap
		/// at rate per 60000 units. With cap 100, percentage 0.5, current 20 and rate 5: (50 − 20)
		/// / 5 × 60000 = 360000, floored. Callers pass a nonzero rate; updateHabitatRate handles
		/// rate 0 without calling this.
		/// </summary>
		public virtual   int calculateCashAccumulateDuration(int itemId, int rate, int currentCash)
		{
			return ((int) (global::System.Math.Floor(((double) (((double) (((double) (((double) (((double) (this.getMaxCash(((int) (itemId) )))) ) * global::haxe.lang.Null<object>.ofDynamic<double>(haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{((string) ("common_data") ), ((string) ("habitat_tick_percentage") )}))).value )) - ((double) (currentCash) )) ) / ((double) (rate) )) * ((double) (60000) )) )) ));
		}

		/// <summary>
		/// Folds the cash accrued up to time into temp_cash and moves cash_changed_time to time.
		/// calculateHabitatCash applies the current rate to the whole span since cash_changed_time,
		/// so storing before the rate or cap changes keeps cash earned under the old values.
		/// </summary>
		public virtual   void storeHabitatCash(int itemId, double time)
		{
			int temp_cash = this.calculateHabitatCash(((object) (haxe.root.globals.context.storage.getProperty(((string) (haxe.lang.Runtime.concat(((string) ("map.items.") ), global::haxe.lang.Runtime.toString(((object) (itemId) ))))), ((bool) (true) )))), ((double) (time) ));
			haxe.root.globals.context.storage.set_property(((string) (haxe.lang.Runtime.concat(haxe.lang.Runtime.concat(((string) ("map.items.") ), global::haxe.lang.Runtime.toString(((object) (itemId) ))), ((string) (".temp_cash") ))) ), ((object) (temp_cash) ));
			haxe.root.globals.context.storage.set_property(((string) (haxe.lang.Runtime.concat(haxe.lang.Runtime.concat(((string) ("map.items.") ), global::haxe.lang.Runtime.toString(((object) (itemId) ))), ((string) (".cash_changed_time") ))) ), ((object) (time) ));
		}

		/// <summary>
		/// Overwrites the stored cash with value and restarts accrual at time, with no cap check
		/// against getMaxCash.
		/// </summary>
		public   void setHabitatCash(int itemId, double time, int value)
		{
			haxe.root.globals.context.storage.set_property(((string) (haxe.lang.Runtime.concat(haxe.lang.Runtime.concat(((string) ("map.items.") ), global::haxe.lang.Runtime.toString(((object) (itemId) ))), ((string) (".temp_cash") ))) ), ((object) (value) ));
			haxe.root.globals.context.storage.set_property(((string) (haxe.lang.Runtime.concat(haxe.lang.Runtime.concat(((string) ("map.items.") ), global::haxe.lang.Runtime.toString(((object) (itemId) ))), ((string) (".cash_changed_time") ))) ), ((object) (time) ));
		}

		/// <summary>
		/// Recomputes and stores the item's rate. When state.state_id is 2 it also sets
		/// state.state_expires_date: to 0 when the rate is 0, otherwise to time plus
		/// calculateCashAccumulateDuration.
		/// </summary>
		public virtual   void updateHabitatRate(int itemId, double time)
		{
			object item = haxe.root.globals.context.storage.getProperty(((string) (haxe.lang.Runtime.concat(((string) ("map.items.") ), global::haxe.lang.Runtime.toString(((object) (itemId) ))))), ((bool) (true) ));
			int rate = this.calculateHabitatRate(((int) (itemId) ));
			haxe.root.globals.context.storage.set_property(((string) (haxe.lang.Runtime.concat(haxe.lang.Runtime.concat(((string) ("map.items.") ), global::haxe.lang.Runtime.toString(((object) (itemId) ))), ((string) (".rate") ))) ), ((object) (rate) ));
			if (((int) (haxe.lang.Runtime.getField_f(haxe.lang.Runtime.getField(((object) (item) ), ((string) ("state") ), ((int) (67859985) ), true), ((string) ("state_id") ), ((int) (1602706569) ), true)) ) == 2)
			{
				// A zero rate would divide by zero in calculateCashAccumulateDuration, so the
				// expiry is set to 0 instead.
				if (rate == 0)
				{
					haxe.root.globals.context.storage.set_property(((string) (haxe.lang.Runtime.concat(haxe.lang.Runtime.concat(((string) ("map.items.") ), global::haxe.lang.Runtime.toString(((object) (itemId) ))), ((string) (".state.state_expires_date") ))) ), ((object) (0) ));
				}
				else
				{
					// temp_cash is used as last stored, without the cash accrued since
					// cash_changed_time.
					int temp_cash = ((int) (global::haxe.lang.Runtime.toInt(haxe.lang.Runtime.getField(item, "temp_cash", ((int) (397528830) ), true))) );
					int cash_update_duration = this.calculateCashAccumulateDuration(((int) (itemId) ), ((int) (rate) ), ((int) (temp_cash) ));
					haxe.root.globals.context.storage.set_property(((string) (haxe.lang.Runtime.concat(haxe.lang.Runtime.concat(((string) ("map.items.") ), global::haxe.lang.Runtime.toString(((object) (itemId) ))), ((string) (".state.state_expires_date") ))) ), ((object) (((double) (((double) (time) ) + ((double) (cash_update_duration) ))) )));
				}
			}
		}

		/// <summary>
		/// A per-item max_cash in storage, written by updateMaxCash, takes precedence. Otherwise
		/// the base max_cash for the item's type_id in the map_items definitions is used, without
		/// perk bonuses.
		/// </summary>
		public virtual   int getMaxCash(int itemId)
		{
			int max_cash = ((int) (0) );
			if (haxe.root.globals.context.storage.has_property(((string) (haxe.lang.Runtime.concat(haxe.lang.Runtime.concat(((string) ("map.items.") ), global::haxe.lang.Runtime.toString(((object) (itemId) ))), ((string) (".max_cash") ))) )))
			{
				max_cash = ((int) (global::haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty(((string) (haxe.lang.Runtime.concat(haxe.lang.Runtime.concat(((string) ("map.items.") ), global::haxe.lang.Runtime.toString(((object) (itemId) ))), ((string) (".max_cash") ))) ), ((bool) (true) )))) );
			}
			else
			{
				string type = ((string) (global::haxe.lang.Runtime.toString(((object) (haxe.root.globals.context.storage.getProperty(((string) (haxe.lang.Runtime.concat(haxe.lang.Runtime.concat(((string) ("map.items.") ), global::haxe.lang.Runtime.toString(((object) (itemId) ))), ((string) (".type_id") ))) ), ((bool) (true) )))) )) );
				max_cash = ((int) (global::haxe.lang.Runtime.toInt(haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{((string) ("map_items") ), ((object) (type) ), ((string) ("max_cash") )}))) ));
			}
			
			return max_cash;
		}

		/// <summary>
		/// Persists calculateMaxCash so that getMaxCash returns the perk-adjusted cap from then on.
		/// The stored value does not follow later changes to the item's dragons or their perks
		/// until this runs again.
		/// </summary>
		public virtual   void updateMaxCash(int itemId)
		{
			haxe.root.globals.context.storage.set_property(((string) (haxe.lang.Runtime.concat(haxe.lang.Runtime.concat(((string) ("map.items.") ), global::haxe.lang.Runtime.toString(((object) (itemId) ))), ((string) (".max_cash") ))) ), ((object) (this.calculateMaxCash(((int) (itemId) )))) );
		}

		/// <summary>
		/// Returns the type's base max_cash raised by a percentage for each max_cash_bonus perk
		/// held by the item's dragons. With no dragons_id list the base is returned unchanged.
		/// </summary>
		public virtual   int calculateMaxCash(int itemId)
		{
			string type = ((string) (global::haxe.lang.Runtime.toString(((object) (haxe.root.globals.context.storage.getProperty(((string) (haxe.lang.Runtime.concat(haxe.lang.Runtime.concat(((string) ("map.items.") ), global::haxe.lang.Runtime.toString(((object) (itemId) ))), ((string) (".type_id") ))) ), ((bool) (true) )))) )) );
			global::haxe.lang.Null<int> max_cash = global::haxe.lang.Null<object>.ofDynamic<int>(haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{((string) ("map_items") ), ((object) (type) ), ((string) ("max_cash") )})));
			if (!haxe.root.globals.context.storage.has_property(((string) (haxe.lang.Runtime.concat(haxe.lang.Runtime.concat(((string) ("map.items.") ), global::haxe.lang.Runtime.toString(((object) (itemId) ))), ((string) (".dragons_id") ))) )))
			{
				return max_cash.value;
			}
			
			int bonus_per_index = ((int) (0) );
			int total_percent = 0;
			global::haxe.root.Array<int> dragon_ids = ((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (haxe.root.globals.context.storage.getProperty(((string) (haxe.lang.Runtime.concat(haxe.lang.Runtime.concat(((string) ("map.items.") ), global::haxe.lang.Runtime.toString(((object) (itemId) ))), ((string) (".dragons_id") )))), ((bool) (true) ) )) )) ));
			{
				int _g = 0;
				while (_g < dragon_ids.length)
				{
					int id = dragon_ids[_g];
					_g++;
					// Dragons without a perks list add no bonus.
					if (!haxe.root.globals.context.storage.has_property(((string) (haxe.lang.Runtime.concat(haxe.lang.Runtime.concat(((string) ("map.dragons.") ), global::haxe.lang.Runtime.toString(((object) (id) ))), ((string) (".perks") ))) )))
					{
						continue;
					}
					
					global::haxe.root.Array<object> perks = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (haxe.root.globals.context.storage.getProperty(((string) (haxe.lang.Runtime.concat(haxe.lang.Runtime.concat(((string) ("map.dragons.") ), global::haxe.lang.Runtime.toString(((object) (id) ))), ((string) (".perks") )))), ((bool) (true) ) )) )) ));
					{
						int _g1 = 0;
						while (_g1 < perks.length)
						{
							string id1 = global::haxe.lang.Runtime.toString(perks[_g1]);
							_g1++;
							if (!string.Equals(id1, "max_cash_bonus"))
							{
								continue;
							}
							
							// The bonus per perk is read from perks_table on the first match and
							// reused. Each matching entry, duplicates on one dragon included, adds
							// it again.
							if (bonus_per_index == 0)
							{
								bonus_per_index = ((int) (global::haxe.lang.Runtime.toInt(haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{((string) ("perks_table") ), ((string) ("max_cash_bonus") ), ((string) ("value") )}))) ));
							}
							
							total_percent += bonus_per_index;
						}
					}
				}
			}
			
			// Integer arithmetic truncates the bonus. Base 1000 with two perks of 10 gives 1000 ×
			// 20 / 100 + 1000 = 1200. Base 333 with one perk of 10 gives 3330 / 100 = 33, so 366.
			return max_cash.value * total_percent / ((int) (100) ) + max_cash.value;
		}
		/// <summary>
		/// When hash matches one of the nine public methods, returns a closure bound to this
		/// instance for it; any other field falls through to the base lookup.
		/// </summary>
		public override   object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			unchecked 
			{
				switch (hash)
				{
					case 295117489:
					{
						return new global::haxe.lang.Closure(this, "calculateMaxCash", 295117489);
					}
					
					
					case 223927406:
					{
						return new global::haxe.lang.Closure(this, "updateMaxCash", 223927406);
					}
					
					
					case 290192769:
					{
						return new global::haxe.lang.Closure(this, "getMaxCash", 290192769);
					}
					
					
					case 1919435870:
					{
						return new global::haxe.lang.Closure(this, "updateHabitatRate", 1919435870);
					}
					
					
					case 735223608:
					{
						return new global::haxe.lang.Closure(this, "setHabitatCash", 735223608);
					}
					
					
					case 1314070873:
					{
						return new global::haxe.lang.Closure(this, "storeHabitatCash", 1314070873);
					}
					
					
					case 1414061231:
					{
						return new global::haxe.lang.Closure(this, "calculateCashAccumulateDuration", 1414061231);
					}
					
					
					case 70267892:
					{
						return new global::haxe.lang.Closure(this, "calculateHabitatCash", 70267892);
					}
					
					
					case 236611617:
					{
						return new global::haxe.lang.Closure(this, "calculateHabitatRate", 236611617);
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
					case 295117489:
					{
						return this.calculateMaxCash(((int) (global::haxe.lang.Runtime.toInt(dynargs[0])) ));
					}
					
					
					case 223927406:
					{
						this.updateMaxCash(((int) (global::haxe.lang.Runtime.toInt(dynargs[0])) ));
						// Void methods break out of the switch and end with the null return after
						// it.
						break;
					}
					
					
					case 290192769:
					{
						return this.getMaxCash(((int) (global::haxe.lang.Runtime.toInt(dynargs[0])) ));
					}
					
					
					case 1919435870:
					{
						this.updateHabitatRate(((int) (global::haxe.lang.Runtime.toInt(dynargs[0])) ), ((double) (global::haxe.lang.Runtime.toDouble(dynargs[1])) ));
						break;
					}
					
					
					case 735223608:
					{
						this.setHabitatCash(((int) (global::haxe.lang.Runtime.toInt(dynargs[0])) ), ((double) (global::haxe.lang.Runtime.toDouble(dynargs[1])) ), ((int) (global::haxe.lang.Runtime.toInt(dynargs[2])) ));
						break;
					}
					
					
					case 1314070873:
					{
						this.storeHabitatCash(((int) (global::haxe.lang.Runtime.toInt(dynargs[0])) ), ((double) (global::haxe.lang.Runtime.toDouble(dynargs[1])) ));
						break;
					}
					
					
					case 1414061231:
					{
						return this.calculateCashAccumulateDuration(((int) (global::haxe.lang.Runtime.toInt(dynargs[0])) ), ((int) (global::haxe.lang.Runtime.toInt(dynargs[1])) ), ((int) (global::haxe.lang.Runtime.toInt(dynargs[2])) ));
					}
					
					
					case 70267892:
					{
						return this.calculateHabitatCash(((object) (dynargs[0]) ), ((double) (global::haxe.lang.Runtime.toDouble(dynargs[1])) ));
					}
					
					
					case 236611617:
					{
						return this.calculateHabitatRate(((int) (global::haxe.lang.Runtime.toInt(dynargs[0])) ));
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
