/*
 * Tracks gifts that other users send the player through invites, keeping them in player storage
 * under the "player.invite_gifts" keys and turning them into a resource reward. registerGifts
 * records one gift per giver with its time, data and an is_valid flag. getValidGifts,
 * getValidGiftsCount and calculateReward read the valid gifts, capped by a configured maximum.
 * receiveGifts pays the reward, then updateGifts drops gifts older than the receive interval and
 * marks the rest invalid, and the invite flag is cleared. A stored gift younger than the interval
 * blocks a new gift from the same giver and is flagged as ignored instead, and the two dispatch
 * overrides expose every method by name to the Haxe runtime.
 */
using haxe.lang;
using haxe.root;

namespace mimevel.modules{
	public class InviteGifts : HxObject {
		public static double UNINITED_VALUE;
		/// <summary>
		/// Builds the object without running the shared constructor body.
		/// </summary>
		public InviteGifts(EmptyObject empty) {
		}
		public InviteGifts() {
			mimevel.modules.InviteGifts.__hx_ctor_mimevel_modules_InviteGifts(this);
		}
		static InviteGifts() {
			mimevel.modules.InviteGifts.UNINITED_VALUE = -1;
		}
		public static void __hx_ctor_mimevel_modules_InviteGifts(InviteGifts __hx_this) {
		}
		/// <summary>
		/// givers maps each user id to the data kept for that user's gift; time uses the same units
		/// as the configured receive_interval.
		/// </summary>
		public virtual  void registerGifts(double time, bool hasInvite, object givers) {
			// An empty givers object changes nothing, not even the invite flag.
			if (Reflect.fields(givers).length == 0) {
				return;
			}
			// The flag is written only when the key is missing, so a stored false (set after a
			// reward is received) stays false here.
			if (hasInvite && !((bool) (globals.context.storage.has_property(  ((string) ("player.invite_gifts.has_invite") ) )) )) {
				globals.context.storage.set_property(  ((string) ("player.invite_gifts.has_invite") ) , true);
			}
			// The interval is read once per call and compared against each giver's stored time
			// below.
			Null<double> timeout = Null<object>.ofDynamic<double>(globals.context.defs.searchProperty(new Array<object>(new object[]{((string) ("common_data") ), ((string) ("invite_gifts") ), ((string) ("receive_interval") )}))) ;
			object storeGifts = ((object) ((( ((bool) (globals.context.storage.has_property(  ((string) ("player.invite_gifts.gifts") ) )) )) ? ((object) (globals.context.storage.getProperty(  ((string) ("player.invite_gifts.gifts") ) , ((bool) (true) ))) ) : ((object) (new DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{})) )))) ;
			{
				int index = 0;
				Array<object> userIds = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(givers);
				while (index < userIds.length) {
					string userID = global::haxe.lang.Runtime.toString(userIds[index]);
					index++;
					// The existing gift blocks a new one only by age, whether or not it is still
					// valid. Example: interval 86400, stored time 1000, time 50000 gives 49000 <
					// 86400, so the old record is kept and flagged; at time 90000 the gap is
					// 89000, and the record is replaced by a fresh one.
					if (Reflect.hasField(storeGifts, userID)) {
						object giftInfo = ((object) (Reflect.field(storeGifts, userID))) ;
						if (((time - global::haxe.lang.Runtime.getField_f(giftInfo, "time", 1291635725, true)) < timeout.value)) {
							// Marks the record so hasReachedLimitOfGiftsFromUser reports true; it
							// is written back under the giver's own key.
							global::haxe.lang.Runtime.setField(giftInfo, "has_ignored_invites", 1313203960, true);
							globals.context.storage.set_property(  ((string) (global::haxe.lang.Runtime.concat(((string) ("player.invite_gifts.gifts.") )  , userID))) , giftInfo);
							continue;
						}
					}
					object newGift = null;
					string data = ((string) (global::haxe.lang.Runtime.toString(Reflect.field(givers, userID))) );
					// The new record holds data as the giver's value converted to a string,
					// is_valid true and time as the given time, and it overwrites any expired
					// record for the same user.
					newGift = new DynamicObject(new int[]{1113806378, 1366614951}, new object[]{((string) (data) ), ((bool) (true) )}, new int[]{1291635725}, new double[]{((double) (time) )});
					globals.context.storage.set_property(  ((string) (global::haxe.lang.Runtime.concat(((string) ("player.invite_gifts.gifts.") )  , userID))) , newGift);
				}
			}
		}
		/// <summary>
		/// Scans all stored gifts, valid or not, and returns true as soon as one carries the
		/// has_ignored_invites flag set by registerGifts.
		/// </summary>
		public virtual  bool hasReachedLimitOfGiftsFromUser() {
			object storeGifts = ((object) ((( ((bool) (globals.context.storage.has_property(  ((string) ("player.invite_gifts.gifts") ) )) )) ? ((object) (globals.context.storage.getProperty(  ((string) ("player.invite_gifts.gifts") ) , ((bool) (true) ))) ) : ((object) (new DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{})) )))) ;
			{
				int index = 0;
				Array<object> userIds = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(storeGifts);
				while (index < userIds.length) {
					string userID = global::haxe.lang.Runtime.toString(userIds[index]);
					index++;
					if (Null<object>.ofDynamic<bool>(global::haxe.lang.Runtime.getField(Reflect.field(storeGifts, userID), "has_ignored_invites", 1313203960, true)).value) {
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// True when the valid gifts outnumber max_gifts_count, because getValidGiftsCount caps the
		/// count. Example: max 5 with 7 valid gifts gives 5 != 7, so true; with 3 valid gifts, 3 ==
		/// 3, so false.
		/// </summary>
		public virtual  bool hasReachedLimitOfGiftsPerDay() {
			object giftsInStore = ((object) (this.getValidGifts())) ;
			return !((this.getValidGiftsCount() == Reflect.fields(giftsInStore).length));
		}
		/// <summary>
		/// Returns null when nothing can be received, which receiveGifts treats as an error.
		/// </summary>
		public virtual  object calculateReward() {
			int receiveGiftsCount = ((int) (this.getValidGiftsCount()) );
			if ((receiveGiftsCount == 0)) {
				return null;
			}
			object reward = ((object) (new DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{})) );
			// A pending invite turns one of the counted gifts into the configured first_gift.
			if ((( ((bool) (globals.context.storage.has_property(  ((string) ("player.invite_gifts.has_invite") ) )) )) && global::haxe.lang.Runtime.toBool(globals.context.storage.getProperty(  ((string) ("player.invite_gifts.has_invite") ) , ((bool) (true) ))))) {
				// The definition is copied so that adding it to the reward does not share the
				// definition object.
				reward = mimevel.ResourcesTools.add(((object) (reward) ), global::haxe.root.CopyObject.copyObject<object>(globals.context.defs.searchProperty(new Array<object>(new object[]{((string) ("common_data") ), ((string) ("invite_gifts") ), ((string) ("first_gift") )}))));
				receiveGiftsCount--;
			}
			// Example: a capped count of 1 with an invite returns only first_gift; a count of 3
			// with an invite returns first_gift plus usual_gift multiplied by 2; without an invite
			// it is usual_gift times 3.
			if ((receiveGiftsCount <= 0)) {
				return reward;
			}
			object gift = ((object) (global::haxe.root.CopyObject.copyObject<object>(globals.context.defs.searchProperty(new Array<object>(new object[]{((string) ("common_data") ), ((string) ("invite_gifts") ), ((string) ("usual_gift") )})))) );
			gift = mimevel.ResourcesTools.multiply(((object) (gift) ), receiveGiftsCount);
			reward = mimevel.ResourcesTools.add(((object) (reward) ), gift);
			return reward;
		}
		/// <summary>
		/// The reward must be computed before updateGifts, since that call marks every remaining
		/// gift invalid and would bring the count to zero.
		/// </summary>
		public virtual  void receiveGifts(double time) {
			object reward = ((object) (this.calculateReward()) );
			if (((reward == null))) {
				throw HaxeException.wrap(new Error(  ((string) ("Can not recieve gift now") ) , ((string) (null))));
			}
			// Pays the reward into the player's balance under the invite-gift reason.
			globals.context.player.change_resource_balance(((object) (reward) ), ((bool) (true) ), mimevel.modules._Reason.Reason_Impl_.createReceiveInviteGift(), ((object) (null)), new Null<bool>(true, true));
			this.updateGifts(((double) (time) ));
			// Clearing the flag means the first_gift bonus is paid once per invite.
			globals.context.storage.set_property(  ((string) ("player.invite_gifts.has_invite") ) , false);
		}
		/// <summary>
		/// Returns a map from each valid gift's user id to its data string.
		/// </summary>
		public virtual  object getInviteGiftData() {
			object inviteGiftsData = ((object) (new DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{})) );
			object giftsInStore = ((object) (this.getValidGifts())) ;
			{
				int index = 0;
				Array<object> userIds = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(giftsInStore);
				while (index < userIds.length) {
					string strUserId = global::haxe.lang.Runtime.toString(userIds[index]);
					index++;
					Reflect.setField(inviteGiftsData, strUserId, global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(Reflect.field(giftsInStore, strUserId), "data", 1113806378, true)));
				}
			}
			return inviteGiftsData;
		}
		public virtual  int getValidGiftsCount() {
			object giftsInStore = ((object) (this.getValidGifts())) ;
			// Caps the number of valid gifts. Example: max_gifts_count 5 and 7 valid gifts returns
			// 5; 3 valid gifts returns 3.
			Null<int> maxCountGifts = Null<object>.ofDynamic<int>(globals.context.defs.searchProperty(new Array<object>(new object[]{((string) ("common_data") ), ((string) ("invite_gifts") ), ((string) ("max_gifts_count") )}))) ;
			int sizeInStore = ((int) (Reflect.fields(giftsInStore).length) );
			if ((sizeInStore > maxCountGifts.value)) {
				sizeInStore = maxCountGifts.value;
			}
			return sizeInStore;
		}
		/// <summary>
		/// Gifts older than the interval are removed; the rest are kept but marked invalid, so they
		/// no longer count toward a reward yet still block re-registration in registerGifts until
		/// they expire.
		/// </summary>
		public virtual  void updateGifts(double time) {
			Null<double> timeout = Null<object>.ofDynamic<double>(globals.context.defs.searchProperty(new Array<object>(new object[]{((string) ("common_data") ), ((string) ("invite_gifts") ), ((string) ("receive_interval") )}))) ;
			object giftsInStore = ((object) ((( ((bool) (globals.context.storage.has_property(  ((string) ("player.invite_gifts.gifts") ) )) )) ? ((object) (globals.context.storage.getProperty(  ((string) ("player.invite_gifts.gifts") ) , ((bool) (true) ))) ) : ((object) (new DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{})) )))) ;
			{
				int index = 0;
				Array<object> userIds = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(giftsInStore);
				while (index < userIds.length) {
					string strUserId = global::haxe.lang.Runtime.toString(userIds[index]);
					index++;
					object giftInStore = ((object) (Reflect.field(giftsInStore, strUserId)) );
					// Strictly greater: a gift exactly one interval old is kept as invalid rather
					// than removed.
					if (((time - global::haxe.lang.Runtime.getField_f(giftInStore, "time", 1291635725, true)) > timeout.value)) {
						Reflect.deleteField(giftsInStore, strUserId);
					}
					else {
						global::haxe.lang.Runtime.setField(giftInStore, "is_valid", 1366614951, false);
					}
				}
			}
			// The filtered object is written back in full, replacing the stored gifts.
			globals.context.storage.set_property(  ((string) ("player.invite_gifts.gifts") ) , ((object) (giftsInStore) ));
		}
		/// <summary>
		/// Returns the stored gifts with every entry whose is_valid field is false removed; an
		/// absent store yields an empty object.
		/// </summary>
		public virtual  object getValidGifts() {
			object giftsInStore = ((object) ((( ((bool) (globals.context.storage.has_property(  ((string) ("player.invite_gifts.gifts") ) )) )) ? ((object) (globals.context.storage.getProperty(  ((string) ("player.invite_gifts.gifts") ) , ((bool) (true) ))) ) : ((object) (new DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{})) )))) ;
			{
				int index = 0;
				Array<object> userIds = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(giftsInStore);
				while (index < userIds.length) {
					string strUserId = global::haxe.lang.Runtime.toString(userIds[index]);
					index++;
					if (!global::haxe.lang.Runtime.toBool(global::haxe.lang.Runtime.getField(Reflect.field(giftsInStore, strUserId), "is_valid", 1366614951, true))) {
						Reflect.deleteField(giftsInStore, strUserId);
					}
				}
			}
			return giftsInStore;
		}
		/// <summary>
		/// Clears the invite flag without paying any reward.
		/// </summary>
		public void setUseInivte() {
			globals.context.storage.set_property(  ((string) ("player.invite_gifts.has_invite") ) , false);
		}
		/// <summary>
		/// Reports false when the flag has never been stored.
		/// </summary>
		public bool hasInvite() {
			if (globals.context.storage.has_property(  ((string) ("player.invite_gifts.has_invite") ) )) {
				return global::haxe.lang.Runtime.toBool(globals.context.storage.getProperty(  ((string) ("player.invite_gifts.has_invite") ) , ((bool) (true) )));
			}
			return false;
		}
		/// <summary>
		/// Sets the flag only when no value exists, so it does not undo a false written by
		/// receiveGifts or setUseInivte.
		/// </summary>
		public void setHasInvite() {
			if (!((bool) (globals.context.storage.has_property(  ((string) ("player.invite_gifts.has_invite") ) )) )) {
				globals.context.storage.set_property(  ((string) ("player.invite_gifts.has_invite") ) , true);
			}
		}
		/// <summary>
		/// Writes one gift record under the user's own key, replacing any record already there.
		/// </summary>
		public void setGiftData(string userId, object data) {
			globals.context.storage.set_property(  ((string) (global::haxe.lang.Runtime.concat(((string) ("player.invite_gifts.gifts.") )  , userId))) , data);
		}
		/// <summary>
		/// Returns an empty object when no gifts have been stored yet.
		/// </summary>
		public object getGifts() {
			if (globals.context.storage.has_property(  ((string) ("player.invite_gifts.gifts") ) )) {
				return globals.context.storage.getProperty(  ((string) ("player.invite_gifts.gifts") ) , ((bool) (true) ));
			}
			return new DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
		}
		public void setGifts(object gifts) {
			globals.context.storage.set_property(  ((string) ("player.invite_gifts.gifts") ) , gifts);
		}
		/// <summary>
		/// Each case returns a closure bound to this instance for the method named in the same
		/// case; any other hash falls through to the base lookup.
		/// </summary>
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
			switch (hash) {
				case 157529376:
				{
					return new Closure(this, "registerGifts", 157529376);
				}
				
				
				case 1762223198:
				{
					return new Closure(this, "hasReachedLimitOfGiftsFromUser", 1762223198);
				}
				
				
				case 581050568:
				{
					return new Closure(this, "hasReachedLimitOfGiftsPerDay", 581050568);
				}
				
				
				case 1078211957:
				{
					return new Closure(this, "calculateReward", 1078211957);
				}
				
				
				case 1590905248:
				{
					return new Closure(this, "receiveGifts", 1590905248);
				}
				
				
				case 1948125273:
				{
					return new Closure(this, "getInviteGiftData", 1948125273);
				}
				
				
				case 841118578:
				{
					return new Closure(this, "getValidGiftsCount", 841118578);
				}
				
				
				case 2039700410:
				{
					return new Closure(this, "updateGifts", 2039700410);
				}
				
				
				case 1051506717:
				{
					return new Closure(this, "getValidGifts", 1051506717);
				}
				
				
				case 1915246760:
				{
					return new Closure(this, "setUseInivte", 1915246760);
				}
				
				
				case 1623499971:
				{
					return new Closure(this, "hasInvite", 1623499971);
				}
				
				
				case 85222593:
				{
					return new Closure(this, "setHasInvite", 85222593);
				}
				
				
				case 35193852:
				{
					return new Closure(this, "setGiftData", 35193852);
				}
				
				
				case 1943142925:
				{
					return new Closure(this, "getGifts", 1943142925);
				}
				
				
				case 573528961:
				{
					return new Closure(this, "setGifts", 573528961);
				}
				
				
			}
			return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
		}
		/// <summary>
		/// Calls the method matched by hash, converting entries of dynargs to the parameter types;
		/// methods without a result break out and return null.
		/// </summary>
		public override object __hx_invokeField(string field, int hash, Array dynargs) {
			switch (hash) {
				case 35193852:
				{
					this.setGiftData(global::haxe.lang.Runtime.toString(dynargs[0]), dynargs[1]);
					break;
				}
				
				
				case 85222593:
				{
					this.setHasInvite();
					break;
				}
				
				
				case 1078211957:
				{
					return this.calculateReward();
				}
				
				
				case 1590905248:
				{
					this.receiveGifts(global::haxe.lang.Runtime.toDouble(dynargs[0]));
					break;
				}
				
				
				case 1623499971:
				{
					return this.hasInvite();
				}
				
				
				case 1762223198:
				{
					return this.hasReachedLimitOfGiftsFromUser();
				}
				
				
				case 1915246760:
				{
					this.setUseInivte();
					break;
				}
				
				
				case 1943142925:
				{
					return this.getGifts();
				}
				
				
				case 1948125273:
				{
					return this.getInviteGiftData();
				}
				
				
				case 2039700410:
				{
					this.updateGifts(global::haxe.lang.Runtime.toDouble(dynargs[0]));
					break;
				}
				
				
				case 1051506717:
				{
					return this.getValidGifts();
				}
				
				
				case 573528961:
				{
					this.setGifts(((object) (dynargs[0]) ));
					break;
				}
				
				
				case 157529376:
				{
					this.registerGifts(global::haxe.lang.Runtime.toDouble(dynargs[0]), global::haxe.lang.Runtime.toBool(dynargs[1]), ((object) (dynargs[2]) ));
					break;
				}
				
				
				case 841118578:
				{
					return this.getValidGiftsCount();
				}
				
				
				case 581050568:
				{
					return this.hasReachedLimitOfGiftsPerDay();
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
