using System.Collections.Generic;

/// <summary>
/// Loaded avatars by hybrid id, so a picture already loaded is not asked for again.
/// </summary>
public class AvatarStorage
{
	private readonly Dictionary<string, SocialAvatar> _avatars = new Dictionary<string, SocialAvatar>();

	public void Add(SocialAvatar avatar)
	{
		_avatars[avatar.HybridId] = avatar;
	}

	public bool Contains(string hybridId)
	{
		return _avatars.ContainsKey(hybridId);
	}

	public SocialAvatar Get(string hybridId)
	{
		SocialAvatar avatar;
		return _avatars.TryGetValue(hybridId, out avatar) ? avatar : null;
	}

	public void Clear()
	{
		_avatars.Clear();
	}
}
