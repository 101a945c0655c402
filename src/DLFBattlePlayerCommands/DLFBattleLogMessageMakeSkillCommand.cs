/*
 * Replays a dragon using a skill. It adds a battle log line naming the dragon and the localized
 * skill name, then completes through the base command.
 */
using System;
using System.Linq;
using UnityEngine;


namespace DLFBattlePlayerCommands
{
// EVENT
	public class DLFBattleLogMessageMakeSkillCommand : DLFCommandsBase
	{
		private string mMessageFormat = Locale.Instance.GetString("dlf_battle_log_DLFMakeSkillCommand");
		
		public string skill_id { get; set; }
		public int damage { get; set; }
		public float coef { get; set; }
		public string dragon_id { get; set; }
		public string target_id { get; set; }
		
		public override void PlayCommand(DLFBattlePlayer battlePlayer, 
			DLFBattleManagerViewController battleView,
			Action onPlayCommandCompleteEvent, IServiceContainer container)
		{

			DLFBattleDragonModel dragonModel = Locator.Player.Battles.CurrentBattle.Dragons[dragon_id];
			// Scans the skill definitions for the first whose numeric SkillId equals skill_id
			// converted to an int; for example, "12" matches SkillId 12. First throws if nothing
			// matches, and Convert.ToInt32 throws on non-numeric text.
			DLFSkillDefiition skill = Locator.Def.DLFSkillsDefinition.Skills.First(
				skill => skill.Value.SkillId == Convert.ToInt32(skill_id)).Value;
			
			string dragonName = dragonModel.Dragonname;
			string skillName = Locale.Instance.GetString(skill.SkillName);
			
			battleView.mDLFScreenBattleHUDMediator.GetBattleLogMediator().Add(string.Format(mMessageFormat, dragonName, skillName));
			
			base.PlayCommand(battlePlayer, battleView, onPlayCommandCompleteEvent, container);
		}
	}
}
