/*
 * Pays real balance to cut short a map item's running timer: it either finishes an active upgrade
 * or moves the item to its next state. execute checks item_id and the optional time, finds the
 * item's category and its record in storage, and routes to buyNextUpgrade when an items record has
 * an active upgrade; otherwise it routes to buyNextState. Both paths price the remaining time in
 * whole started hours, compare that price with player.real_balance and charge the player before
 * acting. The upgrade path then hands off to the executor registered as upgrade_tick; the state
 * path advances the state and, for dragons, raises a show_window event.
 */
using System;
using haxe.lang;
using mimevel.core;
using mimevel.modules;
using Random = System.Random;
using Type = System.Type;

namespace mimevel.commands.first_line{
    /// <summary>
    /// The class has no fields; every method reads and writes only the shared global context and
    /// its arguments.
    /// </summary>
    public class BuyNextStateCommand : HxObject, ICommand<System.Object>{
        
        public BuyNextStateCommand(EmptyObject empty){
        }
        
        
        public BuyNextStateCommand(){
            mimevel.commands.first_line.BuyNextStateCommand.__hx_ctor_mimevel_commands_first_line_BuyNextStateCommand(this);
        }
        
        
        public static void __hx_ctor_mimevel_commands_first_line_BuyNextStateCommand(mimevel.commands.first_line.BuyNextStateCommand __hx_this){
        }
        
        
        /// <summary>
        /// Returns the same instance whatever T_c is.
        /// </summary>
        public virtual object mimevel_core_ICommand_cast<T_c>(){
            return this;
        }
        
        
        /// <summary>
        /// Checks first that item_id is present, integral and positive, then that time, if given,
        /// is a positive number. Only after that does it read storage and choose a path.
        /// </summary>
        public virtual void execute(object args){
            if (( ! (global::haxe.root.Reflect.hasField(args, "item_id")) )){
                throw HaxeException.wrap(new global::haxe.root.Error("args.item_id: Отсутствует обязательное поле : item_id", default(string)));
            }
            
            object item_id_value = Runtime.getField(args, "item_id", 1602280135, true);
            // Integral rule: int, uint or a value Runtime.isInt accepts passes at once. A double
            // passes only with no fractional part, so 12.0 passes and 12.5 throws.
            bool __temp_not_int24494 = ( ! (( ( item_id_value is int ) || ( item_id_value is uint ) || Runtime.isInt(item_id_value) )) );
            bool __temp_stmt24495 = default(bool);
            if (__temp_not_int24494){
                bool __temp_float_or_int24500 = ( ( item_id_value is double ) || ( item_id_value is int ) || ( item_id_value is uint ) );
                bool __temp__int_valuedouble24497 = default(bool);
                if (__temp_float_or_int24500){
                    __temp__int_valuedouble24497 = (Runtime.toDouble(Runtime.getField(args, "item_id", 1602280135, true)) % 1) == 0;
                }
                
                bool __temp_int_value24497 = ( __temp_float_or_int24500 && __temp__int_valuedouble24497 );
                __temp_stmt24495 = ( ! (__temp_int_value24497) );
            }
            
            bool __temp_not_int_or_not_integral17662 = ( __temp_not_int24494 && __temp_stmt24495 );
            if (__temp_not_int_or_not_integral17662){
                throw HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть целым", default(string)));
            }
            
            // The positive check reads the value as a float and casts it to int, so 0 and -3
            // throw, while 7.0 becomes 7 and passes.
            if ((Runtime.compare(((int) Runtime.getField_f(args, "item_id", 1602280135, true) ), 0) <= 0)){
                throw HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть больше 0", default(string)));
            }
            
            // time is optional; when it is present it must be a double, int or uint. The existing
            // positivity check follows.
            bool __temp_hx_has17666 = global::haxe.root.Reflect.hasField(args, "time");
            bool __temp_not_number17667 = default(bool);
            if (__temp_hx_has17666){
                object time_value = Runtime.getField(args, "time", 1291635725, true);
                __temp_not_number17667 = ( ! (( ( time_value is double ) || ( time_value is int ) || ( time_value is uint ) )) );
            }
            
            bool __temp_not_has_or_not_number24508 = ( (__temp_hx_has17666) && (__temp_not_number17667) );
            if (__temp_not_has_or_not_number24508){
                throw HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", default(string)));
            }
            
            // time is compared against 0 only when present, so it stays optional but must be
            // positive when given.
            if ((__temp_hx_has17666 && Runtime.compare(Runtime.getField(args, "time", 1291635725, true), 0) <= 0)){
                throw HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", default(string)));
            }
            
            // The category comes from the map by item id, and the record is read from the path
            // map.<category>.<id>. For category items and id 42, that path is map.items.42.
            string item_type = global::haxe.root.globals.context.map.getItemType(((int) Runtime.getField_f(args, "item_id", 1602280135, true) ));
            object item = global::haxe.root.globals.context.storage.getProperty(((("map." + item_type)) + ("." + Runtime.toString(((int) Runtime.getField_f(args, "item_id", 1602280135, true) )))), true);
            bool is_upgrading = default(bool);
            // An upgrade counts as active only for the items category, with an upgrade object
            // whose start and expiry dates are both non-zero and whose start is earlier than its
            // expiry. Every other case, including all other categories, goes to buyNextState.
            if (string.Equals(item_type, "items")){
                object upgrade = Runtime.getField(item, "upgrade", 1664201884, true);
                if (( ( (upgrade != null) && ( Runtime.getField_f(upgrade, "upgrade_start_date", 1930510446, true) != 0 ) ) && ( Runtime.getField_f(upgrade, "upgrade_expires_date", 1680462492, true) != 0 ) )){
                    is_upgrading = (Runtime.compare(Runtime.getField_f(upgrade, "upgrade_start_date", 1930510446, true), Runtime.getField_f(upgrade, "upgrade_expires_date", 1680462492, true))) < 0;
                }
                else {
                    is_upgrading = false;
                }
                
            }
            else {
                is_upgrading = false;
            }
            
            if (is_upgrading){
                this.buyNextUpgrade(item, Runtime.toDouble(Runtime.getField(args, "time", 1291635725, true)));
            }
            else {
                this.buyNextState(item, Runtime.toDouble(Runtime.getField(args, "time", 1291635725, true)), item_type);
            }
            
        }
        
        
        /// <summary>
        /// The price is ceil((upgrade_expires_date - time) / (1000·60·60)), cast to int and stored
        /// as the single real_balance field of cost. For example, 5,400,000 left gives ceil(1.5) =
        /// 2.
        /// </summary>
        public virtual void buyNextUpgrade(object item, double time){
            object cost = new DynamicObject(new int[]{}, new object[]{}, new int[]{1448398843}, new double[]{((int) (Math.Ceiling(((Runtime.getField_f(Runtime.getField(item, "upgrade", 1664201884, true), "upgrade_expires_date", 1680462492, true)) - (time)) / (Convert.ToDouble(1000) * Convert.ToDouble(60) * Convert.ToDouble(60)))) )});
            int item_id = ((int) Runtime.getField_f(item, "item_id", 1602280135, true) );
            // A missing player.real_balance counts as 0. The check throws, with the item id in the
            // message, when the price exceeds the balance; an equal price passes.
            if (( Runtime.toInt(Runtime.getField(cost, "real_balance", 1448398843, true)) > ( global::haxe.root.globals.context.storage.has_property("player.real_balance") ? Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("player.real_balance", true)) : 0 ) )){
                throw HaxeException.wrap(new global::haxe.root.Error((("Недостаточно ресурсов для смены стейта у объекта [" + Runtime.toString(item_id))) + "]", default(string)));
            }
            
