/*
 * Upgrades a placed map item to the type named by its definition's upgrade_type, charging for it
 * and re-placing it. execute first validates archipelago_id, the optional buy_for_real_balance
 * flag, integer coords.x and coords.y, a positive whole item_id and an optional positive time. It
 * then reads the item from storage and looks up its type definition and the target's definition in
 * context.defs. It refuses items that are not upgradable, targets with no states, and evolution,
 * magic lab or forge items in states that bar it. Passing items get an upgrade record through
 * setUpgrade, a purchase through context.market.buy, and a moveItem call.
 */
namespace mimevel.commands.first_line
{
    using System;
    using haxe.lang;
    using mimevel.modules;
    using haxe.root;

    public class UpgradeCommand : haxe.lang.HxObject, mimevel.core.ICommand, mimevel.core.ICommand<object>
    {
        
        public UpgradeCommand(haxe.lang.EmptyObject empty)
        {
        }
        
        public UpgradeCommand() : 
                base()
        {
            global::mimevel.commands.first_line.UpgradeCommand.__hx_ctor_mimevel_commands_first_line_UpgradeCommand(this);
        }
        
        public static void __hx_ctor_mimevel_commands_first_line_UpgradeCommand(global::mimevel.commands.first_line.UpgradeCommand __hx_this)
        {
        }
        
        public virtual object mimevel_core_ICommand_cast<T_c>()
        {
            return this;
        }
        
