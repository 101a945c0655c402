/*
 * Holds the result of a session the Adjust SDK failed to track. A JSON string is parsed into the
 * adid, message, timestamp, a retry flag and, when present, the nested JSON response as a
 * dictionary. GetJsonResponse serializes that dictionary back to compact JSON.
 */
namespace com.adjust.sdk
{
    using System.Collections.Generic;
    using System;

    public class AdjustSessionFailure
    {
        public AdjustSessionFailure() { }

        public AdjustSessionFailure(string jsonString)
        {
            var result = JSON.Parse(jsonString);
            if (result == null) { return; }

            this.Adid = AdjustUtils.GetJsonString(result, AdjustUtils.KeyAdid);
            this.Message = AdjustUtils.GetJsonString(result, AdjustUtils.KeyMessage);
            this.Timestamp = AdjustUtils.GetJsonString(result, AdjustUtils.KeyTimestamp);
            // The retry value is read as a string and then converted, so it must be text such as
            // "true" or "false". Other text makes Convert.ToBoolean throw, while a null string
            // gives false.
            this.WillRetry = Convert.ToBoolean(AdjustUtils.GetJsonString(result, AdjustUtils.KeyWillRetry));

            JSONNode jsonResponseNode = result[AdjustUtils.KeyJsonResponse];
            if (jsonResponseNode == null) { return; }
            // Without a response object, JsonResponse stays null but the fields above remain set.
            if (jsonResponseNode.AsObject == null) { return; }

            this.JsonResponse = new Dictionary<string, object>();
            AdjustUtils.WriteJsonResponseDictionary(jsonResponseNode.AsObject, this.JsonResponse);
        }

        public string Adid { get; set; }
        public string Message { get; set; }
        public string Timestamp { get; set; }
        public bool WillRetry { get; set; }
        public Dictionary<string, object> JsonResponse { get; set; }

        /// <summary>
        /// Rebuilds only JsonResponse from a standalone JSON string and leaves the other properties
        /// as they were.
        /// </summary>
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