            // The player is charged before upgrade_tick is dispatched. The reason is built from
            // the item id and type_id with a null extra part, not through createReason.
            global::haxe.root.globals.context.player.change_resource_balance(cost, false, mimevel.modules._Reason.Reason_Impl_.createBuyNextState(((int) Runtime.getField_f(item, "item_id", 1602280135, true) ), Runtime.toString(Runtime.getField(item, "type_id", 2027188096, true)), default(string)), default(object), default(Null<bool>));
            // upgrade_tick receives an object holding only the time and the item id.
            object reg_args = new DynamicObject(new int[]{}, new object[]{}, new int[]{1291635725, 1602280135}, new double[]{time, ((int) Runtime.getField_f(item, "item_id", 1602280135, true) )});
            // Dispatch order: the name must be registered, a guild-only record needs the player to
            // be in a guild, a class executor is used before a function executor, and a record
            // with neither throws.
            if (( ! (mimevel.core.Executors.isRegistered("upgrade_tick")) )){
                throw HaxeException.wrap(new global::haxe.root.Error((((("Для данного типа " + "upgrade_tick")) + (" не установлен исполнитель!"))) + "", "guild_command_execution_not_in_guild"));
            }
            
            // The record is read by name from classBindings and cast directly to ExecutorRecord.
            mimevel.core.ExecutorRecord record = ((mimevel.core.ExecutorRecord) (global::haxe.root.Reflect.@field(mimevel.core.Executors.instance.classBindings, "upgrade_tick")) );
            if (record.onlyInGuild){
                bool __temp_not17667 = ( ! (global::haxe.root.globals.context.player.guild.isInGuild()) );
                if (__temp_not17667){
                    throw HaxeException.wrap(new global::haxe.root.Error((((("Попытка выполнения команды " + "upgrade_tick")) + (" не в гильдии"))) + "", "guild_command_execution_not_in_guild"));
                }
                
            }
            
