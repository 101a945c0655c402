/*
 * Runs the dragon skill training flow through the global context: starting a training in a
 * training center item, finishing it, paying to unlock a dragon's skill slot, and finding the cost
 * row for a skill. All state lives in context.storage under map.dragons.<id> and map.items.<id>
 * keys. startDragonSkillTraining records the dragon, skills and slot on the center's item so that
 * finishDragonTraining can read them back without arguments. Training starts only when the center
 * reads the idle state and moves it to the next state id. Finishing is accepted only once the
 * state has reached the completed value. Reflection hooks at the end let the four methods be found
 * and called by field hash.
 */
namespace mimevel.modules {
  using System;
  using Thread = System.Threading.Thread;
  using StringBuilder = System.Text.StringBuilder;
  using haxe.lang;
  
  /// <summary>
  /// Holds no instance fields; every method reads and writes through
  /// global::haxe.root.globals.context.
  /// </summary>
  public class DLFTrainingCenter : haxe.lang.HxObject {
    /// <summary>
    /// Fixes the constants: NO_SKILL is -1, the idle state id is 2 and the completed state id is 4.
    /// Starting a training moves the center from 2 to 3 through state_id + 1.
    /// </summary>
    static DLFTrainingCenter() {
      global::mimevel.modules.DLFTrainingCenter.NO_SKILL = - 1;
      global::mimevel.modules.DLFTrainingCenter.TRAINING_CENTER_IDLE_STATE = 2;
      global::mimevel.modules.DLFTrainingCenter.TRAINING_COMPLETED_STATE = 4;
    }
    
    /// <summary>
    /// Builds an instance without running the constructor body; the parameterless constructor below
    /// calls the static body, which is empty.
    /// </summary>
    public DLFTrainingCenter(haxe.lang.EmptyObject empty) {
    }
    
    
    public DLFTrainingCenter() {
      global::mimevel.modules.DLFTrainingCenter.__hx_ctor_mimevel_modules_DLFTrainingCenter(this);
    }
    
    
    public static     void __hx_ctor_mimevel_modules_DLFTrainingCenter(global::mimevel.modules.DLFTrainingCenter __hx_this) {
    }
    
    
    /// <summary>
    /// Skill id written into a slot when it is unlocked, marking an open slot that holds no skill
    /// yet.
    /// </summary>
    public static   int NO_SKILL;
    
    public static   int TRAINING_CENTER_IDLE_STATE;
    
    public static   int TRAINING_COMPLETED_STATE;
    
    /// <summary>
    /// Validates a training request, records it on the center, changes the center's state, charges
    /// the cost and marks the dragon as training. Every check runs before the first storage write,
    /// so a rejected request leaves storage as it was. time is passed through to changeMapItemState
    /// and setActivity, and buyForRealCost is forwarded to market.buy.
    /// </summary>
    public virtual   void startDragonSkillTraining(int dragonId, double time, int trainingCenterId, int replaceItemId, int learnItemId, int slotId, bool buyForRealCost) {
      if ( ! (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat(@"map.dragons.", global::haxe.lang.Runtime.toString(((int) (dragonId) ))))) ) {
        throw haxe.lang.HaxeException.wrap(new global::haxe.root.Error(@"Invalid dragonId passed to training center.", default(string)));
      }
      
