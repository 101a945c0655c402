/*
 * Replays the player casting a super skill: it finds the super skill definition whose SkillId
 * matches skill_id, localizes its name, and adds it to the battle log before completing through
 * the base command.
 */
using System;
using System.Linq;

namespace DLFBattlePlayerCommands
{
// EVENT
    public class DLFBattleLogMessagePlayerCastSuperSkillCommand : DLFCommandsBase
    {
        private string mMessageFormat = Locale.Instance.GetString("dlf_battle_log_DLFBattlePlayerCommands");
        public string skill_id { get; set; }

        public override void PlayCommand(DLFBattlePlayer battlePlayer, DLFBattleManagerViewController battleView, Action onPlayCommandCompleteEvent, IServiceContainer container)
        {
            // Parsed once before the search rather than once per candidate; int.Parse throws on
            // null or non-numeric input.
            int skillIdParced = int.Parse(skill_id);

            DLFSuperSkillDefinition skill = Locator.Def.DLFSuperSkillsDefinition.SuperSkills.First(
                skill => skill.Value.SkillId == skillIdParced).Value;

            string skillName = Locale.Instance.GetString(skill.SkillName);

            battleView.mDLFScreenBattleHUDMediator.GetBattleLogMediator().Add(string.Format(mMessageFormat, skillName));

            base.PlayCommand(battlePlayer, battleView, onPlayCommandCompleteEvent, container);
        }
    }
}
