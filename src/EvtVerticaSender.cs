/*
 * Sends generic evt/ events for every type up to app_load_end in enum order, and skips app_load
 * when it carries params. The event name, with the level appended for level_up, is placed before
 * the caller's params except for push. The combined list is then mapped to n/st keys after the
 * fixed user, session, value, level and data fields.
 */
using System.Collections.Generic;
using System.Linq;

public class EvtVerticaSender : UserEventRequest
{
    public EvtVerticaSender(IServiceContainer container)
        :base(container)
    {
        EndPoint = EndPoint + "evt/";
    }

    protected override void SendUserEvent(UserEventType evtType, string data, float? value = null, params string[] @params)
    {
        // Depends on enum declaration order: any type declared after app_load_end is ignored.
        if (evtType > UserEventType.app_load_end)
            return;

        if (evtType == UserEventType.app_load && @params.Length > 0)
            return;

        string ident = GetUserId();
        if (string.IsNullOrEmpty(ident))
            ident = "0";

        string level = "0";
        if (UserEventLog.Player != null)
            level = UserEventLog.Player.Level.ToString();

        string evtName = string.Empty;
        if (evtType == UserEventType.level_up && value != null)
            evtName = GetEventName(evtType, (int)value.Value);
        else
            evtName = GetEventName(evtType);

        List<string> parameters = @params.ToList();
        if (evtType != UserEventType.push)
            parameters.Insert(0, evtName);

        List<string> names = new List<string>();
        // Each new name is inserted before the last one, so three entries give the names st1, st2,
        // n. The event name then pairs with st1 and the final param with n.
        for (int i = 0; i < parameters.Count; i++)
        {
            string name = i == 0 ? "n" : "st" + i.ToString("d");
            name = name.Length > 32 ? name.Substring(0, 32) : name;
            if (names.Count == 0)
                names.Add(name);
            else
                names.Insert(names.Count - 1, name);
        }

        Parameters.Clear();

        Parameters.Add("s", ident);
        Parameters.Add("sid", UserEventLog.SessionId.ToString());
        if (value != null)
            Parameters.Add("v", ((int)value.Value).ToString());
        Parameters.Add("l", level);
        if (!string.IsNullOrEmpty(data))
            Parameters.Add("data", data);

        for (int i = 0; i < parameters.Count; i++)
        {
            Parameters.Add(names[i], parameters[i]);
        }

        SendRequest();
    }
}
