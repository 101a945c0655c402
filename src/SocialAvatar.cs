using UnityEngine;

/// <summary>
/// A player's loaded profile picture, with the profile it belongs to.
/// </summary>
public class SocialAvatar
{
	public SocialAvatar(string hybridId, UserInfo user, Texture texture)
	{
		HybridId = hybridId;
		User = user;
		Texture = texture;
	}

	public string HybridId { get; private set; }

	public UserInfo User { get; private set; }

	public Texture Texture { get; private set; }
}
