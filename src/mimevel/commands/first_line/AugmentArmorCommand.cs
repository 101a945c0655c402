/*
 * Validates an armor augmentation request and hands it to the map's dragons armors module. execute
 * requires sacrifice_ids and an integer target_id, then checks an optional positive numeric time.
 * It then calls augmentArmor with the target, the sacrifice list cast to an int array, a
 * real-balance flag and the time. The checks run in a fixed order and each failure throws a
 * wrapped haxe Error, so the first missing or bad field is the one reported.
 */
using System;
using haxe.lang;

namespace mimevel.commands.first_line {
    public class AugmentArmorCommand : global::haxe.lang.HxObject, global::haxe.lang.IHxObject, global::haxe.lang.IGenericObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object> {
        
        public AugmentArmorCommand(global::haxe.lang.EmptyObject empty) {
        }
        
        /// <summary>
        /// Delegates to the static __hx_ctor, whose body is empty.
        /// </summary>
        public AugmentArmorCommand() {
            unchecked {
                global::mimevel.commands.first_line.AugmentArmorCommand.__hx_ctor_mimevel_commands_first_line_AugmentArmorCommand(this);
            }
        }
        
        public static void __hx_ctor_mimevel_commands_first_line_AugmentArmorCommand(global::mimevel.commands.first_line.AugmentArmorCommand __hx_this) {
        }
        
        /// <summary>
        /// Returns this for every T_c.
        /// </summary>
        public virtual object mimevel_core_ICommand_cast<T_c>() {
            unchecked {
                return this;
            }
        }
        
        public virtual void execute(object args) {
            unchecked {
                // sacrifice_ids is only checked for presence here; its element types are not
                // checked before it is cast to an int array at the call below.
                if (! ( (global::haxe.root.Reflect.hasField(args, "sacrifice_ids")) )) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.sacrifice_ids: Отсутствует обязательное поле : sacrifice_ids", default(string)));
                }
                if (! ( (global::haxe.root.Reflect.hasField(args, "target_id")) )) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.target_id: Отсутствует обязательное поле : target_id", default(string)));
                }
                // target_id passes if the runtime treats it as an int (boxed int, uint, or
                // Runtime.isInt). Otherwise it must be a numeric value with no fractional part.
                // For example, 7.0 as a double passes the second test, while "7" as a string fails
                // both.
                bool targetIsInt = false;
                object targetId = global::haxe.lang.Runtime.getField(args, "target_id", 1765779273, true);
                targetIsInt = ( ( targetId is int ) || ( targetId is uint ) || global::haxe.lang.Runtime.isInt(targetId) );
                bool targetNotInt = !(targetIsInt);
                bool targetNotWhole = false;
                if (targetNotInt) {
                    bool targetIsNumber = false;
                    object targetValue = global::haxe.lang.Runtime.getField(args, "target_id", 1765779273, true);
                    targetIsNumber = ( ( targetValue is double ) || ( ( targetValue is int ) || ( targetValue is uint ) ) );
                    bool targetIsWhole = false;
                    if (targetIsNumber) {
                        // The % 1 is taken on the double value, so 3.5 gives 0.5
                        // here and fails this test.
                        targetIsWhole = ( ( global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "target_id", 1765779273, true)) % 1 ) == 0 );
                    }
                    bool targetWholeNumber = (targetIsNumber && targetIsWhole);
                    targetNotWhole = !(targetWholeNumber);
                }
                // Throws only when both tests fail; a value that passes either route is accepted
                // and later cast to int.
                bool invalidTarget = (targetNotInt && targetNotWhole);
                if (invalidTarget) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.target_id: Значение должно быть целым", default(string)));
                }
                // time is optional; when present it must be numeric and greater than 0.
                bool hasTime = global::haxe.root.Reflect.hasField(args, "time");
                bool timeNotNumber = false;
                if (hasTime) {
                    bool timeIsNumber = false;
                    object time = global::haxe.lang.Runtime.getField(args, "time", 1291635725, true);
                    timeIsNumber = ( ( time is double ) || ( ( time is int ) || ( time is uint ) ) );
                    timeNotNumber = !(timeIsNumber);
                }
                bool invalidTime = (hasTime && timeNotNumber);
                if (invalidTime) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", default(string)));
                }
                // This comparison runs only when "time" is present.
                if (( hasTime && ( global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), 0) <= 0 ) )) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", default(string)));
                }
                // Arguments in order: target_id read as a float and cast to int, sacrifice_ids
                // cast from the dynamic Array to Array<int>, the for_real_balance flag, and time
                // as a double. The flag is false when the field is absent, because hasField
                // short-circuits before the Null conversion reads it.
                global::haxe.root.globals.context.map.dragons.armors.augmentArmor(((int) (global::haxe.lang.Runtime.getField_f(args, "target_id", 1765779273, true)) ), ((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(args, "sacrifice_ids", 260152682, true)) ))) ), ( global::haxe.root.Reflect.hasField(args, "for_real_balance") && global::haxe.lang.Null<object>.ofDynamic<bool>(global::haxe.lang.Runtime.getField(args, "for_real_balance", 1614621233, true)).value ), global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)));
            }
        }
        
        /// <summary>
        /// The execute hash yields a Closure bound to this; anything else is resolved by HxObject.
        /// </summary>
        public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
            unchecked {
                int fieldHash = hash;
                if (( fieldHash == 1275922997 )) {
                    return ((object) (new global::haxe.lang.Closure(this, "execute", 1275922997)) );
                }
            }
            return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
        }
        
        /// <summary>
        /// Dynamic call path: it forwards dynargs[0] to execute and returns null, and sends other
        /// hashes to the base class.
        /// </summary>
        public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs) {
            unchecked {
                int fieldHash = hash;
                if (( fieldHash == 1275922997 )) {
                    this.execute(dynargs[0]);
                    return null;
                }
            }
            return base.__hx_invokeField(field, hash, dynargs);
        }
        
    }
}
