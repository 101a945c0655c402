using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The "hidden_events" section: hidden events by type id. Events with the "claw" condition become
/// ClawEventDefinitions; other conditions have no client-side definition and are skipped.
/// </summary>
public class HiddenEventTableDefinition : BaseDefinition
{
    public Dictionary<string, HiddenEventDefinition> HiddenEvents { get; private set; }

    public HiddenEventTableDefinition(string typeId, AJSValue hash, IDefGenerator generator)
        : base(typeId, hash, generator)
    {
        HiddenEvents = new Dictionary<string, HiddenEventDefinition>();
        if (hash == null)
        {
            return;
        }
        foreach (string key in hash.GetPropertyNames())
        {
            AJSValue eventHash = hash[key];
            if (eventHash.HasProperty("condition") && eventHash["condition"].AsString == "claw")
            {
                HiddenEvents[key] = _defGenerator.GenerateDefinition<ClawEventDefinition>(key, eventHash);
            }
        }
    }

    /// <summary>
    /// The events active now (in their time range and open to the player's level).
    /// </summary>
    public IEnumerable<HiddenEventDefinition> GetActiveEvents()
    {
        double time = TimeProvider.Instance.GetTime();
        return HiddenEvents.Values.Where(x => x.IsActive(time)).ToList();
    }
}
