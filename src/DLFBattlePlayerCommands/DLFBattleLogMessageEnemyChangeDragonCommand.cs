/*
 * Replays the enemy swapping one dragon for another: it looks up both dragons' names in the
 * current battle, adds a localized log line built from them, then finishes through the base
 * command.
 */
using System;
using UnityEngine;


namespace DLFBattlePlayerCommands
{
// EVENT
	public class DLFBattleLogMessageEnemyChangeDragonCommand : DLFCommandsBase
	{
		private string mMessageFormat = Locale.Instance.GetString("dlf_battle_enemy_change_dragon_Command");
		
		public string old_dragon_id { get; set; }
		public string new_dragon_id { get; set; }
		
		public override void PlayCommand(DLFBattlePlayer battlePlayer, DLFBattleManagerViewController battleView, Action onPlayCommandCompleteEvent, IServiceContainer container)
		{	
            // Outside the battle scene, or with no player, it returns before the base command
            // runs, so the completion callback is not invoked by this method.
            if (Locator.Updater.CurrentScene != GameScene.Battle || Locator.Player == null)
				return;
            
			DLFBattleDragonModel oldDragonModel = Locator.Player.Battles.CurrentBattle.Dragons[old_dragon_id];
            DLFBattleDragonModel newDragonModel = Locator.Player.Battles.CurrentBattle.Dragons[new_dragon_id];
			
            string oldDragonName = oldDragonModel.Dragonname;
            string newDragonName = newDragonModel.Dragonname;
            
			battleView.mDLFScreenBattleHUDMediator.GetBattleLogMediator().Add(string.Format(mMessageFormat, oldDragonName, newDragonName));
			
			base.PlayCommand(battlePlayer, battleView, onPlayCommandCompleteEvent, container);
		}
		
	}
}
