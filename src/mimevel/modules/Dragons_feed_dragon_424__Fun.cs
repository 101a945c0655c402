/*
 * A closure that captures a one-element nullable cost array. For an item it yields the cost scaled
 * by feeding_discount, or the unscaled cost, returned boxed as object.
 */
using System.Runtime.CompilerServices;
using mimevel.modules;
using haxe.ds;
using haxe.lang;
namespace mimevel.modules
{
    public class Dragons_feed_dragon_424__Fun : global::haxe.lang.Function
    {
        public Dragons_feed_dragon_424__Fun(global::haxe.lang.Null<int>[] feed_cost) : base(1, 0)
        {
            this.feed_cost = feed_cost;
        }
        public override object __hx_invoke1_o(double __fn_float1, object __fn_dyn1)
        {
            object b = global::haxe.lang.Runtime.undefined == __fn_dyn1 ? ((object) (__fn_float1) ) : ((object) (__fn_dyn1) );
            // A discount of 0.5 on a cost of 45 gives 22.5, which is truncated to the int 22 and
            // boxed.
            if (global::haxe.lang.Null<object>.ofDynamic<double>(global::haxe.lang.Runtime.getField(b, "feeding_discount", 1511759708, true)).hasValue)
                return ((int) (global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(b, "feeding_discount", 1511759708, true)) * this.feed_cost[0].@value) );
            // With no discount, the captured cost is returned through toDynamic without any
            // scaling.
            return this.feed_cost[0].toDynamic();
        }
        public global::haxe.lang.Null<int>[] feed_cost;
    }
}
