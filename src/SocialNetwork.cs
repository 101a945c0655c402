using System;

/// <summary>
/// A network a user or a friend comes from. One instance each, so == compares networks. Code is
/// the key the server uses for the network (links, hybrid_users); local networks (the game's own
/// friends and the device) need no lookup of the hybrid id. SocialImage is the icon's sprite name,
/// null for none; AvatarLoaderType loads the network's avatars, null for none.
/// </summary>
public class SocialNetwork
{
	public static readonly SocialNetwork FB = new SocialNetwork("FB", false, "icon_facebook", typeof(FacebookAvatarLoader));
	public static readonly SocialNetwork GC = new SocialNetwork("GC", false, "icon_game_center", typeof(GCAvatarLoader));
	public static readonly SocialNetwork GGS = new SocialNetwork("GGS", false, "icon_google_play", typeof(GoogleAvatarLoader));
	public static readonly SocialNetwork DW = new SocialNetwork("DW", true, null, null);
	public static readonly SocialNetwork DEV = new SocialNetwork("DEV", true, null, null);
	public static readonly SocialNetwork AMAZON = new SocialNetwork("AMAZON", false, "icon_amazon", null);
	public static readonly SocialNetwork WP = new SocialNetwork("WP", false, "icon_microsoft", typeof(WpAvatarLoader));
	public static readonly SocialNetwork NONE = new SocialNetwork("NONE", false, null, null);

	private SocialNetwork(string code, bool isLocal, string socialImage, Type avatarLoaderType)
	{
		Code = code;
		IsLocal = isLocal;
		SocialImage = socialImage;
		AvatarLoaderType = avatarLoaderType;
	}

	public string Code { get; private set; }

	public bool IsLocal { get; private set; }

	public string SocialImage { get; private set; }

	public Type AvatarLoaderType { get; private set; }

	public override string ToString()
	{
		return Code;
	}
}
