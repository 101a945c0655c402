/*
 * JSON model of one cross-promo offer: its id, start time, status, app key, links, texts and time
 * left, plus its lists of reward events and task events. Status is read and written through
 * EnumConverter, so the JSON string must match a JsonValue attribute on an OfferStatus member.
 * ParentStatus links the offer to its containing Status so it can use shared captions.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Assets.Scripts.Infrastracture.Services;

public class Offer
{
    [JsonProperty("offer_id")]
    public int ID { get; set; }

    [JsonProperty("started_at")]
    public int StartTimeStamp { get; set; }

    [JsonProperty("status")]
    [JsonConverter(typeof(EnumConverter<OfferStatus>))]
    public OfferStatus Status { get; set; }

    [JsonProperty("from_app_key")]
    public string EmployerAppKey { get; set; }

    [JsonProperty("icon")]
    public string IconLink { get; set; }

    [JsonProperty("start_link")]
    public string StartLink { get; set; }

    [JsonProperty("back_link")]
    public string BackLink { get; set; }

    [JsonProperty("reward_events")]
    public List<PromoReward> Rewards { get; set; }

    [JsonProperty("events")]
    public List<PromoTask> Tasks { get; set; }

    [JsonProperty("time_left")]
    public double TimeLeft { get; set; }

    [JsonProperty("title")]
    public string OfferTitle { get; set; }

    [JsonProperty("description")]
    public string OfferDescription { get; set; }

    [JsonProperty("title_reward")]
    public string RewardTitle { get; set; }

    [JsonProperty("description_reward")]
    public string RewardDescription { get; set; }

    [JsonProperty("title_complete")]
    public string TaskCompletedTitle { get; set; }

    [JsonProperty("description_complete")]
    public string TaskCompletedDescription { get; set; }

    /// <summary>
    /// Has no JsonProperty name and is not filled by any of the mapped keys above; it has to be
    /// assigned before TaskButtonOk is read.
    /// </summary>
    public Status ParentStatus { get; set; }

    /// <summary>
    /// Reads through ParentStatus and its Captions, so it throws NullReferenceException while
    /// either is null.
    /// </summary>
    public string TaskButtonOk { get { return ParentStatus.Captions.TaskButtonOk; } }
}
