/*
 * Comparator that sorts DLFTournamentRewardService rewards ascending by required_count, reading
 * both arguments as dynamic objects.
 */
using haxe.lang;
using mimevel.modules;

namespace mimevel.commands.services
{
	public class DLFTournamentRewardService_use_result_40__Fun : Function
	{
		#region GENERATED_CODE
		public DLFTournamentRewardService_use_result_40__Fun() : base(2, 1)
		{
		}
		
		public static DLFTournamentRewardService_use_result_40__Fun __hx_current;
		
		/// <summary>
		/// The undefined marker means a value came in the float slot. The result is left minus
		/// right, so 3 against 10 gives -7.
		/// </summary>
		public override   double __hx_invoke2_f(double __fn_float1, object __fn_dyn1, double __fn_float2, object __fn_dyn2)
		{
			object right = ( (__fn_dyn2 == haxe.lang.Runtime.undefined) ? ((object) (__fn_float2) ) : __fn_dyn2 );
			object left = ( (__fn_dyn1 == haxe.lang.Runtime.undefined) ? ((object) (__fn_float1) ) : __fn_dyn1 );
			return ( ((int) (haxe.lang.Runtime.getField_f(left, "required_count", 82243247, true)) ) - ((int) (haxe.lang.Runtime.getField_f(right, "required_count", 82243247, true)) ) );
		}
		
		#endregion
	}
}
