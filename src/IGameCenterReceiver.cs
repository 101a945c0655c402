/*
 * Receives notice of a sent challenge by player name and exposes a settable completion callback.
 */
using System;

public interface IGameCenterReceiver : IServiceBase, ISocialReceiver
{
	Action OnChallengeSentComplete
	{
		get;
		set;
	}

	void OnChallengeSent(string _playerName);
}
