/*
 * JSON model of an error reply carrying a status string and an error text.
 */
using Newtonsoft.Json;

public class OffersErrorMessage
{
    [JsonProperty("status")]
    public string Status { get; set; }
    [JsonProperty("error")]
    public string Error { get; set; }
}
