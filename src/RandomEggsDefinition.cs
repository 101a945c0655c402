/*
 * Holds random eggs keyed by egg id. Each egg is parsed into a RandomDragonEggDefinition, with its
 * property name used as the egg's type id.
 */
using System;
using System.Collections.Generic;

public class RandomEggsDefinition : BaseDefinition
{
    protected const String EGGS_PROPERTY = "eggs";

    public Dictionary<String, RandomDragonEggDefinition> eggs;

    /// <summary>
    /// Leaves eggs null.
    /// </summary>
    public RandomEggsDefinition(){

    }

    public RandomEggsDefinition(Dictionary<string, RandomDragonEggDefinition> eggs) {
        this.eggs = eggs;
    }

    public RandomEggsDefinition(AJSValue hash)
    {
        Parse(hash);
    }

    protected void Parse(AJSValue hash) {
        eggs = new Dictionary<string, RandomDragonEggDefinition>();
        foreach (var propertyName in hash.GetPropertyNames()) {
            // Add throws on a duplicate egg id.
            eggs.Add(propertyName, new RandomDragonEggDefinition(propertyName, hash[propertyName]));
        }
    }
}
