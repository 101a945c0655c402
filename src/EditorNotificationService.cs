
/// <summary>
/// Editor push service; its token is always empty.
/// </summary>
public class EditorNotificationService : RemoteNotificationServiceBase
{
    public override string GetToken()
    {
        return string.Empty;
    }
}
