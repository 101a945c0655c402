/*
 * Grants an ad reward described by a compact string, and records the last granted reward id so
 * that an equal or older id is never applied again. use_result checks service_args.reward, splits
 * it into an id and name-count entries, and sorts each entry into top-level balances, defined
 * resources or map items. It then applies the resources through the player's balance, writes each
 * map item into item storage, and raises a show_window event. The last id is kept in shared
 * storage under options.last_reward_id, so rewards only take effect when their ids increase.
 */
using System;
namespace mimevel.commands.services
{
    public class AdRewardService : haxe.lang.HxObject
    {
        public AdRewardService(haxe.lang.EmptyObject empty) : base(empty)
        {
        }
        
        public AdRewardService() : base(haxe.lang.EmptyObject.EMPTY)
        {
            mimevel.commands.services.AdRewardService.__hx_ctor_mimevel_commands_services_AdRewardService(this);
        }
        
        
        public static void __hx_ctor_mimevel_commands_services_AdRewardService(mimevel.commands.services.AdRewardService __hx_this)
        {
        }
        
        
        /// <summary>
        /// Expects service_args.reward in the form "id.name-count.name-count". For example,
        /// "5.food-100.xp-20" gives reward id 5, food 100 and xp 20.
        /// </summary>
        public virtual void use_result(object service_args, object client_params, double time)
        {
            // Both checks throw before any storage is read or written, so bad input leaves no
            // trace.
            if (!haxe.root.Reflect.hasField(service_args, "reward"))
            {
                throw haxe.lang.HaxeException.wrap(new haxe.root.Error("service_args.reward: Отсутствует обязательное поле : reward", null));
            }
            
            if (!(global::haxe.lang.Runtime.getField(service_args, "reward", 186260335, true) is string))
            {
                throw haxe.lang.HaxeException.wrap(new haxe.root.Error("service_args.reward: Значение должно быть строкой", null));
            }
            
            haxe.lang.Null<int> last_reward_id = global::haxe.lang.Null<object>.ofDynamic<int>(haxe.root.globals.context.storage.get(new haxe.root.Array<object>(new object[]{"options", "last_reward_id"})));
            // With no id stored yet, -1 is used, so the first reward with an id of 0 or more gets
            // through.
            int _last_reward_id = ( (last_reward_id).hasValue ? (last_reward_id).value : (( ((int) (-1) ) )) );
            // Splitting on "." leaves the id as the first element and the reward entries after it.
            haxe.root.Array<object> reward_entries = global::haxe.lang.StringExt.split(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(service_args, "reward", 186260335, true)), ".");
            // shift removes the id, so reward_entries from here on holds only the entries.
            int reward_id = ((int) (global::haxe.root.Std.parseInt(global::haxe.lang.Runtime.toString(reward_entries.shift().toDynamic())).@value) );
            Utils.check_int_positive(reward_id, null);
            // A repeated or older id returns quietly without changing anything, which makes a
            // retried delivery harmless.
            if (reward_id <= _last_reward_id)
            {
                return;
            }
            
            // This check runs before the id is stored, so an id with no entries throws and does
            // not use up that id.
            if (reward_entries.length == 0)
            {
                throw haxe.lang.HaxeException.wrap(new haxe.root.Error("Wrong input reward format", null));
            }
            
