/*
 * Produces pseudo-random numbers from a seed kept in storage at "options.random_seed", using a
 * linear congruential step. generate_from_seed computes one step and returns both the result and
 * the next seed. get_random reads the seed, runs that step, and writes the next seed back, so
 * successive calls give a repeatable sequence for a given starting seed.
 */
using System;
using haxe.root;
using haxe.lang;

namespace mimevel.modules {
    public class Random : HxObject {
        public Random(EmptyObject empty) {
        }

        public Random() {
            __hx_ctor_mimevel_modules_Random(this);
        }

        public static void __hx_ctor_mimevel_modules_Random(Random __hx_this) {
        }

        /// <summary>
        /// Each call advances the stored seed, so two calls in a row give different values.
        /// Restoring the seed repeats the sequence.
        /// </summary>
        public virtual double get_random() {
            object r = this.generate_from_seed(global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("options.random_seed", true)));
            global::haxe.root.globals.context.storage.set_property("options.random_seed", ((object) (global::haxe.lang.Runtime.getField_f(r, "next_seed", 326716285, true)) ));
            return global::haxe.lang.Runtime.getField_f(r, "result", 142895325, true);
        }

        /// <summary>
        /// Computes (seed × 9301 + 49297) mod 233280. That value becomes next_seed, and result is
        /// the same value divided by 233280, which lies in [0, 1) for a nonnegative seed. For
        /// example, seed 1 gives 58598, so result ≈ 0.2512 and next_seed = 58598.
        /// </summary>
        public virtual object generate_from_seed(double seed) {
            double res = (((seed * 9301 )) + 49297) % 233280;
            return new DynamicObject(new int[0], new object[0], new int[]{142895325, 326716285}, new double[]{((res) / 233280), res});
        }

        public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
            int __temp_hash4 = hash;
            switch (__temp_hash4) {
                case 672567756:
                {
                    return new global::haxe.lang.Closure(this, "get_random", 672567756);
                }
                case 744155868:
                {
                    return new global::haxe.lang.Closure(this, "generate_from_seed", 744155868);
                }
            }
            return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
        }
        
        public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs) {
            int __temp_hash5 = hash;
            switch (__temp_hash5) {
                case 672567756:
                {
                    return this.get_random();
                }
                case 744155868:
                {
                    return this.generate_from_seed(global::haxe.lang.Runtime.toDouble(dynargs[0]));
                }
                default:
                {
                    return base.__hx_invokeField(field, hash, dynargs);
                }
            }
        }
    }
}
