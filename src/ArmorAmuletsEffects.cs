/*
 * Parses the same effect keys as AmuletEffects, but heal and critical chances are parsed as lists
 * and the descriptions are returned as a list instead of one joined string. When the input is
 * null, a JS null or not an object, only CriticalDamage is set, to an empty list. The other five
 * properties stay null, which the description method allows by null-checking each one.
 */
using System.Collections.Generic;
using System.Linq;

public class ArmorAmuletsEffects
{
	public ArmorAmuletsEffects (AJSValue effects)
	{
		// A non-object input yields no effects rather than an error, so callers must still expect
		// null properties here.
		if(effects == null || effects.IsNull || !effects.IsObject)	
			CriticalDamage = new List<ChanceEffect>();
		 else {
			AttackElementModifiers = ParseEffectsHelper.ApplyForElementEffectsList(effects, "attack_element_modifiers", 1);
			DefenceElementModifiers = ParseEffectsHelper.ApplyForElementEffectsList(effects, "defense_element_modifiers", 1);
			CriticalDamage = ParseEffectsHelper.ChanceEffectList(effects, "critical_attack", 0, 0);
			HealChance = ParseEffectsHelper.ChanceEffectList(effects, "attack_heal", 0, 0);
			BlockChance = ParseEffectsHelper.ValueEffect(effects, "block_chance", 0, 0);
			HealthModifier = ParseEffectsHelper.ValueEffect(effects, "health_modifier", 1, -1);
		 }
	}
	
	public List<ChanceEffect> HealChance {get; private set;}
	public List<ChanceEffect> CriticalDamage {get; private set;}
	public List<ApplyForElementEffect> DefenceElementModifiers {get; private set;}
	public List<ApplyForElementEffect> AttackElementModifiers {get; private set;}
	public ValueEffect? BlockChance {get; private set;}
	public ValueEffect? HealthModifier {get; private set;}
	
	/// <summary>
	/// Order is attack modifiers, defence modifiers, every heal chance, every critical chance,
	/// block chance, then health modifier. Skipped nulls leave no gaps or placeholder entries.
	/// </summary>
	public List<string> GetEffectsDescriprionsList()
	{
		var effecstDescriptions = new List<string>();
		
		if(AttackElementModifiers != null){
			effecstDescriptions.AddRange(
				AttackElementModifiers.Select(effect=> effect.Description())
			);
		}
		
		if(DefenceElementModifiers != null){
			effecstDescriptions.AddRange(
				DefenceElementModifiers.Select(effect=> effect.Description())
			);
		}
		
		if(HealChance != null){
			effecstDescriptions.AddRange(
				HealChance.Select(effect=> effect.Description())
			);
		}
		
		if(CriticalDamage != null){
			effecstDescriptions.AddRange(
				CriticalDamage.Select(effect=> effect.Description())
			);
		}
		
		if(BlockChance != null){
			effecstDescriptions.Add(BlockChance.Value.Description());
		}
		
		if(HealthModifier != null){
			effecstDescriptions.Add(HealthModifier.Value.Description());
		}
		
		return effecstDescriptions;
	}
}
