/*
 * Gives friend-list tabs read access to the player model's reward flags and remaining-gift total,
 * builds FriendVO records, and moves the player to a friend's room.
 */
using Garsatia;
using Garsatia.Core;
using Garsatia.Gui;
using Guilds.Models;

public class TabContentViewModel : ViewModelBase
{
	public TabContentViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
	{
	}

	public bool HasFirstTimeGameCenterReward
	{
		get { return Use<IDataCenter>().PlayerModel.HasFirstTimeGameCenterReward; }
	}
	public bool HasFirstTimeFacebookReward
	{
		get { return Use<IDataCenter>().PlayerModel.HasFirstTimeFacebookReward; }
	}

	public decimal TotalGiftsRemain
	{
		get { return Use<IDataCenter>().PlayerModel.TotalGiftsRemaining; }
	}

	/// <summary>
	/// Every dialog is closed and the battle-scene start event is reset to NONE before the room
	/// switch.
	/// </summary>
	public void VisitFriendHandler(UserId hybridId)
	{
		Use<IGuiManager>().Dialog.CloseAll(true);

		var gameStateService = Use<IGameStateService>();
		gameStateService.OpenBattleSceneWindowType = EventOnBattleSceneStart.NONE;

		Use<ISwitchRoomController>().SwitchRoom(hybridId);
	}
	/// <summary>
	/// FriendInfo is looked up from the player model by info.UserId, and Substate always starts at
	/// Default.
	/// </summary>
	public FriendVO CreatePlayerInfo(UserInfo info, FriendType friendMode)
	{
		var playerModel = Use<IDataCenter>().PlayerModel;
		return new FriendVO
		{
			Type = friendMode,
			UserInfo = info,
			FriendInfo = playerModel.GetFriendInfo(info.UserId),
			PlayerModel = playerModel,
			Substate = FriendState.Substate.Default,
		};
	}
}
