/*
 * Credits a sharing reward to the player. use_result requires service_args.data.reward and checks
 * that each of energy, food, game_balance, real_balance and xp, when present, holds a whole
 * number. It then passes the reward object unchanged to change_resource_balance with the sharing
 * reason. Every check throws before the balance change, so a bad field leaves the player
 * untouched. Other keys in the reward are not checked and go through as they are.
 */
namespace mimevel.commands.services {
    public class SharingService : haxe.lang.HxObject {
        public SharingService(haxe.lang.EmptyObject empty) {
        }
        public SharingService() {
            mimevel.commands.services.SharingService.__hx_ctor_mimevel_commands_services_SharingService(this);
        }
        public static void __hx_ctor_mimevel_commands_services_SharingService(mimevel.commands.services.SharingService __hx_this) {
        }
        /// <summary>
        /// client_params and time are not read. data and data.reward are required, while the five
        /// known resource keys are optional but must be whole numbers when present.
        /// </summary>
        public virtual void use_result(object service_args, object client_params, double time) {
            if (!haxe.root.Reflect.hasField(service_args, "data")){
                throw haxe.lang.HaxeException.wrap(new haxe.root.@Error("service_args.data: Отсутствует обязательное поле : data", null));
            }
            
            // data is checked first because reward is looked up through it; a missing reward
            // throws before any resource check runs.
            if (!haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(service_args, "data", 1113806378, true), "reward")){
                throw haxe.lang.HaxeException.wrap(new haxe.root.@Error("service_args.data.reward: Отсутствует обязательное поле : reward", null));
            }
            
