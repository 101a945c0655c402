/*
 * Request parameters for a send_event call: each property carries a Mapping attribute giving the
 * request key it is written under, and the action value is fixed.
 */
using Assets.Scripts.Infrastracture.Services;

namespace Assets.Scripts.Infrastracture.Services
{
    public class SendEventParams 
    {
        /// <summary>
        /// Read-only constant, so every instance sends the same action value.
        /// </summary>
        [Mapping("action")]
        public string Method { get { return "send_event"; } }
        
        [Mapping("uid")]
        public string UserId { get; set; }

        [Mapping("social")]
        public string Social { get; set; }

        [Mapping("key")]
        public string PrivateKey { get; set; }
        
        [Mapping("guid")]
        public string EventId { get; set; }

        [Mapping("locale")]
        public string Locale { get; set; }

        [Mapping("l")]
        public string Level { get; set; }
    }
}
