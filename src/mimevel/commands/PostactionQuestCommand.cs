/*
 * Re-evaluates quest conditions after a game command and moves quests forward when their
 * conditions are met. execute runs two passes over the global context. The first pass covers
 * "accepted" quests and their "complete" conditions, and the second covers "ready" quests and
 * their "start" conditions. Each pass finds conditions whose stored complete flag no longer
 * matches a fresh evaluation, writes the new flags, then completes or unlocks quests whose
 * conditions are all complete. Evaluation reads definitions from context.defs and state from
 * context.storage and context.quest, and may write counters back while it runs. The four small
 * Function classes at the end are per-dragon predicates used only by the "have_now"/"dragon"
 * check.
 */
namespace mimevel.commands {
    using System;
    /// <summary>
    /// Holds no fields of its own; all state it reads and writes lives in the global context, so
    /// separate instances behave the same.
    /// </summary>
    public class PostactionQuestCommand : haxe.lang.HxObject {
        /// <summary>
        /// Constructor that runs no initialization at all; it exists so an instance can be created
        /// without going through the static constructor body.
        /// </summary>
        public PostactionQuestCommand(global::haxe.lang.EmptyObject empty) {
        }
        public PostactionQuestCommand() {
            // Delegates to the static constructor body, which is empty, so this constructor also
            // sets nothing up.
            global::mimevel.commands.PostactionQuestCommand.__hx_ctor_mimevel_commands_PostactionQuestCommand(this);
        }
        /// <summary>
        /// Static constructor body; it is empty because the class keeps no per-instance state.
        /// </summary>
        public static void __hx_ctor_mimevel_commands_PostactionQuestCommand(global::mimevel.commands.PostactionQuestCommand __hx_this) {
        }
        
        /// <summary>
        /// Entry point: command_name is passed through to the condition checks, and command_params
        /// must carry a numeric "time" field, which is read separately for each of the four steps.
        /// </summary>
        public virtual void execute(string command_name, object command_params) {
            // The null test runs before Length is read, so a null name throws the wrapped error
            // instead of a null reference exception; an empty name throws the same error.
            if ((string.Equals(command_name, default(string)) || (command_name.Length == 0))) {
                throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(((string) ("Не указана команда.") ), default(string)));
            }
            
