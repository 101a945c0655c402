/*
 * JSON response model for a sent event, giving the user's offer status string and the offer id.
 */
using Newtonsoft.Json;

namespace Assets.Scripts.Infrastracture.Services
{
    public class SendEventResponse
    {
        [JsonProperty("user_offer_status")]
        public string Status { get; set; }

        [JsonProperty("offer_id")]
        public int OfferId { get; set; }
    }
}
