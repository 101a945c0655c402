/*
 * Turns an offer's reward list into player gains and a popup. use_result first checks that
 * service_args carries a whole-number offer_id and a non-empty reward array. It then sorts each
 * [type, count] entry into core balances, nested defs resources or map items, using IsRes and the
 * shared defs lookups. Map items are written into the item storage one by one. The collected
 * resources are applied in a single balance change, and a show_window event then carries both maps
 * and the offer id. The __hx_ methods let the runtime find and call IsRes and use_result by hash.
 */
namespace mimevel.commands.services {
    public class OfferRewardService : haxe.lang.HxObject {
        /// <summary>
        /// Runtime-only constructor that leaves the instance uninitialised; the parameterless one
        /// runs the static constructor, which does nothing here.
        /// </summary>
        public OfferRewardService(haxe.lang.EmptyObject empty) {
        }
        public OfferRewardService() {
            mimevel.commands.services.OfferRewardService.__hx_ctor_mimevel_commands_services_OfferRewardService(this);
        }
        public static void __hx_ctor_mimevel_commands_services_OfferRewardService(mimevel.commands.services.OfferRewardService __hx_this) {
        }
        /// <summary>
        /// All validation finishes before any state is touched, so a bad offer_id or reward throws
        /// with no balance or storage change. client_params and time are not read.
        /// </summary>
        public virtual void use_result(object service_args, object client_params, double time) {
            if (!haxe.root.Reflect.hasField(service_args, "offer_id")){
                throw haxe.lang.HaxeException.wrap(new haxe.root.@Error("service_args.offer_id: Отсутствует обязательное поле : offer_id", null));
            }
            
            // tmp2 is true when offer_id is not an int, and tmp3 then asks whether it also fails
            // as a whole double. So 7 and 7.0 pass, while 7.5 or "7" throw at the check below.
            bool tmp = false;
            object tmp1 = haxe.lang.Runtime.getField(service_args, "offer_id", 435090910, true);
            tmp = (false || (tmp1 is int || tmp1 is uint || haxe.lang.Runtime.isInt(tmp1)));
            bool tmp2 = !(tmp);
            bool tmp3 = false;
            if (tmp2) {
                bool tmp4 = false;
                object tmp5 = haxe.lang.Runtime.getField(service_args, "offer_id", 435090910, true);
                tmp4 = (false || (tmp5 is double || (tmp5 is int || tmp5 is uint)));
                bool tmp6 = false;
                if (tmp4) {
                    // "% 1" is taken on the double value, so a number that reaches this line passes
                    // only when it is whole; a non-numeric value still fails through tmp4.
                    tmp6 = haxe.lang.Runtime.toDouble(haxe.lang.Runtime.getField(service_args, "offer_id", 435090910, true)) % 1 == 0;
                }
                
                bool tmp7 = (tmp4 && tmp6);
                tmp3 = !(tmp7);
            }
            
            bool tmp8 = (tmp2 && tmp3);
            if (tmp8){
                throw haxe.lang.HaxeException.wrap(new haxe.root.@Error("service_args.offer_id: Значение должно быть целым", null));
            }
            
            if (!haxe.root.Reflect.hasField(service_args, "reward")){
                throw haxe.lang.HaxeException.wrap(new haxe.root.@Error("service_args.reward: Отсутствует обязательное поле : reward", null));
            }
            
            // The reward field is cast to an array of entries; each entry is then read as a
            // two-element array with the type first and the count second.
            haxe.root.Array<object> rewards = ((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.lang.Runtime.getField(service_args, "reward", 186260335, true)) ))) );
            if ((rewards).length == 0){
                throw haxe.lang.HaxeException.wrap(new haxe.root.@Error("Wrong rewards count", null));
            }
            
            // mapItems maps type to count for the popup only. resources is the object later handed
            // to change_resource_balance, with defs-backed resource types nested under its own
            // resources key.
            object mapItems = new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
            object resources = new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
            {
                int _g = 0;
                while (_g < rewards.length) {
                    haxe.root.Array reward = ((haxe.root.Array) (rewards[_g]) );
                    _g++;
                    // The count is parsed from the string form of the second element, so 3 and "3"
                    // both give 3.
                    string type = haxe.lang.Runtime.toString(reward[0]);
                    haxe.lang.Null<int> count = haxe.root.Std.parseInt(haxe.lang.Runtime.toString(reward[1]));
                    // Branches are tried in order: the four core balances, then types listed under
                    // defs resources, then types under defs map_items. A type matching none is
                    // skipped, and a repeated type overwrites its earlier count in these maps.
                    if (this.IsRes(type)){
                        haxe.root.Reflect.setField(resources, type, count.toDynamic());
                    }
                    else if ((haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{((string) ("resources") ), ((string) (type) )})) != null)){
                        // The nested object is created on first use only, so every defs resource
                        // in the list lands in the same resources.resources object.
                        if (!haxe.root.Reflect.hasField(resources, "resources")) {
                            haxe.lang.Runtime.setField(resources, "resources", 967890917, ((object) (new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{})) ));
                        }
                        
                        haxe.root.Reflect.setField(haxe.lang.Runtime.getField(resources, "resources", 967890917, true), type, count.toDynamic());
                    }
                    else if ((haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{((string) ("map_items") ), ((string) (type) )})) != null)){
                        haxe.root.Reflect.setField(mapItems, type, count.toDynamic());
                        {
                            int _g1 = 0;
                            int _g2 = count.value;
                            // One storage record is written per unit, so a count of 3 writes three
                            // items. Each goes under a fresh id from incremenId, with item_type
                            // map_item and the reward type as type_id. Repeated entries of one
                            // type add further items here, although mapItems keeps only the last
                            // count.
                            while (_g1 < _g2) {
                                int i = _g1++;
                                haxe.root.globals.context.storage.set_property(haxe.lang.Runtime.concat("player.item_storage.items.", haxe.lang.Runtime.toString(haxe.root.globals.context.player.itemsStorage.incremenId())), new haxe.lang.DynamicObject(new int[]{1826096294, 2027188096}, new object[]{"map_item", type}, new int[]{}, new double[]{}));
                            }
                        }
                    }
                }
            }
            
            // Applied once after the loop with all collected resources; map items were already
            // stored during the loop.
            haxe.root.globals.context.player.change_resource_balance(resources, true, mimevel.modules._Reason.Reason_Impl_.CreateOfferReward(), null, new haxe.lang.Null<bool>(false, true));
            object reward1 = default(object);
            object eventData = default(object);
            // offer_id is read as a double and cast; the earlier check guarantees it is whole, so
            // 12.0 becomes 12.
            int offerId = ((int) (haxe.lang.Runtime.getField_f(service_args, "offer_id", 435090910, true)) );
            eventData = new haxe.lang.DynamicObject(new int[]{967890917, 1816058589}, new object[]{resources, mapItems}, new int[]{59762155}, new double[]{offerId});
            // The popup payload wraps eventData with the window name DialogPromoReward and is
            // queued as a show_window event only after the balances change.
            reward1 = new haxe.lang.DynamicObject(new int[]{1236850421, 1505080378}, new object[]{eventData, "DialogPromoReward"}, new int[]{}, new double[]{});
            haxe.root.globals.context.storage.set_event("show_window", reward1);
        }
        
        public virtual bool IsRes(string name) {
            // Only these four names count as core balances; any other type goes through the defs
            // lookups in use_result.
            return (((string.Equals(name, "game_balance")) || (string.Equals(name, "real_balance"))) || (string.Equals(name, "food"))) || (string.Equals(name, "xp"));
        }
        
        /// <summary>
        /// Hash 1417835382 maps to IsRes and 744322325 to use_result, each returned as a Closure
        /// bound to this instance; other hashes fall through to the base class.
        /// </summary>
        public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
            switch (hash) {
                case 1417835382:
                {
                    return new haxe.lang.Closure(this, "IsRes", 1417835382);
                }
                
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
        /// On the dynamic call path, IsRes returns its boolean, while use_result runs with
        /// positional args (service_args, client_params, time) and the method then yields null.
        /// </summary>
        public override object __hx_invokeField(string field, int hash, haxe.root.Array dynargs) {
            switch (hash) {
                case 1417835382:
                {
                    return ((bool) (this.IsRes(haxe.lang.Runtime.toString(dynargs[0]))) );
                }
                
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
