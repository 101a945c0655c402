/// <summary>
/// One row of the dragon HP modifier table: a modifier for the inclusive level range
/// min_level..max_level, filled by JSON deserialization.
/// </summary>
public class DLFDragonHPDefinition
{
    public DLFDragonHPDefinition()
    {

    }

    public int min_level { get; set; }
    public int max_level { get; set; }
    public float modifier { get; set; } 
}
