using System;

/// <summary>
/// A test account of the fake-users panel: the link id to sign in with and its social id.
/// </summary>
[Serializable]
public class FakeUserEntry
{
	public bool Enabled;
	public string LinkId;
	public string SocialId;
}
