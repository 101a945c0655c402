/// <summary>
/// Holds a single damage modifier for one entry of DLFRareBasePowerTableDefinitions, filled by JSON
/// deserialization.
/// </summary>
public class DLFRareBasePowerDefinition
{
    public DLFRareBasePowerDefinition()
    {

    }

    public float modifier_damage { get; set; }
}