            {
                // tmp is whether energy exists, tmp4 whether it is not an int, and tmp5 whether it
                // is also not a whole-valued number. The throw fires only when all three hold, so
                // 5 and 5.0 pass while 5.5 or "5" fail.
                bool tmp = haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(service_args, "data", 1113806378, true), "reward", 186260335, true), "energy");
                bool tmp1 = false;
                if (tmp) {
                    bool tmp2 = false;
                    object tmp3 = haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(service_args, "data", 1113806378, true), "reward", 186260335, true), "energy", 2067310792, true);
                    tmp2 = (false || (tmp3 is int || tmp3 is uint || haxe.lang.Runtime.isInt(tmp3)));
                    bool tmp4 = !(tmp2);
                    bool tmp5 = false;
                    if (tmp4) {
                        bool tmp6 = false;
                        object tmp7 = haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(service_args, "data", 1113806378, true), "reward", 186260335, true), "energy", 2067310792, true);
                        // int and uint count as numeric here too, although an int value already
                        // left tmp4 false and never reaches this line.
                        tmp6 = (false || (tmp7 is double || (tmp7 is int || tmp7 is uint)));
                        bool tmp8 = false;
                        if (tmp6) {
                            // "% 1" is taken on the double value, so any number that reaches it
                            // passes only when it has no fractional part.
                            tmp8 = haxe.lang.Runtime.toDouble(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(service_args, "data", 1113806378, true), "reward", 186260335, true), "energy", 2067310792, true)) % 1 == 0;
                        }
                        
                        bool tmp9 = (tmp6 && tmp8);
                        tmp5 = !(tmp9);
                    }
                    
                    // tmp1 carries the combined "not an int and not whole" result out of the
                    // presence check, so an absent key leaves it false.
                    bool tmp10 = (tmp4 && tmp5);
                    tmp1 = tmp10;
                }
                
                bool tmp11 = (tmp && tmp1);
                if (tmp11){
                    throw haxe.lang.HaxeException.wrap(new haxe.root.@Error("service_args.data.reward.energy: Значение должно быть целым", null));
                }
                
            }
            
            {
                // Food gets the same three-step test: present, not an int, and not a number with a
                // zero fraction. So 40 passes and 40.25 throws.
                bool tmp12 = haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(service_args, "data", 1113806378, true), "reward", 186260335, true), "food");
                bool tmp13 = false;
                if (tmp12) {
                    bool tmp14 = false;
                    object tmp15 = haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(service_args, "data", 1113806378, true), "reward", 186260335, true), "food", 1136680606, true);
                    tmp14 = (false || (tmp15 is int || tmp15 is uint || haxe.lang.Runtime.isInt(tmp15)));
                    bool tmp16 = !(tmp14);
                    bool tmp17 = false;
                    if (tmp16) {
                        bool tmp18 = false;
                        object tmp19 = haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(service_args, "data", 1113806378, true), "reward", 186260335, true), "food", 1136680606, true);
                        tmp18 = (false || (tmp19 is double || (tmp19 is int || tmp19 is uint)));
                        bool tmp20 = false;
                        if (tmp18) {
                            tmp20 = haxe.lang.Runtime.toDouble(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(service_args, "data", 1113806378, true), "reward", 186260335, true), "food", 1136680606, true)) % 1 == 0;
                        }
                        
                        bool tmp21 = (tmp18 && tmp20);
                        tmp17 = !(tmp21);
                    }
                    
                    bool tmp22 = (tmp16 && tmp17);
                    tmp13 = tmp22;
                }
                
                bool tmp23 = (tmp12 && tmp13);
                if (tmp23){
                    throw haxe.lang.HaxeException.wrap(new haxe.root.@Error("service_args.data.reward.food: Значение должно быть целым", null));
                }
                
            }
            
            {
                // game_balance follows the same rule. An absent key skips the check entirely,
                // because a false tmp24 keeps tmp35 false.
                bool tmp24 = haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(service_args, "data", 1113806378, true), "reward", 186260335, true), "game_balance");
                bool tmp25 = false;
                if (tmp24) {
                    bool tmp26 = false;
                    object tmp27 = haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(service_args, "data", 1113806378, true), "reward", 186260335, true), "game_balance", 1048915087, true);
                    tmp26 = (false || (tmp27 is int || tmp27 is uint || haxe.lang.Runtime.isInt(tmp27)));
                    bool tmp28 = !(tmp26);
                    bool tmp29 = false;
                    if (tmp28) {
                        bool tmp30 = false;
                        object tmp31 = haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(service_args, "data", 1113806378, true), "reward", 186260335, true), "game_balance", 1048915087, true);
                        tmp30 = (false || (tmp31 is double || (tmp31 is int || tmp31 is uint)));
                        bool tmp32 = false;
                        // A double such as 100.0 passes here because 100.0 % 1 == 0.
                        if (tmp30) {
                            tmp32 = haxe.lang.Runtime.toDouble(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(service_args, "data", 1113806378, true), "reward", 186260335, true), "game_balance", 1048915087, true)) % 1 == 0;
                        }
                        
                        bool tmp33 = (tmp30 && tmp32);
                        tmp29 = !(tmp33);
                    }
                    
                    bool tmp34 = (tmp28 && tmp29);
                    tmp25 = tmp34;
                }
                
                bool tmp35 = (tmp24 && tmp25);
                if (tmp35){
                    throw haxe.lang.HaxeException.wrap(new haxe.root.@Error("service_args.data.reward.game_balance: Значение должно быть целым", null));
                }
                
            }
            
            {
                // real_balance uses the same whole-number rule; a value like 2.5 throws with the
                // field path in the message.
                bool tmp36 = haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(service_args, "data", 1113806378, true), "reward", 186260335, true), "real_balance");
                bool tmp37 = false;
                if (tmp36) {
                    bool tmp38 = false;
                    object tmp39 = haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(service_args, "data", 1113806378, true), "reward", 186260335, true), "real_balance", 1448398843, true);
                    tmp38 = (false || (tmp39 is int || tmp39 is uint || haxe.lang.Runtime.isInt(tmp39)));
                    bool tmp40 = !(tmp38);
                    bool tmp41 = false;
                    if (tmp40) {
                        bool tmp42 = false;
                        object tmp43 = haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(service_args, "data", 1113806378, true), "reward", 186260335, true), "real_balance", 1448398843, true);
                        tmp42 = (false || (tmp43 is double || (tmp43 is int || tmp43 is uint)));
                        bool tmp44 = false;
                        if (tmp42) {
                            tmp44 = haxe.lang.Runtime.toDouble(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(service_args, "data", 1113806378, true), "reward", 186260335, true), "real_balance", 1448398843, true)) % 1 == 0;
                        }
                        
                        bool tmp45 = (tmp42 && tmp44);
                        tmp41 = !(tmp45);
                    }
                    
                    bool tmp46 = (tmp40 && tmp41);
                    tmp37 = tmp46;
                }
                
                bool tmp47 = (tmp36 && tmp37);
                if (tmp47){
                    throw haxe.lang.HaxeException.wrap(new haxe.root.@Error("service_args.data.reward.real_balance: Значение должно быть целым", null));
                }
                
            }
            
            {
                // xp is the last key checked. Once this block passes, each of the five optional
                // keys is either absent or a whole number.
                bool tmp48 = haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(service_args, "data", 1113806378, true), "reward", 186260335, true), "xp");
                bool tmp49 = false;
                if (tmp48) {
                    bool tmp50 = false;
                    object tmp51 = haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(service_args, "data", 1113806378, true), "reward", 186260335, true), "xp", 26872, true);
                    tmp50 = (false || (tmp51 is int || tmp51 is uint || haxe.lang.Runtime.isInt(tmp51)));
                    bool tmp52 = !(tmp50);
                    bool tmp53 = false;
                    if (tmp52) {
                        bool tmp54 = false;
                        object tmp55 = haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(service_args, "data", 1113806378, true), "reward", 186260335, true), "xp", 26872, true);
                        tmp54 = (false || (tmp55 is double || (tmp55 is int || tmp55 is uint)));
                        bool tmp56 = false;
                        if (tmp54) {
                            tmp56 = haxe.lang.Runtime.toDouble(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(service_args, "data", 1113806378, true), "reward", 186260335, true), "xp", 26872, true)) % 1 == 0;
                        }
                        
                        bool tmp57 = (tmp54 && tmp56);
                        tmp53 = !(tmp57);
                    }
                    
                    bool tmp58 = (tmp52 && tmp53);
                    tmp49 = tmp58;
                }
                
                bool tmp59 = (tmp48 && tmp49);
                if (tmp59){
                    throw haxe.lang.HaxeException.wrap(new haxe.root.@Error("service_args.data.reward.xp: Значение должно быть целым", null));
                }
                
            }
            
            // data.reward is read again and passed as the change object itself. Any extra keys it
            // carries reach change_resource_balance without checks, under the reason from
            // CreateSharing.
            haxe.root.globals.context.player.change_resource_balance(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(service_args, "data", 1113806378, true), "reward", 186260335, true), true, mimevel.modules._Reason.Reason_Impl_.CreateSharing(), null, new haxe.lang.Null<bool>(true, true));
        }
        
        /// <summary>
        /// Exposes only use_result to the runtime by hash; other names fall through to the base
        /// class.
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
        /// A dynamic call runs use_result with positional args and returns null; other hashes go to
        /// the base class.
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
