/*
 * Credits purchased products to the player. use_result checks service_args and picks a route. With
 * payer_amount, giveMobileProduct scales a per-level base reward by the paid amount, and by an
 * exchange rate for USD, then rounds it through roundReward. Without it, giveProduct applies the
 * configured bonus, grants any item from a pack found through getActivePacks, and truncates to
 * int. Both routes pass the amount through ModifyResource, which can apply a hidden-event claw
 * factor to real_balance. Both end in one change_resource_balance on the resource named by the
 * product's filter.
 */
namespace mimevel.commands.services {
    public class PaymentService : haxe.lang.HxObject {
        public PaymentService(haxe.lang.EmptyObject empty) {
        }
        public PaymentService() {
            mimevel.commands.services.PaymentService.__hx_ctor_mimevel_commands_services_PaymentService(this);
        }
        public static void __hx_ctor_mimevel_commands_services_PaymentService(mimevel.commands.services.PaymentService __hx_this) {
        }
        /// <summary>
        /// The product must exist under products.&lt;network_code&gt;.&lt;productCode&gt; for the
        /// current network, otherwise this throws before any state changes.
        /// </summary>
        public static void giveMobileProduct(string productCode, string currency, string payerAmount, double exchangeRate, double time) {
            string game = haxe.lang.Runtime.toString(haxe.root.globals.context.env.getInfo("network_code"));
            if ((haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{((string) ("products") ), ((string) (game) ), ((string) (productCode) )})) == null)){
                throw haxe.lang.HaxeException.wrap(new haxe.root.@Error("Такого продукта не существует", null));
            }
            
