/*
 * Compares two dragons by level for sorting, highest level first, reading the levels from the
 * map's dragon registry.
 */
namespace mimevel.modules {
	public class Player_updateLeagueDragonTeam_160__Fun : global::haxe.lang.Function {
		
		public static  global::mimevel.modules.Player_updateLeagueDragonTeam_160__Fun __hx_current;
		public Player_updateLeagueDragonTeam_160__Fun() : base(2, 1) {
			
		}
		
		
		/// <summary>
		/// Returns level(b) minus level(a): with a at level 7 and b at level 3 the result is -4, so
		/// a sorts earlier.
		/// </summary>
		public override   double __hx_invoke2_f(double __fn_float1, object __fn_dyn1, double __fn_float2, object __fn_dyn2) {
			object a = ( (( __fn_dyn1 == ((object) (global::haxe.lang.Runtime.undefined) )) ) ? ((object) (__fn_float1) ) : __fn_dyn1);
			object b = ( (( __fn_dyn2 == ((object) (global::haxe.lang.Runtime.undefined) )) ) ? ((object) (__fn_float2) ) : __fn_dyn2);
			return (global::haxe.root.globals.context.map.dragons.get_level(b) - global::haxe.root.globals.context.map.dragons.get_level(a));
		}
		
		
	}
}
