/*
 * Maps a first element value to a bit mask of second element values it may breed with, and checks
 * pairs against that mask table.
 */
using System.Collections.Generic;

public class AllowedBreedsDefinition : BaseDefinition
{
    private Dictionary<string, int> _allowedBreeds;

    public AllowedBreedsDefinition(string typeId, AJSValue hash, IDefGenerator IDefGenerator) : base(typeId, hash, IDefGenerator)
    {
        _allowedBreeds = new Dictionary<string, int>();
        Parse(hash);
    }

    private void Parse(AJSValue hash)
    {
        var temp = new Dictionary<string, int>();

        var keys = hash.GetPropertyNames();
        foreach (var key in keys)
        {
            // Each property name is kept as a string key, so lookups must use the number's decimal
            // text.
            temp.Add(key, hash.GetProperty(key).AsInt);
        }

        _allowedBreeds = temp;
    }

    public bool IsBreedAllowed(int elementsFirst, int elementsSecond)
    {
        var result = true;
        // A first element with no entry allows any partner. Example: entry "4" → 6 with
        // elementsSecond 2 gives 6 & 2 = 2, so allowed; elementsSecond 8 gives 0, so refused.
        if (_allowedBreeds.ContainsKey(elementsFirst.ToString()))
        {
            result = (_allowedBreeds[elementsFirst.ToString()] & elementsSecond) != 0;
        }

        return result;
    }
}
