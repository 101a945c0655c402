/*
 * Handles service commands by their type field. set_group is rejected with an exception, and any
 * other type is only logged, so neither path changes player state.
 */
namespace mimevel.commands.services {
    public class ServiceCommandService : haxe.lang.HxObject {
        public ServiceCommandService(haxe.lang.EmptyObject empty) {
        }
        public ServiceCommandService() {
            mimevel.commands.services.ServiceCommandService.__hx_ctor_mimevel_commands_services_ServiceCommandService(this);
        }
        public static void __hx_ctor_mimevel_commands_services_ServiceCommandService(mimevel.commands.services.ServiceCommandService __hx_this) {
        }
        public virtual void use_result(object service_args, object client_params, double time) {
            // type is converted to a string before comparison. Only the exact value set_group
            // takes this branch, and that branch always ends in the exception below, so no group
            // change is ever applied.
            if (string.Equals(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(service_args, "type", 1292432058, true)), "set_group")){
                object args = haxe.lang.Runtime.getField(service_args, "args", 1081380189, true);
                object group = haxe.lang.Runtime.getField(args, "group", 435467071, false);
                throw haxe.lang.HaxeException.wrap(new haxe.root.@Error("Grop changing is not allowed in runtime (yet)!", null));
            }
            else {
                // An unsupported type is logged through env.log and the call returns normally,
                // leaving player state untouched.
                haxe.root.globals.context.env.log(haxe.lang.Runtime.concat(haxe.lang.Runtime.concat("ServiceCommand with type ", haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(service_args, "type", 1292432058, true))), " is not supported!"));
            }
            
        }
        
        /// <summary>
        /// Exposes use_result to the runtime by hash as a Closure bound to this instance; other
        /// fields go to the base class.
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
        /// A dynamic call runs use_result with positional args (service_args, client_params, time)
        /// and returns null.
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
