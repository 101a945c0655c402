/*
 * Replays the start of the enemy's turn by running the enemy-turn camera clip on the main battle
 * camera in a coroutine. It reports completion only after the clip's length has passed. The
 * completion callback is called directly from the coroutine instead of through the base
 * PlayCommand.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DLFBattlePlayerCommands
{
// EVENT
	public class DLFBattleLogMessageBeginEnemyTurnCommand : DLFCommandsBase
	{
		public override void PlayCommand(DLFBattlePlayer battlePlayer, 
			DLFBattleManagerViewController battleView,
			Action onPlayCommandCompleteEvent, IServiceContainer container)
		{
			
			
			battleView.StartCoroutine(CameraAnimator(battlePlayer, battleView, onPlayCommandCompleteEvent));
		}
        
        private IEnumerator CameraAnimator(DLFBattlePlayer _battlePlayer, DLFBattleManagerViewController _battleView,
			Action OnPlayCommandCompleteEvent)
        {
                       
            // Removes the player-turn clip so the two turn clips are not registered on the camera
            // together. The begin-player-turn command checks for this enemy clip to decide whether
            // it must animate.
            if (_battleView.MainBattleCamera.GetComponent<Animation>().GetClip(_battleView.PlayerTurnCameraAnimation.name) !=  null) {
                    _battleView.MainBattleCamera.GetComponent<Animation>().RemoveClip(_battleView.PlayerTurnCameraAnimation.name);
            }
            
            if (!_battleView.MainBattleCamera.GetComponent<Animation>().IsPlaying(_battleView.EnemyTurnCameraAnimation.name))
            {
                _battleView.MainBattleCamera.GetComponent<Animation>().AddClip(_battleView.EnemyTurnCameraAnimation, _battleView.EnemyTurnCameraAnimation.name);
                _battleView.MainBattleCamera.GetComponent<Animation>().Play(_battleView.EnemyTurnCameraAnimation.name);
            }
            
            // Waits the clip's full length even when the clip was already playing, which can push
            // completion past the end of the clip.
            yield return  new WaitForSeconds(_battleView.EnemyTurnCameraAnimation.length);
            
			// END PART //////////////////////////////////
			if (OnPlayCommandCompleteEvent != null)
				OnPlayCommandCompleteEvent();
        }
	}
}
