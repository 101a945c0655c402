/*
 * For one element, holds float coefficients keyed by other element ids; filled by
 * DLFElementsInteractionTableDefinitions.
 */
using System.Collections.Generic;

public class DLFElementsInteractionDefinition
{
    public DLFElementsInteractionDefinition()
    {

    }

    public int ElementId { get; set; }

    public Dictionary<int, float> ElementCoefs { get; set; }
}
