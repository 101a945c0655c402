/*
 * Replays an amulet heal event: it looks up the dragon's name in the current battle, shows the
 * healed amount on that dragon's view, sets its HUD health, then completes through the base
 * command.
 */
using System;

namespace DLFBattlePlayerCommands
{
// EVENT
	public class DLFBattleLogMessageAmuletHealCommand : DLFCommandsBase
	{
		public string dragon_id { get; set; }
		public int healed_hp { get; set; }
		public int new_hp { get; set; }
		
		public override void PlayCommand(DLFBattlePlayer battlePlayer, DLFBattleManagerViewController battleView,	Action onPlayCommandCompleteEvent, IServiceContainer container)
		{
			string dragonName = Locator.Player.Battles.CurrentBattle.Dragons[dragon_id].Dragonname;

			battlePlayer.mDragons[dragon_id].ShowAmuletHeal(dragonName, healed_hp);

			// The HUD is set directly to new_hp rather than having healed_hp added to the value it
			// already shows.
			battleView.mDLFScreenBattleHUDMediator.UpdateDragonHp(dragon_id, new_hp);

			base.PlayCommand(battlePlayer, battleView, onPlayCommandCompleteEvent, container);
		}
		
	}
}