            // Both storage values are turned into strings before comparing, so a number and its
            // text form compare equal; if they differ, the command returns with no quest state
            // touched.
            if ((! (string.Equals(global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty(((string) ("player.social_id") ), true)), global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty(((string) ("map.options.location.map_social_id") ), true)))))) {
                return;
            }
            
            // getAffectedConditions runs first as an argument and already evaluates each condition
            // with writeValue true, so counters are bumped there; updateConditions then only
            // rewrites the complete flags of the conditions that changed.
            this.updateConditions(((string) ("accepted") ), this.getAffectedConditions(((string) ("accepted") ), command_name, command_params, ((double) (global::haxe.lang.Runtime.getField_f(command_params, ((string) ("time") ), 1291635725, true)) )), command_name, command_params);
            // Runs after the accepted flags are updated, so a quest whose last condition was just
            // met by this command is completed in the same call.
            this.makeAcceptedQuestsComplete(this.getQuestsWithCompletedConditions(((string) ("accepted") )), ((double) (global::haxe.lang.Runtime.getField_f(command_params, ((string) ("time") ), 1291635725, true)) ));
            // The ready pass comes after the accepted pass, so a quest that
            // makeAcceptedQuestsComplete just completed has already changed state before "start"
            // conditions are checked.
            this.updateConditions(((string) ("ready") ), this.getAffectedConditions(((string) ("ready") ), command_name, command_params, ((double) (global::haxe.lang.Runtime.getField_f(command_params, ((string) ("time") ), 1291635725, true)) )), command_name, command_params);
            // Auto-accepted quests become accepted here, after the accepted pass has finished, so
            // their "complete" conditions are first evaluated on a later command.
            this.makeReadyQuestsAccessible(this.getQuestsWithCompletedConditions(((string) ("ready") )), ((double) (global::haxe.lang.Runtime.getField_f(command_params, ((string) ("time") ), 1291635725, true)) ));
        }
        
        /// <summary>
        /// Maps a quest status to the key of the condition group in the quest definition:
        /// "accepted" gives "complete" and "ready" gives "start", which are then used in defs paths
        /// such as quests.&lt;id&gt;.complete.conditions.
        /// </summary>
        public virtual string conditionTypeForQuestStatus(string quest_status) {
            switch (quest_status) {
                case "accepted":
                {
                    return ((string) ("complete") );
                }
                
                case "ready":
                {
                    return ((string) ("start") );
                }
                
                default:
                {
                    // Any other status, including null, throws; the message embeds the received
                    // value between quotes.
                    throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(((string) ("Значение параметра quest_status должно быть \"accepted\" либо \"ready\"; получено \"") ), quest_status), ((string) ("\".") )), default(string)));
                }
                
            }
            
        }
        
        /// <summary>
        /// Takes the {quest_id, condition_id} objects built by getAffectedConditions and writes the
        /// recomputed complete flag for each one; an empty list does nothing.
        /// </summary>
        public virtual void updateConditions(string questStatus, global::haxe.root.Array<object> affectedConditions, string command_name, object command_params) {
            // Throws before the loop for an unknown status, so nothing is written in that case.
            string conditionType = this.conditionTypeForQuestStatus(questStatus);
            {
                int _g = 0;
                while ((_g < affectedConditions.length)) {
                    object condition = ((object) (affectedConditions[_g]) );
                    _g++;
                    // The stored status is read before re-evaluation so the old complete flag can
                    // be compared with the new result.
                    object conditionStatus = global::haxe.root.globals.context.quest.get_condition_status(questStatus, global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(condition, "quest_id", 648609624, true)), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(condition, "condition_id", 1327512383, true)));
                    // writeValue is false here because getAffectedConditions already applied the
                    // counter increments; passing true would add the same spend or resource amount
                    // a second time.
                    bool isComplete = this.isConditionComplete(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(condition, "quest_id", 648609624, true)), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(condition, "condition_id", 1327512383, true)), conditionType, command_name, command_params, questStatus, false);
                    // Runtime.eq compares the stored value with a boxed bool, so the flag is
                    // written only when it actually changes.
                    if ((! (global::haxe.lang.Runtime.eq(global::haxe.lang.Runtime.getField(conditionStatus, "complete", 2143813817, true), ((object) (isComplete) ))))) {
                        global::haxe.root.globals.context.quest.set_condition_complete(questStatus, global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(condition, "quest_id", 648609624, true)), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(condition, "condition_id", 1327512383, true)), isComplete);
                    }
                    
                }
            }
            
        }
        
        /// <summary>
        /// For each accepted quest id whose conditions are all complete, marks the quest complete
        /// and applies its completion effects; ids come already sorted from
        /// getQuestsWithCompletedConditions, so effects apply in ordinal id order.
        /// </summary>
        public virtual void makeAcceptedQuestsComplete(global::haxe.root.Array<object> acceptedQuestIds, double time) {
            {
                int _g = 0;
                while ((_g < acceptedQuestIds.length)) {
                    string questId = global::haxe.lang.Runtime.toString(acceptedQuestIds[_g]);
                    _g++;
                    // Loads the whole quest definition at defs path quests.<questId>; it supplies
                    // the achievement and tutorial markers, the completion effects and the
                    // rewards.
                    object questDef = global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(((object[]) (new object[]{((string) ("quests") ), ((string) (questId) )}) )));
                    // Quests whose definition has an "achievement" field are left accepted here
                    // even when every condition is complete; nothing else in this method touches
                    // them.
                    if (global::haxe.root.Reflect.hasField(questDef, ((string) ("achievement") ))) {
                        continue;
                    }
                    
                    // The quest is completed before its effects are handled, and the same reward
                    // reason object is passed to both the effects handler and the resource change
                    // below.
                    global::haxe.root.globals.context.quest.complete_quest(questId);
                    global::haxe.root.Array<object> reward = global::mimevel.modules._Reason.Reason_Impl_.CreateCollectQuestReward(questId);
                    // Effects come from the definition's complete.effects and are applied at the
                    // command's time; the last argument is left null.
                    global::haxe.root.globals.context.actionEffects.handle(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(questDef, ((string) ("complete") ), 2143813817, true), ((string) ("effects") ), 776725698, true), time, reward, default(global::haxe.lang.Null<int>));
                    // Only tutorial quests get their resource rewards granted and are marked done
                    // right away; other completed quests get neither step in this method.
                    if (global::haxe.root.Reflect.hasField(questDef, ((string) ("tutorial") ))) {
                        // Both rewards and rewards.resources must exist, so a tutorial quest with
                        // no resource rewards is still marked done but grants nothing here.
                        if ((global::haxe.root.Reflect.hasField(questDef, ((string) ("rewards") )) && global::haxe.root.Reflect.hasField(global::haxe.lang.Runtime.getField(questDef, ((string) ("rewards") ), 733865508, true), ((string) ("resources") )))) {
                            global::haxe.root.globals.context.player.change_resource_balance(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(questDef, ((string) ("rewards") ), 733865508, true), ((string) ("resources") ), 967890917, true), true, reward, null, new global::haxe.lang.Null<bool>(true, true));
                        }
                        
                        global::haxe.root.globals.context.quest.markCompletedQuestDone(questId);
                    }
                    
                }
            }
            
        }
        
        /// <summary>
        /// For each ready quest id whose "start" conditions are all complete, marks the ready stage
        /// done and, if the definition asks for it, accepts the quest at the given time.
        /// </summary>
        public virtual void makeReadyQuestsAccessible(global::haxe.root.Array<object> readyQuestIds, double time) {
            {
                int _g = 0;
                while ((_g < readyQuestIds.length)) {
                    string questId = global::haxe.lang.Runtime.toString(readyQuestIds[_g]);
                    _g++;
                    // The ready stage is completed before acceptance, so acceptQuest sees a quest
                    // whose start requirements are already marked met.
                    global::haxe.root.globals.context.quest.quest_ready_complete(questId);
                    // Reads quests.<id>.auto_accept from defs and converts it to a bool; only a
                    // true flag accepts the quest in this call.
                    if (global::haxe.lang.Null<object>.ofDynamic<bool>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(((object[]) (new object[]{((string) ("quests") ), ((string) (questId) ), ((string) ("auto_accept") )}) )))).value) {
                        global::haxe.root.globals.context.quest.acceptQuest(questId, time);
                    }
                    
                }
            }
            
        }
        
        /// <summary>
        /// Returns {quest_id, condition_id} objects for every condition whose stored complete flag
        /// differs from a fresh evaluation. For accepted quests it also fails any that are no
        /// longer available at the given time, so it changes state as well as reading it.
        /// </summary>
        public virtual global::haxe.root.Array<object> getAffectedConditions(string questStatus, string command_name, object command_params, double time) {
            global::haxe.root.Array<object> activeQuests = global::haxe.root.globals.context.quest.get_all_current_quests(questStatus);
            {
                // Sorting with ordinal string comparison gives a fixed processing order that does
                // not depend on culture; for example "q10" comes before "q2" because '1' sorts
                // before '2'.
                global::System.Array.Sort(((global::System.Array) (activeQuests.__a) ), 0, activeQuests.length, ((global::System.Collections.IComparer) (global::System.StringComparer.Ordinal) ));
            }
            
            // Resolved once outside the loop, so an unknown status throws before any quest is
            // failed or examined.
            string conditionType = this.conditionTypeForQuestStatus(questStatus);
            global::haxe.root.Array<object> conditions = new global::haxe.root.Array<object>(new object[]{});
            {
                int _g = 0;
                while ((_g < activeQuests.length)) {
                    string questId = global::haxe.lang.Runtime.toString(activeQuests[_g]);
                    _g++;
                    // An accepted quest that is no longer available is failed and its conditions
                    // are not evaluated. A ready quest that is unavailable is just skipped.
                    if ((! (global::haxe.root.globals.context.events.isQuestAvailable(questId, time)))) {
                        // Only the accepted branch changes state; an unavailable ready quest is
                        // left as it is and may be picked up on a later command.
                        if (string.Equals(questStatus, ((string) ("accepted") ))) {
                            global::haxe.root.globals.context.quest.fail_quest(questId);
                            continue;
                        }
                        else {
                            continue;
                        }
                        
                    }
                    
                    // Condition definitions are read from quests.<id>.<complete|start>.conditions,
                    // keyed by condition id.
                    object questCondDefs = global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(((object[]) (new object[]{((string) ("quests") ), ((string) (questId) ), ((string) (conditionType) ), ((string) ("conditions") )}) )));
                    {
                        int _g1 = 0;
                        // orderedKeys gives a stable order of condition ids, so conditions within
                        // one quest are always evaluated and reported in the same order.
                        global::haxe.root.Array<object> _g11 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(questCondDefs);
                        while ((_g1 < _g11.length)) {
                            string conditionId = global::haxe.lang.Runtime.toString(_g11[_g1]);
                            _g1++;
                            string conditionType1 = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.root.Reflect.field(questCondDefs, conditionId), "type", 1292432058, true));
                            // Only "spend", "have" and "have_now" conditions are re-evaluated
                            // after a command; conditions of any other type never appear in the
                            // result and keep whatever flag they have.
                            if (((((! (string.Equals(conditionType1, ((string) ("spend") )))) && (! (string.Equals(conditionType1, ((string) ("have") )))))) && (! (string.Equals(conditionType1, ((string) ("have_now") )))))) {
                                continue;
                            }
                            
                            // The stored flag is read from a key such as
                            // quests.accepted.q1.conditions.c2.complete with a false default.
                            // isConditionComplete runs with writeValue true for every listed
                            // condition, including ones already stored as complete, because both
                            // sides of != are always evaluated.
                            if ((global::haxe.lang.Runtime.toBool(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(((string) ("quests.") ), questStatus), ((string) (".") )), questId), ((string) (".conditions.") )), conditionId), ((string) (".complete") )), false)) != this.isConditionComplete(questId, conditionId, conditionType, command_name, command_params, questStatus, true))) {
                                // The object carries quest_id and condition_id, the two fields
                                // updateConditions reads back.
                                conditions.push(new global::haxe.lang.DynamicObject(new int[]{648609624, 1327512383}, new object[]{((string) (questId) ), ((string) (conditionId) )}, new int[]{}, new double[]{}));
                            }
                            
                        }
                    }
                    
                }
            }
            
            return ((global::haxe.root.Array<object>) (conditions) );
        }
        
        /// <summary>
        /// Collects the current quests of the given status whose conditions are all complete, as
        /// judged by the quest module over the flags updateConditions just wrote.
        /// </summary>
        public virtual global::haxe.root.Array<object> getQuestsWithCompletedConditions(string questStatus) {
            global::haxe.root.Array<object> questIds = new global::haxe.root.Array<object>(new object[]{});
            {
                int _g = 0;
                // Reads the current list after updateConditions has run, so flags written in this
                // command are taken into account.
                global::haxe.root.Array<object> _g1 = global::haxe.root.globals.context.quest.get_all_current_quests(questStatus);
                while ((_g < _g1.length)) {
                    string questId = global::haxe.lang.Runtime.toString(_g1[_g]);
                    _g++;
                    if (global::haxe.root.globals.context.quest.allConditionsAreComplete(questId, questStatus)) {
                        questIds.push(((string) (questId) ));
                    }
                    
                }
            }
            
            {
                // Sorted by ordinal comparison, so completion or acceptance side effects happen in
                // a fixed id order; an empty result stays empty.
                global::System.Array.Sort(((global::System.Array) (questIds.__a) ), 0, questIds.length, ((global::System.Collections.IComparer) (global::System.StringComparer.Ordinal) ));
            }
            
            return questIds;
        }
        
        /// <summary>
        /// Evaluates one condition and returns whether it is met. writeValue only reaches the
        /// "have_now" and "spend" checks and controls whether they store progress; the "have" check
        /// stores counts regardless of writeValue.
        /// </summary>
        public virtual bool isConditionComplete(string questId, string conditionId, string conditionType, string command_name, object command_params, string quest_status, bool writeValue) {
            unchecked {
                // The bought flag is always looked up under the quests.accepted path, whatever
                // quest_status is passed in.
                if (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(((string) ("quests.accepted.") ), questId), ((string) (".conditions.") )), conditionId), ((string) (".bought") )))) {
                    // A stored bought flag of true makes the condition complete without looking at
                    // the definition; a false flag falls through to normal evaluation.
                    if (global::haxe.lang.Null<object>.ofDynamic<bool>(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(((string) ("quests.accepted.") ), questId), ((string) (".conditions.") )), conditionId), ((string) (".bought") )), false)).value) {
                        return true;
                    }
                    
                }
                
                // Reads the single definition at
                // quests.<id>.<complete|start>.conditions.<conditionId>; its "type" field chooses
                // the check below.
                object conditionDef = global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{((string) ("quests") ), ((string) (questId) ), conditionType, ((string) ("conditions") ), conditionId}));
                switch (global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(conditionDef, "type", 1292432058, true))) {
                    case "have":
                    {
                        // "have" receives command_params but not writeValue.
                        return this.isCompleteHave(questId, quest_status, conditionId, conditionDef, command_params);
                    }
                    
                    case "have_now":
                    {
                        return this.isCompleteHaveNow(questId, quest_status, conditionId, conditionDef, command_params, writeValue);
                    }
                    
                    case "spend":
                    {
                        return this.isCompleteSpend(questId, quest_status, conditionId, conditionDef, writeValue);
                    }
                    
                    default:
                    {
                        // Unknown condition types are never complete here.
                        return false;
                    }
                    
                }
                
            }
        }
        
        /// <summary>
        /// Measures spending as the stored pre-spend amount in questTemp minus the current balance,
        /// adds it to the stored count, and compares the total with the definition's count.
        /// </summary>
        public virtual bool isCompleteSpend(string questId, string questStatus, string conditionId, object conditionDef, bool writeValue) {
            unchecked {
                // A definition without params, or without params.type_id, never completes.
                if ((! (global::haxe.root.Reflect.hasField(conditionDef, ((string) ("params") ))))) {
                    return false;
                }
                
                if ((! (global::haxe.root.Reflect.hasField(global::haxe.lang.Runtime.getField(conditionDef, ((string) ("params") ), 1836776262, true), ((string) ("type_id") ))))) {
                    return false;
                }
                
                // The status is read once here; the final comparison adds the new amount to this
                // earlier count instead of re-reading it after the increment.
                object conditionStatus = global::haxe.root.globals.context.quest.get_condition_status(questStatus, questId, conditionId);
                // Once a spend condition is stored as complete it stays complete here, and no
                // further spending is counted.
                if (global::haxe.lang.Runtime.toBool(global::haxe.lang.Runtime.getField(conditionStatus, ((string) ("complete") ), 2143813817, true))) {
                    return true;
                }
                
                double count = ((double) (0) );
                switch (global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(conditionDef, ((string) ("params") ), 1836776262, true), ((string) ("type_id") ), 2027188096, true))) {
                    case "food":
                    {
                        {
                            global::mimevel.modules.Quest quest = global::haxe.root.globals.context.quest;
                            // Food spent is questTemp.spent_food minus current player.food, each
                            // treated as 0 when missing; for example spent_food 50 with food 30
                            // gives count 20.
                            count = ((double) (( global::haxe.root.Reflect.hasField(quest.questTemp, ((string) ("spent_food") )) ? global::haxe.lang.Runtime.toDouble(global::haxe.root.Reflect.field(quest.questTemp, ((string) ("spent_food") ))) : ((double) (0) ) )) - (( global::haxe.root.globals.context.storage.has_property(((string) ("player.food") )) ? global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty(((string) ("player.food") ), true)) : ((double) (0) ) )) );
                        }
                        
                        break;
                    }
                    
                    case "money":
                    {
                        {
                            global::mimevel.modules.Quest quest1 = global::haxe.root.globals.context.quest;
                            // The same difference for money: spent_money 500 with game_balance 300
                            // gives count 200; a missing spent_money gives 0 minus the balance,
                            // which is negative when the balance is positive.
                            count = ((double) (( global::haxe.root.Reflect.hasField(quest1.questTemp, ((string) ("spent_money") )) ? global::haxe.lang.Runtime.toDouble(global::haxe.root.Reflect.field(quest1.questTemp, ((string) ("spent_money") ))) : ((double) (0) ) )) - (( global::haxe.root.globals.context.storage.has_property(((string) ("player.game_balance") )) ? global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty(((string) ("player.game_balance") ), true)) : ((double) (0) ) )) );
                        }
                        
                        break;
                    }
                    
                    case "real":
                    {
                        {
                            global::mimevel.modules.Quest quest2 = global::haxe.root.globals.context.quest;
                            // The same difference for real currency: spent_real minus
                            // player.real_balance, with each missing value taken as 0.
                            count = ((double) (( global::haxe.root.Reflect.hasField(quest2.questTemp, ((string) ("spent_real") )) ? global::haxe.lang.Runtime.toDouble(global::haxe.root.Reflect.field(quest2.questTemp, ((string) ("spent_real") ))) : ((double) (0) ) )) - (( global::haxe.root.globals.context.storage.has_property(((string) ("player.real_balance") )) ? global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty(((string) ("player.real_balance") ), true)) : ((double) (0) ) )) );
                        }
                        
                        break;
                    }
                    
                    default:
                    {
                        // An unrecognised type_id counts as no spending, which the check below
                        // turns into false.
                        count = ((double) (0) );
                        break;
                    }
                    
                }
                
                // Zero or negative spending returns false without writing, so a balance that went
                // up never lowers the stored count.
                if ((count <= ((double) (0) ))) {
                    return false;
                }
                
                if (writeValue) {
                    // The amount is truncated to int before it is added, so a count of 2.7 adds 2.
                    global::haxe.root.globals.context.quest.increment_condition_status(questStatus, questId, conditionId, new global::haxe.lang.Null<int>(((int) (count) ), true));
                }
                
                // Progress is the old stored count plus this spend, compared with def.count; for
                // example stored 3, spend 2 and target 5 gives 5 >= 5, so it is complete.
                return (global::haxe.lang.Runtime.compare(((object) ((count + ((int) (global::haxe.lang.Runtime.getField_f(conditionStatus, ((string) ("count") ), 1248019663, true)) ))) ), global::haxe.lang.Runtime.getField(conditionDef, ((string) ("count") ), 1248019663, true)) >= 0);
            }
        }
        
        /// <summary>
        /// Handles two condition names. "dragon" counts the dragons on the map that match every
        /// given filter, and "resource" adds an amount read from questTemp to the stored count; any
        /// other name is not complete.
        /// </summary>
        public virtual bool isCompleteHaveNow(string questId, string questStatus, string conditionId, object conditionDef, object commandParams, bool writeValue) {
            unchecked {
                // The status is fetched first; the resource branch later adds to its count without
                // re-reading it.
                object conditionStatus = global::haxe.root.globals.context.quest.get_condition_status(questStatus, questId, conditionId);
                // Without params neither branch is evaluated, even for "dragon" conditions that
                // would otherwise have no filters.
                if ((! (global::haxe.root.Reflect.hasField(conditionDef, ((string) ("params") ))))) {
                    return false;
                }
                
                // A condition stored as complete stays complete; its count is not recomputed.
                if (global::haxe.lang.Runtime.toBool(global::haxe.lang.Runtime.getField(conditionStatus, ((string) ("complete") ), 2143813817, true))) {
                    return true;
                }
                
                if (string.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(conditionDef, ((string) ("name") ), 1224700491, true)), ((string) ("dragon") ))) {
                    // A missing count means at least one matching dragon is needed.
                    int requiredCount = ( global::haxe.root.Reflect.hasField(conditionDef, ((string) ("count") )) ? global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(conditionDef, ((string) ("count") ), 1248019663, true)) : 1 );
                    // Filters are added only for the params that are present, so a params object
                    // with none of the four keys makes every dragon match.
                    global::haxe.root.Array<object> conditions = new global::haxe.root.Array<object>(new object[]{});
                    if (global::haxe.root.Reflect.hasField(global::haxe.lang.Runtime.getField(conditionDef, ((string) ("params") ), 1836776262, true), ((string) ("type_id") ))) {
                        // Adds the filter that requires the dragon's type_id to equal
                        // params.type_id.
                        conditions.push(new global::mimevel.commands.PostactionQuestCommand_isCompleteHaveNow_340__Fun(conditionDef));
                    }
                    
                    if (global::haxe.root.Reflect.hasField(global::haxe.lang.Runtime.getField(conditionDef, ((string) ("params") ), 1836776262, true), ((string) ("element_types") ))) {
                        // Adds the filter that requires the dragon type's element_types bits to
                        // include every bit in params.element_types.
                        conditions.push(new global::mimevel.commands.PostactionQuestCommand_isCompleteHaveNow_344__Fun(conditionDef));
                    }
                    
                    if (global::haxe.root.Reflect.hasField(global::haxe.lang.Runtime.getField(conditionDef, ((string) ("params") ), 1836776262, true), ((string) ("feed_counter") ))) {
                        // Adds the filter that requires the dragon's feed_counter to be at least
                        // params.feed_counter.
                        conditions.push(new global::mimevel.commands.PostactionQuestCommand_isCompleteHaveNow_351__Fun(conditionDef));
                    }
                    
                    if (global::haxe.root.Reflect.hasField(global::haxe.lang.Runtime.getField(conditionDef, ((string) ("params") ), 1836776262, true), ((string) ("state_id") ))) {
                        // Adds the filter that requires the dragon's state.state_id to be at least
                        // params.state_id.
                        conditions.push(new global::mimevel.commands.PostactionQuestCommand_isCompleteHaveNow_358__Fun(conditionDef));
                    }
                    
                    int count = 0;
                    // Every dragon under map.dragons is checked, keyed by id and walked in
                    // orderedKeys order.
                    object dragons_info = global::haxe.root.globals.context.storage.getProperty(((string) ("map.dragons") ), false);
                    {
                        int _g = 0;
                        global::haxe.root.Array<object> _g1 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(dragons_info);
                        while ((_g < _g1.length)) {
                            string id = global::haxe.lang.Runtime.toString(_g1[_g]);
                            _g++;
                            object dragon = global::haxe.root.Reflect.field(dragons_info, id);
                            bool match = true;
                            {
                                int _g2 = 0;
                                while ((_g2 < conditions.length)) {
                                    global::haxe.lang.Function f = ((global::haxe.lang.Function) (conditions[_g2]) );
                                    _g2++;
                                    // Each filter is called with the dragon as its dynamic
                                    // argument; the double argument is unused because the dragon
                                    // object is not undefined.
                                    if ((! (global::haxe.lang.Runtime.toBool(f.__hx_invoke1_o(default(double), dragon))))) {
                                        match = false;
                                        // The first filter that fails stops the checks for that
                                        // dragon, so later filters are not evaluated.
                                        break;
                                    }
                                    
                                }
                            }
                            
                            if (match) {
                                count++;
                            }
                            
                        }
                    }
                    
                    if (writeValue) {
                        // The count is stored as an absolute value rather than added to, so
                        // evaluating the same condition again does not inflate it.
                        global::haxe.root.globals.context.quest.set_condition_count(questStatus, questId, conditionId, count);
                    }
                    
                    // For example with count 2 required and three matching dragons, 3 >= 2 gives
                    // true.
                    return (count >= requiredCount);
                }
                else if (string.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(conditionDef, ((string) ("name") ), 1224700491, true)), ((string) ("resource") ))) {
                    // A resource condition needs params.type_id, which names the questTemp field
                    // to read.
                    if ((! (global::haxe.root.Reflect.hasField(global::haxe.lang.Runtime.getField(conditionDef, ((string) ("params") ), 1836776262, true), ((string) ("type_id") ))))) {
                        return false;
                    }
                    
                    int count1 = 0;
                    global::mimevel.modules.Quest quest = global::haxe.root.globals.context.quest;
                    string field = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(conditionDef, ((string) ("params") ), 1836776262, true), ((string) ("type_id") ), 2027188096, true));
                    // A missing questTemp field gives 0, and a fractional value is truncated by
                    // the int cast.
                    count1 = ((int) (( global::haxe.root.Reflect.hasField(quest.questTemp, field) ? global::haxe.lang.Runtime.toDouble(global::haxe.root.Reflect.field(quest.questTemp, field)) : ((double) (0) ) )) );
                    // Zero or negative amounts return false without changing the stored count.
                    if ((count1 <= 0)) {
                        return false;
                    }
                    
                    if (writeValue) {
                        // Like the spend check, the amount is added to the stored count rather
                        // than replacing it.
                        global::haxe.root.globals.context.quest.increment_condition_status(questStatus, questId, conditionId, new global::haxe.lang.Null<int>(count1, true));
                    }
                    
                    // Compares old stored count plus this amount with def.count; for example
                    // stored 4, amount 1 and target 5 is complete.
                    return (global::haxe.lang.Runtime.compare(((object) ((count1 + ((int) (global::haxe.lang.Runtime.getField_f(conditionStatus, "count", 1248019663, true)) ))) ), global::haxe.lang.Runtime.getField(conditionDef, "count", 1248019663, true)) >= 0);
                }
                
                return false;
            }
        }
        
        /// <summary>
        /// Handles "param" conditions, which compare a player property with a target, and
        /// "map_item" conditions, which count map items matching params; any other name is not
        /// complete.
        /// </summary>
        public virtual bool isCompleteHave(string questId, string questStatus, string conditionId, object conditionDef, object command_params) {
            unchecked {
                if (string.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(conditionDef, ((string) ("name") ), 1224700491, true)), ((string) ("param") ))) {
                    // The storage key is "player." followed by params.type_id, so a type_id of
                    // "coins" reads player.coins.
                    string id = global::haxe.lang.Runtime.concat(((string) ("player.") ), global::haxe.root.Std.@string(((object) (global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(conditionDef, ((string) ("params") ), 1836776262, true), ((string) ("type_id") ), 2027188096, true)) )));
                    // A missing player property means the condition is not met and no count is
                    // stored.
                    if ((! (global::haxe.root.globals.context.storage.has_property(id)))) {
                        return false;
                    }
                    
                    int count = global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty(id, false));
                    // The current value is stored as the condition count every time, whether or
                    // not the condition is met.
                    global::haxe.root.globals.context.quest.set_condition_count(questStatus, questId, conditionId, count);
                    int condition = global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(conditionDef, ((string) ("count") ), 1248019663, true));
                    // The override is looked up for this quest at the command's time; it is read
                    // even when the status is accepted, where it is then ignored.
                    int count_override = global::haxe.root.globals.context.events.getQuestOverrides(questId, global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(command_params, ((string) ("time") ), 1291635725, true)));
                    // Only ready quests use the override, and only when it is zero or more; for
                    // example target 10 with override 5 on a ready quest needs just 5, while an
                    // accepted quest still needs 10.
                    if ((string.Equals(questStatus, ((string) ("ready") )) && (count_override >= 0))) {
                        condition = count_override;
                    }
                    
                    return (count >= condition);
                }
                
                if (string.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(conditionDef, ((string) ("name") ), 1224700491, true)), ((string) ("map_item") ))) {
                    // With a "def" block the item types come from def and the found count is
                    // stored; without it the params branch below counts without storing.
                    if (global::haxe.root.Reflect.hasField(conditionDef, ((string) ("def") ))) {
                        global::haxe.root.Array<object> itemTypes = default(global::haxe.root.Array<object>);
                        // item_type_index is a single type and is wrapped in a one-element list.
                        if (global::haxe.root.Reflect.hasField(global::haxe.lang.Runtime.getField(conditionDef, ((string) ("def") ), 4995525, true), ((string) ("item_type_index") ))) {
                            itemTypes = new global::haxe.root.Array<object>(new object[]{global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(conditionDef, ((string) ("def") ), 4995525, true), ((string) ("item_type_index") ), 630843257, true)});
                        }
                        else {
                            if (global::haxe.root.Reflect.hasField(global::haxe.lang.Runtime.getField(conditionDef, ((string) ("def") ), 4995525, true), ((string) ("map_item_type") ))) {
                                // map_item_type names an entry under map_item_types in defs, whose
                                // array gives the item types to scan.
                                itemTypes = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{((string) ("map_item_types") ), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(conditionDef, ((string) ("def") ), 4995525, true), ((string) ("map_item_type") ), 1179084291, true))}))) ))) );
                            }
                            else {
                                // A def block with neither key cannot name any item type, so the
                                // condition is not met.
                                return false;
                            }
                            
                        }
                        
                        // params is required here because it is the pattern each map item is
                        // matched against.
                        if ((! (global::haxe.root.Reflect.hasField(conditionDef, ((string) ("params") ))))) {
                            return false;
                        }
                        
                        object conditionParams = global::haxe.lang.Runtime.getField(conditionDef, ((string) ("params") ), 1836776262, true);
                        int count = 0;
                        {
                            int _g = 0;
                            while ((_g < itemTypes.length)) {
                                string itemType = global::haxe.lang.Runtime.toString(itemTypes[_g]);
                                _g++;
                                {
                                    int _g1 = 0;
                                    // Map item ids of each type are looked up, and every item's
                                    // stored data at map.items.<id> is then read.
                                    global::haxe.root.Array<int> _g2 = global::haxe.root.globals.context.map.items.getItemsByType(itemType);
                                    while ((_g1 < _g2.length)) {
                                        int itemId = _g2[_g1];
                                        _g1++;
                                        // Items are counted only when their stored data matches
                                        // params according to Utils.matchObject; an item listed
                                        // under several types is counted once per type.
                                        if (global::mimevel.Utils.matchObject(conditionParams, global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(((string) ("map.items.") ), global::haxe.lang.Runtime.toString(((object) (itemId) ))), false), default(global::haxe.lang.Null<bool>))) {
                                            count++;
                                        }
                                        
                                    }
                                }
                                
                            }
                        }
                        
                        // The count is capped at def.count so stored progress never exceeds the
                        // target; for example 7 matches with count 5 stores 5.
                        if ((global::haxe.lang.Runtime.compare(((object) (count) ), global::haxe.lang.Runtime.getField(conditionDef, ((string) ("count") ), 1248019663, true)) > 0)) {
                            count = global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(conditionDef, ((string) ("count") ), 1248019663, true));
                        }
                        
                        global::haxe.root.globals.context.quest.set_condition_count(questStatus, questId, conditionId, count);
                        // After the cap this is true exactly when the uncapped count reached
                        // def.count.
                        return (global::haxe.lang.Runtime.compare(((object) (count) ), global::haxe.lang.Runtime.getField(conditionDef, ((string) ("count") ), 1248019663, true)) >= 0);
                    }
                    else if (global::haxe.root.Reflect.hasField(conditionDef, ((string) ("params") ))) {
                        object conditionParams1 = global::haxe.lang.Runtime.getField(conditionDef, ((string) ("params") ), 1836776262, true);
                        int count1 = 0;
                        {
                            int _g2 = 0;
                            // The type is taken from params itself, so params.type_id must be
                            // present for any items to be found.
                            global::haxe.root.Array<int> _g3 = global::haxe.root.globals.context.map.items.getItemsByType(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(conditionParams1, ((string) ("type_id") ), 2027188096, true)));
                            while ((_g2 < _g3.length)) {
                                int itemId = _g3[_g2];
                                _g2++;
                                if (global::mimevel.Utils.matchObject(conditionParams1, global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(((string) ("map.items.") ), global::haxe.lang.Runtime.toString(((object) (itemId) ))), false), default(global::haxe.lang.Null<bool>))) {
                                    count1++;
                                }
                                
                            }
                        }
                        
                        // This branch returns the result without storing the count, unlike the def
                        // branch.
                        return (global::haxe.lang.Runtime.compare(((object) (count1) ), global::haxe.lang.Runtime.getField(conditionDef, ((string) ("count") ), 1248019663, true)) >= 0);
                    }
                    
                }
                
                // Reached for names other than "param" and "map_item", and for a "map_item"
                // condition that has neither def nor params.
                return false;
            }
        }
        
        /// <summary>
        /// Dynamic field lookup: for each method of this class it returns a Closure bound to this
        /// instance, so the method can be passed around as a value; any other hash goes to the base
        /// class.
        /// </summary>
        public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
            switch (hash) {
                case 795643595:
                {
                    return new global::haxe.lang.Closure(this, ((string) ("isCompleteHave") ), 795643595);
                }
                
                case 516559627:
                {
                    return new global::haxe.lang.Closure(this, ((string) ("isCompleteHaveNow") ), 516559627);
                }
                
                case 785783195:
                {
                    return new global::haxe.lang.Closure(this, ((string) ("isCompleteSpend") ), 785783195);
                }
                
                case 674272810:
                {
                    return new global::haxe.lang.Closure(this, ((string) ("isConditionComplete") ), 674272810);
                }
                
                case 1568887478:
                {
                    return new global::haxe.lang.Closure(this, ((string) ("getQuestsWithCompletedConditions") ), 1568887478);
                }
                
                case 2082856578:
                {
                    return new global::haxe.lang.Closure(this, ((string) ("getAffectedConditions") ), 2082856578);
                }
                
                case 1147721116:
                {
                    return new global::haxe.lang.Closure(this, ((string) ("makeReadyQuestsAccessible") ), 1147721116);
                }
                
                case 291993727:
                {
                    return new global::haxe.lang.Closure(this, ((string) ("makeAcceptedQuestsComplete") ), 291993727);
                }
                
                case 2065976801:
                {
                    return new global::haxe.lang.Closure(this, ((string) ("updateConditions") ), 2065976801);
                }
                
                case 1013100800:
                {
                    return new global::haxe.lang.Closure(this, ((string) ("conditionTypeForQuestStatus") ), 1013100800);
                }
                
                case 1275922997:
                {
                    return new global::haxe.lang.Closure(this, ((string) ("execute") ), 1275922997);
                }
                
                default:
                {
                    return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
                }
                
            }
            
        }
        
        
        /// <summary>
        /// Dynamic call dispatch: converts the untyped argument array by position into each
        /// method's parameter types, and returns the method's result or null for void methods.
        /// </summary>
        public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs) {
            switch (hash) {
                case 795643595:
                {
                    return this.isCompleteHave(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toString(dynargs[1]), global::haxe.lang.Runtime.toString(dynargs[2]), dynargs[3], dynargs[4]);
                }
                
                case 516559627:
                {
                    return this.isCompleteHaveNow(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toString(dynargs[1]), global::haxe.lang.Runtime.toString(dynargs[2]), dynargs[3], dynargs[4], global::haxe.lang.Runtime.toBool(dynargs[5]));
                }
                
                case 785783195:
                {
                    return this.isCompleteSpend(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toString(dynargs[1]), global::haxe.lang.Runtime.toString(dynargs[2]), dynargs[3], global::haxe.lang.Runtime.toBool(dynargs[4]));
                }
                
                case 674272810:
                {
                    return this.isConditionComplete(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toString(dynargs[1]), global::haxe.lang.Runtime.toString(dynargs[2]), global::haxe.lang.Runtime.toString(dynargs[3]), dynargs[4], global::haxe.lang.Runtime.toString(dynargs[5]), global::haxe.lang.Runtime.toBool(dynargs[6]));
                }
                
                case 1568887478:
                {
                    return this.getQuestsWithCompletedConditions(global::haxe.lang.Runtime.toString(dynargs[0]));
                }
                
                case 2082856578:
                {
                    return this.getAffectedConditions(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toString(dynargs[1]), dynargs[2], ((double) (global::haxe.lang.Runtime.toDouble(dynargs[3])) ));
                }
                
                case 1147721116:
                {
                    this.makeReadyQuestsAccessible(((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (dynargs[0]) ))) ), ((double) (global::haxe.lang.Runtime.toDouble(dynargs[1])) ));
                    break;
                }
                
                case 291993727:
                {
                    this.makeAcceptedQuestsComplete(((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (dynargs[0]) ))) ), ((double) (global::haxe.lang.Runtime.toDouble(dynargs[1])) ));
                    break;
                }
                
                case 2065976801:
                {
                    this.updateConditions(global::haxe.lang.Runtime.toString(dynargs[0]), ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (dynargs[1]) ))) ), global::haxe.lang.Runtime.toString(dynargs[2]), dynargs[3]);
                    break;
                }
                
                case 1013100800:
                {
                    return this.conditionTypeForQuestStatus(global::haxe.lang.Runtime.toString(dynargs[0]));
                }
                
                case 1275922997:
                {
                    this.execute(global::haxe.lang.Runtime.toString(dynargs[0]), ((object) (dynargs[1]) ));
                    break;
                }
                
                default:
                {
                    // Calls with an unknown hash are passed to the base class.
                    return base.__hx_invokeField(field, hash, dynargs);
                }
                
            }
            
            // Reached only after a void method was called, and gives the dynamic caller null.
            return default(object);
        }
        
    }
    
}


