/*
 * Turns Guild events into an evt/ request. Only UserEventType.Guild matches, and SendUserEvent
 * refills the shared Parameters with the user hash, the session, the positional params, the player
 * level, an optional value and data, then hands them to SendRequest.
 */
namespace Assets.Scripts.Core.Log.UserEvents
{
    class GuildSender : UserEventRequest
    {
        public GuildSender(IServiceContainer container)
            : base(container)
        {
            EndPoint = EndPoint + "evt/";
        }

        public override bool IsMatchToType(UserEventType type)
        {
            return type == UserEventType.Guild;
        }

        protected override void SendUserEvent(UserEventType evtType, string data, float? value = null, params string[] @params)
        {
            Parameters.Clear();

            var ident = GetUserId();
            // GetUserId stays null or empty until UserEventRequest.Init has stored a hashed id,
            // and in that case the server receives s=0.
            if (string.IsNullOrEmpty(ident))
                ident = "0";

            Parameters.Add("s", ident);
            Parameters.Add("sid", UserEventLog.SessionId.ToString());

            // The first param goes under n and each later one under st plus its index, so
            // ["a","b","c"] yields n=a, st1=b, st2=c.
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

            // The int cast truncates toward zero, so a value of 3.9 is sent as v=3.
            if(value != null)
                Parameters.Add("v", ((int)value.Value).ToString());
            if(!string.IsNullOrEmpty(data))
                Parameters.Add("data", data);

            SendRequest();
        }
    }
}
