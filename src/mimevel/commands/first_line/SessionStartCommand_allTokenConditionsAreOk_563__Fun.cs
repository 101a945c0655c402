/*
 * Function object that maps a token condition id to its definition under
 * dragon_tokens.token_conditions, for allTokenConditionsAreOk to pass to Array.map.
 */
namespace mimevel.commands.first_line{
    using System;
    
    public class SessionStartCommand_allTokenConditionsAreOk_563__Fun : global::haxe.lang.Function{
        public static SessionStartCommand_allTokenConditionsAreOk_563__Fun __hx_current;
        
        public SessionStartCommand_allTokenConditionsAreOk_563__Fun() : base(1, 0){
        }
        
        
        public override   object __hx_invoke1_o(double __fn_float1, object __fn_dyn1){
            // When the dynamic argument is undefined, the id comes from the numeric slot converted
            // to a string, so either calling form builds a lookup path.
            string conditionId = ( (( __fn_dyn1 == ((object) (global::haxe.lang.Runtime.undefined) )) ) ? (global::haxe.lang.Runtime.toString(((object) (__fn_float1) ))) : (global::haxe.lang.Runtime.toString(__fn_dyn1)) );
            return global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"dragon_tokens", "token_conditions", conditionId})));
        }
        
    }
}
