/*
 * Game Center style authenticator that keeps the shared SocialPlatformAuthenticator flow, only
 * logging the start and supplying new_world as the locale key for the world selection message.
 */
using Garsatia.SocialManagement;

public class IosPlatformAuthenticator : SocialPlatformAuthenticator
{
    public IosPlatformAuthenticator(IdStorage keyStorage, IServiceContainer container) : base(keyStorage, container)
    {
    }

    protected override string NewWorldLocalaKey
    {
        get { return "new_world"; }
    }

    public override void AuthenticateInSocialNetwork(bool skipAuthentication)
    {
        DebugLogs.D.Log("Social", "IosPlatformAuthenticator | Authenticate");
        base.AuthenticateInSocialNetwork(skipAuthentication);
    }
}
