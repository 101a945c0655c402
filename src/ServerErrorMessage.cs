/*
 * JSON model of a server error, mapping error_code to Status and message to Error.
 */
using Newtonsoft.Json;

public class ServerErrorMessage
{
    [JsonProperty("error_code")]
    public string Status { get; set; }
    [JsonProperty("message")]
    public string Error { get; set; }
}
