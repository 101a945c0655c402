/*
 * Validates a breeding request made of two dragon ids and an item id, then runs breeding on the
 * map's dragons module and refreshes the tournament's team power. execute checks id_1, id_2 and
 * item_id in that order: each is required and must be whole, and item_id must also be above 0. It
 * then checks an optional positive numeric time. Only after every check passes does it call
 * breed_dragon and then updateDragonsTeamPower, so a rejected request reaches neither call.
 */
using System;
using haxe.lang;

namespace mimevel.commands.first_line {
    public class BreedDragonCommand : global::haxe.lang.HxObject, global::haxe.lang.IHxObject, global::haxe.lang.IGenericObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object> {
        
        public BreedDragonCommand(global::haxe.lang.EmptyObject empty) {
        }
        
        /// <summary>
        /// Calls the empty static __hx_ctor; the EmptyObject constructor does not.
        /// </summary>
        public BreedDragonCommand() {
            unchecked {
                global::mimevel.commands.first_line.BreedDragonCommand.__hx_ctor_mimevel_commands_first_line_BreedDragonCommand(this);
            }
        }
        
        public static void __hx_ctor_mimevel_commands_first_line_BreedDragonCommand(global::mimevel.commands.first_line.BreedDragonCommand __hx_this) {
        }
        
        /// <summary>
        /// Returns this; T_c plays no part.
        /// </summary>
        public virtual object mimevel_core_ICommand_cast<T_c>() {
            unchecked {
                return this;
            }
        }
        
        /// <summary>
        /// The same two-step integer test is applied to id_1, id_2 and item_id. A value passes if
        /// the runtime treats it as an int, or else if it is a double whose remainder by 1 is 0.
        /// </summary>
        public virtual void execute(object args) {
            unchecked {
                if (! ( (global::haxe.root.Reflect.hasField(args, "id_1")) )) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.id_1: Отсутствует обязательное поле : id_1", default(string)));
                }
                // firstIsInt covers a boxed int or uint and whatever Runtime.isInt accepts; the
                // double path below runs only when that test fails.
                bool firstIsInt = false;
                object firstId = global::haxe.lang.Runtime.getField(args, "id_1", 1169398669, true);
                firstIsInt = ( ( firstId is int ) || ( firstId is uint ) || global::haxe.lang.Runtime.isInt(firstId) );
                bool firstNotInt = !(firstIsInt);
                bool firstNotWhole = false;
                if (firstNotInt) {
                    bool firstIsNumber = false;
                    object firstValue = global::haxe.lang.Runtime.getField(args, "id_1", 1169398669, true);
                    firstIsNumber = ( ( firstValue is double ) || ( ( firstValue is int ) || ( firstValue is uint ) ) );
                    bool firstIsWhole = false;
                    if (firstIsNumber) {
                        // % 1 is taken on the double value here, so a number such
                        // as 2.5 is rejected at this step.
                        firstIsWhole = ( ( global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "id_1", 1169398669, true)) % 1 ) == 0 );
                    }
                    bool firstWholeNumber = (firstIsNumber && firstIsWhole);
                    firstNotWhole = !(firstWholeNumber);
                }
                // Throws only when the value is neither int-like nor a whole number. So 4.0 as a
                // double is accepted, while 4.2 or the string "4" is rejected.
                bool invalidFirst = (firstNotInt && firstNotWhole);
                if (invalidFirst) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.id_1: Значение должно быть целым", default(string)));
                }
                if (! ( (global::haxe.root.Reflect.hasField(args, "id_2")) )) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.id_2: Отсутствует обязательное поле : id_2", default(string)));
                }
                // Same validation as id_1, with id_2's own error text; id_2 gets no sign check.
                bool secondIsInt = false;
                object secondId = global::haxe.lang.Runtime.getField(args, "id_2", 1169398670, true);
                secondIsInt = ( ( secondId is int ) || ( secondId is uint ) || global::haxe.lang.Runtime.isInt(secondId) );
                bool secondNotInt = !(secondIsInt);
                bool secondNotWhole = false;
                if (secondNotInt) {
                    bool secondIsNumber = false;
                    object secondValue = global::haxe.lang.Runtime.getField(args, "id_2", 1169398670, true);
                    secondIsNumber = ( ( secondValue is double ) || ( ( secondValue is int ) || ( secondValue is uint ) ) );
                    bool secondIsWhole = false;
                    if (secondIsNumber) {
                        secondIsWhole = ( ( global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "id_2", 1169398670, true)) % 1 ) == 0 );
                    }
                    bool secondWholeNumber = (secondIsNumber && secondIsWhole);
                    secondNotWhole = !(secondWholeNumber);
                }
                bool invalidSecond = (secondNotInt && secondNotWhole);
                if (invalidSecond) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.id_2: Значение должно быть целым", default(string)));
                }
                if (! ( (global::haxe.root.Reflect.hasField(args, "item_id")) )) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Отсутствует обязательное поле : item_id", default(string)));
                }
                // item_id goes through the same integer test and then, unlike the two dragon ids,
                // through a sign check.
                bool itemIsInt = false;
                object itemId = global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true);
                itemIsInt = ( ( itemId is int ) || ( itemId is uint ) || global::haxe.lang.Runtime.isInt(itemId) );
                bool itemNotInt = !(itemIsInt);
                bool itemNotWhole = false;
                if (itemNotInt) {
                    bool itemIsNumber = false;
                    object itemValue = global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true);
                    itemIsNumber = ( ( itemValue is double ) || ( ( itemValue is int ) || ( itemValue is uint ) ) );
                    bool itemIsWhole = false;
                    if (itemIsNumber) {
                        itemIsWhole = ( ( global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true)) % 1 ) == 0 );
                    }
                    bool itemWholeNumber = (itemIsNumber && itemIsWhole);
                    itemNotWhole = !(itemWholeNumber);
                }
                bool invalidItem = (itemNotInt && itemNotWhole);
                if (invalidItem) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть целым", default(string)));
                }
                // item_id is read as a float and cast to int before the comparison, so after the
                // whole-number test this compares the integer itself: 1 passes, while 0 and -3
                // throw.
                if (( global::haxe.lang.Runtime.compare(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ), 0) <= 0 )) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть больше 0", default(string)));
                }
                // time is optional; when present it must be a double, int or uint and greater than
                // 0.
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
                if (hasTime && ( global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), 0) <= 0 )) {
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", default(string)));
                }
                // breed_dragon takes item_id first, then id_1 and id_2, each cast to int, and time
                // as a double. This argument order differs from the order of the checks above.
                global::haxe.root.globals.context.map.dragons.breed_dragon(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ), ((int) (global::haxe.lang.Runtime.getField_f(args, "id_1", 1169398669, true)) ), ((int) (global::haxe.lang.Runtime.getField_f(args, "id_2", 1169398670, true)) ), global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)));
                // Runs after breed_dragon, so the team power is computed from the state breeding
                // leaves behind; if breed_dragon throws, this call is never reached.
                global::haxe.root.globals.context.player.tournament.updateDragonsTeamPower();
            }
        }
        
        /// <summary>
        /// Returns a Closure over this for the execute hash and defers every other field to the
        /// base lookup.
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
        /// Invokes execute with dynargs[0] and returns null; unmatched hashes go to the base
        /// implementation.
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
