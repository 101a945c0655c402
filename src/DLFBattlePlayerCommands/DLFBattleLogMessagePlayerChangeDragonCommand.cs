/*
 * Replays the player switching dragons by adding a localized battle log line that names the
 * outgoing and incoming dragons, then completing through the base command.
 */
using System;
using UnityEngine;


namespace DLFBattlePlayerCommands
{
// EVENT
	public class DLFBattleLogMessagePlayerChangeDragonCommand : DLFCommandsBase
	{
		private string mMessageFormat = Locale.Instance.GetString("dlf_battle_player_change_dragon_Command");


		public string old_dragon_id { get; set; }
		public string new_dragon_id { get; set; }
		
		public override void PlayCommand(DLFBattlePlayer battlePlayer, 
			DLFBattleManagerViewController battleView,
			Action onPlayCommandCompleteEvent, IServiceContainer container)
		{

			// This command has no scene or player check, so both ids must exist in the current
			// battle's Dragons.
			DLFBattleDragonModel oldDragonModel = Locator.Player.Battles.CurrentBattle.Dragons[old_dragon_id];
			DLFBattleDragonModel newDragonModel = Locator.Player.Battles.CurrentBattle.Dragons[new_dragon_id];
			battleView.mDLFScreenBattleHUDMediator.GetBattleLogMediator().Add(string.Format(mMessageFormat, oldDragonModel.Dragonname, newDragonModel.Dragonname));
			base.PlayCommand(battlePlayer, battleView, onPlayCommandCompleteEvent, container);
		}
		
	}
}
