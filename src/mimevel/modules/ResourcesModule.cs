/*
 * Keeps a player's resource counts in the shared context storage under "player.resources" and
 * limits them by a storage capacity that comes from definition data. getResources reads the stored
 * map. addResources and reduceResources change that map key by key and then hand it to
 * setResources, which checks each count, logs each change against the value already in storage,
 * and writes the map back. Capacity is looked up in "common_data.resource_storage_levels" using
 * "player.resource_storage_level", and upgradeResourceStorage raises that level through the
 * market. Sell prices are worked out per resource and player level. A pending reward under
 * "player.deferred_reward" is either added to the player's resources or sold when it is resolved.
 */
namespace mimevel.modules {
    /// <summary>
    /// Has no instance fields. Every method works through the global context's storage, defs,
    /// market, tracker and player objects, so any two instances act on the same data.
    /// </summary>
    public class ResourcesModule : global::haxe.lang.HxObject {
        
        /// <summary>
        /// Constructor that skips the body helper. The parameterless constructor below runs
        /// __hx_ctor_mimevel_modules_ResourcesModule instead.
        /// </summary>
        public ResourcesModule(global::haxe.lang.EmptyObject empty) {
        }
        
        public ResourcesModule() {
            global::mimevel.modules.ResourcesModule.__hx_ctor_mimevel_modules_ResourcesModule(this);
        }
        
        
        /// <summary>
        /// Shared constructor body, static so the parameterless constructor can call it on the new
        /// instance. It has no statements.
        /// </summary>
        public static void __hx_ctor_mimevel_modules_ResourcesModule(global::mimevel.modules.ResourcesModule __hx_this) {
        }
        
        
        /// <summary>
        /// Category label that setResources passes to tracker.logResource for every change it logs.
        /// It is assigned in the static constructor.
        /// </summary>
        public static string LOG_ESSENCES;
        
