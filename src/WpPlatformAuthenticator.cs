/*
 * Authenticator for WP builds that runs the shared SocialPlatformAuthenticator flow, logging the
 * start as a warning and supplying new_world_msa as the world selection locale key.
 */
using Garsatia.SocialManagement;

public class WpPlatformAuthenticator : SocialPlatformAuthenticator
{
	public WpPlatformAuthenticator(IdStorage keyStorage, IServiceContainer container) : base(keyStorage, container)
	{
	}

	public override void AuthenticateInSocialNetwork(bool skipAuthentication)
	{
		DebugLogs.D.LogWarning("Social", "WpPlatformAuthenticator | Authenticate");
		base.AuthenticateInSocialNetwork(skipAuthentication);
	}

	protected override string NewWorldLocalaKey
	{
		get { return "new_world_msa"; }
	}
}
