/// <summary>
/// After a reload that was visiting another player, makes sure that player's map is the one
/// shown; the start normally switched to it already.
/// </summary>
public class GotoFriendTask : ContainerTask
{
	public GotoFriendTask()
	{
	}

	public override void Start()
	{
		base.Start();

		var friendId = Locator.VisitUserHybridId;
		if (friendId.IsEmpty)
			return;

		if (Container.Use<ISocialManager>().MapOwnerId == friendId)
			return;

		DebugLogs.D.Log("Social", "Going to friend " + friendId);
		Container.Use<ISwitchRoomController>().SwitchRoom(friendId);
	}
}
