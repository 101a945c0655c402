/*
 * Builds one ElementsDefinition per entry of a hash list and registers the resulting list with
 * ElementsHelper. It passes null to the base constructor, so Category, Filter, Weight and
 * AccessibleVersion keep their defaults while _defGenerator is still assigned.
 */
using System.Collections.Generic;

public class ElementsTableDefinition : BaseDefinition
{
    private List<ElementsDefinition> _elements = new List<ElementsDefinition>();

    public ElementsTableDefinition(string typeId, AJSValue hash, IDefGenerator generator)
        : base(typeId, null, generator)
    {
        Parse(hash);
    }

    public List<ElementsDefinition> Elements
    {
        get { return _elements; }
        private set { _elements = value; }
    }

    private void Parse(AJSValue hash)
    {
        List<AJSValue> list = hash.ToList();
        foreach (AJSValue def in list)
        {
            // Each entry's "id" becomes its type id; _defGenerator is set here because the base
            // constructor stores it before its early return on a null hash.
            _elements.Add(new ElementsDefinition(def["id"].AsString, def, _defGenerator));
        }
        // The helper keeps this same list, so later changes to it show through
        // ElementsHelper.Elements.
        ElementsHelper.Init(_elements);
    }

    public int Count
    {
        get { return _elements.Count; }
    }
}
