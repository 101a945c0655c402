/// <summary>
/// One rank entry filled by JSON deserialization: the rank's name, the victories it requires, a
/// power bonus coefficient and an icon id.
/// </summary>
public class DLFDragonRanksDefinition
{
    public DLFDragonRanksDefinition()
    {

    }

    public string rang_name { get; set; }
    public int required_victories { get; set; }
    public float power_bonus_coef { get; set; }
    public string icon_id { get; set; }  
}
