/*
 * A one-argument closure that captures a one-element cost array. For an item it returns that cost
 * scaled by the item's feeding_discount, or the plain cost when the item has no discount.
 */
using System.Runtime.CompilerServices;
using mimevel.modules;
using haxe.ds;
using haxe.lang;
namespace mimevel.modules
{
    public class Dragons_calc_feed_cost_1052__Fun : global::haxe.lang.Function
    {
        public Dragons_calc_feed_cost_1052__Fun(int[] feed_cost) : base(1, 1)
        {
            this.feed_cost = feed_cost;
        }
        public override double __hx_invoke1_f(double __fn_float1, object __fn_dyn1)
        {
            object b = global::haxe.lang.Runtime.undefined == __fn_dyn1 ? ((object) (__fn_float1) ) : ((object) (__fn_dyn1) );
            // With a discount, the product is truncated to int before being returned as double: a
            // discount of 0.75 on a cost of 130 gives 97.5, which becomes 97.
            if (global::haxe.lang.Null<object>.ofDynamic<double>(global::haxe.lang.Runtime.getField(b, "feeding_discount", 1511759708, true)).hasValue)
                return ((int) (global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(b, "feeding_discount", 1511759708, true)) * this.feed_cost[0]) );
            return ((double) (this.feed_cost[0]) );
        }
        public int[] feed_cost;
    }
}