            // The id is stored before any resources or items are granted.
            haxe.root.globals.context.storage.set_property("options.last_reward_id", reward_id);
            // map_items and inv_resources are built up by the loop. A repeated name overwrites its
            // earlier count in them.
            object map_items = new haxe.lang.DynamicObject(default(int[]) ?? new int[]{}, new object[]{}, new int[]{}, new double[]{});
            object inv_resources = new haxe.lang.DynamicObject(default(int[]) ?? new int[]{}, new object[]{}, new int[]{}, new double[]{});
            {
                int _g = 0;
                while (_g < reward_entries.length)
                {
                    string reward_entry = global::haxe.lang.Runtime.toString(reward_entries[_g]);
                    _g++;
                    // Each entry splits on "-" into a name and a count, so "xp-20" gives the name
                    // xp and the count 20.
                    haxe.root.Array<object> item = global::haxe.lang.StringExt.split(reward_entry, "-");
                    string name = global::haxe.lang.Runtime.toString(item[0]);
                    haxe.lang.Null<int> count = global::haxe.root.Std.parseInt(global::haxe.lang.Runtime.toString(item[1]));
                    // Checked in order: a balance name, then a resource definition, then a
                    // map-item definition. A name that matches none of them is skipped silently.
                    if (this.IsRes(name))
                    {
                        haxe.root.Reflect.setField(inv_resources, name, count.toDynamic());
                    }
                    else if (haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"resources", name})) != default(object))
                    {
                        // The nested resources object is created only the first time a defined
                        // resource shows up.
                        if (!haxe.root.Reflect.hasField(inv_resources, "resources"))
                        {
                            global::haxe.lang.Runtime.setField(inv_resources, "resources", 967890917, new haxe.lang.DynamicObject(default(int[]) ?? new int[]{}, new object[]{}, new int[]{}, new double[]{}));
                        }
                        
                        haxe.root.Reflect.setField(global::haxe.lang.Runtime.getField(inv_resources, "resources", 967890917, true), name, count.toDynamic());
                    }
                    else if (haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"map_items", name})) != default(object))
                    {
                        // The count goes into the summary for the dialog, and the loop below
                        // stores that many separate item entries.
                        haxe.root.Reflect.setField(map_items, name, count.toDynamic());
                        {
                            int _g1 = 0;
                            // A count of 0 or less stores no items.
                            int _g2 = count.value;
                            while (_g1 < _g2)
                            {
                                _g1++;
                                // Each item gets a new key from incremenId, so two items with the
                                // same name become separate storage entries.
                                haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("player.item_storage.items.", global::haxe.lang.Runtime.toString(haxe.root.globals.context.player.itemsStorage.incremenId())), new haxe.lang.DynamicObject(new int[]{1826096294, 2027188096}, new object[]{"map_item", name}, new int[]{}, new double[]{}));
                            }
                            
                        }
                        
                    }
                    
                }
                
            }
            
            // All balances and defined resources are applied in a single call with the
            // CreateAdReward reason. Map items are not included because they were already written
            // to storage.
            haxe.root.globals.context.player.change_resource_balance(inv_resources, true, global::mimevel.modules._Reason.Reason_Impl_.CreateAdReward(), default(object), new haxe.lang.Null<bool>(false, true));
            object options = default(object);
            // The event payload carries the reward id along with both summaries.
            object reward = new haxe.lang.DynamicObject(new int[]{967890917, 1816058589}, new object[]{inv_resources, map_items}, new int[]{59762155}, new double[]{reward_id});
            options = new haxe.lang.DynamicObject(new int[]{1236850421, 1505080378}, new object[]{reward, "DialogAdReward"}, new int[]{}, new double[]{});
            // The window event is raised only after everything has been granted and stored.
            haxe.root.globals.context.storage.set_event("show_window", options);
        }
        
        
        /// <summary>
        /// Only these four exact names are treated as top-level balances, and every other name is
        /// looked up in the definitions.
        /// </summary>
        public virtual bool IsRes(string name)
        {
            return name == "game_balance" || name == "real_balance" || name == "food" || name == "xp";
        }
        
        
        /// <summary>
        /// Resolves use_result and IsRes by field hash as bound closures, and passes any other hash
        /// to the base lookup.
        /// </summary>
        public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
        {
            switch (hash)
            {
                case 744322325:
                {
                    return new haxe.lang.Closure(this, "use_result", 744322325);
                }
                
                case 1417835382:
                {
                    return new haxe.lang.Closure(this, "IsRes", 1417835382);
                }
                
            }
            
            return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
        }
        
        
        public override object __hx_invokeField(string field, int hash, haxe.root.Array dynargs)
        {
            switch (hash)
            {
                case 744322325:
                {
                    // The third argument is converted to a double before the call. use_result
                    // returns nothing, so this path returns null.
                    this.use_result(dynargs[0], dynargs[1], ((double) (global::haxe.lang.Runtime.toDouble(dynargs[2])) ));
                    break;
                }
                
                case 1417835382:
                {
                    // IsRes returns a bool, which is returned directly as the dynamic result.
                    return this.IsRes(global::haxe.lang.Runtime.toString(dynargs[0]));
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
