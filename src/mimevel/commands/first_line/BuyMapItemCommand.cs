/*
 * Checks a loosely typed argument object for placing a bought map item, then charges for the item
 * and places it, but only when the player's social id matches the map's. execute checks every
 * field it later reads, in a fixed order, so malformed args throw before any storage, definition
 * or market call. After the checks pass, it looks up the item definition, gets the price from the
 * map for the given time, buys through the market, adds the item to the map's item collection and
 * adjusts tokens. __hx_getField and __hx_invokeField let the dynamic runtime reach execute by its
 * hash.
 */
using System;
using haxe.lang;
using mimevel.core;
using mimevel.modules;
using Random = System.Random;
using Type = System.Type;

namespace mimevel.commands.first_line{
    /// <summary>
    /// The class has no fields, so each call to execute works only from its args and the shared
    /// global context.
    /// </summary>
    public class BuyMapItemCommand : HxObject, ICommand<System.Object>{
        
        /// <summary>
        /// This overload skips the static constructor helper; the parameterless overload below runs
        /// it, and the helper sets nothing here.
        /// </summary>
        public BuyMapItemCommand(EmptyObject empty){
        }
        
        
        public BuyMapItemCommand(){
            mimevel.commands.first_line.BuyMapItemCommand.__hx_ctor_mimevel_commands_first_line_BuyMapItemCommand(this);
        }
        
        
        public static void __hx_ctor_mimevel_commands_first_line_BuyMapItemCommand(mimevel.commands.first_line.BuyMapItemCommand __hx_this){
        }
        
        
        /// <summary>
        /// Returns the same instance whatever T_c is.
        /// </summary>
        public virtual object mimevel_core_ICommand_cast<T_c>(){
            return this;
        }
        
        
        /// <summary>
        /// Each field is read again from args by name wherever it is used, not kept in a local. The
        /// first failed check throws a wrapped Error naming the field, and nothing is bought or
        /// placed until every check has passed.
        /// </summary>
        public virtual void execute(object args){
            // archipelago_id is required and must already be a string; numbers are not converted.
            if (( ! (global::haxe.root.Reflect.hasField(args, "archipelago_id")) )){
                throw HaxeException.wrap(new global::haxe.root.Error("args.archipelago_id: Отсутствует обязательное поле : archipelago_id", default(string)));
            }
            
            if (( ! (( Runtime.getField(args, "archipelago_id", 1064340661, true) is string )) )){
                throw HaxeException.wrap(new global::haxe.root.Error("args.archipelago_id: Значение должно быть строкой", default(string)));
            }
            
            // buy_for_real_balance is optional, but when it is present it must be a real bool.
            if (global::haxe.root.Reflect.hasField(args, "buy_for_real_balance")){
                if (( ! (( Runtime.getField(args, "buy_for_real_balance", 729106058, true) is bool )) )){
                    throw HaxeException.wrap(new global::haxe.root.Error("args.buy_for_real_balance: Значение должно быть булевым", default(string)));
                }
                
            }
            
            if (( ! (global::haxe.root.Reflect.hasField(args, "coords")) )){
                throw HaxeException.wrap(new global::haxe.root.Error("args.coords: Отсутствует обязательное поле : coords", default(string)));
            }
            
            // coords itself is only checked for x and y; the whole coords object is later passed
            // to addItem as it is, so any extra fields go along with it.
            if (( ! (global::haxe.root.Reflect.hasField(Runtime.getField(args, "coords", 1216652318, true), "x")) )){
                throw HaxeException.wrap(new global::haxe.root.Error("args.coords.x: Отсутствует обязательное поле : x", default(string)));
            }
            
            object coord_x = Runtime.getField(Runtime.getField(args, "coords", 1216652318, true), "x", 120, true);
            // Integral rule: a value passes if it is an int or uint, or if Runtime.isInt accepts
            // it. Otherwise it passes only if it is a double with no fractional part. So 4 and 4.0
            // pass, while 4.5 and the string "4" fail.
            bool __temp_not_int43120 = ( ! (( ( coord_x is int ) || ( coord_x is uint ) || Runtime.isInt(coord_x) )) );
            bool __temp_stmt43121 = default(bool);
            if (__temp_not_int43120){
                bool __temp_float_or_int43126 = ( ( coord_x is double ) || ( coord_x is int ) || ( coord_x is uint ) );
                bool __temp__int_valuedouble39123 = default(bool);
                if (__temp_float_or_int43126){
                    __temp__int_valuedouble39123 = (Runtime.toDouble(Runtime.getField(Runtime.getField(args, "coords", 1216652318, true), "x", 120, true)) % 1) == 0;
                }
                
                bool __temp_int_value43123 = ( __temp_float_or_int43126 && __temp__int_valuedouble39123 );
                __temp_stmt43121 = ( ! (__temp_int_value43123) );
            }
            
            // Throws only when both tests failed, meaning the value is not an integer type and not
            // a whole-valued number.
            bool __temp_not_int_or_not_integral4374 = ( __temp_not_int43120 && __temp_stmt43121 );
            if (__temp_not_int_or_not_integral4374){
                throw HaxeException.wrap(new global::haxe.root.Error("args.coords.x: Значение должно быть целым", default(string)));
            }
            
            if (( ! (global::haxe.root.Reflect.hasField(Runtime.getField(args, "coords", 1216652318, true), "y")) )){
                throw HaxeException.wrap(new global::haxe.root.Error("args.coords.y: Отсутствует обязательное поле : y", default(string)));
            }
            
            // y follows the same integral rule as x.
            object coord_y = Runtime.getField(Runtime.getField(args, "coords", 1216652318, true), "y", 121, true);
            bool __temp_not_int43127 = ( ! (( ( coord_y is int ) || ( coord_y is uint ) || Runtime.isInt(coord_y) )) );
            bool __temp_stmt43128 = default(bool);
            if (__temp_not_int43127){
                bool __temp_float_or_int43133 = ( ( coord_y is double ) || ( coord_y is int ) || ( coord_y is uint ) );
                bool __temp__int_valuedouble39130 = default(bool);
                if (__temp_float_or_int43133){
                    __temp__int_valuedouble39130 = (Runtime.toDouble(Runtime.getField(Runtime.getField(args, "coords", 1216652318, true), "y", 121, true)) % 1) == 0;
                }
                
                bool __temp_int_value43130 = ( __temp_float_or_int43133 && __temp__int_valuedouble39130 );
                __temp_stmt43128 = ( ! (__temp_int_value43130) );
            }
            
            bool __temp_not_int_or_not_integral4375 = ( __temp_not_int43127 && __temp_stmt43128 );
            if (__temp_not_int_or_not_integral4375){
                throw HaxeException.wrap(new global::haxe.root.Error("args.coords.y: Значение должно быть целым", default(string)));
            }
            
            if (( ! (global::haxe.root.Reflect.hasField(args, "rotation")) )){
                throw HaxeException.wrap(new global::haxe.root.Error("args.rotation: Отсутствует обязательное поле : rotation", default(string)));
            }
            
            // rotation follows the same rule, so 90.0 passes here and becomes 90 through the int
            // cast when addItem is called.
            object rotation = Runtime.getField(args, "rotation", 143015230, true);
            bool __temp_not_int43134 = ( ! (( ( rotation is int ) || ( rotation is uint ) || Runtime.isInt(rotation) )) );
            bool __temp_stmt43135 = default(bool);
            if (__temp_not_int43134){
                bool __temp_float_or_int43140 = ( ( rotation is double ) || ( rotation is int ) || ( rotation is uint ) );
                bool __temp__int_valuedouble39137 = default(bool);
                if (__temp_float_or_int43140){
                    __temp__int_valuedouble39137 = (Runtime.toDouble(Runtime.getField(args, "rotation", 143015230, true)) % 1) == 0;
                }
                
                bool __temp_int_value43137 = ( __temp_float_or_int43140 && __temp__int_valuedouble39137 );
                __temp_stmt43135 = ( ! (__temp_int_value43137) );
            }
            
            bool __temp_not_int_or_not_integral4376 = ( __temp_not_int43134 && __temp_stmt43135 );
            if (__temp_not_int_or_not_integral4376){
                throw HaxeException.wrap(new global::haxe.root.Error("args.rotation: Значение должно быть целым", default(string)));
            }
            
            // time is optional. When it is absent, this check and the positive check below are
            // both skipped; when it is present, it must be a double, int or uint.
            bool __temp_hx_has4377 = global::haxe.root.Reflect.hasField(args, "time");
            bool __temp_stmt4379 = default(bool);
            if (__temp_hx_has4377){
                object time_value = Runtime.getField(args, "time", 1291635725, true);
                bool __temp_float_or_int43144 = ( ( time_value is double ) || ( time_value is int ) || ( time_value is uint ) );
                __temp_stmt4379 = ( ! (__temp_float_or_int43144) );
            }
            
            bool __temp_pass_or_not_present_and_not_number4389 = ( (__temp_hx_has4377) && (__temp_stmt4379) );
            if (__temp_pass_or_not_present_and_not_number4389){
                throw HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", default(string)));
            }
            
            // The comparison with 0 runs only when time exists, so a non-positive time throws here;
            // a present time must be strictly greater than zero.
            if ((__temp_hx_has4377 && Runtime.compare(Runtime.getField(args, "time", 1291635725, true), 0) <= 0)){
                throw HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", default(string)));
            }
            
            // type_id is required and must be a string; every later lookup, price, buy and token
            // call is keyed by it.
            if (( ! (global::haxe.root.Reflect.hasField(args, "type_id")) )){
                throw HaxeException.wrap(new global::haxe.root.Error("args.type_id: Отсутствует обязательное поле : type_id", default(string)));
            }
            
            if (( ! (( Runtime.getField(args, "type_id", 2027188096, true) is string )) )){
                throw HaxeException.wrap(new global::haxe.root.Error("args.type_id: Значение должно быть строкой", default(string)));
            }
            
            // Once the checks pass, execute returns without buying when player.social_id and
            // map.options.location.map_social_id differ as strings. Both values go through
            // Runtime.toString first, so the purchase goes ahead only when the two match as text.
            if (( ! (string.Equals(Runtime.toString(global::haxe.root.globals.context.storage.getProperty("player.social_id", true)), Runtime.toString(global::haxe.root.globals.context.storage.getProperty("map.options.location.map_social_id", true)))) )){
                return;
            }
            
            // The type must have an entry under map_items in defs. A missing entry throws with the
            // type id in the message, before any price is asked for.
            if ((global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", Runtime.toString(Runtime.getField(args, "type_id", 2027188096, true))})) == null)){
                throw HaxeException.wrap(new global::haxe.root.Error(((("Нет описания для предмета \'" + Runtime.toString(Runtime.getField(args, "type_id", 2027188096, true))) + "\'.")), default(string)));
            }
            
            // The price comes from the map for this type at the given time, and the result is
            // passed on to market.buy unchanged.
            object cost = global::haxe.root.globals.context.map.getItemBuyCost(Runtime.toString(Runtime.getField(args, "type_id", 2027188096, true)), Runtime.toDouble(Runtime.getField(args, "time", 1291635725, true)));
            // The flag is false when the field is absent; the Null wrapper is marked as holding a
            // value in both cases.
            Null<bool> __temp_buy_for_real_balance4382 = new Null<bool>(( global::haxe.root.Reflect.hasField(args, "buy_for_real_balance") && Runtime.toBool(Runtime.getField(args, "buy_for_real_balance", 729106058, true)) ), true);
            // The purchase runs before placement, so if buy throws, addItem and the token change
            // never run.
            global::haxe.root.globals.context.market.buy(Runtime.toString(Runtime.getField(args, "type_id", 2027188096, true)), cost, mimevel.modules._Reason.Reason_Impl_.CreateBuy(Runtime.toString(Runtime.getField(args, "type_id", 2027188096, true))), __temp_buy_for_real_balance4382);
            // Places the item with the raw coords object, the archipelago id, the time and the
            // rotation cast to int.
            global::haxe.root.globals.context.map.items.addItem(Runtime.toString(Runtime.getField(args, "type_id", 2027188096, true)), Runtime.getField(args, "coords", 1216652318, true), Runtime.toString(Runtime.getField(args, "archipelago_id", 1064340661, true)), Runtime.toDouble(Runtime.getField(args, "time", 1291635725, true)), new Null<int>(((int) Runtime.getField_f(args, "rotation", 143015230, true) ), true));
            // The token change runs last, with the same type id and time that were used for
            // pricing.
            global::haxe.root.globals.context.tokens.changeTokensByBuyMapItem(Runtime.toString(Runtime.getField(args, "type_id", 2027188096, true)), Runtime.toDouble(Runtime.getField(args, "time", 1291635725, true)));
        }
        
        
        /// <summary>
        /// Returns a Closure bound to this instance when the hash is that of execute; any other
        /// hash goes to the base lookup.
        /// </summary>
        public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties){
            switch (hash){
                case 1275922997:
                {
                    return new Closure(this, "execute", 1275922997);
                }
                
                
                default:
                {
                    return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
                }
                
            }
        }
        
        
        /// <summary>
        /// Dynamic call path for execute: the first dynamic argument becomes args, and the call
        /// returns null because execute returns nothing.
        /// </summary>
        public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs){
            switch (hash){
                case 1275922997:
                {
                    this.execute(dynargs[0]);
                    return default(object);
                }
                
                default:
                {
                    return base.__hx_invokeField(field, hash, dynargs);
                }
                
            }
        }
    }
}
