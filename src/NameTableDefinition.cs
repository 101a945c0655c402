/*
 * Reads name lists from a two-level config: under "elements" and "types", each inner key maps to
 * an array of name strings. Both maps start empty in the constructor, so a config missing either
 * section leaves that map empty rather than null.
 */
using System.Collections.Generic;
using System.Linq;

public class NameTableDefinition : BaseDefinition
{
    public NameTableDefinition(string typeId, AJSValue hash, IDefGenerator generator) : base(typeId, hash, generator)
    {
        ElementNames = new Dictionary<string, List<string>>();
        TypeNames = new Dictionary<string, List<string>>();
        Parse(hash);
    }

	public Dictionary<string, List<string>> ElementNames { get; private set; }

	public Dictionary<string, List<string>> TypeNames { get; private set; }

    private void Parse(AJSValue hash)
    {
        var properties = hash.GetPropertyNames();
        foreach (var prop in properties)
        {
            var propHash = hash.GetProperty(prop);
            var dict = new Dictionary<string, List<string>>();
            var innerProps = propHash.GetPropertyNames();
            foreach (var stringVarByType in innerProps)
            {
                List<string> listOfNames = null;
                var convertedArray = propHash.GetProperty(stringVarByType).ToList();
                // When ToList returns null the key is left out of the map instead of being mapped
                // to null.
                if( convertedArray != null )
                {
                     // Each element is read with AsString, keeping the config order.
                     listOfNames =  convertedArray.ConvertAll(_obj => _obj.AsString).ToList();
                }

                if( listOfNames != null )
                {
                    dict[stringVarByType] = listOfNames;
                }
            }

            // Maps built for any other top-level key are discarded.
            if (prop == "elements")
            {
                ElementNames = dict;
            }

            if (prop == "types")
            {
                TypeNames = dict;
            }
        }
    }
}
