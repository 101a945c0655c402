using Assets.Scripts.GameData.Definitions;

/// <summary>
/// A hidden event with the "claw" condition: the claw kind it drops, how long a picked claw lasts
/// (ms), its reward factor and the range of clicks needed to catch it.
/// </summary>
public class ClawEventDefinition : HiddenEventDefinition
{
    public ClawEventDefinition(string typeId, AJSValue hash, IDefGenerator generator)
        : base(typeId, hash, generator)
    {
        ClawKind = hash.HasProperty("claw_kind") ? hash["claw_kind"].AsString : null;
        ClawDuration = hash.HasProperty("claw_duration") ? hash["claw_duration"].AsNumber : 0;
        ClawFactor = hash.HasProperty("claw_factor") ? hash["claw_factor"].AsNumber : 1;
        if (hash.HasProperty("min_clicks"))
            MinClicks = hash["min_clicks"].AsInt;
        if (hash.HasProperty("max_clicks"))
            MaxClicks = hash["max_clicks"].AsInt;
    }

    public string ClawKind { get; private set; }

    public double ClawDuration { get; private set; }

    public double ClawFactor { get; private set; }

    public int? MinClicks { get; private set; }

    public int? MaxClicks { get; private set; }
}
