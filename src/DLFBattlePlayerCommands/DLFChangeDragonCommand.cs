/*
 * Swaps one battle dragon for another as two chained effects. A disappearance effect's change
 * callback removes the old dragon. Its finish callback then starts an appearance effect that adds
 * the new dragon under the same parent transform. The command reports completion only when the
 * last effect ends.
 */
using UnityEngine;

namespace DLFBattlePlayerCommands
{
    public class DLFChangeDragonCommand : DLFCommandsBase
    {
        private const string APPERANCE_FX_PREFAB_NAME = "DLF_Appereance_Effect";
        private const string DISAPPERANCE_FX_PREFAB_NAME = "DLF_Death_Effect";

        public string old_dragon_id { get; set; }
        public string new_dragon_id { get; set; }

        private enum eChangeDragonCommandState
        {
            HIDE_SHOW_DRAGON,
            ONLY_HIDE_DRAGON
        }

        /// <summary>
        /// Stays at its default HIDE_SHOW_DRAGON unless PlayCommand finds no new dragon.
        /// </summary>
        private eChangeDragonCommandState mCommandState;
        private DLFBattlePlayer mbattlePlayer;
        private DLFBattleManagerViewController mbattleView;
        private System.Action mOnPlayCommandCompleteEvent;
        private Transform dragonPivot;


        public override void PlayCommand(DLFBattlePlayer battlePlayer, DLFBattleManagerViewController battleView, System.Action onPlayCommandCompleteEvent, IServiceContainer container)
        {
            Container = container;
            mbattlePlayer = battlePlayer;
            mbattleView = battleView;
            mOnPlayCommandCompleteEvent = onPlayCommandCompleteEvent;
            // Only an exact empty string means hide-only, and then the HUD is not switched; a null
            // id takes the HIDE_SHOW_DRAGON path.
            if (new_dragon_id == string.Empty)
            {
                mCommandState = eChangeDragonCommandState.ONLY_HIDE_DRAGON;
            }
            else
            {
                mbattleView.mDLFScreenBattleHUDMediator.ChangeDragon(old_dragon_id, new_dragon_id);
            }

            // Captured before the old dragon is removed; both effects are created under this
            // parent, and the new dragon is added to it.
            dragonPivot = battlePlayer.mDragons[old_dragon_id].transform.parent.transform;
            PlayFx(old_dragon_id, DISAPPERANCE_FX_PREFAB_NAME, DestroyDragonInstance, OnHideOldDragonFinish);
        }

        private void OnHideOldDragonFinish()
        {
            if (mCommandState == eChangeDragonCommandState.HIDE_SHOW_DRAGON)
            {
                PlayFx(new_dragon_id, APPERANCE_FX_PREFAB_NAME, SpawnDragonInstance, OnShowNewDragonFinish);
            }
            else if (mOnPlayCommandCompleteEvent != null)
            {
                mOnPlayCommandCompleteEvent();
            }
        }

        private void OnShowNewDragonFinish()
        {
            if (mOnPlayCommandCompleteEvent != null)
                mOnPlayCommandCompleteEvent();
        }

        private void DestroyDragonInstance()
        {
            mbattlePlayer.RemoveDragonFromDictionary(old_dragon_id);
        }

        private void SpawnDragonInstance()
        {
            mbattlePlayer.AddDragonToDictionary(new_dragon_id, dragonPivot);
        }

        private void PlayFx(string _DragonId, string _skillPrefabName, System.Action _OnSwitchDragonCallback, System.Action _OnCompleteFXCallback)
        {
            // Loads the prefab by name, creates the effect view under the pivot and calls the
            // dragon-switch Setup, which passes on the swap and finish callbacks.
            var prefab = this.Container.Use<IResourceStorage>().Get<GameObject>(_skillPrefabName);
            var dlfBattleFxController = this.Container.Use<ViewCreation.IViewFactory>().CreateView<DLFBattleFXController>(dragonPivot.gameObject, prefab, null);
            dlfBattleFxController.Setup(_OnSwitchDragonCallback, _OnCompleteFXCallback, mbattleView.MainBattleCamera);
        }
    }
}
