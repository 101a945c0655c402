/*
 * Advances quest conditions in response to a player command. execute resets the shared questTemp
 * object on globals.context.quest, records the player's game balance, food and real balance in it,
 * then builds and applies condition changes, first for quests in status accepted and then for
 * status ready. For each status, form_quest_event_changes walks the available quests in ordinal id
 * order and asks command_affects_condition whether each definition condition reacts to the
 * command, producing a log of {quest_id, condition_id} pairs. execute_quest_event_changes replays
 * that log against the stored condition progress, raising or setting counts and marking conditions
 * complete. get_condition_type_for_quest_status picks the definition branch both steps read, and
 * check_click and the two dragon-feed helpers serve only the matching test.
 */
using System;
using haxe.root;

namespace mimevel.commands {
	/// <summary>
	/// Holds no instance state of its own; every method reads and writes through globals.context,
	/// so any two instances behave the same.
	/// </summary>
	public class PreactionQuestCommand : haxe.lang.HxObject
	{
		/// <summary>
		/// cmdName must be non-null and non-empty, and cmdParams must carry a time field; time is
		/// read once per status pass and passed on to the quest availability check.
		/// </summary>
		public virtual void execute(String cmdName, object cmdParams)
		{
			// The null test comes first so that Length is never read on a null name.
			if (String.Equals(cmdName, (string) (null)) || cmdName.Length == 0)
			{
				throw haxe.lang.HaxeException.wrap(new haxe.root.Error(("Не указана команда."), ((string) (null) )));
			}
			// Replaces questTemp with a fresh empty object on every command, so nothing from an
			// earlier command remains next to the spent_* fields set below.
			globals.context.quest.questTemp = new haxe.lang.DynamicObject(new int[]{}, new Object[]{}, new int[]{}, new double[]{});
			// money_quest, food_quest and real_quest all hold the same globals.context.quest
			// reference, so the three fields land on the one questTemp object created above.
			mimevel.modules.Quest money_quest = globals.context.quest;
			double money;
			// A missing balance is recorded as 0 rather than left out, so spent_money is set after
			// every call; spent_food and spent_real follow the same rule.
			if (globals.context.storage.has_property(("player.game_balance")))
			{
				money = haxe.lang.Runtime.toDouble(globals.context.storage.getProperty(("player.game_balance"), true));
			}
			else
			{
				money = ((double) (0) );
			}
			
			Reflect.setField(money_quest.questTemp, "spent_money", money);
			mimevel.modules.Quest food_quest = globals.context.quest;
			double food;
			if (globals.context.storage.has_property(("player.food")))
			{
				food = haxe.lang.Runtime.toDouble(globals.context.storage.getProperty(("player.food"), true));
			}
			else
			{
				food = ((double) (0) );
			}
			
			Reflect.setField(food_quest.questTemp, "spent_food", food);
			mimevel.modules.Quest real_quest = globals.context.quest;
			double real;
			if (globals.context.storage.has_property(("player.real_balance")))
			{
				real = haxe.lang.Runtime.toDouble(globals.context.storage.getProperty(("player.real_balance"), true));
			}
			else
			{
				real = ((double) (0) );
			}
			
			Reflect.setField(real_quest.questTemp, "spent_real", real);
			// Both logs are built before either is applied, so the quest lists and condition
			// matches for both statuses are read from storage before the accepted pass writes
			// anything.
			Array<object> accepted_events = this.form_quest_event_changes(cmdName, cmdParams, "accepted", haxe.lang.Runtime.getField_f(cmdParams, "time", 1291635725, true));
			Array<object> ready_events = this.form_quest_event_changes(cmdName, cmdParams, "ready", haxe.lang.Runtime.getField_f(cmdParams, "time", 1291635725, true));
			// Accepted changes are written before ready ones; swapping these two calls changes the
			// order of the storage writes.
			this.execute_quest_event_changes(accepted_events, cmdName, cmdParams, "accepted");
			this.execute_quest_event_changes(ready_events, cmdName, cmdParams, "ready");
		}