        public virtual void execute(object args)
        {
            // archipelago_id is required and must be a string; it is later passed to moveItem in
            // two argument positions.
            if (!(global::haxe.root.Reflect.hasField(args, "archipelago_id")))
            {
                throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error("args.archipelago_id: Отсутствует обязательное поле : archipelago_id", ((string) (null)))) ));
            }
            
            if (!(((haxe.lang.Runtime.getField(args, "archipelago_id", 1064340661, true) is string))))
            {
                throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error("args.archipelago_id: Значение должно быть строкой", ((string) (null)))) ));
            }
            
            // buy_for_real_balance may be absent, but when it is present it must be a bool, so 1
            // or "true" are rejected.
            if (global::haxe.root.Reflect.hasField(args, "buy_for_real_balance") && !(((haxe.lang.Runtime.getField(args, "buy_for_real_balance", 729106058, true) is bool))))
            {
                throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error("args.buy_for_real_balance: Значение должно быть булевым", ((string) (null)))) ));
            }
            
            if (!(global::haxe.root.Reflect.hasField(args, "coords")))
            {
                throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error("args.coords: Отсутствует обязательное поле : coords", ((string) (null)))) ));
            }
            
            // coords must exist and carry an x field; only its x and y fields are checked below.
            if (!(global::haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(args, "coords", 1216652318, true), "x")))
            {
                throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error("args.coords.x: Отсутствует обязательное поле : x", ((string) (null)))) ));
            }
            
            bool __temp_p9_1115 = false;
            object __temp_p10_1116 = haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "coords", 1216652318, true), "x", 120, true);
            // x passes at once if it already is an int or uint, or if the runtime treats it as an
            // integer.
            __temp_p9_1115 = ((__temp_p10_1116 is int || __temp_p10_1116 is uint || haxe.lang.Runtime.isInt(__temp_p10_1116)));
            bool __temp_p5_1118 = ((!(__temp_p9_1115)));
            bool __temp_p8_1120 = false;
            // Fallback for values that are not integers at runtime: x must be a double, int or
            // uint before the whole-number test runs.
            if (__temp_p5_1118)
            {
                bool __temp_p10_1121 = false;
                object __temp_p11_1122 = haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "coords", 1216652318, true), "x", 120, true);
                __temp_p10_1121 = ((__temp_p11_1122 is double || __temp_p11_1122 is int || __temp_p11_1122 is uint));
                bool __temp_p11_1123 = false;
                if (__temp_p10_1121)
                {
                    // % 1 is taken on the double value, so this check rejects a
                    // fractional value.
                    __temp_p11_1123 = ((haxe.lang.Runtime.toDouble(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "coords", 1216652318, true), "x", 120, true)) % 1) == 0);
                }
                
                bool __temp_p12_1126 = ((__temp_p10_1121 && __temp_p11_1123));
                __temp_p8_1120 = ((!(__temp_p12_1126)));
            }
            
            // Throws when both tests fail, for example x = 3.5 or x = "3"; 3 and 3.0 pass. No
            // range limit is applied to x.
            bool __temp_p8_1129 = ((__temp_p5_1118 && __temp_p8_1120));
            if (__temp_p8_1129)
            {
                throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error("args.coords.x: Значение должно быть целым", ((string) (null)))) ));
            }
            
            // y is required on coords, just like x.
            if (!(global::haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(args, "coords", 1216652318, true), "y")))
            {
                throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error("args.coords.y: Отсутствует обязательное поле : y", ((string) (null)))) ));
            }
            
            bool __temp_p8_1132 = false;
            object __temp_p9_1133 = haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "coords", 1216652318, true), "y", 121, true);
            __temp_p8_1132 = ((__temp_p9_1133 is int || __temp_p9_1133 is uint || haxe.lang.Runtime.isInt(__temp_p9_1133)));
            bool __temp_p4_1135 = ((!(__temp_p8_1132)));
            bool __temp_p7_1137 = false;
            if (__temp_p4_1135)
            {
                bool __temp_p9_1138 = false;
                object __temp_p10_1139 = haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "coords", 1216652318, true), "y", 121, true);
                __temp_p9_1138 = ((__temp_p10_1139 is double || __temp_p10_1139 is int || __temp_p10_1139 is uint));
                bool __temp_p10_1140 = false;
                if (__temp_p9_1138)
                {
                    // Same whole-number test as for x: 4.0 % 1 is 0 and passes, while 4.25 % 1 is
                    // 0.25 and fails.
                    __temp_p10_1140 = ((haxe.lang.Runtime.toDouble(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(args, "coords", 1216652318, true), "y", 121, true)) % 1) == 0);
                }
                
                bool __temp_p11_1143 = ((__temp_p9_1138 && __temp_p10_1140));
                __temp_p7_1137 = ((!(__temp_p11_1143)));
            }
            
            bool __temp_p7_1146 = ((__temp_p4_1135 && __temp_p7_1137));
            if (__temp_p7_1146)
            {
                throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error("args.coords.y: Значение должно быть целым", ((string) (null)))) ));
            }
            
            // item_id is required and must be a whole number before its sign is checked.
            if (!(global::haxe.root.Reflect.hasField(args, "item_id")))
            {
                throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error("args.item_id: Отсутствует обязательное поле : item_id", ((string) (null)))) ));
            }
            
            bool __temp_p13_1148 = false;
            object __temp_p14_1149 = haxe.lang.Runtime.getField(args, "item_id", 1602280135, true);
            __temp_p13_1148 = ((__temp_p14_1149 is int || __temp_p14_1149 is uint || haxe.lang.Runtime.isInt(__temp_p14_1149)));
            bool __temp_p9_1151 = ((!(__temp_p13_1148)));
            bool __temp_p12_1153 = false;
            if (__temp_p9_1151)
            {
                bool __temp_p14_1154 = false;
                object __temp_p15_1155 = haxe.lang.Runtime.getField(args, "item_id", 1602280135, true);
                __temp_p14_1154 = ((__temp_p15_1155 is double || __temp_p15_1155 is int || __temp_p15_1155 is uint));
                bool __temp_p15_1156 = false;
                if (__temp_p14_1154)
                {
                    // The whole-number test for item_id: 12.0 passes and 12.5 fails.
                    __temp_p15_1156 = ((haxe.lang.Runtime.toDouble(haxe.lang.Runtime.getField(args, "item_id", 1602280135, true)) % 1) == 0);
                }
                
                bool __temp_p16_1159 = ((__temp_p14_1154 && __temp_p15_1156));
                __temp_p12_1153 = ((!(__temp_p16_1159)));
            }
            
            bool __temp_p12_1162 = ((__temp_p9_1151 && __temp_p12_1153));
            if (__temp_p12_1162)
            {
                throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error("args.item_id: Значение должно быть целым", ((string) (null)))) ));
            }
            
            // After the whole-number check, item_id is read as an int and must be above 0, so 0
            // and -2 are rejected while 1 passes.
            if (haxe.lang.Runtime.compare(((object) (((int) (haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) )) ), ((object) (0) )) <= 0)
            {
                throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error("args.item_id: Значение должно быть больше 0", ((string) (null)))) ));
            }
            
            // time is optional; its checks below apply only when the field exists.
            bool __temp_p17_1165 = global::haxe.root.Reflect.hasField(args, "time");
            bool __temp_p18_1166 = false;
            if (__temp_p17_1165)
            {
                bool __temp_p19_1168 = false;
                object __temp_p20_1169 = haxe.lang.Runtime.getField(args, "time", 1291635725, true);
                __temp_p19_1168 = ((__temp_p20_1169 is double || __temp_p20_1169 is int || __temp_p20_1169 is uint));
                __temp_p18_1166 = ((!(__temp_p19_1168)));
            }
            
            bool __temp_p19_1167 = ((__temp_p17_1165 && __temp_p18_1166));
            if (__temp_p19_1167)
            {
                throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error("args.time: Значение должно быть числом", ((string) (null)))) ));
            }
            
            // A present time must be above 0; for example, 0 throws while 0.5 passes.
            if (__temp_p17_1165 && haxe.lang.Runtime.compare(haxe.lang.Runtime.getField(args, "time", 1291635725, true), ((object) (0) )) <= 0)
            {
                throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error("args.time: Значение должно быть больше 0", ((string) (null)))) ));
            }
            
            // Reads the stored item under the key "map.items.<item_id>", for example
            // "map.items.12" for item_id 12; its type_id selects the definitions used below.
            object obj = global::haxe.root.globals.context.storage.getProperty(haxe.lang.Runtime.concat("map.items.", haxe.lang.Runtime.toString(((int) (haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ))), true);
            string type_id = haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(obj, "type_id", 2027188096, true));
            // props is the result of CopyObject.copyObject on the definition found under map_items
            // and the item's type_id.
            object props = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"map_items", type_id})));
            // The definition must have upgradable set to true; a missing field or false throws,
            // with the item id and type in the message.
            if (!(new haxe.lang.Null<bool>(global::haxe.root.Reflect.hasField(props, "upgradable") && haxe.lang.Null<object>.ofDynamic<bool>(haxe.lang.Runtime.getField(props, "upgradable", 1352267203, true)).value, true).value))
            {
                throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error(haxe.lang.Runtime.concat(haxe.lang.Runtime.concat(haxe.lang.Runtime.concat(haxe.lang.Runtime.concat("Невозможно улучшить объект ", haxe.lang.Runtime.toString(((int) (haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ))), " типа "), type_id), ". Поле upgradable отсутствует или равно false"), ((string) (null)))) ));
            }
            
            // upgradeProps is the definition for the type named by props.upgrade_type, looked up
            // under map_items in the same way.
            object upgradeProps = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"map_items", haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(props, "upgrade_type", 132654205, true))})));
            // The target type must list at least one state, because the duration of its first
            // state is read further down.
            if (((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.lang.Runtime.getField(upgradeProps, "states", 100391234, true)) )))).length == 0)
            {
                throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error(haxe.lang.Runtime.concat(haxe.lang.Runtime.concat(haxe.lang.Runtime.concat(haxe.lang.Runtime.concat("Невозможно улучшить объект ", haxe.lang.Runtime.toString(((int) (haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ))), ". В "), haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(props, "upgrade_type", 132654205, true))), " пустое поле states"), ((string) (null)))) ));
            }
            
            // For evolution items the stored state_id decides the path: 2 lets the upgrade
            // continue as is, 4 first calls completeEvolution with item_id and time and then
            // continues, and any other value throws with that state_id.
            if (string.Equals(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(props, "map_item_type", 1179084291, true)), "evolution"))
            {
                int __temp_state38 = ((int) (haxe.lang.Runtime.getField_f(haxe.lang.Runtime.getField(obj, "state", 67859985, true), "state_id", 1602706569, true)) );
                switch (__temp_state38)
                {
                    case 2:
                    {
                        break;
                    }
                    
                    
                    case 4:
                    {
                        global::haxe.root.globals.context.map.dragons.completeEvolution(((int) (haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ), haxe.lang.Runtime.toDouble(haxe.lang.Runtime.getField(args, "time", 1291635725, true)));
                        break;
                    }
                    
                    
                    default:
                    {
                        int s = __temp_state38;
                        throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error(haxe.lang.Runtime.concat("Невозможно улучшить храм эволюции, когда он не в состоянии ожидания, state_id=", haxe.lang.Runtime.toString(((object) (s) ))), ((string) (null)))) ));
                    }
                    
                }
                
            }
            
            // A magic_lab item can be upgraded only while its state_id is 2; any other value
            // throws.
            if (string.Equals(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(props, "map_item_type", 1179084291, true)), "magic_lab") && ((int) (haxe.lang.Runtime.getField_f(haxe.lang.Runtime.getField(obj, "state", 67859985, true), "state_id", 1602706569, true)) ) != 2)
            {
                throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error(haxe.lang.Runtime.concat("Невозможно улучшить магическую лабораторию, когда она не в состоянии ожидания, state_id=", haxe.lang.Runtime.toString(((int) (haxe.lang.Runtime.getField_f(haxe.lang.Runtime.getField(obj, "state", 67859985, true), "state_id", 1602706569, true)) ))), ((string) (null)))) ));
            }
            
            // A forge item can be upgraded at state_id 2 or 4; any other state_id throws.
            if (string.Equals(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(props, "map_item_type", 1179084291, true)), "forge") && ((int) (haxe.lang.Runtime.getField_f(haxe.lang.Runtime.getField(obj, "state", 67859985, true), "state_id", 1602706569, true)) ) != 2 && ((int) (haxe.lang.Runtime.getField_f(haxe.lang.Runtime.getField(obj, "state", 67859985, true), "state_id", 1602706569, true)) ) != 4)
            {
                throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error(haxe.lang.Runtime.concat("Невозможно улучшить кузницу, когда она не в состоянии ожидания или завершения крафта, state_id=", haxe.lang.Runtime.toString(((int) (haxe.lang.Runtime.getField_f(haxe.lang.Runtime.getField(obj, "state", 67859985, true), "state_id", 1602706569, true)) ))), ((string) (null)))) ));
            }
            
            haxe.lang.Null<int> duration;
            // duration comes from the first entry of the target's states; when that entry has no
            // duration, it has no value and setUpgrade uses 0.
            duration = haxe.lang.Null<object>.ofDynamic<int>(haxe.lang.Runtime.getField(((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.lang.Runtime.getField(upgradeProps, "states", 100391234, true)) )))) [0], "duration", 344854356, true));
            // The upgrade record is written before the purchase and the move below, so those calls
            // run with the record already in storage.
            this.setUpgrade(((int) (haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ), haxe.lang.Runtime.toDouble(haxe.lang.Runtime.getField(args, "time", 1291635725, true)), duration.hasValue ? new haxe.lang.Null<double>(((double) (duration.value) ), true) : new haxe.lang.Null<double>(default(double), false));
            // The cost starts as an empty object, which is what market.buy receives when the
            // target definition has no buy_cost.
            object __temp_stmt40 = new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
            if (global::haxe.root.Reflect.hasField(upgradeProps, "buy_cost"))
            {
                // When the current type has a sell_cost, the charge is
                // ResourcesTools.calcPositiveDiff of the target's buy_cost and that sell_cost;
                // without a sell_cost, the target's buy_cost object is used as it is.
                if (global::haxe.root.Reflect.hasField(props, "sell_cost"))
                {
                    __temp_stmt40 = ResourcesTools.calcPositiveDiff(haxe.lang.Runtime.getField(upgradeProps, "buy_cost", 1017346342, true), haxe.lang.Runtime.getField(props, "sell_cost", 29891930, true));
                }
                else
                {
                    __temp_stmt40 = haxe.lang.Runtime.getField(upgradeProps, "buy_cost", 1017346342, true);
                }
                
                // In either branch, the cost's resources field is then set to buy_cost.resources,
                // or to an empty object when buy_cost has none; this replaces any resources value
                // the diff produced.
                haxe.lang.Runtime.setField(__temp_stmt40, "resources", 967890917, (global::haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(upgradeProps, "buy_cost", 1017346342, true), "resources") ? haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(upgradeProps, "buy_cost", 1017346342, true), "resources", 967890917, true) : new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{})));
            }
            
            // The purchase is made under the current type_id, with an upgrade reason built from
            // that type_id; the real-balance flag is true only when buy_for_real_balance is
            // present and true.
            global::haxe.root.globals.context.market.buy(type_id, __temp_stmt40, global::mimevel.modules._Reason.Reason_Impl_.createUpgrade(type_id), new haxe.lang.Null<bool>(global::haxe.root.Reflect.hasField(args, "buy_for_real_balance") && haxe.lang.Runtime.toBool(haxe.lang.Runtime.getField(args, "buy_for_real_balance", 729106058, true)), true));
            // Moves the item to the given coords, with archipelago_id as both archipelago
            // arguments; it keeps the rotation read from storage and passes true as the last
            // argument.
            global::haxe.root.globals.context.map.items.moveItem(((int) (haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ), haxe.lang.Runtime.getField(args, "coords", 1216652318, true), haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(args, "archipelago_id", 1064340661, true)), haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(args, "archipelago_id", 1064340661, true)), haxe.lang.Runtime.toDouble(haxe.lang.Runtime.getField(args, "time", 1291635725, true)), haxe.lang.Null<object>.ofDynamic<int>(haxe.lang.Runtime.getField(obj, "rotation", 143015230, true)), new haxe.lang.Null<bool>(true, true));
        }
        
        /// <summary>
        /// Stores an object under "map.items.&lt;itemId&gt;.upgrade" with two numeric fields
        /// holding time + duration and time, using 0 when duration has no value; for itemId 12,
        /// time 1000 and duration 60, the key is "map.items.12.upgrade" and the values are 1060 and
        /// 1000.
        /// </summary>
        public virtual void setUpgrade(int itemId, double time, haxe.lang.Null<double> duration)
        {
            double _duration = ((!(duration.hasValue)) ? 0 : duration.value);
            global::haxe.root.globals.context.storage.set_property(haxe.lang.Runtime.concat(haxe.lang.Runtime.concat("map.items.", haxe.lang.Runtime.toString(( itemId ))), ".upgrade"), new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{1680462492, 1930510446}, new double[]{((double) (((time + _duration))) ), time}));
        }
        
        /// <summary>
        /// Returns a new Closure bound to this instance for the hashes paired with setUpgrade and
        /// execute; any other hash falls back to the base class.
        /// </summary>
        public override object __hx_getField(string @field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
        {
            int __temp_hash48 = hash;
            switch (__temp_hash48)
            {
                case 907073818:
                {
                    return new haxe.lang.Closure(this, "setUpgrade", 907073818);
                }
                
                
                case 1275922997:
                {
                    return new haxe.lang.Closure(this, "execute", 1275922997);
                }
                
                
                default:
                {
                    return base.__hx_getField(@field, hash, throwErrors, isCheck, handleProperties);
                }
                
            }
            
        }
        
        /// <summary>
        /// Dispatches by hash; setUpgrade gets its three arguments converted from the dynamic array
        /// as int, double and nullable double, and both known cases return null after the switch.
        /// </summary>
        public override object __hx_invokeField(string @field, int hash, haxe.root.Array dynargs)
        {
            int __temp_hash49 = hash;
            switch (__temp_hash49)
            {
                case 907073818:
                {
                    this.setUpgrade(haxe.lang.Runtime.toInt(dynargs[0]), haxe.lang.Runtime.toDouble(dynargs[1]), haxe.lang.Null<object>.ofDynamic<double>(dynargs[2]));
                    break;
                }
                
                
                case 1275922997:
                {
                    this.execute(dynargs[0]);
                    break;
                }
                
                
                default:
                {
                    return base.__hx_invokeField(@field, hash, dynargs);
                }
                
            }
            
            return null;
        }
        
    }
}