        static ResourcesModule() {
            global::mimevel.modules.ResourcesModule.LOG_ESSENCES = "essences";
        }
        
        
        /// <summary>
        /// Stores the given map as the player's resources with null reasons and null custom
        /// reasons. setResources still checks each count, but it logs nothing, because the chosen
        /// reason is null for every key.
        /// </summary>
        public virtual void init(object playerResources) {
            this.setResources(playerResources, default(global::haxe.root.Array<object>), default(object));
        }
        
        
        /// <summary>
        /// Returns the stored map, or a new empty DynamicObject when the property is absent. In
        /// that case calculateResourceCount gives 0 and hasResources fails on any key. addResources
        /// and reduceResources change the object returned here before passing it to setResources.
        /// </summary>
        public virtual object getResources() {
            if (global::haxe.root.globals.context.storage.has_property("player.resources")) {
                return global::haxe.root.globals.context.storage.getProperty("player.resources", true);
            }
            else {
                return new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
            }
        }
        
        
        /// <summary>
        /// Gives how many units of the offered bundle fit: the smaller of free space (capacity
        /// minus current total) and the offered total. For example, capacity 100, holding 90,
        /// offered 25 gives min(10, 25) = 10. Holding more than capacity makes free space negative,
        /// so the result is negative.
        /// </summary>
        public virtual int countToStore(object resourcesToStore) {
            return ((int) (global::System.Math.Min(((double) (this.getResourceStorageCapacity() - this.calculateResourceCount(this.getResources()))), ((double) (this.calculateResourceCount(resourcesToStore)))) ));
        }
        
        
        /// <summary>
        /// Returns true only when every key of the request is present in the holdings with a count
        /// at least as large. An empty request returns true. A key the player has never held
        /// returns false even when the requested amount is 0, because the hasField test fails
        /// first.
        /// </summary>
        public virtual bool hasResources(object resources) {
            object @as = this.getResources();
            int _g1 = 0;
            global::haxe.root.Array<object> _g = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, int>(resources);
            while (( _g1 < _g.length )) {
                string key = global::haxe.lang.Runtime.toString(_g[_g1]);
                 ++ _g1;
                if (( global::haxe.root.Reflect.hasField(@as, key) && ( ((global::haxe.lang.Null<int>) (global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.Reflect.field(@as, key))) ).value >= ((global::haxe.lang.Null<int>) (global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.Reflect.field(resources, key))) ).value ) )) {
                    continue;
                }
                return false;
            }
            return true;
        }
        
        
        /// <summary>
        /// Reads the stored storage level, or 0 when it is absent, and uses it to index the levels
        /// table from defs. The entry's "capacity" field is read as a float and truncated to int.
        /// </summary>
        public virtual int getResourceStorageCapacity() {
            int resource_storage_level;
            {
                global::haxe.lang.Null<int> __temp_odecpb219 = ((global::haxe.lang.Null<int>) (global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.globals.context.storage.@get(new global::haxe.root.Array<object>(new object[]{"player", "resource_storage_level"})))) );
                resource_storage_level = ((global::haxe.lang.Null<int>) ((__temp_odecpb219).hasValue ? __temp_odecpb219 : new global::haxe.lang.Null<int>(0, true)) ).value;
            }
            global::haxe.root.Array<object> levels = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"common_data", "resource_storage_levels"})))))));
            // Levels past the end of the table are clamped to the last entry. For example, with 3
            // levels and a stored level of 5, entry 2 is used, so a level saved against a larger
            // table still resolves.
            if (( resource_storage_level >= levels.length )) {
                resource_storage_level = ( levels.length - 1 );
            }
            return ((int) (global::haxe.lang.Runtime.getField_f(levels[resource_storage_level], "capacity", 1136329018, true)) );
        }
        
        
        /// <summary>
        /// Moves the player to the next storage level, paying the "upgrade_cost" of the current
        /// level's entry. That entry therefore describes the price of leaving it.
        /// </summary>
        public virtual void upgradeResourceStorage() {
            global::haxe.root.Array<object> levels = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"common_data", "resource_storage_levels"})))))));
            int resource_storage_level;
            {
                global::haxe.lang.Null<int> __temp_odecpb220 = ((global::haxe.lang.Null<int>) (global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.globals.context.storage.@get(new global::haxe.root.Array<object>(new object[]{"player", "resource_storage_level"})))) );
                resource_storage_level = ((global::haxe.lang.Null<int>) ((__temp_odecpb220).hasValue ? __temp_odecpb220 : new global::haxe.lang.Null<int>(0, true)) ).value;
            }
            // Upgrading is allowed only while the current index is below the last one. With 3
            // levels, levels 0 and 1 can upgrade, and level 2 throws.
            if (( resource_storage_level >= ( levels.length - 1 ) )) {
                throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Невозможно улучшить хранилище - достигнут максимальный уровень", default(string)))) );
            }
            object level = levels[resource_storage_level];
            if ((!(global::haxe.root.Reflect.hasField(level, "upgrade_cost")))) {
                throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Невозможно улучшить хранилище - не указана стоимость улучшения", default(string)))) );
            }
            // The purchase runs before the level is stored. If market.buy throws, the stored level
            // stays unchanged.
            global::haxe.root.globals.context.market.buy("resource_storage_upgrade", global::haxe.lang.Runtime.getField(level, "upgrade_cost", 2091118608, true), null, new global::haxe.lang.Null<bool>(true, true));
            global::haxe.root.globals.context.storage.set_property("player.resource_storage_level", ((object) (( resource_storage_level + 1 ))) );
        }
        
        
        /// <summary>
        /// Adds each count in value to the player's holdings and stores the result with the given
        /// reasons. limitMaxCount defaults to true when it carries no value. The capacity check
        /// compares the grand total against capacity, not each resource on its own.
        /// </summary>
        public virtual void addResources(object value, global::haxe.root.Array<object> reasons, object customReasons, global::haxe.lang.Null<bool> limitMaxCount) {
            bool limit = ( (!(limitMaxCount.hasValue)) ? true : limitMaxCount.value );
            object playerResources = this.getResources();
            if (limit) {
                int capacity = this.getResourceStorageCapacity();
                int result = ( this.calculateResourceCount(playerResources) + this.calculateResourceCount(value) );
                // Throws before any key is changed. For example, capacity 100, holding 90, adding
                // {a: 5, b: 10} gives 105 > 100, and the error message reports "105 / 100". Equal
                // to capacity is allowed.
                if (( result > capacity )) {
                    throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(((string) (global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Невозможно добавить ресурс - нехватает места на складе (", global::haxe.lang.Runtime.toString(((object) (result) ))), " / "), global::haxe.lang.Runtime.toString(((object) (capacity) ))), ")")) ), default(string)))) );
                }
            }
            int _g1 = 0;
            global::haxe.root.Array<object> _g2 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, int>(value);
            while (( _g1 < _g2.length )) {
                string key = global::haxe.lang.Runtime.toString(_g2[_g1]);
                 ++ _g1;
                global::haxe.lang.Null<int> iValue = global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.Reflect.field(value, key));
                // A negative count throws partway through the loop. Keys handled earlier are
                // already set on playerResources, but setResources is not reached, so this call
                // neither logs nor writes the map.
                if (( ((global::haxe.lang.Null<int>) (iValue) ).value < 0 )) {
                    throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(((string) (global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Передано неправильное значение для ресурса ", key), ": "), global::haxe.lang.Runtime.toString(iValue.toDynamic()))) ), default(string)))) );
                }
                // A key the player does not hold starts from 0. For example, holding {wood: 3} and
                // adding {wood: 2, stone: 4} gives {wood: 5, stone: 4}.
                global::haxe.root.Reflect.setField(playerResources, key, ((object) (( ( global::haxe.root.Reflect.hasField(playerResources, key) ? global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.Reflect.field(playerResources, key)) : new global::haxe.lang.Null<int>(0, true) ).value + iValue.value ))) );
            }
            this.setResources(playerResources, reasons, customReasons);
        }
        
        
        /// <summary>
        /// Subtracts each requested count from the holdings and stores the result with the given
        /// reasons. The first key that cannot be covered throws, and setResources is not reached.
        /// </summary>
        public virtual void reduceResources(object value, global::haxe.root.Array<object> reasons, object customReasons) {
            object playerResources = this.getResources();
            int _g1 = 0;
            global::haxe.root.Array<object> _g = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, int>(value);
            while (( _g1 < _g.length )) {
                string key = global::haxe.lang.Runtime.toString(_g[_g1]);
                 ++ _g1;
                global::haxe.lang.Null<int> iValue = global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.Reflect.field(value, key));
                // Each requested count is passed to Utils.check_int_positive_or_0 along with its
                // key before the holdings are compared.
                global::mimevel.Utils.check_int_positive_or_0(iValue.toDynamic(), key);
                global::haxe.lang.Null<int> hasValue = ( global::haxe.root.Reflect.hasField(playerResources, key) ? ((global::haxe.lang.Null<int>) (global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.Reflect.field(playerResources, key))) ) : new global::haxe.lang.Null<int>(0, true) );
                // A missing holding counts as 0. Asking for 0 of it passes and stores that key as
                // 0. Asking for more than is held throws "not_enough_resources". For example,
                // {wood: 5} minus {wood: 3} leaves 2.
                if (( ((global::haxe.lang.Null<int>) (hasValue) ).value < ((global::haxe.lang.Null<int>) (iValue) ).value )) {
                    throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("not_enough_resources", default(string)))) );
                }
                global::haxe.root.Reflect.setField(playerResources, key, ( ((global::haxe.lang.Null<int>) (hasValue) ).value - ((global::haxe.lang.Null<int>) (iValue) ).value ));
            }
            this.setResources(playerResources, reasons, customReasons);
        }
        
        
        /// <summary>
        /// Reads the player level once (0 when absent) and passes it to every per-resource call, so
        /// all resources are priced at the same level. Each result is added into an accumulator
        /// that starts empty, so an empty input returns an empty object.
        /// </summary>
        public virtual object calculateResourceSellCost(object resources) {
            int level = ( global::haxe.root.globals.context.storage.has_property("player.level") ? global::haxe.lang.Runtime.toInt(((object) (global::haxe.root.globals.context.storage.getProperty("player.level", true))) ) : 0 );
            object result = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
            int _g1 = 0;
            global::haxe.root.Array<object> _g = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, int>(resources);
            while (( _g1 < _g.length )) {
                string resourceId = global::haxe.lang.Runtime.toString(_g[_g1]);
                 ++ _g1;
                // Each resource's count goes through Runtime.toInt before pricing. The
                // per-resource price bundles are merged with ResourcesTools.add.
                result = global::mimevel.ResourcesTools.add(result, ( (this.calculateOneResourceSellCost(resourceId, global::haxe.lang.Runtime.toInt(global::haxe.root.Reflect.field(resources, resourceId)), new global::haxe.lang.Null<int>(level, true))) ));
            }
            return result;
        }
        
        
        /// <summary>
        /// Prices amount units of one resource. It looks up the resource in defs, picks the entry
        /// of its "sell_costs" array for the player level, and scales it with
        /// ResourcesTools.multiply. When level has no value, the stored player level is used, or 0
        /// when that is absent.
        /// </summary>
        public virtual object calculateOneResourceSellCost(string resourceId, int amount, global::haxe.lang.Null<int> level) {
            global::haxe.lang.Null<int> _g = (level).hasValue ? (level) : new global::haxe.lang.Null<int>(global::haxe.root.globals.context.storage.has_property("player.level") ? global::haxe.lang.Runtime.toInt(((object) (global::haxe.root.globals.context.storage.getProperty("player.level", true))) ) : 0, true);
            // Player levels start at 1 while sell_costs is indexed from 0, so level 1 reads entry
            // 0. A stored level of 0 (the default when player.level is absent) is clamped to
            // entry 0.
            _g = new global::haxe.lang.Null<int>(global::System.Math.Max(( ((global::haxe.lang.Null<int>) (_g) ).value - 1 ), 0), true);
            // The definition is read through CopyObject.copyObject, and only the copy's
            // "sell_costs" field is used afterwards.
            object resource = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"resources", resourceId})));
            global::haxe.root.Array<object> sellCosts = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(resource, "sell_costs", 223449561, true))))));
            // Levels beyond the array reuse its last entry. For example, with 3 entries, level 7
            // becomes index 6, which is past the end, so entry 2 is used.
            object cost = sellCosts[( ( _g.value >= sellCosts.length ) ? new global::haxe.lang.Null<int>(( sellCosts.length - 1 ), true) : _g ).value];
            return global::mimevel.ResourcesTools.multiply(cost, amount);
        }
        
        
        /// <summary>
        /// Scans resource definitions in the order orderedKeys gives and skips any whose
        /// "resource_type" is not "essence". It returns the name of the first essence whose
        /// "elements" field, read as a number and cast to int, equals element. If two essences
        /// share an element, the earlier key wins. If none matches, it throws.
        /// </summary>
        public virtual string getEssenceNameForElement(int element) {
            object resources = global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"resources"}));
            int _g1 = 0;
            global::haxe.root.Array<object> _g = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(resources);
            while (( _g1 < _g.length )) {
                string resourceName = global::haxe.lang.Runtime.toString(_g[_g1]);
                 ++ _g1;
                object resource = global::haxe.root.Reflect.field(resources, resourceName);
                if ((!(string.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(resource, "resource_type", 472942347, true)), "essence")))) {
                    continue;
                }
                if ((element == ((int) (global::haxe.lang.Runtime.getField_f(resource, "elements", 63190583, true))) )) {
                    return resourceName;
                }
            }
            throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(((string) (global::haxe.lang.Runtime.concat("Отсутствует ресурс эссенции со стихией ", global::haxe.lang.Runtime.toString(((object) (element) )))) ), default(string)))) );
        }
        
        
        /// <summary>
        /// Checks and logs every key of value, then stores value as the whole "player.resources"
        /// property. Keys held in storage but absent from value are neither checked nor logged.
        /// </summary>
        public virtual void setResources(object value, global::haxe.root.Array<object> reasons, object customReasons) {
            int _g1 = 0;
            global::haxe.root.Array<object> _g = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, int>(value);
            while (( _g1 < _g.length )) {
                string key = global::haxe.lang.Runtime.toString(_g[_g1]);
                 ++ _g1;
                global::haxe.lang.Null<int> iValue = global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.Reflect.field(value, key));
                global::mimevel.Utils.check_int_positive_or_0(iValue.toDynamic(), key);
                // The old value is read from storage by its full path, or 0 when absent. The
                // logged delta is measured against it.
                int oldValue = ( global::haxe.root.globals.context.storage.has_property(((string) (global::haxe.lang.Runtime.concat("player.resources.", ((string) ((key))) ))) ) ? global::haxe.lang.Runtime.toInt(((object) (global::haxe.root.globals.context.storage.getProperty(((string) (global::haxe.lang.Runtime.concat("player.resources.", ((string) ((key))) ))), true))) ) : 0 );
                // A per-key entry in customReasons overrides the shared reasons array. When
                // neither exists, the reason is null and the change goes unlogged.
                global::haxe.root.Array<object> reason = ( ((( customReasons != null ) && global::haxe.root.Reflect.hasField(customReasons, key) )) ? ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.Reflect.field(customReasons, key)) ))) ) : reasons );
                // Logs only a real change, with the signed difference. For example, an old 4 and a
                // new 10 log +6, while an old 10 and a new 10 log nothing.
                if (( ( reason != null ) && ( !(global::haxe.lang.Runtime.eq(iValue.toDynamic(), ((object) (oldValue) ))) ) )) {
                    global::haxe.root.globals.context.tracker.logResource(global::mimevel.modules.ResourcesModule.LOG_ESSENCES, ( ((global::haxe.lang.Null<int>) (iValue) ).value - oldValue ), global::mimevel.modules._Reason.Reason_Impl_.createEssenceReason(reason, key));
                }
            }
            // Written only after the loop. If a check throws on a later key, entries for earlier
            // keys have already been sent to the tracker, but the map is not stored.
            global::haxe.root.globals.context.storage.set_property("player.resources", value);
        }
        
        
        /// <summary>
        /// Reads one resource by its full storage path and returns 0 when it is absent. It does not
        /// go through getResources.
        /// </summary>
        public int getResource(string resourceId) {
            if (global::haxe.root.globals.context.storage.has_property(((string) (global::haxe.lang.Runtime.concat("player.resources.", ((string) ((resourceId))) ))) )) {
                return global::haxe.lang.Runtime.toInt(((object) (global::haxe.root.globals.context.storage.getProperty(((string) (global::haxe.lang.Runtime.concat("player.resources.", ((string) ((resourceId))) ))), true))) );
            }
            else {
                return 0;
            }
        }
        
        
        /// <summary>
        /// Sums every value in the map after Runtime.toInt. For example, {a: 3, b: 4} gives 7, and
        /// an empty map gives 0. This total is what capacity is compared against throughout.
        /// </summary>
        public virtual int calculateResourceCount(object value) {
            int result = 0;
            int _g1 = 0;
            global::haxe.root.Array<object> _g = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, int>(value);
            while (( _g1 < _g.length )) {
                string key = global::haxe.lang.Runtime.toString(_g[_g1]);
                 ++ _g1;
                int iValue = global::haxe.lang.Runtime.toInt(((object) (global::haxe.root.Reflect.field(value, key))) );
                result += iValue;
            }
            return result;
        }
        
        
        /// <summary>
        /// Resolves any pending reward first, then stores the new one as {reasons, value}. Without
        /// that first call, an earlier unclaimed reward would be overwritten and lost. The two
        /// field hashes match the ones read back as "reasons" and "value" in getDeferredReward.
        /// </summary>
        public virtual void setDeferredReward(object _value, global::haxe.root.Array<object> _reasons) {
            this.getDeferredReward();
            global::haxe.root.globals.context.storage.set_property("player.deferred_reward", new global::haxe.lang.DynamicObject(new int[]{215006255, 834174833}, new object[]{_reasons, _value}, new int[]{}, new double[]{}));
        }
        
        
        /// <summary>
        /// Resolves the pending reward all at once, never in part. If the current total plus the
        /// reward's total exceeds capacity, the whole reward is priced with
        /// calculateResourceSellCost and credited through player.change_resource_balance. Otherwise
        /// it is added with limitMaxCount false, since the fit was already checked here. For
        /// example, capacity 100, holding 95 and a reward of 10 gives 105, so it is sold. A total
        /// of exactly 100 is added.
        /// </summary>
        public virtual void getDeferredReward() {
            if ((!(global::haxe.root.globals.context.storage.has_property("player.deferred_reward")))) {
                return;
            }
            object _g = global::haxe.root.globals.context.storage.getProperty("player.deferred_reward", true);
            int capacity = this.getResourceStorageCapacity();
            if ((((this.calculateResourceCount(this.getResources()) + this.calculateResourceCount(global::haxe.lang.Runtime.getField(_g, "value", 834174833, true)))) > capacity)) {
                object _hx_sell = _g;
                global::haxe.root.globals.context.player.change_resource_balance(this.calculateResourceSellCost(global::haxe.lang.Runtime.getField(_hx_sell, "value", 834174833, true)), true, ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(_hx_sell, "reasons", 215006255, true))) ))), null, new global::haxe.lang.Null<bool>(true, true));
            }
            else {
                object _hx_set = _g;
                this.addResources(global::haxe.lang.Runtime.getField(_hx_set, "value", 834174833, true), ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(_hx_set, "reasons", 215006255, true))) ))), default(object), new global::haxe.lang.Null<bool>(false, true));
            }
            // Cleared only after either branch returns. If selling or adding throws, the reward
            // stays stored and can be retried.
            global::haxe.root.globals.context.storage.set_property("player.deferred_reward", default(object));
        }
        
        
        /// <summary>
        /// Sells the pending reward regardless of free space, using its stored reasons, and then
        /// clears it. It does nothing when no reward is stored.
        /// </summary>
        public virtual void sellDeferredReward() {
            if ((!(global::haxe.root.globals.context.storage.has_property("player.deferred_reward")))) {
                return;
            }
            object _g = global::haxe.root.globals.context.storage.getProperty("player.deferred_reward", true);
            global::haxe.root.globals.context.player.change_resource_balance(this.calculateResourceSellCost(global::haxe.lang.Runtime.getField(_g, "value", 834174833, true)), true, ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(_g, "reasons", 215006255, true))) ))), null, new global::haxe.lang.Null<bool>(true, true));
            global::haxe.root.globals.context.storage.set_property("player.deferred_reward", default(object));
        }
        
        
        /// <summary>
        /// Dynamic field lookup. Each case returns a Closure bound to this for the method named in
        /// that case, with the same hash. Any other hash goes to the base class. A new public
        /// method reachable dynamically needs a case here and one in __hx_invokeField.
        /// </summary>
        public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
            switch (hash) {
                case 875735840:
                {
                    return new global::haxe.lang.Closure(this, "sellDeferredReward", 875735840);
                }
                
                
                case 750903076:
                {
                    return new global::haxe.lang.Closure(this, "getDeferredReward", 750903076);
                }
                
                
                case 1345304368:
                {
                    return new global::haxe.lang.Closure(this, "setDeferredReward", 1345304368);
                }
                
                
                case 344129499:
                {
                    return new global::haxe.lang.Closure(this, "calculateResourceCount", 344129499);
                }
                
                
                case 949231492:
                {
                    return new global::haxe.lang.Closure(this, "getResource", 949231492);
                }
                
                
                case 1577097187:
                {
                    return new global::haxe.lang.Closure(this, "setResources", 1577097187);
                }
                
                
                case 1015550616:
                {
                    return new global::haxe.lang.Closure(this, "getEssenceNameForElement", 1015550616);
                }
                
                
                case 256375469:
                {
                    return new global::haxe.lang.Closure(this, "calculateOneResourceSellCost", 256375469);
                }
                
                
                case 1512463219:
                {
                    return new global::haxe.lang.Closure(this, "calculateResourceSellCost", 1512463219);
                }
                
                
                case 17147231:
                {
                    return new global::haxe.lang.Closure(this, "reduceResources", 17147231);
                }
                
                
                case 956627332:
                {
                    return new global::haxe.lang.Closure(this, "addResources", 956627332);
                }
                
                
                case 900915921:
                {
                    return new global::haxe.lang.Closure(this, "upgradeResourceStorage", 900915921);
                }
                
                
                case 712494193:
                {
                    return new global::haxe.lang.Closure(this, "getResourceStorageCapacity", 712494193);
                }
                
                
                case 1191361835:
                {
                    return new global::haxe.lang.Closure(this, "hasResources", 1191361835);
                }
                
                
                case 1543703383:
                {
                    return new global::haxe.lang.Closure(this, "countToStore", 1543703383);
                }
                
                
                case 1225225327:
                {
                    return new global::haxe.lang.Closure(this, "getResources", 1225225327);
                }
                
                
                case 1169898256:
                {
                    return new global::haxe.lang.Closure(this, "init", 1169898256);
                }
                
                
                default:
                {
                    return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
                }
                
            }
            
        }
        
        
        /// <summary>
        /// Dynamic call dispatch. Arguments are taken from dynargs by position and converted to
        /// each method's parameter types. Methods that return a value return it directly, and void
        /// methods break out of the switch.
        /// </summary>
        public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs) {
            switch (hash) {
                case 875735840:
                {
                    this.sellDeferredReward();
                    break;
                }
                
                
                case 750903076:
                {
                    this.getDeferredReward();
                    break;
                }
                
                
                case 1345304368:
                {
                    this.setDeferredReward(dynargs[0], ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (dynargs[1]) ))) ));
                    break;
                }
                
                
                case 344129499:
                {
                    return this.calculateResourceCount(dynargs[0]);
                }
                
                
                case 949231492:
                {
                    return this.getResource(global::haxe.lang.Runtime.toString(dynargs[0]));
                }
                
                
                case 1577097187:
                {
                    this.setResources(dynargs[0], ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (dynargs[1]) ))) ), dynargs[2]);
                    break;
                }
                
                
                case 1015550616:
                {
                    return this.getEssenceNameForElement(((int) (global::haxe.lang.Runtime.toInt(dynargs[0])) ));
                }
                
                
                case 256375469:
                {
                    return this.calculateOneResourceSellCost(global::haxe.lang.Runtime.toString(dynargs[0]), ((int) (global::haxe.lang.Runtime.toInt(dynargs[1])) ), ((global::haxe.lang.Null<int>) (global::haxe.lang.Null<object>.ofDynamic<int>(dynargs[2])) ));
                }
                
                
                case 1512463219:
                {
                    return this.calculateResourceSellCost(dynargs[0]);
                }
                
                
                case 17147231:
                {
                    this.reduceResources(dynargs[0], ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (dynargs[1]) ))) ), dynargs[2]);
                    break;
                }
                
                
                case 956627332:
                {
                    // The fourth argument becomes a nullable bool, so addResources falls back to
                    // its default limit when that argument carries no value.
                    this.addResources(dynargs[0], ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (dynargs[1]) ))) ), dynargs[2], global::haxe.lang.Null<object>.ofDynamic<bool>(dynargs[3]));
                    break;
                }
                
                
                case 900915921:
                {
                    this.upgradeResourceStorage();
                    break;
                }
                
                
                case 712494193:
                {
                    return this.getResourceStorageCapacity();
                }
                
                
                case 1191361835:
                {
                    return this.hasResources(dynargs[0]);
                }
                
                
                case 1543703383:
                {
                    return this.countToStore(dynargs[0]);
                }
                
                
                case 1225225327:
                {
                    return this.getResources();
                }
                
                
                case 1169898256:
                {
                    this.init(dynargs[0]);
                    break;
                }
                
                
                default:
                {
                    return base.__hx_invokeField(field, hash, dynargs);
                }
                
            }
            
            // Reached only by the void cases, which return null to the dynamic caller.
            return default(object);
        }
        
    }
}
