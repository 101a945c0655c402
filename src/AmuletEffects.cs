/*
 * Reads an amulet's effect settings from an AJSValue into nullable single effects and per-element
 * effect lists, then joins the descriptions of the effects that are present into one text block.
 * The constructor calls UpdateProperties, which fills all six properties by key through
 * ParseEffectsHelper. GetEffectsDescriprionsList only reads them afterwards.
 */
using System.Collections.Generic;
using System.Linq;

public class AmuletEffects
{
	public AmuletEffects (AJSValue effects)
	{
		UpdateProperties(effects);
	}
	
	
	public ChanceEffect? HealChance {get; private set;}
	public ChanceEffect? CriticalDamage {get; private set;}
	public List<ApplyForElementEffect> DefenceElementModifiers {get; private set;}
	public List<ApplyForElementEffect> AttackElementModifiers {get; private set;}
	public ValueEffect? BlockChance {get; private set;}
	public ValueEffect? HealthModifier {get; private set;}
	
	/// <summary>
	/// Output order is fixed: attack element modifiers, defence element modifiers, heal chance,
	/// critical damage, block chance, then health modifier. Null properties add nothing.
	/// </summary>
	public string GetEffectsDescriprionsList()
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
			effecstDescriptions.Add(HealChance.Value.Description());
		}
		
		if(CriticalDamage != null){
			effecstDescriptions.Add(CriticalDamage.Value.Description());
		}
		
		if(BlockChance != null){
			effecstDescriptions.Add(BlockChance.Value.Description());
		}
		
		if(HealthModifier != null){
			effecstDescriptions.Add(HealthModifier.Value.Description());
		}
		
        // Each description gets a trailing newline and the last one is removed, so "A" and "B"
        // give "A\nB". With no descriptions the empty string returns early, since Remove(-1) would
        // throw.
        var effectText = string.Empty;
        effecstDescriptions.ForEach(s=> effectText += s + "\n");
        if(effectText.Length == 0)
            return effectText;
        return effectText.Remove(effectText.Length - 1);
    }

	/// <summary>
	/// The numeric arguments differ per key (health_modifier passes 1 and -1) and go to
	/// ParseEffectsHelper unchanged.
	/// </summary>
	private void UpdateProperties(AJSValue effects)
	{
		AttackElementModifiers = ParseEffectsHelper.ApplyForElementEffectsList(effects, "attack_element_modifiers", 1);
		DefenceElementModifiers = ParseEffectsHelper.ApplyForElementEffectsList(effects, "defense_element_modifiers", 1);
		CriticalDamage = ParseEffectsHelper.ChanceEffect(effects, "critical_attack", 0, 0);
		HealChance = ParseEffectsHelper.ChanceEffect(effects, "attack_heal", 0, 0);
		BlockChance = ParseEffectsHelper.ValueEffect(effects, "block_chance", 0, 0);
		HealthModifier = ParseEffectsHelper.ValueEffect(effects, "health_modifier", 1, -1);
	}
}