            // The payment reason is built with false as its second argument, the same value
            // giveProduct passes when no pack matched.
            haxe.root.Array<object> pi = mimevel.modules._Reason.Reason_Impl_.createPayment(productCode, false);
            // The market entry is copied before use. Its reward field maps currency codes to
            // per-level arrays, and its filter field names the resource to credit.
            object iap = global::haxe.root.CopyObject.copyObject<object>(haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{((string) ("market") ), ((string) ("wealth") ), ((string) (productCode) )})));
            // A missing player.level counts as 0.
            int playerLevel = (haxe.root.globals.context.storage.has_property("player.level")) ? (haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("player.level", true))) : (0);
            // A null currency, or one that is absent from iap.reward, falls back to USD; that also
            // makes the exchange-rate step below apply.
            if ((string.Equals(currency, null)) || (!haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(iap, "reward", 186260335, true), currency))){
                currency = "USD";
            }
            
            haxe.root.Array<double> rewards = ((haxe.root.Array<double>) (haxe.root.Array<object>.__hx_cast<double>(((haxe.root.Array) (haxe.root.Reflect.field(haxe.lang.Runtime.getField(iap, "reward", 186260335, true), currency)) ))) );
            // A level beyond the array's length uses the array's last entry, otherwise the entry
            // at playerLevel - 1 is used. With rewards [10, 20, 30], level 2 gives 20 and level 7
            // gives 30.
            double reward = (playerLevel > rewards.length) ? (rewards[rewards.length - 1]) : (rewards[playerLevel - 1]);
            // payerAmount is parsed as a float, so a base of 10 and "4.99" give 49.9.
            reward *= haxe.root.Std.parseFloat(payerAmount);
            if (string.Equals(currency, "USD")){
                // A USD amount needs a non-zero rate; with 49.9 and a rate of 75 the reward
                // becomes 3742.5.
                if (exchangeRate == 0){
                    throw haxe.lang.HaxeException.wrap(new haxe.root.@Error("Нет данных для конвертации валюты", null));
                }
                
                reward *= exchangeRate;
            }
            
            reward = mimevel.commands.services.PaymentService.ModifyResource(time, reward, haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(iap, "filter", 87367608, true)), productCode);
            reward = mimevel.commands.services.PaymentService.ModifyResource(time, reward, haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(iap, "filter", 87367608, true)), productCode);
            reward = mimevel.commands.services.PaymentService.ModifyResource(time, reward, haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(iap, "filter", 87367608, true)), productCode);
            // roundReward gets a copy of pricepoint_settings and returns an int, so the reward is
            // whole from here on.
            reward = mimevel.commands.services.PaymentService.roundReward(reward, global::haxe.root.CopyObject.copyObject<object>(haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{((string) ("pricepoint_settings") )}))));
            // change holds a single field, named by iap.filter, set to the rounded reward; the
            // final call credits it under the payment reason.
            object change = new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
            haxe.root.Reflect.setField(change, haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(iap, "filter", 87367608, true)), ((object) (reward) ));
            haxe.root.globals.context.player.change_resource_balance(change, true, pi, null, new haxe.lang.Null<bool>(true, true));
        }
        
        /// <summary>
        /// Scans round_data in order and uses the first entry whose max is greater than reward,
        /// rounding up to a multiple of that entry's baze. For example, 3742.5 with an entry of max
        /// 5000 and baze 50 gives ceil(74.85) = 75, so 3750. Because the first match wins, the
        /// order of round_data decides which band applies. When no max exceeds the reward, it is
        /// simply rounded up, so 3742.5 gives 3743.
        /// </summary>
        public static int roundReward(double reward, object pricepointsSettings) {
            int _g = 0;
            haxe.root.Array<object> _g2 = ((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.lang.Runtime.getField(pricepointsSettings, "round_data", 188849915, true)) ))) );
            while (_g < _g2.length) {
                object data = _g2[_g];
                _g++;
                if ((haxe.lang.Runtime.compare(reward, haxe.lang.Runtime.getField(data, "max", 5442212, true)) < 0)){
                    haxe.lang.Null<int> baze = haxe.lang.Null<object>.ofDynamic<int>(haxe.lang.Runtime.getField(data, "baze", 1091628586, true));
                    return ((int) (((double) (baze.value * ((int) (System.Math.Ceiling(reward / baze.value)) )) )) );
                }
                
            }
            
            return ((int) (System.Math.Ceiling(reward)) );
        }
        
        /// <summary>
        /// Non-mobile route. It has the same product check, currency fallback and level lookup as
        /// giveMobileProduct, but no payer amount, exchange rate or rounding table. Instead it
        /// applies a percentage bonus, grants an optional pack item and truncates to int.
        /// </summary>
        public static void giveProduct(string productCode, string currency, double time) {
            string game = haxe.lang.Runtime.toString(haxe.root.globals.context.env.getInfo("network_code"));
            if ((haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{((string) ("products") ), ((string) (game) ), ((string) (productCode) )})) == null)){
                throw haxe.lang.HaxeException.wrap(new haxe.root.@Error("Такого продукта не существует", null));
            }
            
            object iap = global::haxe.root.CopyObject.copyObject<object>(haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{((string) ("market") ), ((string) ("wealth") ), ((string) (productCode) )})));
            int playerLevel = (haxe.root.globals.context.storage.has_property("player.level")) ? (haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("player.level", true))) : (0);
            if ((string.Equals(currency, null)) || (!haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(iap, "reward", 186260335, true), currency))){
                currency = "USD";
            }
            
            haxe.root.Array<double> rewards = ((haxe.root.Array<double>) (haxe.root.Array<object>.__hx_cast<double>(((haxe.root.Array) (haxe.root.Reflect.field(haxe.lang.Runtime.getField(iap, "reward", 186260335, true), currency)) ))) );
            double reward = (playerLevel > rewards.length) ? (rewards[rewards.length - 1]) : (rewards[playerLevel - 1]);
            // bonus is a percentage read as a double and cast to int. A non-zero value scales the
            // reward by 1 + bonus/100 and truncates, so 105 with a bonus of 15 gives 120.75,
            // stored as 120.
            if (!(((int) (haxe.lang.Runtime.getField_f(iap, "bonus", 922183327, true)) == 0))){
                reward = ((int) (reward * ((((int) (haxe.lang.Runtime.getField_f(iap, "bonus", 922183327, true)) / 100.0) + 1) )) );
            }
            
            object pack = default(object);
            int _g = 0;
            // Only packs whose date window contains time are searched. Among them, the first pack
            // the player's level qualifies for that lists productCode wins.
            haxe.root.Array<object> activePacks = mimevel.commands.services.PaymentService.getActivePacks(time);
            while (_g < activePacks.length) {
                object activePack = activePacks[_g];
                _g++;
                // A pack whose min_level is above the player's level is skipped; a level equal to
                // min_level qualifies.
                if ((haxe.lang.Runtime.compare(playerLevel, ((int) (haxe.lang.Runtime.getField_f(activePack, "min_level", 318629847, true)) )) < 0)){
                    continue;
                }
                
                int _g1 = 0;
                // pack_iap_ids maps group ids to objects keyed by product code, and its keys are
                // walked in orderedKeys order. The inner break stops at the first group holding
                // productCode, and the outer break below then ends the pack scan.
                haxe.root.Array<object> _g2 = haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(haxe.lang.Runtime.getField(activePack, "pack_iap_ids", 1817847851, true));
                while (_g1 < _g2.length) {
                    string id = haxe.lang.Runtime.toString(_g2[_g1]);
                    _g1++;
                    object iaps = haxe.root.Reflect.field(haxe.lang.Runtime.getField(activePack, "pack_iap_ids", 1817847851, true), id);
                    if (haxe.root.Reflect.hasField(iaps, productCode)){
                        pack = haxe.root.Reflect.field(iaps, productCode);
                        break;
                    }
                    
                }
                
                if ((pack != null)){
                    break;
                }
                
            }
            
            if ((pack != null)){
                {
                    string itemType = haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(pack, "item_type", 1826096294, true));
                    // amulet and armor go to the forge when it has free space, and the new forge
                    // item id is published as an iap_pack_forge_item event. Otherwise, and for
                    // every other item type, the item is written to player.item_storage.items
                    // under a fresh id from incremenId, with its item_type and type_id.
                    switch (itemType) {
                        case "amulet":
                        case "armor":
                        {
                            if (haxe.root.globals.context.forge.hasFreeStorageSpace()){
                                int forgeItemId = haxe.root.globals.context.forge.createForgeItem(mimevel._StateTypes.StoredItemType_Impl_.toForgeItemType(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(pack, "item_type", 1826096294, true))), haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(pack, "type_id", 2027188096, true)), new haxe.lang.Null<bool>(false, true));
                                haxe.root.globals.context.storage.set_event("iap_pack_forge_item", forgeItemId);
                            }
                            else {
                                string typeId = haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(pack, "type_id", 2027188096, true));
                                string type_1 = haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(pack, "item_type", 1826096294, true));
                                haxe.root.globals.context.storage.set_property(haxe.lang.Runtime.concat("player.item_storage.items.", haxe.lang.Runtime.toString(haxe.root.globals.context.player.itemsStorage.incremenId())), new haxe.lang.DynamicObject(new int[]{1826096294, 2027188096}, new object[]{type_1, typeId}, new int[]{}, new double[]{}));
                            }
                            
                            break;
                        }
                        
                        default:
                        {
                            string typeId = haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(pack, "type_id", 2027188096, true));
                            string type_1 = haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(pack, "item_type", 1826096294, true));
                            haxe.root.globals.context.storage.set_property(haxe.lang.Runtime.concat("player.item_storage.items.", haxe.lang.Runtime.toString(haxe.root.globals.context.player.itemsStorage.incremenId())), new haxe.lang.DynamicObject(new int[]{1826096294, 2027188096}, new object[]{type_1, typeId}, new int[]{}, new double[]{}));
                            break;
                        }
                        
                    }
                    
                }
                
            }
            
            // ModifyResource runs once here and its result is truncated to int again, because a
            // claw factor can make it fractional.
            reward = ((int) (mimevel.commands.services.PaymentService.ModifyResource(time, reward, haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(iap, "filter", 87367608, true)), productCode)) );
            // The reason records whether a pack item was granted alongside the resource.
            haxe.root.Array<object> pi = mimevel.modules._Reason.Reason_Impl_.createPayment(productCode, !(pack == null));
            object change = new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
            haxe.root.Reflect.setField(change, haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(iap, "filter", 87367608, true)), ((object) (reward) ));
            haxe.root.globals.context.player.change_resource_balance(change, true, pi, null, new haxe.lang.Null<bool>(true, true));
        }
        
        /// <summary>
        /// Returns the reward untouched for every filter other than real_balance. For real_balance,
        /// if getCurrentClaw returns a claw for time, the reward is multiplied by that claw's
        /// claw_factor when its hidden_events settings define one; 3750 with a factor of 1.5 gives
        /// 5625. The claw is then marked used under
        /// player.hidden_events.&lt;start_date&gt;.claw_used, cleanClaws runs, and the payment is
        /// logged with the resulting amount. This bookkeeping happens even when no claw_factor is
        /// set.
        /// </summary>
        public static double ModifyResource(double time, double reward, string filter, string productCode) {
            if (!(string.Equals(filter, "real_balance"))){
                return reward;
            }
            
            object claw = haxe.root.globals.context.player.hidden_events.getCurrentClaw(time);
            if ((claw != null)){
                object clawSettings = global::haxe.root.CopyObject.copyObject<object>(haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{((string) ("hidden_events") ), haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(claw, "type_id", 2027188096, true))})));
                
                if (haxe.root.Reflect.hasField(clawSettings, "claw_factor")){
                    reward *= haxe.lang.Runtime.toDouble(haxe.lang.Runtime.getField(clawSettings, "claw_factor", 1272876143, true));
                }
                
                haxe.root.globals.context.storage.set_property(haxe.lang.Runtime.concat(haxe.lang.Runtime.concat("player.hidden_events.", haxe.root.Std.@string(haxe.lang.Runtime.getField_f(clawSettings, "start_date", 2120079979, true))), ".claw_used"), true);
                haxe.root.globals.context.player.hidden_events.cleanClaws(time);
                haxe.root.globals.context.tracker.logClawPay(productCode, reward);
            }
            
            return reward;
        }
        
        /// <summary>
        /// Returns the iap_packs entries active at time, in orderedKeys order, taken from a copy of
        /// the defs section. Both ends of the window are inclusive, so a pack starting exactly at
        /// time is active. A missing iap_packs section yields an empty array.
        /// </summary>
        public static haxe.root.Array<object> getActivePacks(double time) {
            haxe.root.Array<object> activePacks = new haxe.root.Array<object>(new object[]{});
            object packs = global::haxe.root.CopyObject.copyObject<object>(haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{((string) ("iap_packs") )})));
            if ((packs == null)){
                return activePacks;
            }
            
            int _g = 0;
            haxe.root.Array<object> _g1 = haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(packs);
            while (_g < _g1.length) {
                string key = haxe.lang.Runtime.toString(_g1[_g]);
                _g++;
                object pack = haxe.root.Reflect.field(packs, key);
                if ((haxe.lang.Runtime.compare(time, haxe.lang.Runtime.getField_f(pack, "pack_start_date", 924679505, true)) < 0) || (haxe.lang.Runtime.compare(time, haxe.lang.Runtime.getField_f(pack, "pack_expires_date", 1902726719, true)) > 0)){
                    continue;
                }
                
                activePacks.push(pack);
            }
            
            return activePacks;
        }
        
        /// <summary>
        /// Validates service_args before any grant. When present, currency and payer_amount must be
        /// strings and exchange_rate a number; product_code is required and must be a string.
        /// client_params is not read.
        /// </summary>
        public virtual void use_result(object service_args, object client_params, double time) {
            if ((haxe.root.Reflect.hasField(service_args, "currency")) && (!(haxe.lang.Runtime.getField(service_args, "currency", 457508689, true) is string))){
                throw haxe.lang.HaxeException.wrap(new haxe.root.@Error("service_args.currency: Значение должно быть строкой", null));
            }
            
            // exchange_rate is type-checked only when present; int, uint and double values all
            // pass.
            bool tmp = haxe.root.Reflect.hasField(service_args, "exchange_rate");
            bool tmp1 = false;
            if (tmp) {
                bool tmp2 = false;
                object tmp3 = haxe.lang.Runtime.getField(service_args, "exchange_rate", 1744473532, true);
                tmp2 = (false || (tmp3 is double || (tmp3 is int || tmp3 is uint)));
                tmp1 = !(tmp2);
            }
            
            bool tmp4 = (tmp && tmp1);
            if (tmp4){
                throw haxe.lang.HaxeException.wrap(new haxe.root.@Error("service_args.exchange_rate: Значение должно быть числом", null));
            }
            
            if ((haxe.root.Reflect.hasField(service_args, "payer_amount")) && (!(haxe.lang.Runtime.getField(service_args, "payer_amount", 1885905986, true) is string))){
                throw haxe.lang.HaxeException.wrap(new haxe.root.@Error("service_args.payer_amount: Значение должно быть строкой", null));
            }
            
            if (!haxe.root.Reflect.hasField(service_args, "product_code")){
                throw haxe.lang.HaxeException.wrap(new haxe.root.@Error("service_args.product_code: Отсутствует обязательное поле : product_code", null));
            }
            
            if (!(haxe.lang.Runtime.getField(service_args, "product_code", 2088334205, true) is string)){
                throw haxe.lang.HaxeException.wrap(new haxe.root.@Error("service_args.product_code: Значение должно быть строкой", null));
            }
            
            // The presence of payer_amount alone selects the mobile route, which also requires
            // currency. exchange_rate stays optional here, and giveMobileProduct rejects a zero
            // rate only when the currency ends up as USD.
            if ((haxe.root.Reflect.hasField(service_args, "payer_amount"))){
                if (!haxe.root.Reflect.hasField(service_args, "currency")){
                    throw haxe.lang.HaxeException.wrap(new haxe.root.@Error("Отсутствует поле currency", null));
                }
                
                global::mimevel.commands.services.PaymentService.giveMobileProduct(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(service_args, "product_code", 2088334205, true)), haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(service_args, "currency", 457508689, true)), haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(service_args, "payer_amount", 1885905986, true)), haxe.lang.Runtime.toDouble(haxe.lang.Runtime.getField(service_args, "exchange_rate", 1744473532, true)), time);
            }
            else {
                global::mimevel.commands.services.PaymentService.giveProduct(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(service_args, "product_code", 2088334205, true)), haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(service_args, "currency", 457508689, true)), time);
            }
            
        }
        
        /// <summary>
        /// Only use_result is reachable by hash here, as a bound Closure; the static methods are
        /// not exposed through this dispatch.
        /// </summary>
        public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
            switch (hash) {
                case 744322325:
                {
                    return new haxe.lang.Closure(this, "use_result", 744322325);
                }
                
                default:
                {
                    return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
                }
                
            }
            
        }
        
        
        /// <summary>
        /// use_result is invoked with positional dynamic args and the call returns null; other
        /// hashes go to the base class.
        /// </summary>
        public override object __hx_invokeField(string field, int hash, haxe.root.Array dynargs) {
            switch (hash) {
                case 744322325:
                {
                    this.use_result(dynargs[0], dynargs[1], haxe.lang.Runtime.toDouble(dynargs[2]));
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