      if (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{@"dlf", @"skills", global::haxe.root.Std.@string(((object) (learnItemId) ))})) == default(object)) {
        throw haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(@"Invalid skill with id = ", global::haxe.lang.Runtime.toString(((int) (learnItemId) ))), @" passed to the training center."), default(string)));
      }
      
      // -1 means no skill is being replaced, so a replacement id has to exist in the skill
      // definitions only when it is something else.
      if (( replaceItemId != - 1 )) {
        if (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{@"dlf", @"skills", global::haxe.root.Std.@string(((object) (replaceItemId) ))})) == default(object)) {
          throw haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(@"Invalid skill for replacement with id = ", global::haxe.lang.Runtime.toString(((int) (replaceItemId) ))), @" passed to the training center."), default(string)));
        }
        
      }
      
      object dragon = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(@"map.dragons.", global::haxe.lang.Runtime.toString(((int) (dragonId) ))), true);
      // Training can start only from the idle state; any other state id, including one for a
      // center already training, throws.
      if (( global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(@"map.items.", global::haxe.lang.Runtime.toString(((int) (trainingCenterId) ))), @".state.state_id"), true)) != global::mimevel.modules.DLFTrainingCenter.TRAINING_CENTER_IDLE_STATE )) {
        throw haxe.lang.HaxeException.wrap(new global::haxe.root.Error(@"Training center is in the invalid state for the training process to initiate.", default(string)));
      }
      
      object slotData = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(@"map.dragons.", global::haxe.lang.Runtime.toString(((int) (dragonId) ))), @".skill_slots"), true)) ))) )[((int) (slotId) )];
      // A missing slot entry throws before anything is written.
      if (slotData == default(object)) {
        throw haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(@"Invalid dragon slot id = ", global::haxe.lang.Runtime.toString(((int) (slotId) ))), @" passed to the training center."), default(string)));
      }
      
      // State 1 marks an opened slot, the value unlockDragonSkillSlot writes; a locked slot is
      // rejected.
      if (( ((int) (haxe.lang.Runtime.getField_f(slotData, @"state", ((int) 67859985 ), true)) ) != 1 )) {
        throw haxe.lang.HaxeException.wrap(new global::haxe.root.Error(@"An attempt to start skill learning into the closed skill slot.", default(string)));
      }
      
      // finishDragonTraining reads these four fields back because it receives only the center id.
      global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(@"map.items.", global::haxe.lang.Runtime.toString(((int) (trainingCenterId) ))), @".trained_dragon_id"), ((int) (dragonId) ));
      global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(@"map.items.", global::haxe.lang.Runtime.toString(((int) (trainingCenterId) ))), @".replace_item_id"), ((int) (replaceItemId) ));
      global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(@"map.items.", global::haxe.lang.Runtime.toString(((int) (trainingCenterId) ))), @".learn_item_id"), ((int) (learnItemId) ));
      global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(@"map.items.", global::haxe.lang.Runtime.toString(((int) (trainingCenterId) ))), @".slot_id"), ((int) (slotId) ));
      // Cost row for the skill's element kind and level; getUpgradeInfoForSkill returns null when
      // no row matches.
      object trainingSkillData = this.getUpgradeInfoForSkill(((int) (learnItemId) ));
      object currentTrainingCenterState = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(@"map.items.", global::haxe.lang.Runtime.toString(((int) (trainingCenterId) ))), @".state"), true);
      // Advances the center one state past idle and passes the training length in milliseconds:
      // time_hours 2 gives 2 * 60 * 60 * 1000 = 7,200,000. The product is computed in int before
      // the cast to double, so it stays exact only up to 596 hours.
      global::haxe.root.globals.context.map.changeMapItemState(trainingCenterId, ((int) (global::haxe.lang.Runtime.getField_f(currentTrainingCenterState, @"state_id", ((int) 1602706569 ), true)) ) + 1, time, new global::haxe.lang.Null<double>(- 1, true), new global::haxe.lang.Null<double>(((double) ((int) (haxe.lang.Runtime.getField_f(trainingSkillData, @"time_hours", ((int) 276842973 ), true)) * 60 * 60 * 1000) ), true), default(global::haxe.lang.Null<bool>));
      object skillData = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{@"dlf", @"skills", global::haxe.root.Std.@string(((object) (learnItemId) ))})));
      // When the row asks for elemental essences, that amount is put under the essence name for
      // the skill's element. The entry is wrapped in an object keyed resources, combined with the
      // row's resources through ResourcesTools.add, and stored back on the row, so the purchase
      // below charges it along with the other costs.
      if (global::haxe.lang.Runtime.compare(((object) ((int) (haxe.lang.Runtime.getField_f(trainingSkillData, @"elemental_essences", ((int) 2098799675 ), true)) ) ), ((object) (0) )) > 0) {
        object skillResource = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
        global::haxe.root.Reflect.setField(skillResource, global::haxe.root.globals.context.player.resources.getEssenceNameForElement(((int) (haxe.lang.Runtime.getField_f(skillData, @"ElementType", ((int) 1420653430 ), true)) )), ((int) (haxe.lang.Runtime.getField_f(trainingSkillData, @"elemental_essences", ((int) 2098799675 ), true)) ));
        haxe.lang.Runtime.setField(trainingSkillData, @"resources", ((int) 967890917 ), global::mimevel.ResourcesTools.add(haxe.lang.Runtime.getField(trainingSkillData, @"resources", ((int) 967890917 ), true), new global::haxe.lang.DynamicObject(new int[]{967890917}, new object[]{skillResource}, new int[]{}, new double[]{})));
      }
      
      // Charges the row's resources under the purchase id skill_<learnItemId>; the reason carries
      // the skill's SkillName and the dragon id.
      global::haxe.root.globals.context.market.buy(global::haxe.lang.Runtime.concat(@"skill_", global::haxe.lang.Runtime.toString(((int) (learnItemId) ))), haxe.lang.Runtime.getField(trainingSkillData, @"resources", ((int) 967890917 ), true), global::mimevel.modules._Reason.Reason_Impl_.DLFUpgradeSpell(global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(skillData, @"SkillName", ((int) 1817358428 ), true)), dragonId), new global::haxe.lang.Null<bool>(buyForRealCost, true));
      // Gives the dragon a training activity that carries the training center id; the dragon is
      // addressed here by the item_id stored on its record.
      global::haxe.root.globals.context.map.dragons.setActivity(((int) (haxe.lang.Runtime.getField_f(dragon, @"item_id", ((int) 1602280135 ), true)) ), new global::haxe.lang.DynamicObject(new int[]{1292432058}, new object[]{@"training"}, new int[]{54727397}, new double[]{((double) (trainingCenterId) )}), time, default(global::haxe.lang.Null<bool>));
    }
    
    
    /// <summary>
    /// Applies a finished training. It reads the dragon, skill and slot recorded by
    /// startDragonSkillTraining, writes the skill into that slot, returns the center to state 2 and
    /// clears the dragon's activity. It then recomputes the tournament team power so the new skill
    /// counts.
    /// </summary>
    public virtual   void finishDragonTraining(int trainingCenterId, double time) {
      if ( ! (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat(@"map.items.", global::haxe.lang.Runtime.toString(((int) (trainingCenterId) ))))) ) {
        throw haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(@"No training center with item_id=", global::haxe.lang.Runtime.toString(((int) (trainingCenterId) ))), @" has been found in map.items"), default(string)));
      }
      
      // Only the completed state is accepted; a center that is idle or still training throws.
      if (( ((int) (haxe.lang.Runtime.getField_f(haxe.lang.Runtime.getField(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(@"map.items.", global::haxe.lang.Runtime.toString(((int) (trainingCenterId) ))), true), @"state", ((int) 67859985 ), true), @"state_id", ((int) 1602706569 ), true)) ) != global::mimevel.modules.DLFTrainingCenter.TRAINING_COMPLETED_STATE )) {
        throw haxe.lang.HaxeException.wrap(new global::haxe.root.Error(@"Invalid training center state.", default(string)));
      }
      
      int dragonId = global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(@"map.items.", global::haxe.lang.Runtime.toString(((int) (trainingCenterId) ))), @".trained_dragon_id"), true));
      int learnItemId = global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(@"map.items.", global::haxe.lang.Runtime.toString(((int) (trainingCenterId) ))), @".learn_item_id"), true));
      int slotId = global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(@"map.items.", global::haxe.lang.Runtime.toString(((int) (trainingCenterId) ))), @".slot_id"), true));
      // The recorded dragon must still exist in storage before its slots are touched.
      if (! (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat(@"map.dragons.", global::haxe.lang.Runtime.toString(((int) (dragonId) ))))) ) {
        throw haxe.lang.HaxeException.wrap(new global::haxe.root.Error(@"Invalid dragonId passed to training center.", default(string)));
      }
      
      global::haxe.root.Array<object> dragonSlots = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(@"map.dragons.", global::haxe.lang.Runtime.toString(((int) (dragonId) ))), @".skill_slots"), true)) ))) );
      // The slot object is changed in place inside the array, and the whole array is then written
      // back under skill_slots.
      haxe.lang.Runtime.setField_f(((object) (dragonSlots[((int) (slotId) )]) ), @"skill_id", ((int) 93121801 ), ((double) (learnItemId) ));
      global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(@"map.dragons.", global::haxe.lang.Runtime.toString(((int) (dragonId) ))), @".skill_slots"), dragonSlots);
      // 2 equals TRAINING_CENTER_IDLE_STATE, so the center can accept a new training; no duration
      // values are passed.
      global::haxe.root.globals.context.map.changeMapItemState(trainingCenterId, 2, time, default(global::haxe.lang.Null<double>), default(global::haxe.lang.Null<double>), default(global::haxe.lang.Null<bool>));
      // A null activity clears the training activity set when the training started.
      global::haxe.root.globals.context.map.dragons.setActivity(dragonId, null, time, default(global::haxe.lang.Null<bool>));
      // Team power is recomputed only after the slot holds the new skill.
      global::haxe.root.globals.context.player.tournament.updateDragonsTeamPower();
    }
    
    
    /// <summary>
    /// Opens a locked skill slot on a dragon. The price is looked up by the dragon's rarity and the
    /// slot index, and the slot is then written back as open with no skill.
    /// </summary>
    public virtual   void unlockDragonSkillSlot(int dragonId, int lockedSlotId) {
      string dragonType = global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(@"map.dragons.", global::haxe.lang.Runtime.toString(((int) (dragonId) ))), @".type_id"), true));
      object dragon = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(@"map.dragons.", global::haxe.lang.Runtime.toString(((int) (dragonId) ))), true);
      object dragonDef = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{@"map_items", dragonType})));
      global::haxe.root.Array<object> slotsArray = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(@"map.dragons.", global::haxe.lang.Runtime.toString(((int) (dragonId) ))), @".skill_slots"), true)) ))) );
      object currentSlotInfo = slotsArray[((int) (lockedSlotId) )];
      // A slot id with no entry throws here; an already open slot (state 1) throws next, so a slot
      // cannot be paid for twice.
      if (currentSlotInfo == default(object)) {
        throw haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(@"No slot with id = ", global::haxe.lang.Runtime.toString(((int) (lockedSlotId) ))), @"."), default(string)));
      }
      
      if (( ((int) (haxe.lang.Runtime.getField_f(currentSlotInfo, @"state", ((int) 67859985 ), true)) ) == 1 )) {
        throw haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(@"Slot ", global::haxe.lang.Runtime.toString(((int) (lockedSlotId) ))), @" has already been opened."), default(string)));
      }
      
      object resources = default(object);
      // Unlock prices come from dlf.slots_number_requirement, keyed by the rarity in the dragon's
      // map_items definition; the entry at lockedSlotId supplies unlock_price. For example,
      // lockedSlotId 2 whose entry has unlock_price 300 charges 300.
      object slotsOpened = global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{@"dlf", @"slots_number_requirement", global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(dragonDef, @"rarity", ((int) 976735275 ), true))}));
      object slotsOpenedArray = global::haxe.root.CopyObject.copyObject<object>(((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (slotsOpened) ))) ));
      int costForOpening = ((int) (haxe.lang.Runtime.getField_f(((object) (((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (slotsOpenedArray) ))) )[((int) (lockedSlotId) )]) ), @"unlock_price", ((int) 1184080782 ), true)) );
      // Resource object with a single numeric field holding the unlock price.
      resources = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{1448398843}, new double[]{((double) (costForOpening) )});
      // The balance change runs before the slot is marked open, so if it throws, the slot stays
      // locked.
      global::haxe.root.globals.context.player.change_resource_balance(resources, false, global::mimevel.modules._Reason.Reason_Impl_.DLFUnlockDragonSlot(dragonType, lockedSlotId), null, default(global::haxe.lang.Null<bool>));
      // State 1 is the open value that startDragonSkillTraining requires, and skill_id NO_SKILL
      // (-1) leaves the slot empty.
      haxe.lang.Runtime.setField_f(((object) (currentSlotInfo) ), @"state", ((int) 67859985 ), ((double) (1) ));
      haxe.lang.Runtime.setField_f(((object) (currentSlotInfo) ), @"skill_id", ((int) 93121801 ), ((double) (global::mimevel.modules.DLFTrainingCenter.NO_SKILL) ));
      global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(@"map.dragons.", global::haxe.lang.Runtime.toString(((int) (dragonId) ))), @".skill_slots"), slotsArray);
    }
    
    
    /// <summary>
    /// Finds a skill's cost row in dlf.skills_upgrage_cost_table. Keys are visited in orderedKeys
    /// order, and the first matching row is returned. ElementType 0 matches rows of type physical,
    /// and any other element matches rows of type elemental. In both cases skill_level must equal
    /// the skill's SkillLevel: ElementType 3 with SkillLevel 2 returns the first elemental row with
    /// skill_level 2.
    /// </summary>
    public virtual   object getUpgradeInfoForSkill(int skillId) {
      object upgradeTable = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{@"dlf", @"skills_upgrage_cost_table"})));
      object skillData = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{@"dlf", @"skills", global::haxe.root.Std.@string(((object) (skillId) ))})));
      int i = 0;
      global::haxe.root.Array<object> tmp = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(((object) (upgradeTable) ));
      while (( i < tmp.length )) {
        string tableId = global::haxe.lang.Runtime.toString(tmp[i]);
        i = ( i + 1 );
        object item = global::haxe.root.Reflect.@field(upgradeTable, tableId);
        if (( ( ((int) (haxe.lang.Runtime.getField_f(skillData, @"ElementType", ((int) 1420653430 ), true)) ) == 0 ) && string.Equals(global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(item, @"type", ((int) 1292432058 ), true)), @"physical") )) {
          if (( ((int) (haxe.lang.Runtime.getField_f(skillData, @"SkillLevel", ((int) 937829971 ), true)) ) == ((int) (haxe.lang.Runtime.getField_f(item, @"skill_level", ((int) 1655633174 ), true)) ) )) {
            return item;
          }
          
        }
        else if (( ( ((int) (haxe.lang.Runtime.getField_f(skillData, @"ElementType", ((int) 1420653430 ), true)) ) != 0 ) && string.Equals(global::haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(item, @"type", ((int) 1292432058 ), true)), @"elemental") && ( ((int) (haxe.lang.Runtime.getField_f(skillData, @"SkillLevel", ((int) 937829971 ), true)) ) == ((int) (haxe.lang.Runtime.getField_f(item, @"skill_level", ((int) 1655633174 ), true)) ) ) )) {
          return item;
        }
        
      }
      
      // Callers get null when the table has no row for that element kind and level.
      return default(object);
    }
    
    
    /// <summary>
    /// Resolves the four public methods by field hash to closures bound to this instance, so
    /// dynamic code can read them as function values; any other hash falls through to the base
    /// lookup.
    /// </summary>
    public override   object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
      switch (hash) {
        case 526981148:
        {
          return new haxe.lang.Closure(this, @"getUpgradeInfoForSkill", 526981148);
        }
        
        
        case 1223455032:
        {
          return new haxe.lang.Closure(this, @"unlockDragonSkillSlot", 1223455032);
        }
        
        
        case 1491312384:
        {
          return new haxe.lang.Closure(this, @"finishDragonTraining", 1491312384);
        }
        
        
        case 1191192438:
        {
          return new haxe.lang.Closure(this, @"startDragonSkillTraining", 1191192438);
        }
        
        
        default:
        {
          return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
        }
        
      }
      
    }
    
    
    public override   object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs) {
      switch (hash) {
        case 526981148:
        {
          return this.getUpgradeInfoForSkill(((int) (global::haxe.lang.Runtime.toInt(((object) (dynargs[0]) ))) ));
        }
        
        
        case 1223455032:
        {
          this.unlockDragonSkillSlot(((int) (global::haxe.lang.Runtime.toInt(((object) (dynargs[0]) ))) ), ((int) (global::haxe.lang.Runtime.toInt(((object) (dynargs[1]) ))) ));
          break;
        }
        
        
        case 1491312384:
        {
          this.finishDragonTraining(((int) (global::haxe.lang.Runtime.toInt(((object) (dynargs[0]) ))) ), ((double) (global::haxe.lang.Runtime.toDouble(((object) (dynargs[1]) ))) ));
          break;
        }
        
        
        case 1191192438:
        {
          this.startDragonSkillTraining(((int) (global::haxe.lang.Runtime.toInt(((object) (dynargs[0]) ))) ), ((double) (global::haxe.lang.Runtime.toDouble(((object) (dynargs[1]) ))) ), ((int) (global::haxe.lang.Runtime.toInt(((object) (dynargs[2]) ))) ), ((int) (global::haxe.lang.Runtime.toInt(((object) (dynargs[3]) ))) ), ((int) (global::haxe.lang.Runtime.toInt(((object) (dynargs[4]) ))) ), ((int) (global::haxe.lang.Runtime.toInt(((object) (dynargs[5]) ))) ), global::haxe.lang.Runtime.toBool(((object) (dynargs[6]) )));
          break;
        }
        
        
        default:
        {
          return base.__hx_invokeField(field, hash, dynargs);
        }
        
      }
      
      return default(object);
    }
    
  }
  
  
}
