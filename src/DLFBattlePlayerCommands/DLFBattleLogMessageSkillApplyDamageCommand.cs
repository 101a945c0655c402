/*
 * Adds one colour-tagged battle log line for a damage event, then completes at once through the
 * base command.
 */
using System.Linq;
using Newtonsoft.Json;

namespace DLFBattlePlayerCommands
{
    public class DLFBattleLogMessageSkillApplyDamageCommand : DLFCommandsBase
    {
        private string mMessageFormat = Locale.Instance.GetString("dlf_battle_log_DLFSkillApplyDamageCommand");

        public string skill_id { get; set; }
        public int damage { get; set; }
        public float coef { get; set; }
        public string dragon_id { get; set; }
        public string target_id { get; set; }

        public override void PlayCommand(DLFBattlePlayer battlePlayer, DLFBattleManagerViewController battleView, System.Action onPlayCommandCompleteEvent, IServiceContainer container)
        {
            // Finds the skill whose numeric SkillId equals skill_id; First throws when nothing
            // matches, and Convert.ToInt32 throws on a non-numeric id.
            var skillDef = Locator.Def.DLFSkillsDefinition.Skills.First(skill => skill.Value.SkillId == System.Convert.ToInt32(skill_id)).Value;
            var skillName = Locale.Instance.GetString(skillDef.SkillName);
            // Tag by coef: 0, between 0 and 1, and above 1 each get their own tag; exactly 1 or a
            // negative value keeps the default.
            var skillNameColored = "[ffffff]";
            if (coef == 0)
                skillNameColored = "[00ff00]";

            if (coef > 0 && coef < 1)
                skillNameColored = "[00ffff]";

            if (coef > 1)
                skillNameColored = "[ff0000]";

            battleView.mDLFScreenBattleHUDMediator.GetBattleLogMediator().Add(string.Format(mMessageFormat, skillName, skillNameColored, damage));
            base.PlayCommand(battlePlayer, battleView, onPlayCommandCompleteEvent, container);
        }
    }
}
