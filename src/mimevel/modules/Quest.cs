/*
 * Tracks each quest's lifecycle in the shared context storage under paths of the form
 * "quests.<status>.<questId>", and checks quest definitions in context.defs before changing state.
 * A quest normally moves in this order: quest_make_ready writes a ready entry,
 * quest_ready_complete swaps it for an accessible flag, acceptQuest turns that into an accepted
 * entry, complete_quest moves it to completed, and markCompletedQuestDone moves it to done;
 * fail_quest can end it at any point. Each condition record lives under the entry's conditions
 * object and is updated by the condition methods. A per-instance questTemp object separately holds
 * numeric scratch values, and the __hx_ members let dynamic callers reach every method by hashed
 * name.
 */
using System;
using haxe.root;
using haxe.lang;

namespace mimevel.modules {
    /// <summary>
    /// An instance keeps only questTemp; all quest state lives in the global storage, so several
    /// instances share it.
    /// </summary>
    public class Quest : HxObject {
        public Quest(EmptyObject empty) {
        }

        public Quest() {
            __hx_ctor_mimevel_modules_Quest(this);
        }

        /// <summary>
        /// Gives questTemp an empty object at construction, so get_game_value and set_game_value
        /// work before any reset. The EmptyObject constructor skips this step and leaves questTemp
        /// null.
        /// </summary>
        public static void __hx_ctor_mimevel_modules_Quest(Quest __hx_this) {
            __hx_this.questTemp = new DynamicObject(new int[0], new object[0], new int[0], new double[0]);
        }

        /// <summary>
        /// Drops every scratch value at once by replacing the object. Quest state in storage is not
        /// touched.
        /// </summary>
        public void reset_game_values() {
            this.questTemp = new DynamicObject(new int[0], new object[0], new int[0], new double[0]);
        }

        /// <summary>
        /// Missing keys read as 0, so a counter that was never set can be incremented without being
        /// initialised first. For example, get_game_value("gold") on a fresh instance returns 0.
        /// </summary>
        public double get_game_value(string resName) {
            if (global::haxe.root.Reflect.hasField(this.questTemp, resName)) {
                return global::haxe.lang.Runtime.toDouble(global::haxe.root.Reflect.field(this.questTemp, resName));
            }
            return ((double) 0 );
        }

        /// <summary>
        /// Overwrites any earlier value stored under resName. It does not add to that value.
        /// </summary>
        public void set_game_value(string resName, double value) {
            global::haxe.root.Reflect.setField(this.questTemp, resName, ((object) (value) ));
        }

