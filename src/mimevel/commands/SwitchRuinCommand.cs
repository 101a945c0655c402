/*
 * Replaces one ruin item on the map with a different ruin of the same map_item_type, picked at
 * random among those allowed at the player's level. The constructor fills _ruins once from the
 * "ruin_buildings" definitions, and getNextRuin and isAvailable both read its "buildings" table.
 * execute validates args, reads the stored item at "map.items.<item_id>", looks up that item's
 * definition to learn its map_item_type, and picks the successor. It then removes the old item and
 * adds the new ruin at the same coords with the given archipelago_id and time. A failed check, a
 * missing item or an empty candidate list throws before removeItem runs.
 */
using System;
using haxe.lang;
using mimevel.core;

namespace mimevel.commands {
    public class SwitchRuinCommand : HxObject, IHxObject, IGenericObject, ICommand, ICommand<object> {
        public SwitchRuinCommand(EmptyObject empty) {
        }
        public SwitchRuinCommand() {
            __hx_ctor_mimevel_commands_SwitchRuinCommand(this);
        }

        public static void __hx_ctor_mimevel_commands_SwitchRuinCommand(global::mimevel.commands.SwitchRuinCommand __hx_this) {
            // _ruins is set only here, from the "ruin_buildings" definition, and later reads
            // expect it to hold a "buildings" object keyed by ruin type id.
            __hx_this._ruins = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"ruin_buildings"})));
        }

        virtual public object mimevel_core_ICommand_cast<T_c>() {
            return this;
        }

        /// <summary>
        /// The checks run in order archipelago_id, item_id, time; the first failure throws, and
        /// nothing on the map changes until all of them pass.
        /// </summary>
        virtual public void execute(object args) {
            if (!(global::haxe.root.Reflect.hasField(args, "archipelago_id"))) {
                throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.archipelago_id: Отсутствует обязательное поле : archipelago_id", default(string)))) );
            }

            if (!(( ((global::haxe.lang.Runtime.getField(args, "archipelago_id", (int)(1064340661), true)) is string) ))) {
                throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.archipelago_id: Значение должно быть строкой", default(string)))) );
            }

            if (!(global::haxe.root.Reflect.hasField(args, "item_id"))) {
                throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Отсутствует обязательное поле : item_id", default(string)))) );
            }

            // item_id passes outright if it is an int, a uint or something Runtime.isInt accepts.
            // Otherwise it must be a double with no fraction, so 7.0 passes and 7.5 throws as not
            // whole.
            bool isInt = false;
            object item_id = global::haxe.lang.Runtime.getField(args, "item_id", (int)(1602280135), true);
            isInt = item_id is int || item_id is uint || global::haxe.lang.Runtime.isInt(item_id);
            bool notInt = !(isInt);
            bool notWhole = default(bool);
            if (notInt) {
                bool isNumber = false;
                object item_id_value = global::haxe.lang.Runtime.getField(args, "item_id", (int)(1602280135), true);
                isNumber = item_id_value is double || (item_id_value is int || item_id_value is uint);
                bool whole = false;
                if (isNumber) {
                    // The modulo is taken on the double value, so only whole numbers pass here, e.g.
                    // 3.5 % 1 is 0.5 and fails.
                    whole = global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "item_id", (int)(1602280135), true)) % 1 == 0;
                }

                notWhole = !(isNumber && whole);
            } else {
                notWhole = false;
            }

            if (notWhole) {
                throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть целым", default(string)))) );
            }

            // The value is read as a double and truncated to int before the comparison, so 0 or
            // any negative id throws.
            if (((bool) ((global::haxe.lang.Runtime.compare(((object) (((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", (int)(1602280135), true))) )), ((object) (0) )) <= 0)) )) {
                throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть больше 0", default(string)))) );
            }

            bool badTime = default(bool);
            if (global::haxe.root.Reflect.hasField(args, "time")) {
                object time = global::haxe.lang.Runtime.getField(args, "time", (int)(1291635725), true);
                badTime = !(time is double || (time is int || time is uint));
            } else {
                badTime = false;
            }

            if (badTime) {
                throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", default(string)))) );
            }

            if (global::haxe.root.Reflect.hasField(args, "time") && ((bool) ((global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", (int)(1291635725), true), ((object) (((int) (0) )) )) <= 0)) )) {
                throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", default(string)))) );
            }

            // The storage key joins "map.items." with the integer id, e.g. item_id 12 gives
            // "map.items.12". If no such entry exists, the method throws with that id in the
            // message.
            if (!(( global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((object) (((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", (int)(1602280135), true))) )))))) )) {
                int missing_id = ((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", (int)(1602280135), true)) );
                throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Невозможно найти объект с существующим item_id=", global::haxe.lang.Runtime.toString(((object) (missing_id) ))), " для удаления"), default(string)))) );
            }

            object item = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((object) (((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", (int)(1602280135), true))) )))), true);
            // The item's type_id selects its definition under "map_items", and that definition's
            // map_item_type decides which group of ruins the replacement is drawn from.
            object ruin = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(item, "type_id", (int)(2027188096), true))})));
            // The replacement is chosen before removeItem, so if no candidate exists the throw in
            // getNextRuin leaves the old item in place.
            string new_ruin = this.getNextRuin(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(ruin, "map_item_type", (int)(1179084291), true)), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(item, "type_id", (int)(2027188096), true)));
            // coords is read before the old item is removed, and the new ruin is placed at that
            // same position.
            object coords = global::haxe.lang.Runtime.getField(item, "coords", (int)(1216652318), true);
            global::haxe.root.globals.context.map.items.removeItem(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", (int)(1602280135), true)) ), null);
            // The new ruin takes archipelago_id from args and time converted to a double; the last
            // argument is left at its default.
            global::haxe.root.globals.context.map.items.addItem(new_ruin, coords, global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "archipelago_id", (int)(1064340661), true)), global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", (int)(1291635725), true)), default(global::haxe.lang.Null<int>));
        }


        /// <summary>
        /// Walks the buildings keys in orderedKeys order and collects each key whose map_item_type
        /// equals ruin_type, that is not old_ruin and that isAvailable allows at the player's
        /// level. Matches are stored under the string keys "0", "1", "2" and so on, while iter
        /// counts them. One of them is then returned by index. Example: with three matches, iter
        /// ends at 3.
        /// </summary>
        virtual public string getNextRuin(string ruin_type, string old_ruin) {
            global::haxe.lang.DynamicObject available_ruins = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
            // A player with no stored "player.level" is treated as level 0.
            int level = ( global::haxe.root.globals.context.storage.has_property("player.level") ) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : 0;
            int iter = 0;
            global::haxe.root.Array<object> orderedKeys = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(global::haxe.lang.Runtime.getField(this._ruins, "buildings", (int)(2065580927), true));
            int index = 0;
            while (( index < orderedKeys.length )) {
                string key = global::haxe.lang.Runtime.toString(orderedKeys[index]);
                index++;
                // Excluding old_ruin means the result always differs from the current ruin; if
                // old_ruin is the only matching type at this level, the list stays empty.
                if ((string.Equals(ruin_type, global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.root.Reflect.@field(global::haxe.lang.Runtime.getField(this._ruins, "buildings", (int)(2065580927), true), key), "map_item_type", (int)(1179084291), true))) && ( !(string.Equals(key, old_ruin)) && this.isAvailable(key, level) ))) {
                    global::haxe.root.Reflect.setField(available_ruins, global::haxe.root.Std.@string(((object) (iter) )), key);
                    iter = ( iter + 1 );
                }

            }

            // With no candidates the method throws, and the message includes the level that was
            // used.
            if (( global::haxe.root.Reflect.fields(available_ruins).length == 0 )) {
                throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Не найдена руйна для подмены, для игрока с уровнем: ", global::haxe.lang.Runtime.toString(((object) (level) ))), "."), default(string)))) );
            }

            // The index is get_random() times the count, truncated to int. Example: three
            // candidates and a random value of 0.5 give 1.5, truncated to 1, so the key "1" is
            // returned.
            return global::haxe.lang.Runtime.toString(global::haxe.root.Reflect.@field(available_ruins, global::haxe.root.Std.@string(((object) (((int) ((( global::haxe.root.globals.context.random.get_random() * iter ))) )) ))));
        }


        /// <summary>
        /// Returns true only when level lies in the inclusive range from min_available_level to
        /// max_available_level, both truncated to int. With min 3 and max 5, levels 3, 4 and 5
        /// pass, while 2 and 6 fail.
        /// </summary>
        virtual public bool isAvailable(string typeId, int level) {
            object def = global::haxe.root.Reflect.@field(global::haxe.lang.Runtime.getField(this._ruins, "buildings", (int)(2065580927), true), typeId);
            if (( global::haxe.lang.Runtime.compare(((object) (((int) (global::haxe.lang.Runtime.getField_f(def, "min_available_level", (int)(1742916449), true))) )), ((object) (((int) (level) )) )) <= 0 )) {
                return ( global::haxe.lang.Runtime.compare(((object) (((int) (global::haxe.lang.Runtime.getField_f(def, "max_available_level", (int)(1917421683), true))) )), ((object) (((int) (level) )) )) >= 0 );
            }

            return false;
        }


        /// <summary>
        /// Holds the ruin definitions read by getNextRuin and isAvailable; the dispatch overrides
        /// below also expose it by the name "_ruins".
        /// </summary>
        public object _ruins;
        public override double __hx_setField_f(string field, int hash, double value, bool handleProperties) {
            switch (hash) {
                case 1832610892: {
                    this._ruins = value;
                    return value;
                }

                default: {
                    return base.__hx_setField_f(field, hash, value, handleProperties);
                }

            }

        }


        public override object __hx_setField(string field, int hash, object value, bool handleProperties) {
            switch (hash) {
                case 1832610892: {
                    this._ruins = value;
                    return value;
                }

                default: {
                    return base.__hx_setField(field, hash, value, handleProperties);
                }

            }

        }


        /// <summary>
        /// Lookups by hash return isAvailable, getNextRuin and execute as closures and _ruins as
        /// its stored value; any other hash goes to the base class.
        /// </summary>
        public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
            switch (hash) {
                case 1443106943: {
                    return new global::haxe.lang.Closure(this, "isAvailable", (int)(1443106943));
                }

                case 494133169: {
                    return new global::haxe.lang.Closure(this, "getNextRuin", (int)(494133169));
                }

                case 1275922997: {
                    return new global::haxe.lang.Closure(this, "execute", (int)(1275922997));
                }

                case 1832610892: {
                    return this._ruins;
                }

                default: {
                    return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
                }

            }

        }


        public override double __hx_getField_f(string field, int hash, bool throwErrors, bool handleProperties) {
            switch (hash) {
                case 1832610892: {
                    return global::haxe.lang.Runtime.toDouble(this._ruins);
                }

                default: {
                    return base.__hx_getField_f(field, hash, throwErrors, handleProperties);
                }

            }

        }


        /// <summary>
        /// Dynamic calls convert dynargs to the typed parameters, e.g. the second argument of
        /// isAvailable through Runtime.toInt; execute returns null after running.
        /// </summary>
        public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs) {
            switch (hash) {
                case 1443106943: {
                    return this.isAvailable(global::haxe.lang.Runtime.toString(dynargs[0]), ((int) (global::haxe.lang.Runtime.toInt(dynargs[1])) ));
                }

                case 494133169: {
                    return this.getNextRuin(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toString(dynargs[1]));
                }

                case 1275922997: {
                    this.execute(dynargs[0]);
                    break;
                }

                default: {
                    return base.__hx_invokeField(field, hash, dynargs);
                }

            }

            return default(object);
        }


        /// <summary>
        /// "_ruins" is pushed before the base fields are added, so reflection over this object
        /// lists it along with the inherited ones.
        /// </summary>
        public override void __hx_getFields(global::haxe.root.Array<object> baseArr) {
            baseArr.push("_ruins");
            {
                base.__hx_getFields(baseArr);
            }

        }

    }
}
