/*
 * Reads a map object's amplify table into an integer-keyed dictionary, and optionally a collect
 * reward from its rewards block.
 */
using System;
using System.Collections.Generic;

public class AmplifierDefinition : MapObjectDefinition
{
    public AmplifierDefinition(String typeId, AJSValue hash, IDefGenerator generator)
        : base(typeId, hash, generator)
	{
	    AmplifyValues = new Dictionary<int, int>();

	    AJSValue amplifyValuesHash = hash["amplify_values"];
	    foreach (String key in amplifyValuesHash.GetPropertyNames())
	    {
	        // Each property name must parse as an integer, or int.Parse throws a FormatException.
	        // For example, key "3" with value 20 stores AmplifyValues[3] = 20.
	        AmplifyValues[int.Parse(key)] = amplifyValuesHash[key].AsInt;
	    }

        if (hash.HasProperty("rewards"))
	    {
	        AJSValue rewards = hash["rewards"];
	        if (rewards.HasProperty("collect"))
	        {
	           // CollectReward stays null unless both rewards and rewards.collect exist.
	           CollectReward = new CostDefinition("collect", rewards["collect"], generator);
	        }
	    }

	}

    public Dictionary<int, int> AmplifyValues { get; private set; }
    public CostDefinition CollectReward { get; private set; }
}