namespace mimevel.commands {
    using System;
    /// <summary>
    /// Dragon filter that matches a dragon whose type_id equals the condition's params.type_id.
    /// </summary>
    public class PostactionQuestCommand_isCompleteHaveNow_340__Fun : global::haxe.lang.Function {
        public PostactionQuestCommand_isCompleteHaveNow_340__Fun(object conditionDef) : base(1, 0) {
            // Keeps the condition definition so params can be read on each call.
            this.conditionDef = conditionDef;
        }
        
        
        public override object __hx_invoke1_o(double __fn_float1, object __fn_dyn1) {
            // k is the dragon object; the double argument is used only when the dynamic argument
            // is undefined.
            object k = __fn_dyn1 == global::haxe.lang.Runtime.undefined ? ((object) (__fn_float1) ) : ((object) (__fn_dyn1) );
            // The dragon's type_id is converted to a string before Runtime.eq compares it with
            // params.type_id.
            return global::haxe.lang.Runtime.eq(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(k, "type_id", 2027188096, true)), global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(this.conditionDef, "params", 1836776262, true), "type_id", 2027188096, true));
        }
        
        /// <summary>
        /// Condition definition this filter reads its params from.
        /// </summary>
        public object conditionDef;
        
    }
    
}


namespace mimevel.commands {
    using System;
    /// <summary>
    /// Dragon filter that checks element bits: the dragon type's element_types from defs must
    /// contain every bit set in params.element_types.
    /// </summary>
    public class PostactionQuestCommand_isCompleteHaveNow_344__Fun : global::haxe.lang.Function {
        public PostactionQuestCommand_isCompleteHaveNow_344__Fun(object conditionDef) : base(1, 0) {
            // Keeps the condition definition so params can be read on each call.
            this.conditionDef = conditionDef;
        }
        
        
        public override object __hx_invoke1_o(double __fn_float1, object __fn_dyn1) {
            // k is the dragon object unless the dynamic argument is undefined.
            object k = __fn_dyn1 == global::haxe.lang.Runtime.undefined ? ((object) (__fn_float1) ) : ((object) (__fn_dyn1) );
            // The element_types of map_items.<dragon type_id> is ANDed with the required mask and
            // compared with that mask; for example mask 6 with type bits 7 gives 6 and matches,
            // while type bits 2 gives 2 and does not.
            return global::haxe.lang.Runtime.eq(((object) ((global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{((string) ("map_items") ), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(k, "type_id", 2027188096, true)), ((string) ("element_types") )}))) & global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(this.conditionDef, "params", 1836776262, true), "element_types", 880876406, true)))) ), global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(this.conditionDef, "params", 1836776262, true), "element_types", 880876406, true));
        }
        
        /// <summary>
        /// Condition definition this filter reads its params from.
        /// </summary>
        public object conditionDef;
        
    }
    
}


