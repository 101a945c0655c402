/*
 * Holds one static list of element definitions, set by Init, and finds elements whose bitmask
 * overlaps a given mask. Init replaces any earlier instance and keeps a reference to the list it
 * is given, not a copy. Before Init the mask lookups return an empty list or null, while Elements
 * throws a NullReferenceException.
 */
using System.Collections.Generic;

public class ElementsHelper
{
    private static ElementsHelper _instance;

    private readonly List<ElementsDefinition> _elements;

    public static void Init(List<ElementsDefinition> elements)
    {
        _instance = new ElementsHelper(elements);
    }

    private ElementsHelper(List<ElementsDefinition> elements)
    {
        _elements = elements;
    }

    public static bool IsInitialized
    {
        get { return _instance != null; }
    }

    public static List<ElementsDefinition> Elements
    {
        get { return _instance._elements; }
    }

    public static List<ElementsDefinition> GetElementsListByMask(int bitmask)
    {
        var result = new List<ElementsDefinition>();

        // A mask of 0 can overlap nothing, so it returns the empty list at once.
        if (bitmask == 0 || _instance == null)
            return result;

        foreach (var element in _instance._elements)
        {
            // An element matches when any bit is shared: mask 0b101 matches elements with bitmask
            // 0b001 or 0b100.
            if ((element.BitMask & bitmask) != 0)
            {
                result.Add(element);
            }
        }

        return result;
    }

    public static ElementsDefinition GetElementByMask(int bitmask)
    {
        if (_instance != null)
        {
            // Returns the first match in list order, so for a mask with several bits the result
            // depends on the order the elements were added.
            foreach (var element in _instance._elements)
            {
                if ((element.BitMask & bitmask) != 0)
                {
                    return element;
                }
            }
        }

        return null;
    }
}
