using Newtonsoft.Json;

/// <summary>
/// Texts of the cross-promotion offers window as the offers reply carries them.
/// </summary>
public class Captions
{
    [JsonProperty("offer_window_title")]
    public string OfferWindowTitle { get; set; }

    [JsonProperty("button_accept")]
    public string ButtonAccept { get; set; }

    [JsonProperty("button_goto")]
    public string ButtonGoTo { get; set; }

    [JsonProperty("task_button_ok")]
    public string TaskButtonOk { get; set; }
}
