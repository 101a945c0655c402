/*
 * Holds one shared one-argument function that returns a record's island_id field;
 * getAvailableIslands maps island definitions through it and caches the instance in __hx_current.
 */
namespace mimevel.modules {
	using global::haxe.lang;
	public class Archipelagos_getAvailableIslands_241__Fun : global::haxe.lang.Function {
		
		public Archipelagos_getAvailableIslands_241__Fun() : base(1, 0) {
		}
		
		
		public static global::mimevel.modules.Archipelagos_getAvailableIslands_241__Fun __hx_current;
		
		public override object __hx_invoke1_o(double __fn_float1, object __fn_dyn1) {
			object island = ( (( __fn_dyn1 == global::haxe.lang.Runtime.undefined )) ? (((object) (__fn_float1) )) : (__fn_dyn1) );
			return global::haxe.lang.Runtime.getField(island, "island_id", ((int) (583992901) ), true);
		}
		
	}
}
