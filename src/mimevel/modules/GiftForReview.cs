/*
 * Tracks a review-gift offer for the player as a small status machine kept in context.storage
 * under player.gift_for_review. The current entry holds the active offer and its status, and
 * states is a history list of id, status and time entries. start records a new offer at status 1
 * or reopens a declined one, and getGift must follow at status 1, granting the item and leaving
 * status 5. rateUs or dontWantRateUs may only run at status 5 and move it to 3 or 4. Every
 * transition goes through setStatus, which also appends to the history for statuses 1 to 4, and
 * hasGiftData reads that history to tell whether an offer id was seen before.
 */
using System;
using haxe.lang;
using haxe.ds;
using haxe.root;
using mimevel.modules;

namespace mimevel.modules {

public class GiftForReview : global::haxe.lang.HxObject {
		
		
		public GiftForReview(global::haxe.lang.EmptyObject empty) {
		}
		
		
		public GiftForReview() {
			global::mimevel.modules.GiftForReview.__hx_ctor_mimevel_modules_GiftForReview(this);
		}
		
		
		public static void __hx_ctor_mimevel_modules_GiftForReview(global::mimevel.modules.GiftForReview __hx_this) {
		}
		
		
		public virtual void start(double time, object giftForReview) {
			// An absent status reads as 0, so a player with no stored offer can never pass the
			// status 4 check below.
			global::haxe.lang.Null<int> status = ( ((bool) (global::haxe.root.globals.context.storage.has_property("player.gift_for_review.current.status")) )) ? (( global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.globals.context.storage.getProperty("player.gift_for_review.current.status", true)) )) : (( new global::haxe.lang.Null<int>(0, true) ));
			string currentId = ( ((bool) (global::haxe.root.globals.context.storage.has_property("player.gift_for_review.current.id")) )) ? (( global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty("player.gift_for_review.current.id", true)) )) : (( null ));
			// An id with no entry in the states history is treated as a new offer: the whole gift
			// object is stored as current, and status 1 is written after it so the status lands on
			// the newly stored entry and is logged under the gift's id.
			if (!this.hasGiftData(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(giftForReview, "id", 23515, true)))) {
				global::haxe.root.globals.context.storage.set_property("player.gift_for_review.current", giftForReview);
				this.setStatus(time, global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(giftForReview, "id", 23515, true)), 1);
			} else if (( string.Equals(currentId, global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(giftForReview, "id", 23515, true))) && (status.value == 4) )) {
				// Reached only for an id already in the history that is also the current one and
				// was declined (status 4); it reopens the window at 5, which setStatus does not
				// log. Example: start, getGift, then dontWantRateUs leaves 4, and calling start
				// again with the same id sets 5. Any other known id, or status 3, changes nothing.
				this.setStatus(time, global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(giftForReview, "id", 23515, true)), 5);
			}
		}
		
		
		public virtual void getGift(double time) {
			// Only status 1 may grant the gift, so a second call after the status has moved on to
			// 5 throws instead of granting twice; an absent status reads as 0 and also throws.
			if (((bool) ((( ((bool) (global::haxe.root.globals.context.storage.has_property("player.gift_for_review.current.status")) )) ? (( global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.globals.context.storage.getProperty("player.gift_for_review.current.status", true)) )) : (( new global::haxe.lang.Null<int>(0, true) ))).value != 1) )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Нельзя выдвавть подарок несколько раз по одной акции", null));
			}
			
			string type_id = global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty("player.gift_for_review.current.type_id", true));
			// The nursery cell is looked up before the gift type is checked, so it is fetched even
			// for gifts that are not eggs.
			int eggCellId = global::haxe.root.globals.context.map.getAvailableNurseryToPlaceEgg();
			// An egg gift needs both the eggs category in the map_items defs and canCreateEgg to
			// accept the cell; if either fails, the type falls through to the armor check and then
			// to item storage.
			if (( (string.Equals(global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", type_id, "category"}))), "eggs")) && global::haxe.root.globals.context.map.dragons.canCreateEgg(new global::haxe.lang.Null<bool>(false, true),  eggCellId) )) {
				global::haxe.root.globals.context.map.dragons.createEgg(type_id, eggCellId, time, global::mimevel.modules._Reason.Reason_Impl_.createGetGiftedDragon(type_id));
			} else if ((global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"armor", type_id})))) != default(object)) {
				// Taken when the type has an armor def, found by copying the def and comparing the
				// copy to null.
				global::haxe.root.globals.context.forge.createForgeItem("armor", type_id, new global::haxe.lang.Null<bool>(false, true));
			} else {
				// Fallback for every other type: the item goes into item storage under a fresh key
				// from incremenId, as a record holding the string map_item and the type id.
				global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("player.item_storage.items.", global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.player.itemsStorage.incremenId())), new global::haxe.lang.DynamicObject(new int[]{1826096294, 2027188096}, new object[]{"map_item", type_id}, new int[]{}, new double[]{}));
			}
			
			string id = ( ((bool) (global::haxe.root.globals.context.storage.has_property("player.gift_for_review.current.id")) )) ? (( global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty("player.gift_for_review.current.id", true)) )) : (( null ));
			// Status 2 is logged to the history, then 5 overwrites the current status without
			// logging, so the rating window is open and the status check above blocks another
			// grant.
			this.setStatus(time, id, 2);
			this.setStatus(time, id, 5);
		}
		
		
		public void rateUs(double time) {
			// Both rating calls demand status 5, which only getGift or a reopening start sets.
			if (((bool) ((( ((bool) (global::haxe.root.globals.context.storage.has_property("player.gift_for_review.current.status")) )) ? (( global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.globals.context.storage.getProperty("player.gift_for_review.current.status", true)) )) : (( new global::haxe.lang.Null<int>(0, true) ))).value != 5) )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Нельзя оценить без окна", null));
			}
			
			string id = ( ((bool) (global::haxe.root.globals.context.storage.has_property("player.gift_for_review.current.id")) )) ? (( global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty("player.gift_for_review.current.id", true)) )) : (( null ));
			// Logs 3; after this, start with the same id finds status 3 and leaves the offer
			// closed.
			this.setStatus(time, id, 3);
		}
		
		
		public void dontWantRateUs(double time) {
			if (((bool) ((( ((bool) (global::haxe.root.globals.context.storage.has_property("player.gift_for_review.current.status")) )) ? (( global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.globals.context.storage.getProperty("player.gift_for_review.current.status", true)) )) : (( new global::haxe.lang.Null<int>(0, true) ))).value != 5) )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Нельзя оценить без окна", null));
			}
			
			string id = ( ((bool) (global::haxe.root.globals.context.storage.has_property("player.gift_for_review.current.id")) )) ? (( global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty("player.gift_for_review.current.id", true)) )) : (( null ));
			// Logs 4, the one status from which start can reopen the window for the same id.
			this.setStatus(time, id, 4);
		}
		
		
		/// <summary>
		/// Returns 0 when no status was ever written, the same default the other methods use.
		/// </summary>
		public int getStatus() {
			if (((bool) (global::haxe.root.globals.context.storage.has_property("player.gift_for_review.current.status")) )) {
				return global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.gift_for_review.current.status", true));
			}
			
			return 0;
		}
		
		
		/// <summary>
		/// Returns null when no offer id has been stored.
		/// </summary>
		public string getId() {
			if (((bool) (global::haxe.root.globals.context.storage.has_property("player.gift_for_review.current.id")) )) {
				return global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty("player.gift_for_review.current.id", true));
			}
			
			return null;
		}
		
		
		/// <summary>
		/// Linear scan of the history; since setStatus logs each status 1 to 4 under the offer id,
		/// any offer that start has recorded is found here.
		/// </summary>
		public virtual bool hasGiftData(string id) {
			int _g = 0;
			global::haxe.root.Array<object> _g1 = this.getStates();
			while (( (_g < _g1.length) )) {
				object state = _g1[_g];
				++_g;
				if (string.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(state, "id", 23515, true)), id)) {
					return true;
				}
				
			}
			
			return false;
		}
		
		
		/// <summary>
		/// Returns a new empty array when nothing is stored, so callers can push onto the result
		/// without a null check.
		/// </summary>
		public virtual global::haxe.root.Array<object> getStates() {
			if (((bool) (global::haxe.root.globals.context.storage.has_property("player.gift_for_review.states")) )) {
				return ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.globals.context.storage.getProperty("player.gift_for_review.states", true)) ))) );
			}
			
			return new global::haxe.root.Array<object>(new object[]{});
		}
		
		
		public virtual void setStatus(double time, string id, int status) {
			// The current status is written for every value, including 5.
			global::haxe.root.globals.context.storage.set_property("player.gift_for_review.current.status", status);
			// Only statuses 1 to 4 reach the history; 5 and any other value just update the
			// current status.
			if ((((status != 1) && (status != 2)) && (status != 3)) && (status != 4)) {
				return;
			}
			
			global::haxe.root.Array<object> states = this.getStates();
			states.push(new global::haxe.lang.DynamicObject(new int[]{23515}, new object[]{id}, new int[]{100394802, 1291635725}, new double[]{status, time}));
			
			// The array is written back after the push so the new entry persists even when
			// getStates returned a fresh empty array.
			global::haxe.root.globals.context.storage.set_property("player.gift_for_review.states", states);
		}
		
		
		/// <summary>
		/// Returns a closure bound to this instance for each method, matched by its name hash; any
		/// other hash goes to the base class.
		/// </summary>
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
			switch (hash) {
			case 1705204852:
				{
					return new global::haxe.lang.Closure(this, "setStatus", 1705204852);
				}
				
			
			case 38953592:
				{
					return new global::haxe.lang.Closure(this, "getStates", 38953592);
				}
				
			
			case 611262388:
				{
					return new global::haxe.lang.Closure(this, "hasGiftData", 611262388);
				}
				
			
			case 291541521:
				{
					return new global::haxe.lang.Closure(this, "getId", 291541521);
				}
				
			
			case 38957160:
				{
					return new global::haxe.lang.Closure(this, "getStatus", 38957160);
				}
				
			
			case 293509183:
				{
					return new global::haxe.lang.Closure(this, "dontWantRateUs", 293509183);
				}
				
			
			case 998708574:
				{
					return new global::haxe.lang.Closure(this, "rateUs", 998708574);
				}
				
			
			case 384282534:
				{
					return new global::haxe.lang.Closure(this, "getGift", 384282534);
				}
				
			
			case 67859554:
				{
					return new global::haxe.lang.Closure(this, "start", 67859554);
				}
				
			
			default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Converts the dynamic arguments to each method's parameter types and calls it; the void
		/// methods break out and yield null, the rest return their result directly.
		/// </summary>
		public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs) {
			switch (hash) {
			case 1705204852:
				{
					this.setStatus(global::haxe.lang.Runtime.toDouble(dynargs[0]), global::haxe.lang.Runtime.toString(dynargs[1]), global::haxe.lang.Runtime.toInt(dynargs[2]));
				}
				break;
			
			
			case 38953592:
				{
					return this.getStates();
				}
				
			
			case 611262388:
				{
					return this.hasGiftData(global::haxe.lang.Runtime.toString(dynargs[0]));
				}
				
			
			case 291541521:
				{
					return this.getId();
				}
				
			
			case 38957160:
				{
					return this.getStatus();
				}
				
			
			case 293509183:
				{
					this.dontWantRateUs(global::haxe.lang.Runtime.toDouble(dynargs[0]));
				}
				break;
			
			
			case 998708574:
				{
					this.rateUs(global::haxe.lang.Runtime.toDouble(dynargs[0]));
				}
				break;
			
			
			case 384282534:
				{
					this.getGift(global::haxe.lang.Runtime.toDouble(dynargs[0]));
				}
				break;
			
			
			case 67859554:
				{
					this.start(global::haxe.lang.Runtime.toDouble(dynargs[0]), dynargs[1]);
				}
				break;
			
			
			default:
				{
					return base.__hx_invokeField(field, hash, dynargs);
				}
				
			}
			return default(object);
		}
		
	}
}
