/// <summary>
/// A perk record built by PerksTableDefinition, holding the perk's id, icon, info text,
/// description, short description, value and type list. None of these can be changed after
/// construction.
/// </summary>
public class PerkDefinition
{
    public string Id { get; private set; }

    public string IconId { get; private set; }

    string mInfo;

    public string Info
    {
        get { return this.mInfo; }
    }

    public int Value { get; private set; }

    string mDescription;

    public string Description
    {
        get { return this.mDescription; }
    }

    string mShortDescription;

    public string ShortDescription
    {
        get { return this.mShortDescription; }
    }

    public string[] Types { get; private set; }

    public PerkDefinition( string id, string iconId, string info, string description, float value, string[] types, string shortDescription = "" )
    {
        this.Id = id;
        this.IconId = iconId;
        this.mInfo = info;
        this.mDescription = description;
        // The cast truncates toward zero, so 12.9 becomes 12 and -1.5 becomes -1. EvolutionCost
        // reads this Value as a percentage.
        this.Value = (int)value;
        this.Types = types;
        this.mShortDescription = shortDescription;
    }
}
