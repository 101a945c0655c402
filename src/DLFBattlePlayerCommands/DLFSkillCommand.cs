/*
 * Plays one skill hit. It works out attacker and target from the current battle and checks that
 * both dragons are in the scene. It then picks the skill or super-skill prefab and hands
 * everything to a new effect view, whose finish callback completes the command.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DLFBattlePlayerCommands
{
    public class DLFSkillCommand : DLFCommandsBase
    {
        public string skill_action_id { get; set; }
        public string target_id { get; set; }
        public List<DLFSkillDefiition.DLFChangedState> params_changes { get; set; }
        public bool blocked { get; set; }

        public DLFSkillCommand() { }

        public override void PlayCommand(DLFBattlePlayer battlePlayer, DLFBattleManagerViewController battleView, System.Action onPlayCommandCompleteEvent, IServiceContainer container)
        {
            Container = container;
            // The attacker is whichever current dragon is not the target. Example: target_id equal
            // to the player's dragon gives attacker = enemy and damaged = player; any other
            // target_id gives attacker = player and damaged = enemy.
            var attackerId = Locator.Player.Battles.CurrentBattle.mCurPlayerDragon != target_id
                ? Locator.Player.Battles.CurrentBattle.mCurPlayerDragon
                : Locator.Player.Battles.CurrentBattle.mCurEnemyDragon;
            var damageTakenId = Locator.Player.Battles.CurrentBattle.mCurPlayerDragon == target_id
                ? Locator.Player.Battles.CurrentBattle.mCurPlayerDragon
                : Locator.Player.Battles.CurrentBattle.mCurEnemyDragon;
            // A missing dragon is logged, and the command completes without an effect.
            if (!battlePlayer.mDragons.ContainsKey(attackerId))
            {
                DebugLogs.D.LogError("Common", "Attacker dragon with id= " + attackerId + " not instantiated in scene");
                // Report completion so the command sequence does not wait on this command.
                onPlayCommandCompleteEvent?.Invoke();
                return;
            }
            if (!battlePlayer.mDragons.ContainsKey(damageTakenId))
            {
                DebugLogs.D.LogError("Common", "Damage taken dragon with id= " + damageTakenId + " not instantiated in scene");
                onPlayCommandCompleteEvent?.Invoke();
                return;
            }
            string skillPrefab = string.Empty;
            bool isSuperSkill = false;
            // Regular skills are looked up first; only a super skill sets isSuperSkill, which
            // becomes the effect's useSceneRenderSettings flag.
            if (Locator.Def.DLFSkillsDefinition.Skills.ContainsKey(skill_action_id))
            {
                skillPrefab = Locator.Def.DLFSkillsDefinition.Skills[skill_action_id].ActionPrefab;
            }
            else if (Locator.Def.DLFSuperSkillsDefinition.SuperSkills.ContainsKey(skill_action_id))
            {
                skillPrefab = Locator.Def.DLFSuperSkillsDefinition.SuperSkills[skill_action_id].ActionPrefab;
                isSuperSkill = true;
            }
            else
            {
                // An unknown id is only logged; execution continues with an empty prefab name.
                DebugLogs.D.LogError("Common", "DLFSkillCommand Skill not found Id= " + skill_action_id);
            }
            
            // A blocked hit adds a blank line to the battle log.
            if (blocked)
                battleView.mDLFScreenBattleHUDMediator.GetBattleLogMediator().Add(" ");

            var prefab = this.Container.Use<IResourceStorage>().Get<GameObject>(skillPrefab);
            // The effect is parented to the attacker's parent transform; the camera flag is true
            // when the player's dragon is hit.
            var dlfBattleFxController = this.Container.Use<ViewCreation.IViewFactory>().CreateView<DLFBattleFXController>(battlePlayer.mDragons[attackerId].transform.parent.gameObject, prefab, null);
            dlfBattleFxController.Setup(battlePlayer.mDragons[attackerId], battlePlayer.mDragons[damageTakenId], damageTakenId, params_changes, blocked, 
                Locator.Player.Battles.CurrentBattle.mCurPlayerDragon == target_id, onPlayCommandCompleteEvent, battleView.MainBattleCamera, isSuperSkill);
        }
    }
}
