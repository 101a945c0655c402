/*
 * A one-argument predicate closure that captures a skill definition. It reports whether the
 * skill's ElementType equals the given element's element_type, with both values read as integers.
 */
using System.Runtime.CompilerServices;
using mimevel.modules;
using haxe.ds;
using haxe.lang;
namespace mimevel.modules
{
    public class Dragons_DLFUpdateDragonElementsProgress_1812__Fun : global::haxe.lang.Function
    {
        public Dragons_DLFUpdateDragonElementsProgress_1812__Fun(object skill_def) : base(1, 0)
        {
            this.skill_def = skill_def;
        }
        public override object __hx_invoke1_o(double __fn_float1, object __fn_dyn1)
        {
            // The argument arrives either in the dynamic slot or, when that slot holds
            // Runtime.undefined, in the float slot, which is then boxed.
            object a = global::haxe.lang.Runtime.undefined == __fn_dyn1 ? ((object) (__fn_float1) ) : ((object) (__fn_dyn1) );
            return ((int) (global::haxe.lang.Runtime.getField_f(this.skill_def, "ElementType", 1420653430, true)) == ((int) (global::haxe.lang.Runtime.getField_f(a, "element_type", 1294366301, true)) ));
        }
        public object skill_def;
    }
}
