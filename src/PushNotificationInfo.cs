/// <summary>
/// The notification the app was opened from. Id has the NotificationData form
/// "alterName@TYPE_objectId"; the parts are split from it.
/// </summary>
public class PushNotificationInfo
{
    public PushNotificationInfo(string id)
    {
        Id = id;
        var at = id.IndexOf('@');
        AlterName = at < 0 ? string.Empty : id.Substring(0, at);
        var group = id.Substring(at + 1);
        var underscore = group.LastIndexOf('_');
        Type = underscore < 0 ? group : group.Substring(0, underscore);
        ObjectId = underscore < 0 ? string.Empty : group.Substring(underscore + 1);
    }

    public string Id { get; private set; }
    public string AlterName { get; private set; }
    public string Type { get; private set; }
    public string ObjectId { get; private set; }
}
