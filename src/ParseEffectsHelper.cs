/*
 * Builds amulet effect values from an effects hash and formats them into localized descriptions.
 * The ParseEffectsHelper methods read one effect type by name and wrap its numbers in a value, a
 * chance or a per-element struct. Each struct gets the locale key formed from the effect type plus
 * "_amulet_effect". A missing effect type yields null, or an empty list for chance lists. When
 * Description runs, each struct adds or subtracts its modificator and multiplies by 100 to show a
 * percentage.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public struct ChanceEffect : IAmuletEffect
{
    public readonly double Chance;
    public readonly double Value;

    private readonly int _chanceModificator;
    private readonly int _valueModificator;
    private readonly string _description;

    public ChanceEffect(double chance, double value, string localeKey, int chanceModificator, int valueModificator)
    {
        Chance = chance;
        Value = value;
        _chanceModificator = chanceModificator;
        _valueModificator = valueModificator;
        // Only a chance equal to 1, within a tiny tolerance, switches to the alternate locale key
        // ending in "2". For every effect except attack_heal, 1 is also taken off the value.
        // Example: chance 1, value 1.5 for block_chance gives key "block_chance_amulet_effect2"
        // and Value 0.5.
        if (Math.Abs(chance - 1) < 2.2250738585072014e-308)
        {
            localeKey += "2";
            if (localeKey.IndexOf("attack_heal") == -1)
            {
                Value -= 1;
            }
        }
        _description = localeKey;
    }

    public string Description()
    {
        // The chance percentage is passed unformatted, while the value is formatted with at most
        // one decimal place. Example: Chance 0.25, Value 0.4, modificators 0 → 25 and "40".
        return Locale.Instance.GetString(_description, new object[] { ((Chance + _chanceModificator) * 100), string.Format("{0:0.#}", ((Value + _valueModificator) * 100)) });
    }
}

public struct ApplyForElementEffect
{
    private const double Epsolon = 0.0001;

    public readonly ElementType Element;
    public readonly double Value;
    public readonly int _valueModificator;

    private readonly string _description;

    public ApplyForElementEffect(ElementType element, double value, string localeKey, int valueModificator)
    {
        Element = element;
        Value = value;
        _description = localeKey;
        _valueModificator = valueModificator;
    }

    public string Description()
    {
        // The shown number is the modificator minus Value, times 100. Example: modificator 1,
        // Value 0.8 → "20".
        return Locale.Instance.GetString(_description, new object[] {ElementsInfo.GetLocaleStringByElementType(Element), string.Format("{0:0.#}",((_valueModificator- Value) * 100)) });
    }
}

public struct ValueEffect
{
    public readonly double Value;
    private readonly string _description;

    private readonly int _valueModificator;

    public ValueEffect(double value, string localeKey, int valueModificator)
    {
        Value = value;
        _description = localeKey;
        _valueModificator = valueModificator;
    }

    public string Description()
    {
        // Example: Value 0.15 with modificator 0 → "15"; Value 1.2 with modificator -1 → "20".
        return Locale.Instance.GetString(_description, new object[] { string.Format("{0:0.#}",((Value+ _valueModificator) * 100)) });
    }
}

    public class ParseEffectsHelper
    {
       
        public const string AttackElementModifier = "attack_element_modifiers";
        public const string DefenceElementModifier = "defense_element_modifiers";
        public const string HealthModifier = "health_modifier";
        public const string AttackHeal = "attack_heal";
        public const string BlockChance = "block_chance";
        public const string CriticalAttack = "critical_attack";

        /// <summary>
        /// Each property name must be integer text, which is cast to ElementType; non-numeric names
        /// make int.Parse throw.
        /// </summary>
        public static List<ApplyForElementEffect> ApplyForElementEffectsList(AJSValue effects, string effectType, int valueModificator)
        {
            if (!effects.HasProperty(effectType))
            {
                return null;
            }
            var effect = effects.GetProperty(effectType);
            return effect.GetPropertyNames()
                .Select(key => 
                    new ApplyForElementEffect((ElementType)(int.Parse(key)), effect[key].AsNumber, effectType + "_amulet_effect", valueModificator))
                    .ToList();
        }

        public static ValueEffect? ValueEffect(AJSValue effects, string effectType, double nullValue, int valueModificator)
        {
            if (!effects.HasProperty(effectType))
            {
                return null;
            }
            var effect = new ValueEffect(effects.GetProperty(effectType).AsNumber, effectType + "_amulet_effect", valueModificator);
            // A value exactly equal to nullValue counts as no effect and yields null. Example:
            // nullValue 1 and a stored 1 → null.
            if (effect.Value.Equals(nullValue))
            {
                return null;
            }
            return effect;
        }

        public static ChanceEffect? ChanceEffect(AJSValue effects, string effectType, int chanceModificator, int valueModificator)
        {
            if (!effects.HasProperty(effectType))
            {
                return null;
            }
            var data = effects.GetProperty(effectType);
            // The effect's data must contain both chance and value properties.
            var effect = new ChanceEffect(data.GetProperty("chance").AsNumber, data.GetProperty("value").AsNumber,
                effectType + "_amulet_effect", chanceModificator, valueModificator);
            return effect;
        }

        public static List<ChanceEffect> ChanceEffectList(AJSValue effects, string effectType, int chanceModificator, int valueModificator)
        {
            if (!effects.HasProperty(effectType))
            {
                // Returns an empty list instead of null, unlike the element list, so callers can
                // iterate without a null check.
                return new List<ChanceEffect>();
            }
            return effects.GetProperty(effectType).ToList().Select(value => 
                new ChanceEffect(value.GetProperty("chance").AsNumber, value.GetProperty("value").AsNumber, effectType + "_amulet_effect", chanceModificator, valueModificator)).ToList();
        }
    }
