/*
 * Root JSON model of the offers reply: a user id, a time value, shared captions and the list of
 * offers.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

public class Status
{
    [JsonProperty("uid")]
    public string UserId { get; set; }

    [JsonProperty("time")]
    public double Timestamp { get; set; }

    [JsonProperty("captions")]
    public Captions Captions { get; set; }

    [JsonProperty ("offers")]
	public List <Offer> Offers {get; set;}
}
