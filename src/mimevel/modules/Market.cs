/*
 * Lets the player pay a cost and, when asked, first buys the missing amounts with real balance.
 * buy checks whether the player already holds the whole cost. If not, and real balance is allowed,
 * buyNeedResources finds the shortfall with calculateMissingResources and buys each missing item.
 * Entries under resources are priced by their definition's real_balance_cost; other entries are
 * priced through the level-based exchange table in calculateBasicResourceExchange. Only after
 * these purchases is the full cost deducted. Balances, levels and definitions are all read from
 * the global context, and the class itself keeps no state.
 */
using System;
using haxe.root;
using haxe.lang;

namespace mimevel.modules {
	public class Market : haxe.lang.HxObject {
		public Market(haxe.lang.EmptyObject empty) {
		}
		public Market() {
			mimevel.modules.Market.__hx_ctor_mimevel_modules_Market(this);
		}
		public static void __hx_ctor_mimevel_modules_Market(mimevel.modules.Market __hx_this) {
		}
		/// <summary>
		/// Throws when the cost cannot be met. A null forRealBalance counts as false, so by default
		/// a shortfall is an error rather than a purchase.
		/// </summary>
		public virtual void buy(string typeId, object cost, global::haxe.root.Array<object> reason, haxe.lang.Null<bool> forRealBalance) {
			bool useRealBalance = ( forRealBalance.hasValue ? forRealBalance.value : false );
			// If the player already has everything, the cost is deducted with the caller's reason
			// and no extra cost map.
			if (haxe.root.globals.context.player.have_resources(cost)) {
				haxe.root.globals.context.player.change_resource_balance(cost, false, reason, null, default(haxe.lang.Null<bool>));
			}
			else if (useRealBalance) {
				// Buys each missing amount and returns the names and resource ids bought; that
				// list is used below to tag the deduction.
				global::haxe.root.Array<object> needResources = this.buyNeedResources(typeId, cost);
				// Checked again so that nothing is deducted unless the purchases covered the whole
				// cost.
				if ( ! (haxe.root.globals.context.player.have_resources(cost)) ) {
					throw haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Can\'t buy. Not enough resources or smth else", default(string)));
				}
				// Maps every bought name or resource id to one reason derived from the caller's
				// reason. The map is passed as the fourth argument of the deduction.
				object costForBuying = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
				global::haxe.root.Array<object> getReason = mimevel.modules._Reason.Reason_Impl_.createForRealBalance(reason);
				int index = 0;
				while (( index < needResources.length )) {
					string resourceId = global::haxe.lang.Runtime.toString(needResources[index]);
					 ++ index;
					global::haxe.root.Reflect.setField(costForBuying, resourceId, getReason);
				}
				
				haxe.root.globals.context.player.change_resource_balance(cost, false, reason, costForBuying, default(haxe.lang.Null<bool>));
			}
			else {
				throw haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Can\'t buy. Not enough resources or smth else", default(string)));
			}
			
		}
		/// <summary>
		/// Price in real balance for amount units of a resource: its definition's real_balance_cost
		/// times amount, e.g. 5 × 3 = 15.
		/// </summary>
		public int calculateResourceRealBalanceCost(string resourceId, int amount) {
			return ( global::haxe.lang.Null<object>.ofDynamic<int>(haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"resources", resourceId, "real_balance_cost"}))).value * amount );
		}
		/// <summary>
		/// Returns reward, the amount actually received, and cost, the real balance paid, for
		/// buying at least amount of a basic resource at the player's level.
		/// </summary>
		public virtual object calculateBasicResourceExchange(string resourceName, int amount) {
			// Works on a copy of the rate table, whose rows are indexed by player level minus one.
			global::haxe.root.Array<object> exchangeRateTable = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (CopyObject.copyObject<object>(((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"exchange_rate_table", "real_balance_rate"}))) ))) ))) ))) );
			// The row index is player level minus one; levels beyond the table length use the last
			// row.
			int currentIndex = ( (haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("player.level", true))) : 0 ) - 1;
			if (( currentIndex >= exchangeRateTable.length )) {
				currentIndex = exchangeRateTable.length - 1;
			}
			object currentRate = exchangeRateTable[currentIndex];
			// A resource absent from that row cannot be bought, so the method throws.
			if ( ! (global::haxe.root.Reflect.hasField(currentRate, resourceName)) ) {
				throw haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("no exchange rate for ", resourceName), default(string)));
			}
			haxe.lang.Null<int> rate = global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.Reflect.@field(currentRate, resourceName));
			// Rounds up to whole packs of rate units. An amount of 250 at rate 100 gives 3 packs,
			// so reward is 300 and cost is 3.
			int plusOne = ((int) (System.Math.Ceiling(((double) (amount) ) / ((double) (rate.value) ))) );
			return new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{186260335, 1103412813}, new double[]{( plusOne * rate.value ), plusOne});
		}
		/// <summary>
		/// Returns only the shortfalls of cost against the player's current holdings, in the same
		/// shape as cost. An empty object means nothing is missing.
		/// </summary>
		public virtual object calculateMissingResources(object cost) {
			object resCost = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
			{
				int fieldIndex = 0;
				global::haxe.root.Array<object> fieldNames = global::haxe.root.Reflect.fields(cost);
				while (( fieldIndex < fieldNames.length )) {
					string itemName = global::haxe.lang.Runtime.toString(fieldNames[fieldIndex]);
					 ++ fieldIndex;
					// The nested resources map is compared entry by entry with the player's
					// resource collection. An id the player lacks counts as 0, so the whole need
					// is missing.
					if (string.Equals(itemName, "resources")) {
						object resourcesNeed = global::haxe.lang.Runtime.getField(cost, "resources", 967890917, true);
						object curResources = haxe.root.globals.context.player.resources.getResources();
						int resourceIndex = 0;
						global::haxe.root.Array<object> resourceIds = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, int>(resourcesNeed);
						while (( resourceIndex < resourceIds.length )) {
							string resourceId = global::haxe.lang.Runtime.toString(resourceIds[resourceIndex]);
							 ++ resourceIndex;
							haxe.lang.Null<int> needCount = global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.Reflect.@field(resourcesNeed, resourceId));
							haxe.lang.Null<int> curCount = ( ( global::haxe.root.Reflect.hasField(curResources, resourceId) ) ? (global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.Reflect.@field(curResources, resourceId))) : (new haxe.lang.Null<int>(0, true)) );
							if (( curCount.value < needCount.value )) {
								// The nested resources object is created only at the first
								// shortfall, so it is absent when every resource is covered.
								if ( ! (global::haxe.root.Reflect.hasField(resCost, "resources")) ) {
									global::haxe.lang.Runtime.setField(resCost, "resources", 967890917, new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}));
								}
								global::haxe.root.Reflect.setField(global::haxe.lang.Runtime.getField(resCost, "resources", 967890917, true), resourceId, ( needCount.value - curCount.value ));
							}
							
						}
						
					}
					else {
						double needCount1 = global::haxe.lang.Runtime.toDouble(global::haxe.root.Reflect.@field(cost, itemName));
						// real_balance is left out of the result, so it is never bought.
						if (string.Equals(itemName, "real_balance")) {
							continue;
						}
						else {
							// Other entries are read by calling the player's get_<name> getter
							// reflectively, so a key k needs a matching get_k on the player.
							double curCount1 = global::haxe.lang.Runtime.toDouble(( ((global::haxe.lang.Function) (global::haxe.root.Reflect.@field(haxe.root.globals.context.player, global::haxe.lang.Runtime.concat("get_", itemName))) )).__hx_invoke0_o());
							// Records need minus held; for example, a need of 100 with 40 held
							// stores 60.
							if (( curCount1 < needCount1 )) {
								global::haxe.root.Reflect.setField(resCost, itemName, ( needCount1 - curCount1 ));
							}
							
						}
						
					}
					
				}
				
			}
			return resCost;
		}
		/// <summary>
		/// Totals the real-balance price of a whole cost. Resources entries are priced at
		/// real_balance_cost each, and other entries at the cost from
		/// calculateBasicResourceExchange, so pack rounding applies to each entry separately.
		/// </summary>
		public virtual int calculateResourcesRealBalanceCost(object cost) {
			int realBalanceNeed = 0;
			{
				int fieldIndex = 0;
				global::haxe.root.Array<object> fieldNames = global::haxe.root.Reflect.fields(cost);
				while (( fieldIndex < fieldNames.length )) {
					string itemName = global::haxe.lang.Runtime.toString(fieldNames[fieldIndex]);
					 ++ fieldIndex;
					if (string.Equals(itemName, "resources")) {
						object resourcesNeed = global::haxe.lang.Runtime.getField(cost, "resources", 967890917, true);
						int resourceIndex = 0;
						global::haxe.root.Array<object> resourceIds = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, int>(resourcesNeed);
						while (( resourceIndex < resourceIds.length )) {
							string resourceId = global::haxe.lang.Runtime.toString(resourceIds[resourceIndex]);
							 ++ resourceIndex;
							int resNeedCount = global::haxe.lang.Runtime.toInt(global::haxe.root.Reflect.@field(resourcesNeed, resourceId));
							realBalanceNeed += global::haxe.lang.Null<object>.ofDynamic<int>(haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"resources", resourceId, "real_balance_cost"}))).value * resNeedCount;
						}
						
					}
					else {
						object rbNeed = this.calculateBasicResourceExchange(itemName, global::haxe.lang.Runtime.toInt(global::haxe.root.Reflect.@field(cost, itemName)));
						realBalanceNeed += global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField_f(rbNeed, "cost", 1103412813, true));
					}
					
				}
				
			}
			return realBalanceNeed;
		}
		/// <summary>
		/// Buys every shortfall of cost and returns a flat list of what was bought: resource ids
		/// from the nested map and top-level names for everything else.
		/// </summary>
		public virtual global::haxe.root.Array<object> buyNeedResources(string typeId, object cost) {
			global::haxe.root.Array<object> boughtResources = new global::haxe.root.Array<object>(new object[]{});
			object missing = this.calculateMissingResources(cost);
			global::haxe.root.Array<object> keys = global::haxe.root.Reflect.fields(missing);
			// Top-level keys are sorted ordinally, so purchases happen in a fixed order whatever
			// the field enumeration order is.
			System.Array.Sort(((global::System.Array) (keys.__a) ), 0, keys.length, ((global::System.Collections.IComparer) (global::System.StringComparer.Ordinal) ));
			int keyIndex = 0;
			while (( keyIndex < keys.length )) {
				string key = global::haxe.lang.Runtime.toString(keys[keyIndex]);
				 ++ keyIndex;
				if (string.Equals(key, "resources")) {
					object resourcesNeed = global::haxe.lang.Runtime.getField(missing, "resources", 967890917, true);
					int resourceIndex = 0;
					global::haxe.root.Array<object> resourceIds = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, int>(resourcesNeed);
					while (( resourceIndex < resourceIds.length )) {
						string resourceId = global::haxe.lang.Runtime.toString(resourceIds[resourceIndex]);
						 ++ resourceIndex;
						// typeId is passed on only to label the purchase reasons.
						this.buyResources(typeId, resourceId, global::haxe.lang.Runtime.toInt(global::haxe.root.Reflect.@field(resourcesNeed, resourceId)));
						boughtResources.push(resourceId);
					}
					
				}
				else {
					// Buys at least the missing amount; rounding up to whole packs may credit
					// more.
					this.buyBasicResource(key, global::haxe.lang.Runtime.toInt(global::haxe.root.Reflect.@field(missing, key)));
					boughtResources.push(key);
				}
				
			}
			
			return boughtResources;
		}
		/// <summary>
		/// Pays real_balance_cost × needCount and adds exactly needCount of the resource. It throws
		/// before changing any balance if the player cannot afford it.
		/// </summary>
		public virtual void buyResources(string typeId, string resourceId, int needCount) {
			int realBalanceCost = ( global::haxe.lang.Null<object>.ofDynamic<int>(haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"resources", resourceId, "real_balance_cost"}))).value * needCount );
			// One-field cost object holding the price; the same object is checked and then
			// deducted.
			object need = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{1448398843}, new double[]{realBalanceCost});
			if ( ! (haxe.root.globals.context.player.have_resources(need)) ) {
				throw haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Cannot buy ", global::haxe.lang.Runtime.toString(needCount)), " "), resourceId), ": not enough resources: "), global::haxe.lang.Runtime.toString(realBalanceCost)), default(string)));
			}
			haxe.root.globals.context.player.change_resource_balance(need, false, mimevel.modules._Reason.Reason_Impl_.createBuyEssencesForRealBalance(resourceId, typeId), null, default(haxe.lang.Null<bool>));
			object resourcesForAdd = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
			global::haxe.root.Reflect.setField(resourcesForAdd, resourceId, needCount);
			// Credits through the resource collection rather than change_resource_balance, with a
			// reason built from the resource id and typeId.
			haxe.root.globals.context.player.resources.addResources(resourcesForAdd, mimevel.modules._Reason.Reason_Impl_.createReceiveEssencesForRealBalance(resourceId, typeId), null, new haxe.lang.Null<bool>(false, true));
		}
		/// <summary>
		/// Pays the exchange cost and credits the exchange reward, which is needCount rounded up to
		/// a multiple of the rate for the player's level.
		/// </summary>
		public virtual void buyBasicResource(string resourceName, int needCount) {
			object rbCost = this.calculateBasicResourceExchange(resourceName, needCount);
			object need = null;
			// Cost is the number of packs from calculateBasicResourceExchange, which becomes the
			// price checked and deducted below.
			int value = global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField_f(rbCost, "cost", 1103412813, true));
			need = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{1448398843}, new double[]{value});
			if ( ! (haxe.root.globals.context.player.have_resources(need)) ) {
				throw haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Cannot buy ", global::haxe.lang.Runtime.toString(needCount)), " "), resourceName), ": not enough resources: {\n\treal_balance : "), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField_f(rbCost, "cost", 1103412813, true)))), "\n}"), default(string)));
			}
			haxe.root.globals.context.player.change_resource_balance(need, false, mimevel.modules._Reason.Reason_Impl_.createBuyResourceForRealBalance(resourceName), null, default(haxe.lang.Null<bool>));
			object resourceToAdd = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
			global::haxe.root.Reflect.setField(resourceToAdd, resourceName, global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField_f(rbCost, "reward", 186260335, true)));
			// This credit passes true as the second argument, where every deduction in this class
			// passes false.
			haxe.root.globals.context.player.change_resource_balance(resourceToAdd, true, mimevel.modules._Reason.Reason_Impl_.createReceiveResourceForRealbalance(resourceName), null, new haxe.lang.Null<bool>(true, true));
		}
		/// <summary>
		/// Reflective getter returning a closure for each method; any other name goes to the base
		/// class.
		/// </summary>
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
			switch (hash) {
				case 4899654:
				{
					return new global::haxe.lang.Closure(this, "buy", 4899654);
				}
				
				case 569259223:
				{
					return new global::haxe.lang.Closure(this, "calculateResourceRealBalanceCost", 569259223);
				}
				
				case 1778366617:
				{
					return new global::haxe.lang.Closure(this, "calculateBasicResourceExchange", 1778366617);
				}
				
				case 1851783461:
				{
					return new global::haxe.lang.Closure(this, "calculateMissingResources", 1851783461);
				}
				
				case 1070243820:
				{
					return new global::haxe.lang.Closure(this, "calculateResourcesRealBalanceCost", 1070243820);
				}
				
				case 1558413705:
				{
					return new global::haxe.lang.Closure(this, "buyNeedResources", 1558413705);
				}
				
				case 1336236991:
				{
					return new global::haxe.lang.Closure(this, "buyResources", 1336236991);
				}
				
				case 44571254:
				{
					return new global::haxe.lang.Closure(this, "buyBasicResource", 44571254);
				}
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
			
		}
		/// <summary>
		/// Reflective call dispatch. buy, buyResources and buyBasicResource return nothing, so
		/// their cases break to the trailing null.
		/// </summary>
		public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs) {
			switch (hash) {
				case 4899654:
				{
					this.buy(global::haxe.lang.Runtime.toString(dynargs[0]), dynargs[1], ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (dynargs[2]) ))) ), global::haxe.lang.Null<object>.ofDynamic<bool>(dynargs[3]));
					break;
				}
				
				case 569259223:
				{
					return this.calculateResourceRealBalanceCost(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toInt(dynargs[1]));
				}
				
				case 1070243820:
				{
					return this.calculateResourcesRealBalanceCost(dynargs[0]);
				}
				
				case 1336236991:
				{
					this.buyResources(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toString(dynargs[1]), global::haxe.lang.Runtime.toInt(dynargs[2]));
					break;
				}
				
				case 1558413705:
				{
					return this.buyNeedResources(global::haxe.lang.Runtime.toString(dynargs[0]), dynargs[1]);
				}
				
				case 1778366617:
				{
					return this.calculateBasicResourceExchange(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toInt(dynargs[1]));
				}
				
				case 1851783461:
				{
					return this.calculateMissingResources(dynargs[0]);
				}
				
				case 44571254:
				{
					this.buyBasicResource(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toInt(dynargs[1]));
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