		/// <summary>
		/// Тип условия соответствует статусу задания.
		/// За статус задания "accepted" отвечает условие "complete", за "ready" - "start".
		/// </summary>
		public virtual string get_condition_type_for_quest_status(string quest_status)
		{
			switch (quest_status)
			{
				case "accepted":
				{
					return "complete";
				}
				
				
				case "ready":
				{
					return "start";
				}
				
				
				// Any other status, including null, ends here. Both form_quest_event_changes and
				// execute_quest_event_changes call this method first, so a bad status fails before
				// any quest or storage data is touched.
				default:
				{
					throw haxe.lang.HaxeException.wrap(new haxe.root.Error(((((("Значение параметра quest_status должно быть \"accepted\" либо \"ready\"; получено \"" + quest_status) + "\".")))), ((string) (null) )));
				}
				
			}
			
		}


		/// <summary>
		/// Проходит по условиям активных заданий и для каждого условия проверяет,
		/// реагирует ли оно на данную команду действия, аргументы которой представлены данными елементами списка.
		/// прогресс такого условия будет изменён.
		/// По возврату функции формируется список объектов {quest_id, condition_id}, которые затем
		/// должны быть переданы execute_event_changes для сохранения соответствующих изменений.
		/// command_name - имя команды действия.
		/// command_params - параметры команды действия, представленные в виде объекта полей.
		/// </summary>
		public virtual Array<object> form_quest_event_changes(string command_name, object command_params, string quest_status, double time)
		{
			// Resolved once; it becomes the third key of the defs path built for every quest
			// below.
			string condition_type_for_quest_status = this.get_condition_type_for_quest_status(quest_status);
			Array<object> event_quest_log = new Array<object>(new object[]{});
			Array<object> questsIds = globals.context.quest.get_all_current_quests(quest_status);
			// Sorts the first length entries of the returned id array in place by ordinal string
			// order, so the log order does not depend on storage order; ordinal means "q10" comes
			// before "q2" because '1' precedes '2'.
			System.Array.Sort((System.Array) questsIds.__a, 0, questsIds.length, (System.Collections.IComparer) StringComparer.Ordinal);
			{
				int quest_index = 0;
				while (quest_index < questsIds.length)
				{
					string quest_id = global::haxe.lang.Runtime.toString(questsIds[quest_index]);
					// The index is advanced before the availability check so the continue below
					// cannot revisit the same quest.
					quest_index++;
					// A quest not available at the command's time adds nothing to the log, even if
					// its conditions would match.
					if (!globals.context.events.isQuestAvailable(quest_id, time))
					{
						continue;
					}
					
					// Reads quests.<quest_id>.<complete or start>.conditions, the object whose
					// keys are the condition ids of this quest.
					object def_conditions = globals.context.defs.searchProperty(new Array<object>(new object[]{"quests", quest_id, condition_type_for_quest_status, "conditions"}));
					{
						int condition_index = 0;
						// Condition ids come in orderedKeys order, so within one quest the log
						// keeps that order after the ordinal quest order.
						Array<object> condition_ids = haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(def_conditions);
						while (condition_index < condition_ids.length)
						{
							string condition_id = global::haxe.lang.Runtime.toString(condition_ids[condition_index]);
							condition_index++;
							if (this.command_affects_condition(Reflect.field(def_conditions, condition_id), command_name, command_params))
							{
								// Only the two ids are logged; execute_quest_event_changes looks
								// the condition definition up again from them.
								event_quest_log.push(new haxe.lang.DynamicObject(new int[]{648609624, 1327512383}, new Object[]{quest_id, condition_id}, new int[]{}, new double[]{}));
							}
							
						}
						
					}
					
				}
				
			}
			
			// An empty log results when no quest has this status, none is available, or no
			// condition reacts to the command.
			return event_quest_log;
		}


