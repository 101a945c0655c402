/// <summary>
/// Plain per-entry data; Clone assigns all five fields to a new FriendVO without cloning the field
/// values themselves.
/// </summary>
public class FriendVO
{
	public UserInfo UserInfo;

	public FriendType Type;

	public FriendInfo FriendInfo;

	public FriendState.Substate Substate;

	public IPlayerModel PlayerModel;

	public FriendVO Clone()
	{
		return new FriendVO
		{
			UserInfo = UserInfo,
			Type = Type,
			FriendInfo = FriendInfo,
			Substate = Substate,
			PlayerModel = PlayerModel
		};
	}
}