namespace mimevel.commands {
    using System;
    /// <summary>
    /// Dragon filter that requires a minimum feed counter.
    /// </summary>
    public class PostactionQuestCommand_isCompleteHaveNow_351__Fun : global::haxe.lang.Function {
        public PostactionQuestCommand_isCompleteHaveNow_351__Fun(object conditionDef) : base(1, 0) {
            // Keeps the condition definition so params can be read on each call.
            this.conditionDef = conditionDef;
        }
        
        
        public override object __hx_invoke1_o(double __fn_float1, object __fn_dyn1) {
            // k is the dragon object unless the dynamic argument is undefined.
            object k = __fn_dyn1 == global::haxe.lang.Runtime.undefined ? ((object) (__fn_float1) ) : ((object) (__fn_dyn1) );
            // A dragon without feed_counter counts as 0, so it passes only when the required value
            // is 0 or less; for example feed_counter 3 with required 2 passes.
            return global::haxe.lang.Runtime.compare(((object) (( global::haxe.root.Reflect.hasField(k, ((string) ("feed_counter") )) ? ((int) (global::haxe.lang.Runtime.getField_f(k, "feed_counter", 616977883, true)) ) : 0 )) ), global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(this.conditionDef, "params", 1836776262, true), "feed_counter", 616977883, true)) >= 0;
        }
        
