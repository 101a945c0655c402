/// <summary>
/// A world session: Id is the social or device id the world is bound to, SessionId the world's
/// hybrid id (uid) and AuthKey its key. The default value is the empty session.
/// </summary>
public struct DLSession
{
	public readonly string Id;
	public readonly string AuthKey;
	public readonly string SessionId;
	public readonly IdType SocialType;

	public DLSession(string id, string key, string uid) : this(id, key, uid, IdType.NONE)
	{
	}

	public DLSession(string id, string key, string uid, IdType socialType)
	{
		Id = id;
		AuthKey = key;
		SessionId = uid;
		SocialType = socialType;
	}

	public override string ToString()
	{
		return string.Format("DLSession(type={0}, id={1}, uid={2})", SocialType, Id, SessionId);
	}
}
