/*
 * Wraps a one-argument function that scales a shared base energy regeneration by an item's
 * energy_recover factor. The base sits in a one-element array held by reference, so every call
 * sees a later change to that slot.
 */
namespace mimevel.modules {
	public class Player_calculate_energy_regen_655__Fun : global::haxe.lang.Function {
		
		public Player_calculate_energy_regen_655__Fun(global::haxe.lang.Null<int>[] baseEnergyRegen) : base(1, 0) {
			this.baseEnergyRegen = baseEnergyRegen;
		}
		
		
		public global::haxe.lang.Null<int>[] baseEnergyRegen;
		
		/// <summary>
		/// When energy_recover is present, the result is the product truncated to an int; for
		/// example, 1.5 times 10 gives 15. Otherwise the base is returned unchanged.
		/// </summary>
		public override   object __hx_invoke1_o(double __fn_float1, object __fn_dyn1) {
			object v = ( (( __fn_dyn1 == ((object) (global::haxe.lang.Runtime.undefined) )) ) ? ((object) (__fn_float1) ) : __fn_dyn1);
			if (global::haxe.lang.Null<object>.ofDynamic<double>(((object) (global::haxe.lang.Runtime.getField(v, "energy_recover", ((int) (393305325) ), true)) )).hasValue) {
				return ((int) (((double) (global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(v, "energy_recover", ((int) (393305325) ), true))) ) * ((global::haxe.lang.Null<int>[]) (this.baseEnergyRegen) )[0].@value)) ;
			}
			else {
				return ((global::haxe.lang.Null<int>[]) (this.baseEnergyRegen) )[0].toDynamic();
			}
		}
		
		
	}
}