        /// <summary>
        /// Moves a quest into the failed state from whatever state it was in. Once the failed entry
        /// exists, acceptQuest refuses the quest.
        /// </summary>
        public virtual void fail_quest(string quest_id) {
            // Throws if the quest has no definition, so no storage path is written for an unknown
            // id.
            if (((object) (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"quests", quest_id})) ) == null)) {
                throw HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Нет описания для квеста \'", quest_id), "\'."), ((string) (null) )));
            }
            // The failed entry is an object holding a single false flag, not a bare boolean.
            global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("quests.failed.", quest_id), new DynamicObject(new int[]{900731736}, new object[]{false}, new int[0], new double[0]));
            // Clears the accepted, accessible and ready entries, so the quest no longer counts as
            // current under any of those statuses.
            global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("quests.accepted.", quest_id), null);
            global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("quests.accessible.", quest_id), default(global::haxe.lang.Null<bool>).toDynamic());
            global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("quests.ready.", quest_id), null);
        }

        /// <summary>
        /// Creates the ready entry, with one condition record for each key under the definition's
        /// start.conditions. This happens before quest_ready_complete can make the quest
        /// accessible.
        /// </summary>
        public virtual void quest_make_ready(string questId) {
            if (((object) (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"quests", questId})) ) == null)) {
                throw HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Нет описания для квеста \'", questId), "\'."), ((string) (null) )));
            }
            object qObj = default(object);
            object conditions = new DynamicObject(new int[0], new object[0], new int[0], new double[0]);
            // The entry wraps the empty conditions object created above. The loop below fills that
            // object in place through getField.
            qObj = new DynamicObject(new int[]{825785976}, new object[]{conditions}, new int[0], new double[0]);
            global::haxe.root.Array<object> keys = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"quests", questId, "start", "conditions"})));

            int index = 0;
            while (index < keys.length) {
                string key = global::haxe.lang.Runtime.toString(keys[index]);
                ++index;
                // Each condition record starts with complete set to false and a numeric field at
                // 0. Only the key names come from the definition; the values in the definition are
                // not copied.
                global::haxe.root.Reflect.setField(global::haxe.lang.Runtime.getField(qObj, "conditions", 825785976, true), key, new DynamicObject(new int[]{2143813817}, new object[]{false}, new int[]{1248019663}, new double[1]));
            }
            // Replaces any earlier ready entry for this quest, so calling this twice resets every
            // ready condition to incomplete.
            global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("quests.ready.", questId), qObj);
        }

        /// <summary>
        /// Only checks that the path exists. It does not look inside the entry.
        /// </summary>
        public bool is_quest_accepted(string quest_id) {
            return global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("quests.accepted.", quest_id));
        }

        public bool is_quest_complete(string quest_id) {
            return global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("quests.completed.", quest_id));
        }

        /// <summary>
        /// Turns an accessible quest into an accepted one. The quest must have a definition and an
        /// accessible entry, and must not already be accepted, completed or failed; each case
        /// throws a different error. The accepted entry records the given time and one condition
        /// record for each key under the definition's complete.conditions.
        /// </summary>
        public virtual void acceptQuest(string questId, double time) {
            if (((object) (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"quests", questId})) ) == null)) {
                throw HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Нет описания для квеста ", questId), "."), ((string) (null) )));
            }
            // Reads the whole quests object once, and the four checks below look up questId in its
            // accessible, accepted, completed and failed children.
            object quests = global::haxe.root.globals.context.storage.getProperty("quests", true);
            if (!global::haxe.root.Reflect.hasField(global::haxe.lang.Runtime.getField(quests, "accessible", 1843288630, true), questId)) {
                throw HaxeException.wrap(new global::haxe.root.Error("Данный квест еще не стал доступным для принятия!", ((string) (null) )));
            }
            if (global::haxe.root.Reflect.hasField(global::haxe.lang.Runtime.getField(quests, "accepted", 1209515367, true), questId)) {
                throw HaxeException.wrap(new global::haxe.root.Error("Данный квест уже принят!", ((string) (null) )));
            }
            if (global::haxe.root.Reflect.hasField(global::haxe.lang.Runtime.getField(quests, "completed", 1329111435, true), questId)) {
                throw HaxeException.wrap(new global::haxe.root.Error("Данный квест уже завершен!", ((string) (null) )));
            }
            if (global::haxe.root.Reflect.hasField(global::haxe.lang.Runtime.getField(quests, "failed", 1744750013, true), questId)) {
                throw HaxeException.wrap(new global::haxe.root.Error("Данный квест уже завершен, был провален!", ((string) (null) )));
            }
            object qObj = default(object);
            object conditions = new DynamicObject(new int[0], new object[0], new int[0], new double[0]);
            // The entry holds the conditions object and the acceptance time as its numeric field.
            // For example, acceptQuest("q1", 1000) stores 1000 beside an initially empty
            // conditions object.
            qObj = new DynamicObject(new int[]{825785976}, new object[]{conditions}, new int[]{2120079979}, new double[]{time});
            int k = 0;
            // Keys are taken from a copy of the definition's complete.conditions. Each key gets
            // the same fresh record shape that quest_make_ready uses.
            global::haxe.root.Array<object> keys = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"quests", questId, "complete", "conditions"}))));

            while (k < keys.length) {
                string key = global::haxe.lang.Runtime.toString(keys[k]);
                ++k;
                global::haxe.root.Reflect.setField(global::haxe.lang.Runtime.getField(qObj, "conditions", 825785976, true), key, new DynamicObject(new int[]{2143813817}, new object[]{false}, new int[]{1248019663}, new double[1]));
            }
            global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("quests.accepted.", questId), qObj);
            // Clears the accessible flag, so a later acceptQuest call for this id fails its
            // accessibility check before it reaches the already-accepted check.
            global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("quests.accessible.", questId), default(global::haxe.lang.Null<bool>).toDynamic());
            // Raises the quest_accepted event only after every storage write has succeeded, so
            // listeners see the quest already accepted.
            global::haxe.root.globals.context.storage.set_event("quest_accepted", questId);
        }

        /// <summary>
        /// Moves an accepted quest to completed. It does not check the conditions; callers that
        /// need them satisfied must call allConditionsAreComplete first.
        /// </summary>
        public virtual void complete_quest(string quest_id) {
            // A null or empty id throws before any storage lookup.
            if (string.Equals(quest_id, ((string) (null) )) || quest_id.Length == 0) {
                throw HaxeException.wrap(new global::haxe.root.Error("Нет quest_id.", ((string) (null) )));
            }
            if (!global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("quests.accepted.", quest_id))) {
                throw HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Квест ", quest_id), " не найден в списке принятых квестов."), ((string) (null) )));
            }
            // Writes completed before clearing accepted, so no step leaves the quest in neither
            // state. The accepted entry's condition data is discarded.
            global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("quests.completed.", quest_id), true);
            global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("quests.accepted.", quest_id), null);
        }

        /// <summary>
        /// True stores a true value; false stores an empty nullable instead of false.
        /// </summary>
        public void setQuestKnown(string questId, bool known) {
            global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("quests.known.", questId), (known ? new global::haxe.lang.Null<bool>(true, true) : default(global::haxe.lang.Null<bool>)).toDynamic());
        }

        /// <summary>
        /// The last step of the lifecycle. The quest must already be in completed, and it is moved
        /// to done.
        /// </summary>
        public virtual void markCompletedQuestDone(string questId) {
            if (string.Equals(questId, ((string) (null) )) || questId.Length == 0) {
                throw HaxeException.wrap(new global::haxe.root.Error("questId is required.", ((string) (null) )));
            }
            if (!global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("quests.completed.", questId))) {
                throw HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Квест ", questId), " не найден в quests.completed"), ((string) (null) )));
            }
            // Clears the completed entry, then sets done to true.
            global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("quests.completed.", questId), default(global::haxe.lang.Null<bool>).toDynamic());
            global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("quests.done.", questId), true);
        }

        /// <summary>
        /// Promotes a ready quest to accessible, which acceptQuest requires. It does not check that
        /// a ready entry exists, only that the quest is defined.
        /// </summary>
        public virtual void quest_ready_complete(string quest_id) {
            if (((object) (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"quests", quest_id})) ) == null)) {
                throw HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Нет описания для квеста \'", quest_id), "\'."), ((string) (null) )));
            }
            global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("quests.ready.", quest_id), null);
            global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("quests.accessible.", quest_id), true);
        }

        /// <summary>
        /// Returns the keys of the object at "quests.&lt;status&gt;". For example, "accepted" gives
        /// the ids of all accepted quests, in the order orderedKeys produces.
        /// </summary>
        public virtual global::haxe.root.Array<object> get_all_current_quests(string quest_status) {
            return global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("quests.", quest_status), false));
        }

        /// <summary>
        /// Returns the whole condition record at
        /// "quests.&lt;status&gt;.&lt;id&gt;.conditions.&lt;condition&gt;" rather than a single
        /// field. A null argument throws before the path is built.
        /// </summary>
        public virtual object get_condition_status(string quest_status, string quest_id, string condition_id) {
            if (((((object) (quest_status) == null) || ((object) (quest_id) == null)) || ((object) (condition_id) == null))) {
                throw HaxeException.wrap(new global::haxe.root.Error("Некорректные параметры вызова функции.", ((string) (null) )));
            }
            return global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("quests.", quest_status), "."), quest_id), ".conditions."), condition_id), true);
        }

        /// <summary>
        /// Overwrites the condition's count with an absolute value. A negative count throws, as
        /// does a condition path that does not exist yet. This method cannot create a condition.
        /// </summary>
        public virtual void set_condition_count(string quest_status, string quest_id, string condition_id, int count) {
            if ((((((object) (quest_status) == null) || ((object) (quest_id) == null)) || ((object) (condition_id) == null)) || ( count < 0 ))) {
                throw HaxeException.wrap(new global::haxe.root.Error("Некорректные параметры вызова функции.", ((string) (null) )));
            }
            if (!global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("quests.", quest_status), "."), quest_id), ".conditions."), condition_id))) {
                throw HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("quests.", quest_status), "."), quest_id), ".conditions."), condition_id), " не существует."), ((string) (null) )));
            }
            global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("quests.", quest_status), "."), quest_id), ".conditions."), condition_id), ".count"), ((object) (count) ));
        }

        /// <summary>
        /// Adds to the stored count and returns the new total. The condition record must already
        /// exist under the given status and quest.
        /// </summary>
        public virtual int increment_condition_status(string quest_status, string quest_id, string condition_id, global::haxe.lang.Null<int> counter) {
            // A missing counter means 1. This runs before the argument checks, so it is also the
            // value used when __hx_invokeField passes a null argument.
            int count = ( !counter.hasValue ) ? (1) : (counter.value);
            if (((((object) (quest_status) == null) || ((object) (quest_id) == null)) || ((object) (condition_id) == null))) {
                throw HaxeException.wrap(new global::haxe.root.Error("Некорректные параметры вызова функции.", ((string) (null) )));
            }
            if (!global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("quests.", quest_status), "."), quest_id), ".conditions."), condition_id))) {
                throw HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("quests.", quest_status), "."), quest_id), ".conditions."), condition_id), " не существует."), ((string) (null) )));
            }
            // A counter of 0 is also treated as 1, so every call adds at least something unless
            // the counter is negative. Negative counters are accepted here and lower the count,
            // unlike set_condition_count.
            int val = ( 1 );
            if (( count != ((int) (0) ) )) {
                val = ( count );
            }
            // Reads the previous count through the array form of the path; a missing count is
            // treated as 0.
            global::haxe.lang.Null<int> prev = global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.globals.context.storage.get(new global::haxe.root.Array<object>(new object[]{"quests", quest_status, quest_id, "conditions", condition_id, "count"})));
            // For example, a counter of 3 with a stored count of 2 gives 5, which is stored and
            // returned. A counter of 0 with no stored count gives 1.
            val = ( ((int) (val) ) + ( prev.hasValue ? prev.value : 0 ) );
            global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("quests.", quest_status), "."), quest_id), ".conditions."), condition_id), ".count"), ((object) (val) ));
            return ((int) (val) );
        }

        /// <summary>
        /// Sets only the complete flag of an existing condition. The count is left as it is, so the
        /// two are independent.
        /// </summary>
        public virtual void set_condition_complete(string quest_status, string quest_id, string condition_id, bool value) {
            if (((((object) (quest_status) == null) || ((object) (quest_id) == null)) || ((object) (condition_id) == null))) {
                throw HaxeException.wrap(new global::haxe.root.Error("Некорректные параметры вызова функции.", ((string) (null) )));
            }
            if (!global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("quests.", quest_status), "."), quest_id), ".conditions."), condition_id))) {
                throw HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("quests.", quest_status), "."), quest_id), ".conditions."), condition_id), " не существует."), ((string) (null) )));
            }
            global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("quests.", quest_status), "."), quest_id), ".conditions."), condition_id), ".complete"), ((object) (value) ));
        }

        /// <summary>
        /// Takes the quest id before the status, the reverse of the condition setters. It returns
        /// false at the first condition whose complete flag is false.
        /// </summary>
        public virtual bool allConditionsAreComplete(string quest_id, string quest_status) {
            if ((((object) (quest_status) == null) || ((object) (quest_id) == null))) {
                throw HaxeException.wrap(new global::haxe.root.Error("Некорректные параметры вызова функции.", ((string) (null) )));
            }
            object questConditions = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("quests.", quest_status), "."), quest_id), ".conditions"), false);
            global::haxe.root.Array<object> keys = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(questConditions);

            int index = 0;
            while (index < keys.length) {
                string key = global::haxe.lang.Runtime.toString(keys[index]);
                ++index;
                // The complete field is converted with toBool, so a missing flag counts as not
                // complete.
                if (!global::haxe.lang.Runtime.toBool(global::haxe.lang.Runtime.getField(global::haxe.root.Reflect.field(questConditions, key), "complete", 2143813817, true))) {
                    return false;
                }
            }
            // Also reached when the quest has no conditions at all, so an empty condition set
            // counts as complete.
            return true;
        }

        /// <summary>
        /// Lets a condition of an accepted quest be satisfied directly. It writes a bought flag,
        /// then sets the condition complete.
        /// </summary>
        public virtual void buy_condition(string questId, string conditionId) {
            if (!global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("quests.accepted.", questId))) {
                throw HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Quest ", questId), " is not accepted"), ((string) (null) )));
            }
            global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("quests.accepted.", questId), ".conditions."), conditionId), ".bought"), true);
            // Always uses the accepted status, so the condition must exist under the accepted
            // entry or this call throws.
            this.set_condition_complete("accepted", questId, conditionId, true);
        }

        /// <summary>
        /// Dynamic field writes. The hashed questTemp name stores the value directly, and every
        /// other hash falls through to the base class.
        /// </summary>
        public override double __hx_setField_f(string field, int hash, double value, bool handleProperties) {
            int __temp_hash6 = hash;
            switch (__temp_hash6) {
                case 636359702:
                {
                    this.questTemp = value;
                    return value;
                }
            }
            return base.__hx_setField_f(field, hash, value, handleProperties);
        }
        
        public override object __hx_setField(string field, int hash, object value, bool handleProperties) {
            int __temp_hash7 = hash;
            switch (__temp_hash7) {
                case 636359702:
                {
                    this.questTemp = ((object) (value) );
                    return value;
                }
            }
            return base.__hx_setField(field, hash, value, handleProperties);
        }
        
        /// <summary>
        /// Dynamic reads. questTemp returns the field itself, and each method name returns a
        /// Closure bound to this instance, so a script can take the method as a value and call it
        /// later. Unknown hashes go to the base class.
        /// </summary>
        public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
            int __temp_hash8 = hash;
            switch (__temp_hash8) {
                case 19151906:
                {
                    return new global::haxe.lang.Closure(this, "buy_condition", 19151906);
                }
                case 636359702:
                {
                    return this.questTemp;
                }
                case 798444518:
                {
                    return new global::haxe.lang.Closure(this, "increment_condition_status", 798444518);
                }
                case 829867117:
                {
                    return new global::haxe.lang.Closure(this, "get_game_value", 829867117);
                }
                case 1145122959:
                {
                    return new global::haxe.lang.Closure(this, "quest_make_ready", 1145122959);
                }
                case 1368829153:
                {
                    return new global::haxe.lang.Closure(this, "set_game_value", 1368829153);
                }
                case 1407883444:
                {
                    return new global::haxe.lang.Closure(this, "allConditionsAreComplete", 1407883444);
                }
                case 1424089574:
                {
                    return new global::haxe.lang.Closure(this, "markCompletedQuestDone", 1424089574);
                }
                case 1496804282:
                {
                    return new global::haxe.lang.Closure(this, "acceptQuest", 1496804282);
                }
                case 1584639391:
                {
                    return new global::haxe.lang.Closure(this, "get_condition_status", 1584639391);
                }
                case 1611296446:
                {
                    return new global::haxe.lang.Closure(this, "get_all_current_quests", 1611296446);
                }
                case 1706379137:
                {
                    return new global::haxe.lang.Closure(this, "fail_quest", 1706379137);
                }
                case 1761205774:
                {
                    return new global::haxe.lang.Closure(this, "set_condition_count", 1761205774);
                }
                case 1822205084:
                {
                    return new global::haxe.lang.Closure(this, "complete_quest", 1822205084);
                }
                case 1849391322:
                {
                    return new global::haxe.lang.Closure(this, "set_condition_complete", 1849391322);
                }
                case 53803907:
                {
                    return new global::haxe.lang.Closure(this, "setQuestKnown", 53803907);
                }
                case 118211563:
                {
                    return new global::haxe.lang.Closure(this, "is_quest_complete", 118211563);
                }
                case 1118445138:
                {
                    return new global::haxe.lang.Closure(this, "quest_ready_complete", 1118445138);
                }
                case 1331396761:
                {
                    return new global::haxe.lang.Closure(this, "is_quest_accepted", 1331396761);
                }
                case 2027181599:
                {
                    return new global::haxe.lang.Closure(this, "reset_game_values", 2027181599);
                }
            }
            return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
        }
        
        public override double __hx_getField_f(string field, int hash, bool throwErrors, bool handleProperties) {
            int __temp_hash9 = hash;
            switch (__temp_hash9) {
                case 636359702:
                {
                    return global::haxe.lang.Runtime.toDouble(this.questTemp);
                }
            }
            return base.__hx_getField_f(field, hash, throwErrors, handleProperties);
        }
        
        /// <summary>
        /// Dynamic calls unpack dynargs by position and convert each argument to the parameter
        /// type. Methods that return a value return it directly; void methods break out of the
        /// switch and return null.
        /// </summary>
        public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs) {
            int __temp_hash10 = hash;
            switch (__temp_hash10) {
                case 19151906:
                {
                    this.buy_condition(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toString(dynargs[1]));
                    break;
                }
                case 798444518:
                {
                    // The fourth argument goes through ofDynamic, so a null or absent value
                    // becomes an empty nullable, and increment_condition_status then treats it as
                    // 1.
                    return this.increment_condition_status(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toString(dynargs[1]), global::haxe.lang.Runtime.toString(dynargs[2]), global::haxe.lang.Null<object>.ofDynamic<int>(dynargs[3]));
                }
                case 829867117:
                {
                    return this.get_game_value(global::haxe.lang.Runtime.toString(dynargs[0]));
                }
                case 1145122959:
                {
                    this.quest_make_ready(global::haxe.lang.Runtime.toString(dynargs[0]));
                    break;
                }
                case 1368829153:
                {
                    this.set_game_value(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toDouble(dynargs[1]));
                    break;
                }
                case 1407883444:
                {
                    return this.allConditionsAreComplete(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toString(dynargs[1]));
                }
                case 1424089574:
                {
                    this.markCompletedQuestDone(global::haxe.lang.Runtime.toString(dynargs[0]));
                    break;
                }
                case 1496804282:
                {
                    this.acceptQuest(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toDouble(dynargs[1]));
                    break;
                }
                case 1584639391:
                {
                    return this.get_condition_status(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toString(dynargs[1]), global::haxe.lang.Runtime.toString(dynargs[2]));
                }
                case 1611296446:
                {
                    return this.get_all_current_quests(global::haxe.lang.Runtime.toString(dynargs[0]));
                }
                case 1706379137:
                {
                    this.fail_quest(global::haxe.lang.Runtime.toString(dynargs[0]));
                    break;
                }
                case 1761205774:
                {
                    this.set_condition_count(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toString(dynargs[1]), global::haxe.lang.Runtime.toString(dynargs[2]), global::haxe.lang.Runtime.toInt(dynargs[3]));
                    break;
                }
                case 1822205084:
                {
                    this.complete_quest(global::haxe.lang.Runtime.toString(dynargs[0]));
                    break;
                }
                case 1849391322:
                {
                    this.set_condition_complete(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toString(dynargs[1]), global::haxe.lang.Runtime.toString(dynargs[2]), global::haxe.lang.Runtime.toBool(dynargs[3]));
                    break;
                }
                case 53803907:
                {
                    this.setQuestKnown(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toBool(dynargs[1]));
                    break;
                }
                case 118211563:
                {
                    return this.is_quest_complete(global::haxe.lang.Runtime.toString(dynargs[0]));
                }
                case 1118445138:
                {
                    this.quest_ready_complete(global::haxe.lang.Runtime.toString(dynargs[0]));
                    break;
                }
                case 1331396761:
                {
                    return this.is_quest_accepted(global::haxe.lang.Runtime.toString(dynargs[0]));
                }
                case 2027181599:
                {
                    this.reset_game_values();
                    break;
                }
                default:
                {
                    return base.__hx_invokeField(field, hash, dynargs);
                }
            }
            return default(object);
        }
        
        /// <summary>
        /// Lists questTemp ahead of the base class's fields, so reflection over an instance sees
        /// it.
        /// </summary>
        public override void __hx_getFields(global::haxe.root.Array<object> baseArr) {
            baseArr.push("questTemp");
            base.__hx_getFields(baseArr);
        }
        
        /// <summary>
        /// Scratch numbers keyed by name, read and written by get_game_value and set_game_value.
        /// Each instance has its own, separate from storage.
        /// </summary>
        public object questTemp;
    }
}
