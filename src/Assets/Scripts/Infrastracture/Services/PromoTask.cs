/*
 * JSON model for one task inside a cross-promo offer, filled by Newtonsoft.Json from an offer's
 * "events" array; the "type" key fills QuestId.
 */
using Newtonsoft.Json;

namespace Assets.Scripts.Infrastracture.Services
{
public class PromoTask
{
    [JsonProperty("guid")]
    public int ID { get; set; }

    [JsonProperty("completed")]
    public bool Completed { get; set; }

    [JsonProperty("type")]
    public string QuestId { get; set; }

    [JsonProperty("title")]
    public string Title { get; set; }

    [JsonProperty("description")]
    public string Description { get; set; }
    }
}
