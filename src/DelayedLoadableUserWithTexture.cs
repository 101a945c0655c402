/*
 * Holds a user, their texture and a Loaded flag, all of which can be changed after construction.
 */
using Guilds.Parsing;
using UnityEngine;

public class DelayedLoadableUserWithTexture : IDelayedLoadable, INotifyingEntity
{
	public DelayedLoadableUserWithTexture(Texture texture, UserInfo user, bool loaded)
	{
		Texture = texture;
		User = user;
		Loaded = loaded;
	}

	public Texture Texture { get; set; }
	public UserInfo User { get; set; }
	public bool Loaded { get; set; }
}
