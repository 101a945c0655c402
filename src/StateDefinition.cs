using System.Collections.Generic;

/// <summary>
/// One state of a map object: its duration (ms), the click action it offers, its view effects and
/// the view states shown over its course.
/// </summary>
public class StateDefinition : BaseDefinition
{
    public long? Duration { get; private set; }
    public bool CantSpeedUp { get; private set; }
    public bool HasOnClickAction { get; private set; }
    public List<string> ViewEffects { get; private set; }
    public List<ViewStateLink> Views { get; private set; }

    public StateDefinition(string typeId, AJSValue hash, IDefGenerator generator)
        : base(typeId, hash, generator)
    {
        ViewEffects = new List<string>();
        Views = new List<ViewStateLink>();
        if (hash != null)
        {
            Parse(hash);
        }
        // A state without "views" shows the first view state for its whole course.
        if (Views.Count == 0)
        {
            Views.Add(new ViewStateLink(0, 1));
        }
    }

    void Parse(AJSValue hash)
    {
        if (hash.HasProperty("duration") && hash["duration"].IsNumber)
        {
            Duration = (long)hash["duration"].AsNumber;
        }
        CantSpeedUp = hash.HasProperty("cant_speed_up") && hash["cant_speed_up"].AsBool;
        HasOnClickAction = hash.HasProperty("on_click") && !hash["on_click"].IsNull;

        if (hash.HasProperty("view_effects"))
        {
            foreach (AJSValue effect in hash["view_effects"].ToList())
            {
                ViewEffects.Add(effect.AsString);
            }
        }

        if (hash.HasProperty("views"))
        {
            foreach (AJSValue view in hash["views"].ToList())
            {
                int viewStateId = view.HasProperty("view_state_id") ? view["view_state_id"].AsInt : 0;
                double relativeDuration = view.HasProperty("relative_duration") ? view["relative_duration"].AsNumber : 1;
                Views.Add(new ViewStateLink(viewStateId, relativeDuration));
            }
        }
    }
}
