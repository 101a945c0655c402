/*
 * Builds a two-level table from JSON. Each top-level entry becomes a
 * DLFElementsInteractionDefinition keyed by the entry's integer key. That definition holds the
 * entry's "element_id" and the float coefficients from its "elements" object, keyed by integer
 * element id.
 */
using System.Collections.Generic;

using Utils;

public class DLFElementsInteractionTableDefinitions : BaseDefinition
{
    public DLFElementsInteractionTableDefinitions(string typeId, AJSValue hash, IDefGenerator generator) : base(typeId, hash, generator)
    {
        Parse(hash);
    }

    public Dictionary<int, DLFElementsInteractionDefinition> Interactions { get; private set; }

    #region Parsing Methods

    void Parse(AJSValue hash)
    {
        Interactions = new Dictionary<int, DLFElementsInteractionDefinition>();

        AJSValue data = hash;

        List<string> firstList = data.GetPropertyNames();
        foreach (string key in firstList)
        {
            AJSValue innerList = data[key]["elements"];
            List<string> secondList = innerList.GetPropertyNames();

            DLFElementsInteractionDefinition def = new DLFElementsInteractionDefinition();

            // ElementId comes from "element_id", not from the outer key, so the stored id and the
            // dictionary key can differ.
            int elemDefId = data[key]["element_id"].AsInt;
            def.ElementId = elemDefId;
            def.ElementCoefs = new Dictionary<int, float>();

            foreach (string innerKey in secondList)
            {       
                // The double is narrowed to float. int.Parse and Add throw on a non-numeric or
                // duplicate inner key, and the same applies to the outer key below.
                float tmpValue = (float)innerList[innerKey].AsNumber;
                def.ElementCoefs.Add(int.Parse(innerKey), tmpValue);
            }

            Interactions.Add(int.Parse(key), def);
        }
    }

    #endregion
}