		/// <summary>
		/// Выполняет все необходимые действия над условиями заданий согласно журналу событий.
		/// Журнал событий представляет собой список объектов {quest_id, condition_id}.
		/// Изменения сразу же записываются в БД.
		/// </summary>
		public virtual void execute_quest_event_changes(Array<object> event_quest_log, string command_name, object command_params, string quest_status)
		{
			string condition_type_for_quest_status = this.get_condition_type_for_quest_status(quest_status);
			int index = event_quest_log.length;
			// Walks the log from its last entry down to its first, e.g. with three entries it
			// handles indexes 2, 1, 0, so entries are applied in the reverse of the order
			// form_quest_event_changes produced.
			while (index-- > 0)
			{
				object qei = event_quest_log[index];
				// Stored progress for this quest and condition under the given status; its
				// complete flag and count drive the steps below.
				object current_condition_status = globals.context.quest.get_condition_status(quest_status, haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(qei, "quest_id", 648609624, true)), haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(qei, "condition_id", 1327512383, true)));
				object def_condition = globals.context.defs.searchProperty(new Array<object>(new object[]{"quests", haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(qei, "quest_id", 648609624, true)), condition_type_for_quest_status, "conditions", haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(qei, "condition_id", 1327512383, true))}));
				// A condition already marked complete is never changed again by later commands.
				if (haxe.lang.Runtime.toBool(haxe.lang.Runtime.getField(current_condition_status, "complete", 2143813817, true)))
				{
					continue;
				}
				
				// A condition without a count, or with count 0, needs a single matching command:
				// it is marked complete and no counter is touched.
				if ((!(Reflect.hasField(def_condition, "count")) || haxe.lang.Runtime.eq(haxe.lang.Runtime.getField(def_condition, "count", 1248019663, true), 0)))
				{
					globals.context.quest.set_condition_complete(quest_status, haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(qei, "quest_id", 648609624, true)), haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(qei, "condition_id", 1327512383, true)), true);
					continue;
				}
				
				// When the stored count already equals or exceeds the target, nothing is written
				// and the condition is left as it is.
				if (haxe.lang.Runtime.compare(((int) (haxe.lang.Runtime.getField_f(current_condition_status, "count", 1248019663, true)) ), haxe.lang.Runtime.getField(def_condition, "count", 1248019663, true)) >= 0)
				{
					continue;
				}
				
				int current_count = 0;
				// Friend-count conditions take an absolute value from the command's friends_count
				// instead of adding one, so repeating the command does not accumulate; the value
				// is capped at the target, e.g. 7 friends with count 5 stores 5.
				if (Reflect.hasField(def_condition, "params") && Reflect.hasField(haxe.lang.Runtime.getField(def_condition, "params", 1836776262, true), "command_name") && haxe.lang.Runtime.eq(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(def_condition, "params", 1836776262, true), "command_name", 888063, true), "get_friends_count"))
				{
					current_count = haxe.lang.Runtime.toInt(haxe.lang.Runtime.getField(command_params, "friends_count", 980070949, true));
					if (haxe.lang.Runtime.compare(((object) (current_count) ), haxe.lang.Runtime.getField(def_condition, "count", 1248019663, true)) > 0)
					{
						current_count = haxe.lang.Runtime.toInt(haxe.lang.Runtime.getField(def_condition, "count", 1248019663, true));
					}
					
					// Writes straight to storage at
					// quests.<status>.<quest_id>.conditions.<condition_id>.count.
					globals.context.storage.set_property("quests." + quest_status + "." + haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(qei, "quest_id", 648609624, true)) + ".conditions." + haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(qei, "condition_id", 1327512383, true)) + ".count", current_count);
				}
				else
				{
					// Every other counted condition is raised through the quest module, and the
					// value it returns is what gets compared with the target below.
					current_count = ((int) (globals.context.quest.increment_condition_status(quest_status, haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(qei, "quest_id", 648609624, true)), haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(qei, "condition_id", 1327512383, true)), default(haxe.lang.Null<int>))) );
				}
				
				// Completion is decided from the count just produced, e.g. with target 3 a count
				// of 3 marks the condition complete on this command, while 2 leaves it counting.
				if (haxe.lang.Runtime.compare(((object) (current_count) ), haxe.lang.Runtime.getField(def_condition, "count", 1248019663, true)) >= 0)
				{
					globals.context.quest.set_condition_complete(quest_status, haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(qei, "quest_id", 648609624, true)), haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(qei, "condition_id", 1327512383, true)), true);
				}
				
			}
			
		}


		/// <summary>
		/// Данный метод превращает команду click в команду, отвечающую конкретным действиям на каждое нажатие по объекту,
		/// т.е. например "click" в "collect".
		/// </summary>
		public virtual object check_click(object command_params)
		{
			// Loads the clicked map item by the command's item_id; its type_id and state.state_id
			// select the definition entry map_items.<type_id>.states.<state_id>.on_click.method.
			object item = globals.context.storage.getProperty(("map.items." + haxe.lang.Runtime.toString(((object) ((int) (haxe.lang.Runtime.getField_f(command_params, "item_id", 1602280135, true)) )))), false);
			string on_click_name = haxe.lang.Runtime.toString(globals.context.defs.searchProperty(new Array<object>(new object[]{"map_items", haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(item, "type_id", 2027188096, true)), "states", Std.@string(((object) ((int) (haxe.lang.Runtime.getField_f(haxe.lang.Runtime.getField(item, "state", 67859985, true), "state_id", 1602706569, true)) ))), "on_click", "method"})));
			// When the item's state defines an on-click method, its name is set as on_click_name
			// on the result of CopyObject.copyObject(command_params), and that object is returned
			// in place of the original.
			if (!String.Equals(on_click_name, (string) (null)))
			{
				object new_params = CopyObject.copyObject<object>(command_params);
				haxe.lang.Runtime.setField(new_params, "on_click_name", 2057559874, on_click_name);
				return new_params;
			}
			
			// With no on-click method the original parameters come back as they are, so such
			// clicks are matched on their raw fields.
			return command_params;
		}


		/// <summary>
		/// Проверка, является ли condition кормлением дракона.
		/// </summary>
		public virtual bool isDragonFeedCounterIncreaseCondition(object cond)
		{
			// True only for a condition named feed whose params has a feed_counter field; params
			// is read only after hasField confirms it exists.
			if (String.Equals(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(cond, "name", 1224700491, true)), "feed") && Reflect.hasField(cond, "params"))
			{
				return Reflect.hasField(haxe.lang.Runtime.getField(cond, "params", 1836776262, true), "feed_counter");
			}
			
			return false;
		}


		/// <summary>
		/// Проверка, является ли действие increaseFeedCounter.
		/// </summary>
		public virtual bool isDragonFeedCounterIncreaseAction(string name, object @params)
		{
			// Plain feed always counts; select_perk counts only when perk_id is level_up, which
			// command_affects_condition later weighs as feeds_per_level feeds instead of one.
			if (String.Equals(name, "feed"))
			{
				return true;
			}
			else if (String.Equals(name, "select_perk"))
			{
				return haxe.lang.Runtime.eq(haxe.lang.Runtime.getField(@params, "perk_id", 2116013516, true), "level_up");
			}
			else
			{
				return false;
			}
			
		}


		/// <summary>
		/// Проверяет, отражается ли на условии переданная команда действия.
		/// </summary>
		public virtual bool command_affects_condition(object def_condition, string command_name, object command_params)
		{
			// Only conditions of type event react to commands; any other type is rejected before
			// any storage read.
			if (!String.Equals(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(def_condition, "type", 1292432058, true)), "event"))
			{
				return false;
			}
			
			// The parameter is reassigned, so buy_next_state is treated exactly as tick for the
			// rest of this method, including the name comparison and the later click and
			// select_perk tests.
			if (String.Equals(command_name, "buy_next_state"))
			{
				command_name = "tick";
			}
			
			// Both flags are computed with the possibly renamed command.
			bool dragon_feed = this.isDragonFeedCounterIncreaseCondition(def_condition);
			bool dragon_feed_action = this.isDragonFeedCounterIncreaseAction(command_name, command_params);
			// The condition name must equal the command name, except that a feed condition with
			// feed_counter also accepts a level_up select_perk; e.g. name feed with command
			// select_perk and perk_id level_up passes this gate.
			if (!String.Equals(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(def_condition, "name", 1224700491, true)), command_name))
			{
				if (!dragon_feed || !dragon_feed_action)
				{
					return false;
				}
				
			}
			
			// result starts true and each later filter either keeps it or turns it false; most
			// branches check result first and set false without running their own test.
			bool result = true;
			object action_params = null;
			// Click commands go through check_click, so later tests see on_click_name wherever the
			// item's state defines one.
			if (String.Equals(command_name, "click"))
			{
				action_params = this.check_click(command_params);
			}
			else
			{
				action_params = command_params;
			}
			
			// The item-type filter applies only when the condition has item_type_id and the action
			// has item_id; if no type_id is stored at map.<item type>.<item_id>, the filter
			// passes.
			if (Reflect.hasField(def_condition, "item_type_id") && Reflect.hasField(action_params, "item_id"))
			{
				string item_type = globals.context.map.getItemType(haxe.lang.Runtime.toInt(haxe.lang.Runtime.getField(action_params, "item_id", 1602280135, true)));
				if (globals.context.storage.has_property("map." + item_type + "." + Std.@string(haxe.lang.Runtime.getField(action_params, "item_id", 1602280135, true)) + ".type_id"))
				{
					result = String.Equals(haxe.lang.Runtime.toString(globals.context.storage.getProperty("map." + item_type + "." + Std.@string(haxe.lang.Runtime.getField(action_params, "item_id", 1602280135, true)) + ".type_id", true)), haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(def_condition, "item_type_id", 1023695124, true)));
				}
				
			}
			
			// The def filter matches the condition's def object, via Utils.matchObject, against
			// the whole map_items definition of the action's type_id.
			if (Reflect.hasField(def_condition, "def") && Reflect.hasField(action_params, "type_id"))
			{
				if (result)
				{
					result = Utils.matchObject(haxe.lang.Runtime.getField(def_condition, "def", 4995525, true), globals.context.defs.searchProperty(new Array<object>(new object[]{"map_items", haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(action_params, "type_id", 2027188096, true))})), default(haxe.lang.Null<bool>));
				}
				else
				{
					result = false;
				}
				
			}
			
			// The branches from here are exclusive and tried in order: element_types masks,
			// breed_dragon_types pairs, clean_obstacle_dragon type, then general params.
			if (Reflect.hasField(def_condition, "params") && Reflect.hasField(haxe.lang.Runtime.getField(def_condition, "params", 1836776262, true), "element_types"))
			{
				if (String.Equals(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(def_condition, "name", 1224700491, true)), "finish_breed"))
				{
					// For finish_breed, reads the dragon ids stored on the item; the first dragon
					// whose type has every required element bit ends the method, returning the
					// earlier filters' result.
					Array<int> ids = ((Array<int>) (Array<object>.__hx_cast<int>(((haxe.root.Array) (globals.context.storage.getProperty("map.items." + haxe.lang.Runtime.toString(((object) ((int) (haxe.lang.Runtime.getField_f(action_params, "item_id", 1602280135, true)) ))) + ".dragons_id", true)) ))) );
					{
						int index = 0;
						while (index < ids.length)
						{
							int id = ids[index];
							index++;
							string type_id = haxe.lang.Runtime.toString(globals.context.storage.getProperty("map.dragons." + haxe.lang.Runtime.toString(((object) (id) )) + ".type_id", true));
							// Mask test (mask & required) == required, e.g. required 5 (bits 0 and
							// 2) against mask 7 gives 5 and matches, against mask 6 gives 4 and
							// does not.
							if (haxe.lang.Runtime.eq(((object) (haxe.lang.Runtime.toInt(globals.context.defs.searchProperty(new Array<object>(new object[]{"map_items", type_id, "element_types"}))) & haxe.lang.Runtime.toInt(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(def_condition, "params", 1836776262, true), "element_types", 880876406, true))) ), haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(def_condition, "params", 1836776262, true), "element_types", 880876406, true)))
							{
								return result;
							}
							
						}
						
					}
					
					// An empty id list, or no dragon with all required bits, means the condition
					// does not react.
					return false;
				}
				else if (String.Equals(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(def_condition, "name", 1224700491, true)), "breed"))
				{
					// A breed matches when at least one parent, id_1 or id_2, has all required
					// element bits; the second parent is tested only when the first fails.
					object breed_params = action_params;
					string type_id1 = haxe.lang.Runtime.toString(globals.context.storage.getProperty("map.dragons." + haxe.lang.Runtime.toString(((object) ((int) (haxe.lang.Runtime.getField_f(breed_params, "id_1", 1169398669, true)) ))) + ".type_id", true));
					string type_id2 = haxe.lang.Runtime.toString(globals.context.storage.getProperty("map.dragons." + haxe.lang.Runtime.toString(((object) ((int) (haxe.lang.Runtime.getField_f(breed_params, "id_2", 1169398670, true)) ))) + ".type_id", true));
					haxe.lang.Null<int> mask1 = haxe.lang.Null<object>.ofDynamic<int>(globals.context.defs.searchProperty(new Array<object>(new object[]{"map_items", type_id1, "element_types"})));
					haxe.lang.Null<int> mask2 = haxe.lang.Null<object>.ofDynamic<int>(globals.context.defs.searchProperty(new Array<object>(new object[]{"map_items", type_id2, "element_types"})));
					int required_mask = haxe.lang.Runtime.toInt(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(def_condition, "params", 1836776262, true), "element_types", 880876406, true));
					if (result)
					{
						if ((mask1.value & required_mask) != required_mask)
						{
							result = (mask2.value & required_mask) == required_mask;
						}
						else
						{
							result = true;
						}
						
					}
					else
					{
						result = false;
					}
					
				}
				else if (String.Equals(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(def_condition, "name", 1224700491, true)), "hatch"))
				{
					// Hatch reads the dragon whose id is the command's item_id and applies the
					// same mask test.
					string type_id = haxe.lang.Runtime.toString(globals.context.storage.getProperty("map.dragons." + haxe.lang.Runtime.toString(((object) ((int) (haxe.lang.Runtime.getField_f(action_params, "item_id", 1602280135, true)) ))) + ".type_id", true));
					haxe.lang.Null<int> mask = haxe.lang.Null<object>.ofDynamic<int>(globals.context.defs.searchProperty(new Array<object>(new object[]{"map_items", type_id, "element_types"})));
					if (result)
					{
						result = haxe.lang.Runtime.eq(((object) (mask.value & haxe.lang.Runtime.toInt(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(def_condition, "params", 1836776262, true), "element_types", 880876406, true))) ), haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(def_condition, "params", 1836776262, true), "element_types", 880876406, true));
					}
					else
					{
						result = false;
					}
					
				}
				else if (String.Equals(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(def_condition, "name", 1224700491, true)), "spray_map_dragon") || String.Equals(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(def_condition, "name", 1224700491, true)), "collect_essences"))
				{
					object spray_params = action_params;
					string type_id = default(string);
					// The dragon's stored type_id is preferred; when no such dragon is stored, the
					// command's own type_id is used instead.
					if (globals.context.storage.has_property("map.dragons." + haxe.lang.Runtime.toString(((object) ((int) (haxe.lang.Runtime.getField_f(spray_params, "dragon_id", 27282887, true)) ))) + ".type_id"))
					{
						type_id = haxe.lang.Runtime.toString(globals.context.storage.getProperty("map.dragons." + haxe.lang.Runtime.toString(((object) ((int) (haxe.lang.Runtime.getField_f(spray_params, "dragon_id", 27282887, true)) ))) + ".type_id", true));
					}
					
					if (String.Equals(type_id, (string) (null)))
					{
						type_id = haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(spray_params, "type_id", 2027188096, true));
					}
					
					haxe.lang.Null<int> mask = haxe.lang.Null<object>.ofDynamic<int>(globals.context.defs.searchProperty(new Array<object>(new object[]{"map_items", type_id, "element_types"})));
					if (result)
					{
						result = haxe.lang.Runtime.eq(((object) (mask.value & haxe.lang.Runtime.toInt(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(def_condition, "params", 1836776262, true), "element_types", 880876406, true))) ), haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(def_condition, "params", 1836776262, true), "element_types", 880876406, true));
					}
					else
					{
						result = false;
					}
					
				}
				else
				{
					// element_types under any other condition name never matches.
					return false;
				}
				
			}
			else if (Reflect.hasField(def_condition, "params") && Reflect.hasField(haxe.lang.Runtime.getField(def_condition, "params", 1836776262, true), "breed_dragon_types") && String.Equals(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(def_condition, "name", 1224700491, true)), "breed"))
			{
				// breed_dragon_types holds one or two type ids and ignores parent order. With two,
				// the parents must be exactly that pair either way round, e.g. types [a, b] with
				// parents b and a matches through the swapped test; with types[1] null, either
				// parent of type types[0] is enough.
				object breed_params = action_params;
				string type_id1 = haxe.lang.Runtime.toString(globals.context.storage.getProperty("map.dragons." + haxe.lang.Runtime.toString(((object) ((int) (haxe.lang.Runtime.getField_f(breed_params, "id_1", 1169398669, true)) ))) + ".type_id", true));
				string type_id2 = haxe.lang.Runtime.toString(globals.context.storage.getProperty("map.dragons." + haxe.lang.Runtime.toString(((object) ((int) (haxe.lang.Runtime.getField_f(breed_params, "id_2", 1169398670, true)) ))) + ".type_id", true));
				Array<object> types = ((Array<object>) (Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(def_condition, "params", 1836776262, true), "breed_dragon_types", 892654648, true)) ))) );
				if (!String.Equals(haxe.lang.Runtime.toString(types[1]), (string) (null)))
				{
					if (result)
					{
						if (!String.Equals(haxe.lang.Runtime.toString(types[1]), type_id2) || !String.Equals(type_id1, haxe.lang.Runtime.toString(types[0])))
						{
							if (String.Equals(haxe.lang.Runtime.toString(types[0]), type_id2))
							{
								result = String.Equals(type_id1, haxe.lang.Runtime.toString(types[1]));
							}
							else
							{
								result = false;
							}
							
						}
						else
						{
							result = true;
						}
						
					}
					else
					{
						result = false;
					}
					
				}
				else if (result)
				{
					if (!String.Equals(haxe.lang.Runtime.toString(types[0]), type_id2))
					{
						result = String.Equals(haxe.lang.Runtime.toString(types[0]), type_id1);
					}
					else
					{
						result = true;
					}
					
				}
				else
				{
					result = false;
				}
				
			}
			else if (Reflect.hasField(def_condition, "params") && Reflect.hasField(haxe.lang.Runtime.getField(def_condition, "params", 1836776262, true), "type_id") && String.Equals(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(def_condition, "name", 1224700491, true)), "clean_obstacle_dragon"))
			{
				// clean_obstacle_dragon compares the stored type_id of the targeted map item with
				// the condition's params.type_id.
				object items = globals.context.storage.getProperty(("map.items." + haxe.lang.Runtime.toString(((object) ((int) (haxe.lang.Runtime.getField_f(action_params, "item_id", 1602280135, true)) )))), true);
				if (result)
				{
					result = haxe.lang.Runtime.eq(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(items, "type_id", 2027188096, true)), haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(def_condition, "params", 1836776262, true), "type_id", 2027188096, true));
				}
				else
				{
					result = false;
				}
				
			}
			else if ((!String.Equals(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(def_condition, "name", 1224700491, true)), "spray_map_dragon") && !String.Equals(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(def_condition, "name", 1224700491, true)), "collect_essences")) || Reflect.hasField(def_condition, "params"))
			{
				// Reached by conditions that fit none of the branches above, except
				// spray_map_dragon and collect_essences without params, which keep the earlier
				// result.
				if (result && dragon_feed)
				{
					if (!dragon_feed_action)
					{
						result = false;
					}
					else
					{
						// Loads the fed dragon by the command's item_id; an optional
						// params.type_id limits the condition to dragons of that type.
						object dragon = globals.context.storage.getProperty(("map.dragons." + Std.@string(haxe.lang.Runtime.getField(action_params, "item_id", 1602280135, true))), true);
						if (Reflect.hasField(haxe.lang.Runtime.getField(def_condition, "params", 1836776262, true), "type_id") && !haxe.lang.Runtime.eq(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(dragon, "type_id", 2027188096, true)), haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(def_condition, "params", 1836776262, true), "type_id", 2027188096, true)))
						{
							result = false;
						}
						else
						{
							int feed_counter = haxe.lang.Runtime.toInt(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(def_condition, "params", 1836776262, true), "feed_counter", 616977883, true));
							// A dragon already at or past params.feed_counter no longer matches,
							// so the condition reacts only to the command that reaches the
							// threshold.
							if (haxe.lang.Runtime.compare(((object) ((int) (haxe.lang.Runtime.getField_f(dragon, "feed_counter", 616977883, true)) )), ((object) (feed_counter) )) >= 0)
							{
								result = false;
							}
							else
							{
								// A level_up select_perk counts as
								// common_data.dragons.feeds_per_level feeds and a feed as one;
								// e.g. with target 10, a dragon at 9 matches on feed (9 + 1 = 10),
								// one at 8 does not, and with feeds_per_level 5 a dragon at 6
								// matches on level_up (6 + 5 = 11).
								haxe.lang.Null<int> perk_counter = (String.Equals(command_name, "select_perk")) ? (haxe.lang.Null<object>.ofDynamic<int>(globals.context.defs.searchProperty(new Array<object>(new object[]{"common_data", "dragons", "feeds_per_level"})))) : (new haxe.lang.Null<int>(1, true));
								result = ((int) (haxe.lang.Runtime.getField_f(dragon, "feed_counter", 616977883, true)) + perk_counter.value) >= feed_counter;
							}
							
						}
						
					}
					
				}
				else if (Reflect.hasField(def_condition, "params"))
				{
					// Other conditions with params match when Utils.matchObject accepts the
					// command's parameters against them; without params nothing more is tested.
					if (result)
					{
						result = Utils.matchObject(haxe.lang.Runtime.getField(def_condition, "params", 1836776262, true), action_params, default(haxe.lang.Null<bool>));
					}
					else
					{
						result = false;
					}
					
				}
				
			}
			
			// True only when every filter that applied kept result true.
			return result;
		}


		/// <summary>
		/// Dynamic field lookup: a hash naming one of this class's methods yields a Closure bound
		/// to this instance under that method name; any other hash goes to the base implementation.
		/// </summary>
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			switch (hash)
			{
				case 1275922997:
				{
					return new haxe.lang.Closure(this, "execute", 1275922997);
				}
				
				
				case 1069985277:
				{
					return new haxe.lang.Closure(this, "get_condition_type_for_quest_status", 1069985277);
				}
				
				
				case 1758894583:
				{
					return new haxe.lang.Closure(this, "execute_quest_event_changes", 1758894583);
				}
				
				
				case 887779974:
				{
					return new haxe.lang.Closure(this, "form_quest_event_changes", 887779974);
				}
				
				
				case 1908613713:
				{
					return new haxe.lang.Closure(this, "check_click", 1908613713);
				}
				
				
				case 197901208:
				{
					return new haxe.lang.Closure(this, "isDragonFeedCounterIncreaseCondition", 197901208);
				}
				
				
				case 476969369:
				{
					return new haxe.lang.Closure(this, "isDragonFeedCounterIncreaseAction", 476969369);
				}
				
				
				case 447581542:
				{
					return new haxe.lang.Closure(this, "command_affects_condition", 447581542);
				}
				
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
			
		}


		/// <summary>
		/// Dynamic call: converts dynargs entries to each method's parameter types and calls it.
		/// execute and execute_quest_event_changes return nothing, so their cases break and the
		/// method returns null; the other methods' results are returned directly.
		/// </summary>
		public override object __hx_invokeField(string field, int hash, haxe.root.Array dynargs)
		{
			switch (hash)
			{
				case 1275922997:
				{
					this.execute(global::haxe.lang.Runtime.toString(((object) (dynargs[0]) )), ((object) (dynargs[1]) ));
					break;
				}
				
				
				case 1069985277:
				{
					return this.get_condition_type_for_quest_status(global::haxe.lang.Runtime.toString(((object) (dynargs[0]) )));
				}
				
				
				case 1758894583:
				{
					this.execute_quest_event_changes(((Array<object>) (Array<object>.__hx_cast<object>(((haxe.root.Array) (dynargs[0]) ))) ), global::haxe.lang.Runtime.toString(((object) (dynargs[1]) )), ((object) (dynargs[2]) ), global::haxe.lang.Runtime.toString(((object) (dynargs[3]) )));
					break;
				}
				
				
				case 887779974:
				{
					return this.form_quest_event_changes(global::haxe.lang.Runtime.toString(((object) (dynargs[0]) )), ((object) (dynargs[1]) ), global::haxe.lang.Runtime.toString(((object) (dynargs[2]) )), haxe.lang.Runtime.toDouble(((object) (dynargs[3]) )));
				}
				
				
				case 1908613713:
				{
					return this.check_click(((object) (dynargs[0]) ));
				}
				
				
				case 197901208:
				{
					return this.isDragonFeedCounterIncreaseCondition(((object) (dynargs[0]) ));
				}
				
				
				case 476969369:
				{
					return this.isDragonFeedCounterIncreaseAction(global::haxe.lang.Runtime.toString(((object) (dynargs[0]) )), ((object) (dynargs[1]) ));
				}
				
				
				case 447581542:
				{
					return this.command_affects_condition(((object) (dynargs[0]) ), global::haxe.lang.Runtime.toString(((object) (dynargs[1]) )), ((object) (dynargs[2]) ));
				}
				
				
				default:
				{
					return base.__hx_invokeField(field, hash, dynargs);
				}
				
			}
			
			return null;
		}


		/// <summary>
		/// Does nothing and skips the static initializer call the parameterless constructor makes;
		/// since that initializer is empty, both constructors produce an object in the same state.
		/// </summary>
		public PreactionQuestCommand(haxe.lang.EmptyObject empty)
		{
		}


		public PreactionQuestCommand()
		{
			global::mimevel.commands.PreactionQuestCommand.__hx_ctor_mimevel_commands_PreactionQuestCommand(this);
		}


		/// <summary>
		/// The body is empty, so construction sets no state.
		/// </summary>
		public static void __hx_ctor_mimevel_commands_PreactionQuestCommand(global::mimevel.commands.PreactionQuestCommand __hx_this)
		{
		}


		private static System.Collections.Generic.Dictionary<string, int> cyd;
	}
}