            // When an executor class is set, the instance from getExecutor runs with reg_args, and
            // the log line is written only after it returns.
            if (( ! (Runtime.typeEq(record.executorClass, null)) )){
                mimevel.core.Executors.instance.getExecutor("upgrade_tick").execute(reg_args);
                global::haxe.root.globals.context.env.log((("execute class " + "upgrade_tick")) + "");
            }
            else {
                // The function is called with no target and with reg_args as its only argument.
                if ((record.executorFunction != null)){
                    global::haxe.root.Reflect.callMethod(default(object), record.executorFunction, new global::haxe.root.Array<object>(new object[]{reg_args}));
                    global::haxe.root.globals.context.env.log((("execute func " + "upgrade_tick")) + "");
                }
                else {
                    throw HaxeException.wrap(new global::haxe.root.Error((((("Для данного типа " + "upgrade_tick")) + (" некорректная запись!"))) + "", "executor_not_found"));
                }
                
            }
            
        }
        
        
        /// <summary>
        /// Acts only when the item has a state whose expiry is non-zero and later than its start.
        /// Otherwise the method returns without charging anything or changing the state.
        /// </summary>
        public virtual void buyNextState(object item, double time, string item_type){
            object item_state = Runtime.getField(item, "state", 67859985, true);
            if (( ( (item_state != null) && ( ! (haxe.lang.Runtime.eq(Runtime.getField(item_state, "state_expires_date", 348294151, true), 0)) ) ) && ( (Runtime.compare(Runtime.getField_f(item_state, "state_start_date", 486160665, true), Runtime.getField(item_state, "state_expires_date", 348294151, true))) < 0 ) )){
                // The target is always the state right after the current one; states are never
                // skipped.
                int next_state_id = (((int) Runtime.getField_f(Runtime.getField(item, "state", 67859985, true), "state_id", 1602706569, true) + 1));
                object __temp_arg473824523 = Runtime.getField(item, "type_id", 2027188096, true);
                // Reads a copied states list for the item's type from defs. A next id at or past
                // its length throws: with states 0, 1 and 2, current state 2 gives next 3, which
                // throws.
                global::haxe.root.Array<object> states = ((global::haxe.root.Array<object>) global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.CopyObject.copyObject<object>(((global::haxe.root.Array<object>) global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", Runtime.toString(__temp_arg473824523), "states"}))) )) )) )) ));
                if (next_state_id >= states.length){
                    throw HaxeException.wrap(new global::haxe.root.Error((((("Стейта " + Runtime.toString(next_state_id))) + " несуществует у типа ") + Runtime.toString(Runtime.getField(item, "type_id", 2027188096, true))), default(string)));
                }
                
                // The speed-up ban is read from the current state, not the next one, and it blocks
                // only when the flag is present and true.
                object current_state = states[((int) Runtime.getField_f(Runtime.getField(item, "state", 67859985, true), "state_id", 1602706569, true) )];
                if (( global::haxe.root.Reflect.hasField(current_state, "speed_up_invalid") && Null<object>.ofDynamic<bool>(Runtime.getField(current_state, "speed_up_invalid", 503534283, true)).value )){
                    throw HaxeException.wrap(new global::haxe.root.Error((((((("Нельзя ускорить стейт " + Runtime.toString(((int) Runtime.getField_f(Runtime.getField(item, "state", 67859985, true), "state_id", 1602706569, true) )))) + " у типа ") + Runtime.toString(Runtime.getField(item, "type_id", 2027188096, true)))) + " - ускорение запрещено"), default(string)));
                }
                
                // Same hour rounding as the upgrade path, applied to state_expires_date: even 1 ms
                // left costs 1.
                object cost = new DynamicObject(new int[]{}, new object[]{}, new int[]{1448398843}, new double[]{((int) (Math.Ceiling((((Runtime.toDouble(Runtime.getField(Runtime.getField(item, "state", 67859985, true), "state_expires_date", 348294151, true)) - time))) / (Convert.ToDouble(1000) * Convert.ToDouble(60) * Convert.ToDouble(60)))) )});
                int item_id = ((int) Runtime.getField_f(item, "item_id", 1602280135, true) );
                // A missing balance counts as 0, and an equal price passes.
                if (( Runtime.toInt(Runtime.getField(cost, "real_balance", 1448398843, true)) > ( global::haxe.root.globals.context.storage.has_property("player.real_balance") ? Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("player.real_balance", true)) : 0 ) )){
                    throw HaxeException.wrap(new global::haxe.root.Error((((("Недостаточно ресурсов для смены стейта у объекта [" + Runtime.toString(item_id))) + "]")) + "", default(string)));
                }
                
                // The player is charged before changeMapItemState, with a reason that may carry an
                // extra part from createReason.
                global::haxe.root.globals.context.player.change_resource_balance(cost, false, this.createReason(item), default(object), default(Null<bool>));
                // Moves the item to next_state_id at the given time, leaving the remaining
                // optional parameters at their defaults.
                global::haxe.root.globals.context.map.changeMapItemState(((int) Runtime.getField_f(item, "item_id", 1602280135, true) ), next_state_id, time, default(Null<double>), default(Null<double>), default(Null<bool>));
                // Only dragons raise the show_window event. Its payload holds a nested object with
                // the item id and the string HatchAction.
                if (string.Equals(item_type, "dragons")){
                    DynamicObject __temp_stmt24516 = default(DynamicObject);
                    int item_id1 = ((int) Runtime.getField_f(item, "item_id", 1602280135, true) );
                    object __temp_arg_1473924523 = new DynamicObject(new int[]{}, new object[]{}, new int[]{1602280135}, new double[]{item_id1});
                    __temp_stmt24516 = ( new DynamicObject(new int[]{1236850421, 1505080378}, new object[]{__temp_arg_1473924523, "HatchAction"}, new int[]{}, new double[]{}) );
                    global::haxe.root.globals.context.storage.set_event("show_window", __temp_stmt24516);
                }
                
            }
            
        }
        
        
        /// <summary>
        /// Builds the reason from the definition's map_item_type. Training-center items add
        /// skill_id_ plus learn_item_id, so 7 gives skill_id_7. Forge items add the craft's type_id
        /// when a craft is present. All other items pass a null extra part.
        /// </summary>
        public virtual global::haxe.root.Array<object> createReason(object item){
            string reason_add = default(string);
            // The definition is read through a copy, and map_item_type is converted with
            // Runtime.toString before the switch.
            switch (Runtime.toString(Runtime.getField(global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", Runtime.toString(Runtime.getField(item, "type_id", 2027188096, true))}))), "map_item_type", 1179084291, true))){
                case "dlf_training_center":
                {
                    reason_add = ("skill_id_" + Runtime.toString(((int) Runtime.getField_f(item, "learn_item_id", 270502348, true) )));
                    break;
                }
                
                case "forge":
                {
                    object forge_item = item;
                    // A forge item without a craft field leaves reason_add null, the same as the
                    // default case.
                    if (global::haxe.root.Reflect.hasField(forge_item, "craft")){
                        reason_add = Runtime.toString(Runtime.getField(Runtime.getField(forge_item, "craft", 1280292000, true), "type_id", 2027188096, true));
                    }
                    
                    break;
                }
                
                default:
                {
                    break;
                }
                
            }
            
            return mimevel.modules._Reason.Reason_Impl_.createBuyNextState(((int) Runtime.getField_f(item, "item_id", 1602280135, true) ), Runtime.toString(Runtime.getField(item, "type_id", 2027188096, true)), reason_add);
        }
        
        
        /// <summary>
        /// Same rule as the inline balance checks: throws with the item id when the cost exceeds
        /// player.real_balance, which counts as 0 when missing.
        /// </summary>
        public void check_player_real_balance(int real_balance_cost, int item_id){
            if (( real_balance_cost > ( global::haxe.root.globals.context.storage.has_property("player.real_balance") ? Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("player.real_balance", true)) : 0 ) )){
                throw HaxeException.wrap(new global::haxe.root.Error((((("Недостаточно ресурсов для смены стейта у объекта [" + Runtime.toString(item_id))) + "]")) + "", default(string)));
            }
            
        }
        
        
        /// <summary>
        /// Same hour-rounded price as the inline formulas: a state_expires 7,200,001 after time
        /// gives ceil(2.0000003) = 3.
        /// </summary>
        public object calc_buy_state_cost(double time, double state_expires){
            return new DynamicObject(new int[]{}, new object[]{}, new int[]{1448398843}, new double[]{((int) (Math.Ceiling(((state_expires - (time))) / (Convert.ToDouble(1000) * Convert.ToDouble(60) * Convert.ToDouble(60)))) )});
        }
        
        /// <summary>
        /// Holds the same string as the training-center case in createReason; the static
        /// constructor sets it once.
        /// </summary>
        public static string TRAINING_CENTER_ID;

        static BuyNextStateCommand()
        {
            global::mimevel.commands.first_line.BuyNextStateCommand.TRAINING_CENTER_ID = "dlf_training_center";
        }

        /// <summary>
        /// Returns a Closure bound to this instance for each of the six method hashes; any other
        /// hash goes to the base lookup.
        /// </summary>
        public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties){
            switch (hash){
                case 1275922997:
                {
                    return new Closure(this, "execute", 1275922997);
                }
                
                
                case 1095046136:
                {
                    return new Closure(this, "buyNextState", 1095046136);
                }
                
                
                case 410769987:
                {
                    return new Closure(this, "buyNextUpgrade", 410769987);
                }
                
                
                case 519196640:
                {
                    return new Closure(this, "createReason", 519196640);
                }
                
                
                case 605287074:
                {
                    return new Closure(this, "check_player_real_balance", 605287074);
                }
                
                
                case 447793598:
                {
                    return new Closure(this, "calc_buy_state_cost", 447793598);
                }
                
                
                default:
                {
                    return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
                }
                
            }
        }
        
        
        public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs){
            switch (hash){
                case 1275922997:
                {
                    this.execute(dynargs[0]);
                    return default(object);
                }
                
                
                case 1095046136:
                {
                    this.buyNextState(dynargs[0], Runtime.toDouble(dynargs[1]), Runtime.toString(dynargs[2]));
                    break;
                }
                
                
                case 410769987:
                {
                    this.buyNextUpgrade(dynargs[0], Runtime.toDouble(dynargs[1]));
                    break;
                }
                
                
                case 519196640:
                {
                    return this.createReason(dynargs[0]);
                }
                
                
                case 605287074:
                {
                    this.check_player_real_balance(Runtime.toInt(dynargs[0]), Runtime.toInt(dynargs[1]));
                    break;
                }
                
                
                case 447793598:
                {
                    return this.calc_buy_state_cost(Runtime.toDouble(dynargs[0]), Runtime.toDouble(dynargs[1]));
                }
                
                
                default:
                {
                    return base.__hx_invokeField(field, hash, dynargs);
                }
                
            }
            
            // Reached by the cases for methods that return nothing, after they break out of the
            // switch; the other cases return directly.
            return default(object);
        }
    }
}
