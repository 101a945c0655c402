/*
 * Stores server option values that arrive as context events under "options": the last post id, the
 * last command id and time, and sharing records. A change to the last post id is announced through
 * OnLastPostIdChanged as a string. Sharing records are kept as "reason.actionId" keys for
 * IsSharingExecuted. Clear resets the numeric values but keeps the sharing list.
 */
using System.Collections.Generic;

/// <summary>
/// Модель параметров сервера
/// </summary>
public class OptionsModel : AContextEventHandler, IDataCenterModel, IClearable
{
    public OptionsModel(IServiceContainer container) : base(container)
    { }
    

    private int LastPostId {get;set;}

    public System.Action<string> OnLastPostIdChanged;


    private readonly List<string> _sharings = new List<string>();


    public int LastCommandId
    {
        get { return _lastCommandId; }
    }
    private int _lastCommandId;

    public double LastCommandTime
    {
        get { return _lastCommandTime; }
    }
    private double _lastCommandTime;

    public bool IsSharingExecuted(StreamReason reason, string actionId)
    {
        // The reason name is lower-cased, so it matches only when the event path segment was
        // lower-case too.
        return _sharings.Contains(reason.ToString().ToLower() + "." + actionId);
    }

    public override void HandleContextEvent(string[] splitPropertyName, AJSValue propertyValue)
    {
        // Any path starting with "options" must have at least two segments, since the second is
        // read unconditionally.
        if (splitPropertyName[0] == "options")
        {
            if (splitPropertyName[1] == "last_post_id")
            {
                LastPostId = propertyValue.AsInt;
                if(OnLastPostIdChanged!=null)
                    OnLastPostIdChanged(LastPostId.ToString());
            }

            if (splitPropertyName[1] == "last_command_id")
            {
                _lastCommandId = propertyValue.AsInt;
            }

            if (splitPropertyName[1] == "last_command_time")
            {
                _lastCommandTime = propertyValue.AsNumber;
            }

            // got sharing info
            if (splitPropertyName[1] == "sharing")
            {
                // Only the four-part form options.sharing.reason.actionId is recorded. Repeated
                // events add duplicate keys, which Contains still matches.
                if (splitPropertyName.Length == 4)
                {
                    _sharings.Add(splitPropertyName[2] + "." + splitPropertyName[3]);
                }
            }
        }
    }

    public void Clear()
    {
        // _sharings is left intact, so sharing checks still succeed after Clear.
        _lastCommandId = 0;
        _lastCommandTime = 0;
        LastPostId = 0;
    }
}
