/*
 * Describes one random egg: a map from dragon type names to float values, plus a chanceIfPresent
 * value. It can be built empty, from given values, or parsed from a JSON hash. Every constructor
 * passes only the type id to the base class.
 */
using System;
using System.Collections.Generic;

public class RandomDragonEggDefinition : BaseDefinition
{
    protected const String DRAGONS_PROPERTY = "dragons";
    protected const String CHANCE_IF_PRESENT_PROPERTY = "chance_if_present";

    public Dictionary<String, float> dragons;
    public float chanceIfPresent;

    public RandomDragonEggDefinition( String typeId )
        : base( typeId ) { }

    public RandomDragonEggDefinition( String typeId, Dictionary<String,float> dragons, float chanceIfPresent )
        : base( typeId ) {
            this.dragons = dragons;
            this.chanceIfPresent = chanceIfPresent;
    }

    public RandomDragonEggDefinition(String typeId, AJSValue hash)
        : base(typeId) {
        Parse(hash);
    }

    /// <summary>
    /// Both keys are optional: dragons stays null and chanceIfPresent stays 0 when their keys are
    /// absent.
    /// </summary>
    protected void Parse(AJSValue hash) {
        if (hash.HasProperty(DRAGONS_PROPERTY)) {
            dragons = new Dictionary<string, float>();
            foreach (var propertyName in hash[DRAGONS_PROPERTY].GetPropertyNames()) {
                // Add throws if a dragon name appears twice.
                dragons.Add(propertyName, (float)hash[DRAGONS_PROPERTY][propertyName].AsNumber);
            }        
        }
        if (hash.HasProperty(CHANCE_IF_PRESENT_PROPERTY)) {
            chanceIfPresent = (float)hash[CHANCE_IF_PRESENT_PROPERTY].AsNumber;
        }
    }
}
