/*
 * Base for time-limited definitions that read a start time, an expiry time and an optional minimum
 * level from the hash; IsActive uses the same inclusive start, exclusive end and level check as
 * EventDefinition.
 */
using Assets.Scripts.GameData.Definitions;

public abstract class HiddenEventDefinition : BaseDefinition, ITimeRanged
{
    public double StartDate { get; private set; }

    public double ExpiresDate { get; private set; }

    public bool IsActive(double time)
    {
        return (StartDate <= time
                && time < ExpiresDate
                && !(MinLevel > Locator.Player.Level));
    }

    /// <summary>
    /// Level of player when event becomes able for action.
    /// </summary>
    public int MinLevel { get; private set; }

    protected HiddenEventDefinition(string typeId, AJSValue hash, IDefGenerator generator)
        : base(typeId, hash, generator)
    {
        // Both keys are required, and the hash must be non-null.
        StartDate = hash["start_date"].AsNumber;
        ExpiresDate = hash["expires_date"].AsNumber;
        // Without "min_level" the level check passes at any player level.
        MinLevel = 0;
        if (hash.HasProperty("min_level"))
            MinLevel = hash["min_level"].AsInt;
    }
}
