/*
 * Chooses which skill a computer-controlled dragon uses in battle and estimates skill damage.
 * getUsingSkill gets a difficulty of 0 or 1 from the player's league progress and collects the
 * acting dragon's skills whose coolDown is 0. It then picks one of those skills at random or the
 * one with the highest estimated damage. Damage estimates run calculateDamage, which feeds
 * calculateBaseSkillDamage into applyDamageModifiers, which in turn uses getArmorElements and
 * calculateElementInteractionMultiplier. Every method reads game state and definitions through the
 * global context's storage and defs and keeps no state on the instance, and isFirstEnemyStrike
 * separately decides turn order from dragon rarity and level.
 */
using System;

namespace mimevel.modules
{
	public class AI : haxe.lang.HxObject
	{
		public AI(haxe.lang.EmptyObject empty)
		{
		}
		
		public static double ENEMY_FIRST_STRIKE_PROBABILITY;
		
		static AI()
		{
			mimevel.modules.AI.ENEMY_FIRST_STRIKE_PROBABILITY = 0.5;
		}
		
		
		/// <summary>
		/// Runs the shared constructor body, which has no steps; the EmptyObject overload skips
		/// even that call.
		/// </summary>
		public AI()
		{
			global::mimevel.modules.AI.__hx_ctor_mimevel_modules_AI(this);
		}
		
		
		public static void __hx_ctor_mimevel_modules_AI(global::mimevel.modules.AI __hx_this)
		{
		}
		
		
		/// <summary>
		/// Returns 0 or 1 from a progress score: (league stage - 1) * 7, plus enemies defeated in
		/// the league, plus accumulated tournament victories, where a missing victories property
		/// counts as 0. A score below the defs value common_data.min_win_for_normal_difficulty
		/// gives 0, otherwise 1, so a score equal to the minimum already gives 1. Example: stage 2,
		/// 3 defeated and 4 victories give 7 + 3 + 4 = 14; with a minimum of 20 the result is 0.
		/// </summary>
		public virtual int getDifficulty()
		{
			int difficulty = (haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.league.stage", true)) - 1) * 7;
			{
				difficulty += global::haxe.root.globals.context.player.league.getDefeatedEnemyCount();
			}
			if ((difficulty + (( ! (global::haxe.root.globals.context.storage.has_property("player.tournament.model.accumulated_victories")) ) ? (0) : (haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.tournament.model.accumulated_victories", true))))) < haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"common_data", "min_win_for_normal_difficulty"}))).@value)
			{
				return 0;
			}
			else
			{
				return 1;
			}
		}
		
		
		/// <summary>
		/// Returns true when the enemy should strike first. A battle_type of custom_battle or
		/// fake_battle reads the battleLeague storage branch, and any other type reads
		/// battleTournament. Both current dragons are looked up there, and their map_items
		/// definitions give each dragon a rarity.
		/// </summary>
		public virtual bool isFirstEnemyStrike(string battle_type)
		{
			string storageName = (string.Equals(battle_type, "custom_battle") || string.Equals(battle_type, "fake_battle")) ? ("battleLeague") : ("battleTournament");
			string player_dragon_id = haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty(haxe.lang.Runtime.concat(haxe.lang.Runtime.concat("player.battles.", storageName), ".cur_player_dragon_id"), true));
			string enemy_dragon_id = haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty(haxe.lang.Runtime.concat(haxe.lang.Runtime.concat("player.battles.", storageName), ".cur_enemy_dragon_id"), true));
			object player_dragon = global::haxe.root.globals.context.storage.getProperty(haxe.lang.Runtime.concat(haxe.lang.Runtime.concat(haxe.lang.Runtime.concat("player.battles.", storageName), ".dragons."), player_dragon_id), true);
			object enemy_dragon = global::haxe.root.globals.context.storage.getProperty(haxe.lang.Runtime.concat(haxe.lang.Runtime.concat(haxe.lang.Runtime.concat("player.battles.", storageName), ".dragons."), enemy_dragon_id), true);
			object player_dragon_item = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(player_dragon, "dragon_definition_id", 224712667, true))})));
			object enemy_dragon_item = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(enemy_dragon, "dragon_definition_id", 224712667, true))})));
			string player_dragon_rarity = haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(player_dragon_item, "rarity", 976735275, true));
			string enemy_dragon_rarity = haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(enemy_dragon_item, "rarity", 976735275, true));
			// Rarities are ranked by their position in Rarity_Impl_.order, and a rarity missing
			// from it ranks -1, below every listed one. An enemy of higher rank strikes first; a
			// player of higher rank gives false. With equal rarity the enemy goes first only if
			// the player's dragon has the lower level, so equal levels return false. Two different
			// rarities that are both missing from the order tie on rank but fail the equality
			// check, giving false.
			if ((global::mimevel._DefTypes.Rarity_Impl_.order.indexOf(player_dragon_rarity, default(haxe.lang.Null<int>))) >= (global::mimevel._DefTypes.Rarity_Impl_.order.indexOf(enemy_dragon_rarity, default(haxe.lang.Null<int>))))
			{
				{
					if (string.Equals(player_dragon_rarity, enemy_dragon_rarity))
					{
						return ((int) haxe.lang.Runtime.getField_f(player_dragon, "level", 1919096196, true) ) < ((int) haxe.lang.Runtime.getField_f(enemy_dragon, "level", 1919096196, true) );
					}
					else
					{
						return false;
					}
				}
			}
			else
			{
				return true;
			}
		}
		
		
		/// <summary>
		/// Picks the skill id the acting side uses; a null isPlayer counts as false, so the enemy's
		/// current dragon acts. Difficulty 0 chooses at random and 1 chooses the highest estimated
		/// damage. Both choosers throw on an empty list, so this throws whenever every selected
		/// skill of the acting dragon has a nonzero coolDown.
		/// </summary>
		public virtual int getUsingSkill(object current_battle, haxe.lang.Null<bool> isPlayer)
		{
			bool isPlayerLocal = ( ! (isPlayer.hasValue) ) ? (false) : (isPlayer.@value);
			global::haxe.root.Array<int> available_skills = this.getAvailableSkills(current_battle, new haxe.lang.Null<bool>(isPlayerLocal, true));
			switch (this.getDifficulty())
			{
				case 0:
				{
					return this.getRandomSkill(available_skills);
				}
				
				
				case 1:
				{
					return this.getMostPowerfulSkill(available_skills, current_battle, new haxe.lang.Null<bool>(isPlayerLocal, true));
				}
				
				
				default:
				{
					return 0;
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Returns the numeric ids of the acting dragon's selected skills whose coolDown is exactly
		/// 0, in the key order given by orderedKeys. The dragon comes from current_battle.dragons
		/// via cur_player_dragon_id when isPlayer is true, and via cur_enemy_dragon_id otherwise,
		/// including when isPlayer is null. The keys of selected_skill_ids are strings and are
		/// parsed to int before they are pushed.
		/// </summary>
		public virtual global::haxe.root.Array<int> getAvailableSkills(object current_battle, haxe.lang.Null<bool> isPlayer)
		{
			bool isPlayerLocal = ( ! (isPlayer.hasValue) ) ? (false) : (isPlayer.@value);
			global::haxe.root.Array<int> available_skills = new global::haxe.root.Array<int>(new int[]{});
			object dragon = null;
			if (isPlayerLocal)
			{
				dragon = global::haxe.root.Reflect.field(haxe.lang.Runtime.getField(current_battle, "dragons", 1901682432, true), haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(current_battle, "cur_player_dragon_id", 479678728, true)));
			}
			else
			{
				dragon = global::haxe.root.Reflect.field(haxe.lang.Runtime.getField(current_battle, "dragons", 1901682432, true), haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(current_battle, "cur_enemy_dragon_id", 1321487825, true)));
			}
			int i = 0;
			global::haxe.root.Array<object> keys = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(haxe.lang.Runtime.getField(dragon, "selected_skill_ids", 431669542, true));
			while (i < keys.length)
			{
				string skill_id = haxe.lang.Runtime.toString(keys[i]);
				++i;
				if (((int) haxe.lang.Runtime.getField_f(global::haxe.root.Reflect.field(haxe.lang.Runtime.getField(dragon, "selected_skill_ids", 431669542, true), skill_id), "coolDown", 1685813195, true) ) == 0)
				{
					available_skills.push(((haxe.lang.Null<int>) global::haxe.root.Std.parseInt(skill_id) ).@value);
				}
			}
			
			return available_skills;
		}
		
		
		/// <summary>
		/// Turns the context's random value into an index by scaling it by the list length and
		/// truncating. Example: with three skills, a random value of 0.7 gives 2.1, so index 2. An
		/// empty list throws before any random value is drawn.
		/// </summary>
		public virtual int getRandomSkill(global::haxe.root.Array<int> skills)
		{
			int amount_of_skills = skills.length;
			if (amount_of_skills <= 0)
			{
				throw haxe.lang.HaxeException.wrap(new global::haxe.root.Error("No selected skills", ((string) (null) )));
			}
			
			return skills[((int) (((global::haxe.root.globals.context.random.@get_random() * amount_of_skills))) )];
		}
		
		
		/// <summary>
		/// Estimates each skill's damage against the opposing current dragon and returns the id
		/// with the largest integer damage. Attacker and target swap with isPlayer: true means the
		/// player's dragon attacks the enemy's. Only a strictly larger damage replaces the best so
		/// far, so ties keep the earlier skill; damages of 40, 55 and 55 pick the second skill.
		/// </summary>
		public virtual int getMostPowerfulSkill(global::haxe.root.Array<int> skills, object current_battle, haxe.lang.Null<bool> isPlayer)
		{
			bool isPlayerLocal = ( ! (isPlayer.hasValue) ) ? (false) : (isPlayer.@value);
			if (skills.length == 0)
			{
				throw haxe.lang.HaxeException.wrap(new global::haxe.root.Error("No selected skills", ((string) (null) )));
			}
			
			int mostPowerfulSkill = -1;
			int power = 0;
			object enemyDragon = null;
			object attackerDragon = null;
			if (isPlayerLocal)
			{
				enemyDragon = global::haxe.root.Reflect.field(haxe.lang.Runtime.getField(current_battle, "dragons", 1901682432, true), haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(current_battle, "cur_enemy_dragon_id", 1321487825, true)));
				attackerDragon = global::haxe.root.Reflect.field(haxe.lang.Runtime.getField(current_battle, "dragons", 1901682432, true), haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(current_battle, "cur_player_dragon_id", 479678728, true)));
			}
			else
			{
				enemyDragon = global::haxe.root.Reflect.field(haxe.lang.Runtime.getField(current_battle, "dragons", 1901682432, true), haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(current_battle, "cur_player_dragon_id", 479678728, true)));
				attackerDragon = global::haxe.root.Reflect.field(haxe.lang.Runtime.getField(current_battle, "dragons", 1901682432, true), haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(current_battle, "cur_enemy_dragon_id", 1321487825, true)));
			}
			
			int ii = 0;
			while (ii < skills.length)
			{
				int skillId = skills[ii];
				++ii;
				// Each skill definition is read from dlf.skills by its id as a string, copied, and
				// passed to calculateDamage with the live dragons and battle.
				object estimatedDamage = this.calculateDamage(global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"dlf", "skills", global::haxe.root.Std.@string(((object) (((int) (skillId) ))) )}))), attackerDragon, enemyDragon, current_battle);
				if ((((int) (power) ) < ((int) haxe.lang.Runtime.getField_f(estimatedDamage, "damage", 501518447, true) )))
				{
					power = ((int) haxe.lang.Runtime.getField_f(estimatedDamage, "damage", 501518447, true) );
					mostPowerfulSkill = skillId;
				}
				
			}
			
			// No skill beat the starting power of 0, which happens when every estimate is 0 or
			// less, so the first skill is returned rather than -1.
			if (mostPowerfulSkill == -1)
			{
				return skills[0];
			}
			
			return mostPowerfulSkill;
		}
		
		
		/// <summary>
		/// Returns the element damage factor for a skill of sourceElement hitting a target whose
		/// elements form the bit mask targetElements. The defs table
		/// dlf.element_interactions.&lt;source&gt;.elements maps target element values to factors.
		/// Each key whose bits overlap the mask adds its factor to a sum after two scalings: by the
		/// attack amulet modifier for that key, and by the defense modifier for that key only when
		/// the key equals the source element.
		/// </summary>
		public virtual double calculateElementInteractionMultiplier(int sourceElement, int targetElements, object attackElementModifiers, object defenseElementModifiers)
		{
			object normalElement = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"dlf", "element_interactions", global::haxe.root.Std.@string(((object) (((int) (sourceElement) ))) ), "elements"})));
			double resultModifier = 0;
			int matchedCount = 0;
			int i = 0;
			global::haxe.root.Array<object> keys = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, double>(normalElement);
			while (i < keys.length)
			{
				string targetElement = haxe.lang.Runtime.toString(keys[i]);
				++i;
				haxe.lang.Null<int> targetElementInt = global::haxe.root.Std.parseInt(targetElement);
				if ((targetElements & targetElementInt.@value) != 0)
				{
					haxe.lang.Null<double> localModifier = haxe.lang.Null<object>.ofDynamic<double>(global::haxe.root.Reflect.field(normalElement, targetElement));
					if (global::haxe.root.Reflect.hasField(attackElementModifiers, targetElement))
					{
						localModifier = new haxe.lang.Null<double>(localModifier.@value * haxe.lang.Null<object>.ofDynamic<double>(global::haxe.root.Reflect.field(attackElementModifiers, targetElement)).@value, true);
					}
					
					if (global::haxe.root.Reflect.hasField(defenseElementModifiers, targetElement) && haxe.lang.Runtime.eq(targetElementInt.toDynamic(), ((object) (sourceElement) )))
					{
						localModifier = new haxe.lang.Null<double>(localModifier.@value * haxe.lang.Null<object>.ofDynamic<double>(global::haxe.root.Reflect.field(defenseElementModifiers, targetElement)).@value, true);
					}
					
					resultModifier += localModifier.@value;
					++matchedCount;
				}
				
			}
			
			// No key overlaps the target mask, so the interaction is neutral and no clamping or
			// rounding happens.
			if (matchedCount == 0)
			{
				return 1;
			}
			
			// When the target lacks the source element, a defense modifier keyed by the source
			// element scales the whole sum; when the target has it, the loop already applied that
			// modifier per key.
			if ((targetElements & sourceElement) == 0)
			{
				if (global::haxe.root.Reflect.hasField(defenseElementModifiers, global::haxe.root.Std.@string(((object) (sourceElement) ))))
				{
					resultModifier *= haxe.lang.Runtime.toDouble(global::haxe.root.Reflect.field(defenseElementModifiers, global::haxe.root.Std.@string(((object) (sourceElement) ))));
				}
				
			}
			
			// The mean is clamped to 0.5..2. Example: source 1, mask 6 and table {2: 1.5, 4: 0.9}
			// with no modifiers match both keys, giving sum 2.4, count 2 and mean 1.2, which stays
			// as is. A mean of 2.7 would become 2.
			double finalModifier = global::System.Math.Max(global::System.Math.Min(resultModifier / matchedCount, 2), 0.5);
			// precision is 100, so two decimals are kept: 1.234 becomes 123.4, rounds to 123, and
			// returns 1.23.
			double precision = global::System.Math.Pow(((double) (10) ), ((double) (2) ));
			return global::haxe.root.Math.round(((double) (finalModifier * precision) )) / precision;
		}
		
		
		/// <summary>
		/// Turns a base skill damage into the final estimate and returns an object with damage,
		/// multiplier and critical. The multiplier is the product of the element factor, a battle
		/// factor, the attacker's amulet critical factor and 1 + the attacker's damage_mod. Armor
		/// attack is added before multiplying and armor defense is subtracted after, and the result
		/// never drops below 30% of baseDamage. critical is true only when the amulet factor
		/// exceeds 1.
		/// </summary>
		public virtual object applyDamageModifiers(double baseDamage, object sourceDragon, object targetDragon, object battle, haxe.lang.Null<int> sourceElements)
		{
			double battleDamageModifier = 0;
			// The tournament power-attack percentage applies only in a tournament_battle_forced
			// battle and only to the player's current dragon; the enemy and other battle types use
			// a factor of 1.
			if (string.Equals(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(battle, "battle_type", 516906593, true)), "tournament_battle_forced") && string.Equals(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(sourceDragon, "id", 23515, true)), haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(battle, "cur_player_dragon_id", 479678728, true))))
			{
				battleDamageModifier = ((double) haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("player.tournament.config.power_attack_modificator_percentage", true)) );
			}
			else
			{
				battleDamageModifier = 1;
			}
			
			object fDefenceArmor = (global::haxe.root.Reflect.hasField(targetDragon, "armor")) ? (haxe.lang.Runtime.getField(targetDragon, "armor", 629911167, true)) : (null);
			object fAttackArmor = (global::haxe.root.Reflect.hasField(sourceDragon, "armor")) ? (haxe.lang.Runtime.getField(sourceDragon, "armor", 629911167, true)) : (null);
			// Armor attack and defense come from the armor type and its level, with a missing
			// level treated as 1; a dragon without an armor field contributes 0.
			int fAttackArmorAttack = (fAttackArmor == null) ? (0) : (global::haxe.root.globals.context.map.dragons.armors.calculateArmorAttack(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(fAttackArmor, "type_id", 2027188096, true)), (global::haxe.root.Reflect.hasField(fAttackArmor, "level")) ? (haxe.lang.Runtime.toInt(haxe.lang.Runtime.getField(fAttackArmor, "level", 1919096196, true))) : (1)));
			int fDefenceArmorDefense = (fDefenceArmor == null) ? (0) : (global::haxe.root.globals.context.map.dragons.armors.calculateArmorDefense(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(fDefenceArmor, "type_id", 2027188096, true)), (global::haxe.root.Reflect.hasField(fDefenceArmor, "level")) ? (haxe.lang.Runtime.toInt(haxe.lang.Runtime.getField(fDefenceArmor, "level", 1919096196, true))) : (1)));
			global::haxe.root.Array<object> fAttackAmulets = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.globals.context.map.dragons.armors.amulets.extractAmulets(sourceDragon)) ))) );
			global::haxe.root.Array<object> fDefenceAmulets = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.globals.context.map.dragons.armors.amulets.extractAmulets(targetDragon)) ))) );
			double attackAmuletsModifier = ((double) global::haxe.root.globals.context.map.dragons.armors.amulets.applyCriticalAttack(((global::haxe.root.Array<object>) (fAttackAmulets) )) );
			double elementModifier = 0;
			// Without a source element the element factor is 1; calculateDamage always supplies
			// the skill's ElementType.
			if ((sourceElements).hasValue)
			{
				haxe.lang.Null<int> targetElements = haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(targetDragon, "dragon_definition_id", 224712667, true)), "element_types"})));
				if ((fDefenceArmor) != null)
				{
					// The defender's armor elements are OR'ed into the dragon type's element mask,
					// so they also count as target elements.
					targetElements = new haxe.lang.Null<int>(targetElements.@value | new haxe.lang.Null<int>(this.getArmorElements(fDefenceArmor), true).@value, true);
				}
				
				elementModifier = ((double) this.calculateElementInteractionMultiplier(((int) (((sourceElements).@value)) ), ((int) (((targetElements).@value)) ), global::haxe.root.globals.context.map.dragons.armors.amulets.calculateAttackElementModifiers(((global::haxe.root.Array<object>) (fAttackAmulets) )), global::haxe.root.globals.context.map.dragons.armors.amulets.calculateDefenseElementModifiers(((global::haxe.root.Array<object>) (fDefenceAmulets) ))) );
			}
			else
			{
				elementModifier = 1;
			}
			
			double multiplier = 1;
			// damage_mod is an increment: a value of 0.25 gives a factor of 1.25, and an absent
			// value leaves the factor at 1.
			if ((haxe.lang.Null<object>.ofDynamic<double>(haxe.lang.Runtime.getField(sourceDragon, "damage_mod", 1006981042, true)).hasValue))
			{
				multiplier = haxe.lang.Null<object>.ofDynamic<double>(haxe.lang.Runtime.getField(sourceDragon, "damage_mod", 1006981042, true)).@value + 1;
			}
			
			double finalMultiplier = elementModifier * battleDamageModifier * attackAmuletsModifier * multiplier;
			// Example: base 100, armor attack 20, total multiplier 1.2 and armor defense 30 give
			// 120 * 1.2 - 30 = 114. With a defense of 200 the raw value is -56, so the floor of 30
			// is used.
			double rawResult = (baseDamage + fAttackArmorAttack) * finalMultiplier - fDefenceArmorDefense;
			double survival = baseDamage * ((double) (0.3) );
			if (rawResult < survival)
			{
				rawResult = ((double) survival );
			}
			
			return new haxe.lang.DynamicObject(new int[]{783813791}, new object[]{((attackAmuletsModifier > 1) ? (true) : (false))}, new int[]{18409345, 501518447}, new double[]{finalMultiplier, rawResult});
		}
		
		
		/// <summary>
		/// Returns the armor type's element_types mask from the armor defs, merged with the
		/// elements of amulets in the armor's slots when a slots field exists.
		/// </summary>
		public virtual int getArmorElements(object armor)
		{
			haxe.lang.Null<int> armorElements = haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"armor", haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(armor, "type_id", 2027188096, true)), "element_types"})));
			if (global::haxe.root.Reflect.hasField(armor, "slots"))
			{
				armorElements = new haxe.lang.Null<int>(global::haxe.root.globals.context.map.dragons.armors.amulets.applyAmuletElements(armorElements.@value, haxe.lang.Runtime.getField(armor, "slots", 2127323317, true)), true);
			}
			
			return (armorElements).@value;
		}
		
		
		/// <summary>
		/// Computes the base damage from the attacker's type, level and rang and from the skill
		/// definition, then passes it through applyDamageModifiers with the skill's ElementType.
		/// The returned damage is truncated to an integer, so 114.7 becomes 114, while multiplier
		/// and critical are copied through unchanged.
		/// </summary>
		public virtual object calculateDamage(object skillDef, object sourceDragon, object targetDragon, object battle)
		{
			object baseSkillDamage = this.applyDamageModifiers(((double) this.calculateBaseSkillDamage(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(sourceDragon, "dragon_definition_id", 224712667, true)), ((object) (skillDef) ), ((int) haxe.lang.Runtime.getField_f(sourceDragon, "level", 1919096196, true) ), ((int) haxe.lang.Runtime.getField_f(sourceDragon, "rang", 1269058984, true) )) ), sourceDragon, targetDragon, battle, new haxe.lang.Null<int>(((int) haxe.lang.Runtime.getField_f(skillDef, "ElementType", 1420653430, true) ), true));
			int resultDamage = ((int) haxe.lang.Runtime.getField_f(baseSkillDamage, "damage", 501518447, true) );
			double multiplier = haxe.lang.Runtime.getField_f(baseSkillDamage, "multiplier", 18409345, true);
			bool critical = haxe.lang.Runtime.toBool(haxe.lang.Runtime.getField(baseSkillDamage, "critical", 783813791, true));
			return new haxe.lang.DynamicObject(new int[]{783813791}, new object[]{critical}, new int[]{18409345, 501518447}, new double[]{multiplier, ((double) (resultDamage) )});
		}
		
		
		/// <summary>
		/// Returns (1 + rank power_bonus_coef) * ((y0 + A * e^(r1 * level)) * basePower^0.45 / 6) +
		/// Power^1.35. y0, A and r1 come from dlf.dlf_common.damage_constants, basePower from
		/// dlf.dlf_common.base_power keyed by the dragon type's rarity, and Power from the skill
		/// definition. The rank bonus scales only the level part. Example: a coefficient of 0.1, a
		/// level part of 60 and Power 10 give 1.1 * 60 + 10^1.35, about 66 + 22.4 = 88.4.
		/// </summary>
		public virtual double calculateBaseSkillDamage(string dragonTypeId, object skillDef, int level, int rank)
		{
			object dlf_formulae = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"dlf", "dlf_common", "damage_constants"})));
			string dragonTypeRarity = haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", dragonTypeId}))), "rarity", 976735275, true));
			int basePower = haxe.lang.Runtime.toInt(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"dlf", "dlf_common", "base_power", dragonTypeRarity})));
			return (1 + haxe.lang.Null<object>.ofDynamic<double>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"dlf", "rangs", global::haxe.root.Std.@string(((object) (rank) )), "power_bonus_coef"}))).@value) * ((haxe.lang.Runtime.getField_f(dlf_formulae, "y0", 27031, true) + (haxe.lang.Runtime.getField_f(dlf_formulae, "A", 65, true) * global::System.Math.Exp(haxe.lang.Runtime.getField_f(dlf_formulae, "r1", 25471, true) * level))) * global::System.Math.Pow(((double) (basePower) ), 0.45) / 6) + global::System.Math.Pow(((double) (((int) haxe.lang.Runtime.getField_f(skillDef, "Power", 1506261989, true) )) ), 1.35);
		}
		
		
		/// <summary>
		/// Returns the attacker armor type's attack minus the defender armor type's defense, both
		/// read from the armor defs. A null armor counts as 0, and a negative result is raised to
		/// 0, so attack 15 against defense 20 gives 0. Armor levels play no part here, unlike the
		/// armors calls in applyDamageModifiers.
		/// </summary>
		public virtual int getArmorModifier(object attackerArmor, object defenderArmor)
		{
			int result = ((attackerArmor == null) ? (new haxe.lang.Null<int>(0, true)) : haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"armor", haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(attackerArmor, "type_id", 2027188096, true)), "attack"})))).@value - ((defenderArmor == null) ? (new haxe.lang.Null<int>(0, true)) : haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"armor", haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(defenderArmor, "type_id", 2027188096, true)), "defense"})))).@value;
			if (result < 0)
			{
				return 0;
			}
			
			return result;
		}
		
		
		/// <summary>
		/// Resolves a method name hash to a closure bound to this instance so the methods can be
		/// reached by dynamic field access; unknown hashes fall back to the base class.
		/// </summary>
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			switch (hash)
			{
				case 1044842112:
				{
					return new haxe.lang.Closure(this, "getArmorModifier", 1044842112);
				}
				
				
				case 613419401:
				{
					return new haxe.lang.Closure(this, "calculateBaseSkillDamage", 613419401);
				}
				
				
				case 1393470069:
				{
					return new haxe.lang.Closure(this, "calculateDamage", 1393470069);
				}
				
				
				case 725836128:
				{
					return new haxe.lang.Closure(this, "getArmorElements", 725836128);
				}
				
				
				case 368978175:
				{
					return new haxe.lang.Closure(this, "applyDamageModifiers", 368978175);
				}
				
				
				case 1458211869:
				{
					return new haxe.lang.Closure(this, "calculateElementInteractionMultiplier", 1458211869);
				}
				
				
				case 2020042016:
				{
					return new haxe.lang.Closure(this, "getMostPowerfulSkill", 2020042016);
				}
				
				
				case 1884425112:
				{
					return new haxe.lang.Closure(this, "getRandomSkill", 1884425112);
				}
				
				
				case 1550103669:
				{
					return new haxe.lang.Closure(this, "getAvailableSkills", 1550103669);
				}
				
				
				case 350574051:
				{
					return new haxe.lang.Closure(this, "getUsingSkill", 350574051);
				}
				
				
				case 526281812:
				{
					return new haxe.lang.Closure(this, "isFirstEnemyStrike", 526281812);
				}
				
				
				case 604023409:
				{
					return new haxe.lang.Closure(this, "getDifficulty", 604023409);
				}
				
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Calls a method by name hash with loosely typed arguments, converting each one to the
		/// parameter's type; unknown hashes go to the base class.
		/// </summary>
		public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs)
		{
			switch (hash)
			{
				case 1044842112:
				{
					return this.getArmorModifier(((object) (dynargs[0]) ), ((object) (dynargs[1]) ));
				}
				
				
				case 613419401:
				{
					return this.calculateBaseSkillDamage(haxe.lang.Runtime.toString(dynargs[0]), ((object) (dynargs[1]) ), ((int) haxe.lang.Runtime.toInt(dynargs[2]) ), ((int) haxe.lang.Runtime.toInt(dynargs[3]) ));
				}
				
				
				case 1393470069:
				{
					return this.calculateDamage(((object) (dynargs[0]) ), ((object) (dynargs[1]) ), ((object) (dynargs[2]) ), ((object) (dynargs[3]) ));
				}
				
				
				case 725836128:
				{
					return this.getArmorElements(((object) (dynargs[0]) ));
				}
				
				
				case 368978175:
				{
					return this.applyDamageModifiers(((double) haxe.lang.Runtime.toDouble(dynargs[0]) ), ((object) (dynargs[1]) ), ((object) (dynargs[2]) ), ((object) (dynargs[3]) ), haxe.lang.Null<object>.ofDynamic<int>(dynargs[4]));
				}
				
				
				case 1458211869:
				{
					return this.calculateElementInteractionMultiplier(((int) haxe.lang.Runtime.toInt(dynargs[0]) ), ((int) haxe.lang.Runtime.toInt(dynargs[1]) ), ((object) (dynargs[2]) ), ((object) (dynargs[3]) ));
				}
				
				
				case 2020042016:
				{
					return this.getMostPowerfulSkill(((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (dynargs[0])) )) ), ((object) (dynargs[1]) ), haxe.lang.Null<object>.ofDynamic<bool>(dynargs[2]));
				}
				
				
				case 1884425112:
				{
					return this.getRandomSkill(((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (dynargs[0])) )) ));
				}
				
				
				case 1550103669:
				{
					return this.getAvailableSkills(((object) (dynargs[0]) ), haxe.lang.Null<object>.ofDynamic<bool>(dynargs[1]));
				}
				
				
				case 350574051:
				{
					return this.getUsingSkill(((object) (dynargs[0]) ), haxe.lang.Null<object>.ofDynamic<bool>(dynargs[1]));
				}
				
				
				case 526281812:
				{
					return this.isFirstEnemyStrike(haxe.lang.Runtime.toString(dynargs[0]));
				}
				
				
				case 604023409:
				{
					return this.getDifficulty();
				}
				
				
				default:
				{
					return base.__hx_invokeField(field, hash, dynargs);
				}
				
			}
			
		}
		
	}
}
