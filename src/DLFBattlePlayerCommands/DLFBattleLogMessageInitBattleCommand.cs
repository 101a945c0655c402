/*
 * Replays battle start by having the HUD set up its dragon info, then completes immediately
 * through the base command.
 */
using System;

namespace DLFBattlePlayerCommands
{
// EVENT
	public class DLFBattleLogMessageInitBattleCommand : DLFCommandsBase
	{
		
		public override void PlayCommand(DLFBattlePlayer battlePlayer, DLFBattleManagerViewController battleView,
			Action onPlayCommandCompleteEvent, IServiceContainer container)
		{
			battleView.mDLFScreenBattleHUDMediator.InitBattleDragonInfo();
			
			base.PlayCommand(battlePlayer, battleView, onPlayCommandCompleteEvent, container);
		}
	}
}
