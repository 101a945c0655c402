/*
 * A two-argument comparator over DragonPowerInfo values that orders by power, highest first. It
 * returns -1 when the first argument has more power, 0 when both are equal and 1 otherwise.
 */
using System.Runtime.CompilerServices;
using mimevel.modules;
using haxe.ds;
using haxe.lang;
namespace mimevel.modules
{
    public class Dragons_getBestDragonsInfoForFight_1884__Fun : global::haxe.lang.Function
    {
        public Dragons_getBestDragonsInfoForFight_1884__Fun() : base(2, 1)
        {
        }
        public override double __hx_invoke2_f(double __fn_float1, object __fn_dyn1, double __fn_float2, object __fn_dyn2)
        {
            // Here b is the second argument and c is the first, so the tests below compare first
            // against second.
            global::mimevel.modules.DragonPowerInfo b = ((global::mimevel.modules.DragonPowerInfo) (global::haxe.lang.Runtime.undefined == __fn_dyn2 ? ((object) (__fn_float2) ) : ((object) (__fn_dyn2)) ) );
            global::mimevel.modules.DragonPowerInfo c = ((global::mimevel.modules.DragonPowerInfo) (global::haxe.lang.Runtime.undefined == __fn_dyn1 ? ((object) (__fn_float1) ) : ((object) (__fn_dyn1)) ) );
            // With powers of 120 and 80, the first test gives -1, so the 120 dragon sorts ahead.
            if (c.power > b.power)
                return -1;
            if (c.power == b.power)
                return 0;
            // Also reached when either power is NaN, because both comparisons above are then
            // false.
            return 1;
        }
        public static global::mimevel.modules.Dragons_getBestDragonsInfoForFight_1884__Fun __hx_current;
    }
}
