/*
 * Holds the result of an event that the Adjust SDK tracked successfully, filled from a JSON
 * string. The constructor reads the adid, message, timestamp and event token, and copies the
 * nested JSON response object into a dictionary when one is present. BuildJsonResponseFromString
 * replaces only that dictionary, and GetJsonResponse turns it back into compact JSON.
 */
namespace com.adjust.sdk
{
    using System.Collections.Generic;

    public class AdjustEventSuccess
    {
        public AdjustEventSuccess() { }
        
        public AdjustEventSuccess(string jsonString)
        {
            var result = JSON.Parse(jsonString);
            // When parsing yields null, every property stays at its default, the same as with the
            // parameterless constructor.
            if (result == null) { return; }

            this.Adid = AdjustUtils.GetJsonString(result, AdjustUtils.KeyAdid);
            this.Message = AdjustUtils.GetJsonString(result, AdjustUtils.KeyMessage);
            this.Timestamp = AdjustUtils.GetJsonString(result, AdjustUtils.KeyTimestamp);
            this.EventToken = AdjustUtils.GetJsonString(result, AdjustUtils.KeyEventToken);

            var jsonResponseNode = result[AdjustUtils.KeyJsonResponse];
            if (jsonResponseNode == null) { return; }
            // A missing or non-object response leaves JsonResponse null, while the string fields
            // already read are kept.
            if (jsonResponseNode.AsObject == null) { return; }

            this.JsonResponse = new Dictionary<string, object>();
            AdjustUtils.WriteJsonResponseDictionary(jsonResponseNode.AsObject, this.JsonResponse);
        }

        public string Adid { get; set; }
        public string Message { get; set; }
        public string Timestamp { get; set; }
        public string EventToken { get; set; }
        public Dictionary<string, object> JsonResponse { get; set; }

        public void BuildJsonResponseFromString(string jsonResponseString)
        {
            var jsonResponseNode = JSON.Parse(jsonResponseString);
            if (jsonResponseNode == null) { return; }

            this.JsonResponse = new Dictionary<string, object>();
            AdjustUtils.WriteJsonResponseDictionary(jsonResponseNode.AsObject, this.JsonResponse);
        }

        public string GetJsonResponse()
        {
            return AdjustUtils.GetJsonResponseCompact(this.JsonResponse);
        }
    }
}
