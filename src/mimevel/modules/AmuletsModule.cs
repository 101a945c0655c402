/*
 * Computes amulet effects for dragon armor from the amulet definitions in the global context's
 * defs, looked up under "amulets" by type id. Element bitmasks are grown by
 * getAmuletElementsForSlots or applyAmuletElements. For each amulet they OR in the highest
 * definition bit the current mask lacks, as found by getAmuletElementForSubstraction and
 * getTheMostAwesomeElement. The aggregate methods fold a list of amulet records (anything with a
 * type_id field) into totals, stacking multipliers additively around 1 and rounding HP, element
 * and block totals to three decimals; getAllArmorEffects bundles them into one record. The apply
 * methods roll the shared random source per amulet, and removeAmulet clears a forge storage entry.
 */
using System;
using haxe.lang;
namespace mimevel.modules
{
	/// <summary>
	/// Has no fields: every method reads amulet definitions, the random source, armor data and
	/// storage through global::haxe.root.globals.context, so results depend on what those hold at
	/// call time.
	/// </summary>
	public class AmuletsModule : haxe.lang.HxObject
	{
		/// <summary>
		/// Bypasses the static constructor helper; since that helper's body is empty, both
		/// constructors leave the object in the same state.
		/// </summary>
		public AmuletsModule(haxe.lang.EmptyObject empty)
		{
		}
		
		
		public AmuletsModule()
		{
			mimevel.modules.AmuletsModule.__hx_ctor_mimevel_modules_AmuletsModule(this);
		}
		
		
		public static void __hx_ctor_mimevel_modules_AmuletsModule(mimevel.modules.AmuletsModule __temp_me52)
		{
		}
		
		
		/// <summary>
		/// Returns the input mask with up to one new bit added per type id. Each id is wrapped in a
		/// record whose only field is the one later read as type_id, so it can go through
		/// getAmuletElementForSubstraction like a slotted amulet. Amulets are applied in order, and
		/// each sees the mask already grown by earlier ones. Example: two ids whose definition mask
		/// is 1100, starting from 0, add 8 and then 4.
		/// </summary>
		public virtual int getAmuletElementsForSlots(int elements, haxe.root.Array<object> amuletTypeIds)
		{
			haxe.root.Array<object> amulets = new haxe.root.Array<object>(new object[]{});
			{
				//foreach
				int index = 0;
				int count = amuletTypeIds.length;
				while (index < count)
				{
					string typeid = haxe.lang.Runtime.toString(amuletTypeIds[index++]);
					// The int array pairs the type_id hash with the value in the object array; no
					// other fields are set.
					amulets.push(new haxe.lang.DynamicObject(new int[]{2027188096}, new object[]{typeid}, new int[]{}, new double[]{}));
				}
			}
			
			{
				//foreach
				int index = 0;
				haxe.root.Array<object> list = amulets;
				int count = list.length;
				while (index < count)
				{
					object amulet = list[index++];
					// OR only adds bits; a 0 from the helper (nothing left to add) leaves the mask
					// unchanged.
					elements = elements | this.getAmuletElementForSubstraction(elements, amulet);
				}
			}
			
			return elements;
		}
		
		
		/// <summary>
		/// Looks up the amulet's element_types bitmask by its type_id and returns the single
		/// highest bit of that mask that the current elements lack, or 0 when every bit is already
		/// present. Despite the name, nothing is subtracted here; callers OR the result into their
		/// mask.
		/// </summary>
		public virtual int getAmuletElementForSubstraction(int elements, object amulet)
		{
			haxe.lang.Null<int> bound_elements = haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"amulets", haxe.lang.Runtime.toString(((object) (haxe.lang.Runtime.getField(amulet, "type_id", 2027188096, true)))), "element_types"})));
			// & binds tighter than ^, so this is (elements & bound) ^ bound, which equals bound &
			// ~elements. Example: elements 5 (0101), bound 14 (1110): 5 & 14 = 4, 4 ^ 14 = 10
			// (1010), and the highest bit of 10 is 8.
			return this.getTheMostAwesomeElement(elements & bound_elements.value ^ bound_elements.value);
		}
		
		
		/// <summary>
		/// Works like getAmuletElementsForSlots but reads amulets from a slots object whose fields
		/// are named "0", "1" and so on. Only indexes below the armor's element slot count are
		/// visited. Missing fields are skipped, and fields at or above the count are ignored.
		/// </summary>
		public virtual int applyAmuletElements(int elements, object slots)
		{
			// The slot count is derived from the mask as passed in and fixed before the loop, so
			// bits added by earlier slots do not change how many slots are read.
			int slots_count = global::haxe.root.globals.context.map.dragons.armors.getElementSlotsCount(elements);
			{
				int next = 0;
				int count = slots_count;
				while (next < count)
				{
					int i = next++;
					if (!haxe.root.Reflect.hasField(slots, haxe.root.Std.@string(i)))
					{
						continue;
					}
					
					// Each slot's amulet sees the mask including bits added by lower-numbered
					// slots, so slot order decides which bits get added.
					elements = elements | this.getAmuletElementForSubstraction(elements, haxe.root.Reflect.field(slots, haxe.root.Std.@string(i)));
				}
			}
			
			return elements;
		}
		
		
		/// <summary>
		/// Isolates the highest set bit by counting right shifts until one bit remains, then
		/// shifting 1 left by that count. Example: 10 (1010) becomes 5, 2, 1 after three shifts, so
		/// the result is 1 &lt;&lt; 3 = 8. For any positive input the result is a single power of
		/// two no greater than the input.
		/// </summary>
		public virtual int getTheMostAwesomeElement(int elements)
		{
			// Zero has no set bit; without this check the loop would not run and 1 would be
			// returned.
			if (elements == 0)
			{
				return 0;
			}
			
			int n = 0;
			while (elements > 1)
			{
				++n;
				// The unsigned cast makes this a logical shift.
				elements = ((int) (((uint) (elements)) >> 1) );
			}
			
			return ((int) (((uint) (1)) << n) );
		}
		
		
		/// <summary>
		/// Returns the values of the dragon's armor.slots object, one per key, in the order
		/// orderedKeys yields them. A dragon without armor, or armor without slots, gives an empty
		/// array rather than an error.
		/// </summary>
		public virtual haxe.root.Array<object> extractAmulets(object dragon)
		{
			if (!haxe.root.Reflect.hasField(dragon, "armor"))
			{
				return new haxe.root.Array<object>(new object[]{});
			}
			
			object armor = haxe.lang.Runtime.getField(dragon, "armor", 629911167, true);
			if (!haxe.root.Reflect.hasField(armor, "slots"))
			{
				return new haxe.root.Array<object>(new object[]{});
			}
			
			object slots = haxe.lang.Runtime.getField(armor, "slots", 2127323317, true);
			haxe.root.Array<object> result = new haxe.root.Array<object>(new object[]{});
			{
				//foreach
				int key_index = 0;
				haxe.root.Array<object> keys = haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(slots);
				while (key_index < keys.length)
				{
					string key = haxe.lang.Runtime.toString(keys[key_index++]);
					result.push(haxe.root.Reflect.field(slots, key));
				}
			}
			
			return result;
		}
		
		
		/// <summary>
		/// Starts at 1 and adds each amulet's health_modifier minus 1, so multipliers stack
		/// additively rather than multiplying. Example: 1.1 and 1.2 give 1 + 0.1 + 0.2 = 1.3, not
		/// 1.32. Amulets without the field contribute nothing, and an empty list returns 1.
		/// </summary>
		public virtual double calculateHPModifier(haxe.root.Array<object> amulets)
		{
			double result = ((double) (1) );
			{
				//foreach
				int index = 0;
				haxe.root.Array<object> list = amulets;
				int count = list.length;
				while (index < count)
				{
					object amulet = list[index++];
					object effects = ((object) (global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"amulets", haxe.lang.Runtime.toString(((object) (haxe.lang.Runtime.getField(amulet, "type_id", 2027188096, true)))), "effects"})))) );
					if (haxe.root.Reflect.hasField(effects, "health_modifier"))
					{
						result += haxe.lang.Runtime.toDouble(haxe.lang.Runtime.getField(effects, "health_modifier", 1622390426, true)) - ((double) (1) );
					}
					
				}
			}
			
			// Rounds to three decimals by multiplying by 1000, rounding and dividing. Example:
			// 1.23456 becomes 1234.56, then 1235, then 1.235.
			double modifier = global::System.Math.Pow((double) (10), 3);
			return global::haxe.root.Math.round(result * modifier) / modifier;
		}
		
		
		/// <summary>
		/// Merges each amulet's attack_element_modifiers map into one record with the same keys.
		/// The first amulet to name a key sets its value outright; later ones add their value minus
		/// 1, so 1.2 then 1.3 for one key gives 1.5. Amulets without the map are skipped. Keys that
		/// no amulet names are absent from the result rather than set to 1.
		/// </summary>
		public virtual object calculateAttackElementModifiers(haxe.root.Array<object> amulets)
		{
			object result = new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
			{
				//foreach
				int index = 0;
				haxe.root.Array<object> list = amulets;
				int count = list.length;
				while (index < count)
				{
					object amulet = list[index++];
					object modifiers = ((object) (global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"amulets", haxe.lang.Runtime.toString(((object) (haxe.lang.Runtime.getField(amulet, "type_id", 2027188096, true)))), "effects", "attack_element_modifiers"})))) );
					if (modifiers == default(object))
					{
						continue;
					}
					
					{
						//foreach
						int key_index = 0;
						haxe.root.Array<object> keys = haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, double>(modifiers);
						while (key_index < keys.length)
						{
							string key = haxe.lang.Runtime.toString(keys[key_index++]);
							if (!haxe.root.Reflect.hasField(result, key))
							{
								haxe.root.Reflect.setField(result, key, haxe.lang.Runtime.toDouble(haxe.root.Reflect.field(modifiers, key)));
							}
							else
							{
								haxe.root.Reflect.setField(result, key, haxe.lang.Runtime.toDouble(haxe.root.Reflect.field(result, key)) + (haxe.lang.Runtime.toDouble(haxe.root.Reflect.field(modifiers, key)) - ((double) (1) )));
							}
						}
					}
					
				}
			}
			
			{
				//foreach
				int key_index = 0;
				// Rounding runs only after all amulets are merged, so intermediate sums keep full
				// precision; each key is then rounded to three decimals.
				haxe.root.Array<object> keys = haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, double>(((object) (((object) (result)) )));
				while (key_index < keys.length)
				{
					string key = haxe.lang.Runtime.toString(keys[key_index++]);
					double value = haxe.lang.Runtime.toDouble(haxe.root.Reflect.field(result, key));
					double modifier = global::System.Math.Pow((double) (10), 3);
					haxe.root.Reflect.setField(result, key, global::haxe.root.Math.round(((double) (value) ) * modifier) / modifier);
				}
			}
			
			return result;
		}
		
		
		/// <summary>
		/// Applies the same merge as calculateAttackElementModifiers to
		/// effects.defense_element_modifiers. The first value for a key is kept, later ones add
		/// their value minus 1, and each total is rounded to three decimals at the end. Example:
		/// 0.9 then 0.8 for one key give 0.9 + (0.8 - 1) = 0.7.
		/// </summary>
		public virtual object calculateDefenseElementModifiers(haxe.root.Array<object> amulets)
		{
			object result = new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
			{
				//foreach
				int index = 0;
				haxe.root.Array<object> list = amulets;
				int count = list.length;
				while (index < count)
				{
					object amulet = list[index++];
					object modifiers = ((object) (global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"amulets", haxe.lang.Runtime.toString(((object) (haxe.lang.Runtime.getField(amulet, "type_id", 2027188096, true)))), "effects", "defense_element_modifiers"})))) );
					if (modifiers == default(object))
					{
						continue;
					}
					
					{
						//foreach
						int key_index = 0;
						haxe.root.Array<object> keys = haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, double>(modifiers);
						while (key_index < keys.length)
						{
							string key = haxe.lang.Runtime.toString(keys[key_index++]);
							if (!haxe.root.Reflect.hasField(result, key))
							{
								haxe.root.Reflect.setField(result, key, haxe.lang.Runtime.toDouble(haxe.root.Reflect.field(modifiers, key)));
							}
							else
							{
								haxe.root.Reflect.setField(result, key, haxe.lang.Runtime.toDouble(haxe.root.Reflect.field(result, key)) + (haxe.lang.Runtime.toDouble(haxe.root.Reflect.field(modifiers, key)) - ((double) (1) )));
							}
						}
					}
					
				}
			}
			
			{
				//foreach
				int key_index = 0;
				haxe.root.Array<object> keys = haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, double>(((object) (((object) (result)) )));
				while (key_index < keys.length)
				{
					string key = haxe.lang.Runtime.toString(keys[key_index++]);
					double value = haxe.lang.Runtime.toDouble(haxe.root.Reflect.field(result, key));
					double modifier = global::System.Math.Pow((double) (10), 3);
					haxe.root.Reflect.setField(result, key, global::haxe.root.Math.round(((double) (value) ) * modifier) / modifier);
				}
			}
			
			return result;
		}
		
		
		/// <summary>
		/// Sums block_chance across amulets with no cap, treating a missing entry as 0, then rounds
		/// to three decimals. Example: 0.05 and 0.125 give 0.175; an empty list gives 0.
		/// </summary>
		public virtual double calculateBlockChance(haxe.root.Array<object> amulets)
		{
			double result = ((double) (0) );
			{
				//foreach
				int index = 0;
				haxe.root.Array<object> list = amulets;
				int count = list.length;
				while (index < count)
				{
					object amulet = list[index++];
					haxe.lang.Null<double> effect = haxe.lang.Null<object>.ofDynamic<double>(global::haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"amulets", haxe.lang.Runtime.toString(((object) (haxe.lang.Runtime.getField(amulet, "type_id", 2027188096, true)))), "effects", "block_chance"})));
					// A lookup without a value is replaced by 0, so amulets lacking block_chance
					// leave the sum unchanged.
					result += (effect.hasValue ? effect : new haxe.lang.Null<double>(((double) (0) ), true)).value;
				}
			}
			
			double modifier = global::System.Math.Pow((double) (10), 3);
			return global::haxe.root.Math.round(result * modifier) / modifier;
		}
		
		
		/// <summary>
		/// Rolls once for each amulet that has an attack_heal effect and adds that effect's value
		/// when the roll is below its chance. Several amulets can therefore heal on the same
		/// attack, and their values add. The total is rounded to three decimals and is 0 when none
		/// triggers. Each call draws from the shared random source once per such amulet.
		/// </summary>
		public virtual double applyAttackHealing(haxe.root.Array<object> amulets)
		{
			double result = ((double) (0) );
			{
				//foreach
				int index = 0;
				haxe.root.Array<object> list = amulets;
				int count = list.length;
				while (index < count)
				{
					object amulet = list[index++];
					object effect = ((object) (global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"amulets", haxe.lang.Runtime.toString(((object) (haxe.lang.Runtime.getField(amulet, "type_id", 2027188096, true)))), "effects", "attack_heal"})))) );
					if (effect == default(object))
					{
						continue;
					}
					
					// A compare result below zero means the random value is less than the effect's
					// chance.
					if (haxe.lang.Runtime.compare(((object) (global::haxe.root.globals.context.random.get_random())), ((object) (haxe.lang.Runtime.getField_f(effect, "chance", 930254324, true)))) < 0)
					{
						result += haxe.lang.Runtime.getField_f(effect, "value", 834174833, true);
					}
					
				}
			}
			
			double modifier = global::System.Math.Pow((double) (10), 3);
			return global::haxe.root.Math.round(result * modifier) / modifier;
		}
		
		
		/// <summary>
		/// Returns the largest critical_attack value among amulets whose roll succeeds, or 1 when
		/// none does; values do not stack. The result is not rounded.
		/// </summary>
		public virtual double applyCriticalAttack(haxe.root.Array<object> amulets)
		{
			double result = ((double) (1) );
			{
				//foreach
				int index = 0;
				haxe.root.Array<object> list = amulets;
				int count = list.length;
				while (index < count)
				{
					object amulet = list[index++];
					object effect = ((object) (global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"amulets", haxe.lang.Runtime.toString(((object) (haxe.lang.Runtime.getField(amulet, "type_id", 2027188096, true)))), "effects", "critical_attack"})))) );
					if (effect == default(object))
					{
						continue;
					}
					
					// The && short-circuits, so a roll is drawn only when the amulet's value beats
					// the current best. An amulet whose value is no higher than an already
					// triggered one consumes no random value. Example: for values 2 then 1.5, if 2
					// triggers then 1.5 is never rolled; in the reverse order both may be rolled.
					// Since result starts at 1, a value of 1 or less never triggers.
					if (haxe.lang.Runtime.compare(((object) (haxe.lang.Runtime.getField_f(effect, "value", 834174833, true))), ((object) (result))) > 0 && haxe.lang.Runtime.compare(((object) (global::haxe.root.globals.context.random.get_random())), ((object) (haxe.lang.Runtime.getField_f(effect, "chance", 930254324, true)))) < 0)
					{
						result = haxe.lang.Runtime.getField_f(effect, "value", 834174833, true);
					}
					
				}
			}
			
			return result;
		}
		
		
		/// <summary>
		/// Scores one amulet from the defs entry for its type_id, using that entry's element_types
		/// and effects. Each element bit selects a term. Bit 2 adds 0.3 × attack_heal chance ×
		/// defense_points, bit 4 adds (health_modifier − 1) × defense_points, and bit 8 adds
		/// block_chance × defense_points. Bits 1 and 16 each add 0.8333… × critical chance ×
		/// attack_points. Element modifier sums are then applied at weight 0.25: defense ones
		/// subtract, attack ones add.
		/// </summary>
		public virtual double calculateAmuletPoints(object amulet, int element_types_mask, double attack_points, double defense_points)
		{
			object scheme = ((object) (global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"amulets", haxe.lang.Runtime.toString(((object) (haxe.lang.Runtime.getField(amulet, "type_id", 2027188096, true))))})))) );
			int element_types = ((int) (haxe.lang.Runtime.getField_f(scheme, "element_types", 880876406, true)) );
			object effects = ((object) (haxe.lang.Runtime.getField(scheme, "effects", 776725698, true)) );
			object critical_attack = ((object) (haxe.lang.Runtime.getField(((object) (effects) ), "critical_attack", 1249731240, true)) );
			// An absent critical_attack or attack_heal effect counts as chance 0, so its term
			// vanishes.
			double critical_attack_chance = ((double) ((critical_attack != default(object) ? haxe.lang.Runtime.getField_f(((object) (critical_attack) ), "chance", 930254324, true) : 0) ) );
			object attack_healing = ((object) (haxe.lang.Runtime.getField(((object) (effects) ), "attack_heal", 211719231, true)) );
			double attack_heal_chance = ((double) ((attack_healing != default(object) ? haxe.lang.Runtime.getField_f(((object) (attack_healing) ), "chance", 930254324, true) : 0) ) );
			double block_chance = ((double) ((haxe.root.Reflect.hasField(((object) (effects) ), "block_chance") ? haxe.lang.Runtime.toDouble(((object) (haxe.lang.Runtime.getField(((object) (effects) ), "block_chance", 180493798, true))) ) : ((double) (0) )) ) );
			// The default of 1 makes the HP term (value − 1) zero for amulets without
			// health_modifier.
			haxe.lang.Null<double> hp_modifier = (haxe.root.Reflect.hasField(((object) (effects) ), "health_modifier") ? haxe.lang.Null<object>.ofDynamic<double>(haxe.lang.Runtime.getField(((object) (effects) ), "health_modifier", 1622390426, true)) : new haxe.lang.Null<double>(((double) (1) ), true));
			object defense_modifiers = ((object) (haxe.root.Reflect.hasField(((object) (effects) ), "defense_element_modifiers") ? haxe.lang.Runtime.getField(((object) (effects) ), "defense_element_modifiers", 1700588794, true) : null) );
			object attack_modifiers = ((object) (haxe.root.Reflect.hasField(((object) (effects) ), "attack_element_modifiers") ? haxe.lang.Runtime.getField(((object) (effects) ), "attack_element_modifiers", 1665380674, true) : null) );
			double points = ((double) (0) );
			if ((element_types & 2) > 0)
			{
				// Plain assignment works here because points is still 0 at this point.
				points = ((double) (0.3) ) * attack_heal_chance * defense_points;
			}
			
			if ((element_types & 4) > 0)
			{
				points = points + ((double) (hp_modifier.value - 1) * defense_points) ;
			}
			
			if ((element_types & 8) > 0)
			{
				points = points + ((double) (block_chance * defense_points) );
			}
			
			// Bits 1 and 16 both feed the critical term, so an amulet with both set counts it
			// twice. Example: critical chance 0.2 and attack_points 100 make each bit add 0.8333…
			// × 0.2 × 100 ≈ 16.67.
			haxe.root.Array<int> slots_bit_masks = new haxe.root.Array<int>(new int[]{1, 16});
			{
				int mask_index = 0;
				while (mask_index < 2)
				{
					int counter = slots_bit_masks[mask_index];
					++mask_index;
					if ((element_types & counter) > 0)
					{
						points = points + ((double) ((((double) (0.83333333333333337) ) * critical_attack_chance * attack_points)) ) ;
					}
					
				}
			}
			
			double sum_defense = ((double) (0) );
			if (((object) (defense_modifiers) ) != default(object))
			{
				{
					//foreach
					int key_index = 0;
					haxe.root.Array<object> keys = haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, double>(defense_modifiers);
					while (key_index < keys.length)
					{
						string key = haxe.lang.Runtime.toString(keys[key_index++]);
						sum_defense += haxe.lang.Runtime.toDouble(haxe.root.Reflect.field(defense_modifiers, key)) - ((double) (1) );
					}
				}
				
			}
			
			// Defense modifiers above 1 lower the score and those below 1 raise it. Example: one
			// key at 1.2 with defense_points 200 subtracts 0.25 × 0.2 × 200 = 10.
			points = points - ((double) (((double) (0.25) ) * sum_defense * defense_points) ) ;
			double sum_attack = ((double) (0) );
			if (((object) (attack_modifiers) ) != default(object))
			{
				{
					//foreach
					int key_index = 0;
					haxe.root.Array<object> keys = haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, double>(attack_modifiers);
					while (key_index < keys.length)
					{
						string key = haxe.lang.Runtime.toString(keys[key_index++]);
						sum_attack += haxe.lang.Runtime.toDouble(haxe.root.Reflect.field(attack_modifiers, key)) - ((double) (1) );
					}
				}
				
			}
			
			// Attack modifiers enter with the opposite sign: a key at 1.2 with attack_points 100
			// adds 0.25 × 0.2 × 100 = 5. The returned score is not rounded.
			points += ((double) (((double) (0.25) ) * sum_attack * attack_points) ) ;
			return points;
		}
		
		
		/// <summary>
		/// Computes the same 0.25-weighted modifier term that calculateAmuletPoints uses, for a map
		/// supplied by the caller. The result is the sum of (value − 1) over all keys, times 0.25,
		/// times value; a null map gives 0. Example: keys at 1.2 and 0.9 with value 100 give 0.25 ×
		/// 0.1 × 100 = 2.5.
		/// </summary>
		public double calculateEffectsPoints(double value, object element_modifiers)
		{
			double sum = ((double) (0) );
			if (element_modifiers != null)
			{
				{
					//foreach
					int key_index = 0;
					haxe.root.Array<object> keys = haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, double>(element_modifiers);
					while (key_index < keys.length)
					{
						string key = haxe.lang.Runtime.toString(keys[key_index++]);
						sum += haxe.lang.Runtime.toDouble(haxe.root.Reflect.field(element_modifiers, key)) - ((double) (1) );
					}
				}
				
			}
			
			return ((double) (0.25) ) * sum * value;
		}
		
		
		/// <summary>
		/// Bundles every aggregate for a list of amulet records into one record that uses the same
		/// field names as a definition's effects. attack_heal and critical_attack hold lists of the
		/// unrolled effect records, and the element modifier fields hold merged maps. block_chance
		/// and health_modifier hold summed, rounded numbers. Each helper repeats the definition
		/// lookup, so defs are searched six times per amulet.
		/// </summary>
		public virtual object getAllArmorEffects(haxe.root.Array<object> amulets)
		{
			object attack_modifiers = this.calculateAttackElementModifiers(amulets);
			object defense_modifiers = this.calculateDefenseElementModifiers(amulets);
			double hp_modifiers = this.calculateHPModifier(amulets);
			double block_chance = this.calculateBlockChance(amulets);
			haxe.root.Array<object> attack_healing = this.getAttackHealingEffects(amulets);
			haxe.root.Array<object> critical_attack = this.getCriticalAttackEffects(amulets);
			// The first int array pairs hashes with the object values, the second with the double
			// values; the hashes match those used elsewhere here to read attack_heal,
			// critical_attack, attack_element_modifiers, defense_element_modifiers, block_chance
			// and health_modifier.
			return new haxe.lang.DynamicObject(new int[]{211719231, 1249731240, 1665380674, 1700588794}, new object[]{attack_healing, critical_attack, attack_modifiers, defense_modifiers}, new int[]{180493798, 1622390426}, new double[]{block_chance, hp_modifiers});
		}
		
		
		/// <summary>
		/// Accepts plain type ids instead of amulet records. Each id is wrapped in a record with
		/// only a type_id field, as getAmuletElementsForSlots does, before getAllArmorEffects is
		/// called.
		/// </summary>
		public virtual object getAmuletsEffects(haxe.root.Array<object> amuletTypeIds)
		{
			haxe.root.Array<object> amulets = new haxe.root.Array<object>(new object[]{});
			{
				//foreach
				int index = 0;
				int count = amuletTypeIds.length;
				while (index < count)
				{
					string typeid = haxe.lang.Runtime.toString(amuletTypeIds[index++]);
					amulets.push(new haxe.lang.DynamicObject(new int[]{2027188096}, new object[]{typeid}, new int[]{}, new double[]{}));
				}
			}
			
			return this.getAllArmorEffects(amulets);
		}
		
		
		/// <summary>
		/// Collects each amulet's attack_heal effect record in amulet order, leaving out amulets
		/// without one, so the result can be shorter than the input.
		/// </summary>
		public virtual haxe.root.Array<object> getAttackHealingEffects(haxe.root.Array<object> amulets)
		{
			haxe.root.Array<object> result = new haxe.root.Array<object>(new object[]{});
			{
				//foreach
				int index = 0;
				haxe.root.Array<object> list = amulets;
				int count = list.length;
				while (index < count)
				{
					object amulet = list[index++];
					object effect = ((object) (global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"amulets", haxe.lang.Runtime.toString(((object) (haxe.lang.Runtime.getField(amulet, "type_id", 2027188096, true)))), "effects", "attack_heal"})))) );
					if (effect == default(object))
					{
						continue;
					}
					
					result.push(effect);
				}
			}
			
			return result;
		}
		
		
		/// <summary>
		/// Works like getAttackHealingEffects but collects critical_attack records, keeping amulet
		/// order and leaving out amulets without one.
		/// </summary>
		public virtual haxe.root.Array<object> getCriticalAttackEffects(haxe.root.Array<object> amulets)
		{
			haxe.root.Array<object> result = new haxe.root.Array<object>(new object[]{});
			{
				//foreach
				int index = 0;
				haxe.root.Array<object> list = amulets;
				int count = list.length;
				while (index < count)
				{
					object amulet = list[index++];
					object effect = ((object) (global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"amulets", haxe.lang.Runtime.toString(((object) (haxe.lang.Runtime.getField(amulet, "type_id", 2027188096, true)))), "effects", "critical_attack"})))) );
					if (effect == default(object))
					{
						continue;
					}
					
					result.push(effect);
				}
			}
			
			return result;
		}
		
		
		/// <summary>
		/// Deletes an amulet's forge storage entry by writing null to
		/// forge_storage.items.&lt;item_id&gt;. An amulet that still carries an armor_id field is
		/// refused with an exception before storage is touched.
		/// </summary>
		public virtual void removeAmulet(object amulet)
		{
			if (haxe.root.Reflect.hasField(amulet, "armor_id"))
			{
				throw haxe.lang.HaxeException.wrap(new haxe.root.Error("\u0421\u043d\u0430\u0447\u0430\u043b\u0430 \u043d\u0443\u0436\u043d\u043e \u0443\u0431\u0440\u0430\u0442\u044c \u0430\u043c\u0443\u043b\u0435\u0442 \u0438\u0437 \u0431\u0440\u043e\u043d\u0438, \u0437\u0430\u043f\u043b\u0430\u0442\u0438\u0432 \u043f\u043e \u0446\u0435\u043d\u0435 \u0441\u043d\u044f\u0442\u0438\u044f \u0430\u043c\u0443\u043b\u0435\u0442\u0430.", default(string)));
			}
			
			// item_id is read as a number and truncated to int before becoming part of the key, so
			// 42.0 yields forge_storage.items.42.
			global::haxe.root.globals.context.storage.set_property(haxe.lang.Runtime.concat("forge_storage.items.", haxe.lang.Runtime.toString(((object) (((int) (haxe.lang.Runtime.getField_f(amulet, "item_id", 1602280135, true)) ))))), default(object));
		}
		
		
		/// <summary>
		/// Handles dynamic field access by matching the name hash and returning a Closure bound to
		/// this instance for the named method. Any other hash falls through to the base class
		/// lookup, so a method without a case here is not found by this override.
		/// </summary>
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			switch (hash)
			{
				case 1210128598:
				{
					return new haxe.lang.Closure(this, "removeAmulet", 1210128598);
				}
				
				
				case 1595369797:
				{
					return new haxe.lang.Closure(this, "getCriticalAttackEffects", 1595369797);
				}
				
				
				case 556532934:
				{
					return new haxe.lang.Closure(this, "getAttackHealingEffects", 556532934);
				}
				
				
				case 1936932663:
				{
					return new haxe.lang.Closure(this, "getAmuletsEffects", 1936932663);
				}
				
				
				case 328027854:
				{
					return new haxe.lang.Closure(this, "getAllArmorEffects", 328027854);
				}
				
				
				case 1613839167:
				{
					return new haxe.lang.Closure(this, "calculateEffectsPoints", 1613839167);
				}
				
				
				case 1421543355:
				{
					return new haxe.lang.Closure(this, "calculateAmuletPoints", 1421543355);
				}
				
				
				case 1353759701:
				{
					return new haxe.lang.Closure(this, "applyCriticalAttack", 1353759701);
				}
				
				
				case 946093956:
				{
					return new haxe.lang.Closure(this, "applyAttackHealing", 946093956);
				}
				
				
				case 1465499483:
				{
					return new haxe.lang.Closure(this, "calculateBlockChance", 1465499483);
				}
				
				
				case 920260538:
				{
					return new haxe.lang.Closure(this, "calculateDefenseElementModifiers", 920260538);
				}
				
				
				case 14842062:
				{
					return new haxe.lang.Closure(this, "calculateAttackElementModifiers", 14842062);
				}
				
				
				case 1808904037:
				{
					return new haxe.lang.Closure(this, "calculateHPModifier", 1808904037);
				}
				
				
				case 1379947392:
				{
					return new haxe.lang.Closure(this, "extractAmulets", 1379947392);
				}
				
				
				case 1212535831:
				{
					return new haxe.lang.Closure(this, "getTheMostAwesomeElement", 1212535831);
				}
				
				
				case 253603799:
				{
					return new haxe.lang.Closure(this, "applyAmuletElements", 253603799);
				}
				
				
				case 1905223612:
				{
					return new haxe.lang.Closure(this, "getAmuletElementForSubstraction", 1905223612);
				}
				
				
				case 1111301387:
				{
					return new haxe.lang.Closure(this, "getAmuletElementsForSlots", 1111301387);
				}
				
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
		}
		
		
		/// <summary>
		/// Handles dynamic invocation by picking the method from its name hash. Positional dynargs
		/// are converted to the parameter types: arrays are cast and numbers are converted through
		/// the runtime. dynargs must therefore be in the same order as the method's parameters.
		/// </summary>
		public override object __hx_invokeField(string field, int hash, haxe.root.Array dynargs)
		{
			switch (hash)
			{
				case 1210128598:
				{
					this.removeAmulet(((object) (dynargs[0]) ));
					// removeAmulet returns nothing, so this case breaks out of the switch and the
					// method returns null at the end.
					break;
				}
				
				
				case 1595369797:
				{
					return this.getCriticalAttackEffects(((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (dynargs[0]) ))) ));
				}
				
				
				case 556532934:
				{
					return this.getAttackHealingEffects(((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (dynargs[0]) ))) ));
				}
				
				
				case 1936932663:
				{
					return this.getAmuletsEffects(((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (dynargs[0]) ))) ));
				}
				
				
				case 328027854:
				{
					return this.getAllArmorEffects(((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (dynargs[0]) ))) ));
				}
				
				
				case 1613839167:
				{
					return this.calculateEffectsPoints(haxe.lang.Runtime.toDouble(((object) (dynargs[0]) )), ((object) (dynargs[1]) ));
				}
				
				
				case 1421543355:
				{
					return this.calculateAmuletPoints(((object) (dynargs[0]) ), ((int) (haxe.lang.Runtime.toInt(((object) (dynargs[1]) ))) ), haxe.lang.Runtime.toDouble(((object) (dynargs[2]) )), haxe.lang.Runtime.toDouble(((object) (dynargs[3]) )));
				}
				
				
				case 1353759701:
				{
					return this.applyCriticalAttack(((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (dynargs[0]) ))) ));
				}
				
				
				case 946093956:
				{
					return this.applyAttackHealing(((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (dynargs[0]) ))) ));
				}
				
				
				case 1465499483:
				{
					return this.calculateBlockChance(((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (dynargs[0]) ))) ));
				}
				
				
				case 920260538:
				{
					return this.calculateDefenseElementModifiers(((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (dynargs[0]) ))) ));
				}
				
				
				case 14842062:
				{
					return this.calculateAttackElementModifiers(((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (dynargs[0]) ))) ));
				}
				
				
				case 1808904037:
				{
					return this.calculateHPModifier(((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (dynargs[0]) ))) ));
				}
				
				
				case 1379947392:
				{
					return this.extractAmulets(((object) (dynargs[0]) ));
				}
				
				
				case 1212535831:
				{
					return this.getTheMostAwesomeElement(((int) (haxe.lang.Runtime.toInt(((object) (dynargs[0]) ))) ));
				}
				
				
				case 253603799:
				{
					return this.applyAmuletElements(((int) (haxe.lang.Runtime.toInt(((object) (dynargs[0]) ))) ), ((object) (dynargs[1]) ));
				}
				
				
				case 1905223612:
				{
					return this.getAmuletElementForSubstraction(((int) (haxe.lang.Runtime.toInt(((object) (dynargs[0]) ))) ), ((object) (dynargs[1]) ));
				}
				
				
				case 1111301387:
				{
					return this.getAmuletElementsForSlots(((int) (haxe.lang.Runtime.toInt(((object) (dynargs[0]) ))) ), ((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (dynargs[1]) ))) ));
				}
				
				
				default:
				{
					return base.__hx_invokeField(field, hash, dynargs);
				}
				
			}
			
			// Reached only from the removeAmulet case; every other case returns directly.
			return default(object);
		}
		
		
	}
}