        /// <summary>
        /// Condition definition this filter reads its params from.
        /// </summary>
        public object conditionDef;
        
    }
    
}


namespace mimevel.commands {
    using System;
    /// <summary>
    /// Dragon filter that requires a minimum state.
    /// </summary>
    public class PostactionQuestCommand_isCompleteHaveNow_358__Fun : global::haxe.lang.Function {
        public PostactionQuestCommand_isCompleteHaveNow_358__Fun(object conditionDef) : base(1, 0) {
            // Keeps the condition definition so params can be read on each call.
            this.conditionDef = conditionDef;
        }
        
        
        public override object __hx_invoke1_o(double __fn_float1, object __fn_dyn1) {
            // k is the dragon object unless the dynamic argument is undefined.
            object k = __fn_dyn1 == global::haxe.lang.Runtime.undefined ? ((object) (__fn_float1) ) : ((object) (__fn_dyn1) );
            // Compares the dragon's state.state_id, truncated to int, with params.state_id and
            // passes when it is equal or greater; for example state 4 with required 3 passes.
            return global::haxe.lang.Runtime.compare(((object) (((int) (global::haxe.lang.Runtime.getField_f(global::haxe.lang.Runtime.getField(k, ((string) ("state") ), 67859985, true), ((string) ("state_id") ), 1602706569, true)) )) ), global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(this.conditionDef, "params", 1836776262, true), "state_id", 1602706569, true)) >= 0;
        }
        
        /// <summary>
        /// Condition definition this filter reads its params from.
        /// </summary>
        public object conditionDef;
        
    }
    
}
