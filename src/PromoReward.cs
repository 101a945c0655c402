/*
 * JSON model of one reward event inside an offer's reward list; the "type" key fills
 * RewardTypeString as raw text and the integer "p1" key fills Ammount.
 */
using Newtonsoft.Json;

public class PromoReward
{
    [JsonProperty("guid")]
    public int ID { get; set; }

    [JsonProperty("completed")]
    public bool Completed { get; set; }

    [JsonProperty("type")]
    public string RewardTypeString { get; set; }

    [JsonProperty("p1")]
    public int Ammount { get; set; }

    [JsonProperty("title")]
    public string Title { get; set; }

    [JsonProperty("description")]
    public string Description { get; set; }
}
