/*
 * Builds evt/ requests for UnityAds events with the same field layout as the guild sender. Only
 * UserEventType.UnityAds matches, and each call rebuilds the shared Parameters before SendRequest.
 */
namespace Assets.Scripts.Core.Log.UserEvents
{
    class UnityAdsSender : UserEventRequest
    {
        public UnityAdsSender(IServiceContainer container)
            : base(container)
        {
            EndPoint = EndPoint + "evt/";
        }

        public override bool IsMatchToType(UserEventType type)
        {
            return type == UserEventType.UnityAds;
        }

        protected override void SendUserEvent(UserEventType evtType, string data, float? value = null, params string[] @params)
        {
            Parameters.Clear();

            var ident = GetUserId();
            // Without a hashed user id from UserEventRequest.Init, s falls back to 0. The level
            // likewise falls back to 0 when no Player is set.
            if (string.IsNullOrEmpty(ident))
                ident = "0";

            Parameters.Add("s", ident);
            Parameters.Add("sid", UserEventLog.SessionId.ToString());

            // Index 0 maps to n and each index i above 0 maps to st{i}, so two params ["x","y"]
            // give n=x, st1=y.
            for(int i = 0; i < @params.Length; i++)
            {
                var name = "n";
                if (i > 0)
                    name = "st" + i;

                Parameters.Add(name, @params[i]);
            }

            var level = "0";
            if (UserEventLog.Player != null)
                level = UserEventLog.Player.Level.ToString();
            
            Parameters.Add("l", level);

            // Only the integer part is sent, so 2.5 becomes v=2. Data is left out when it is null
            // or empty.
            if(value != null)
                Parameters.Add("v", ((int)value.Value).ToString());
            if(!string.IsNullOrEmpty(data))
                Parameters.Add("data", data);

            SendRequest();
        }
    }
}
