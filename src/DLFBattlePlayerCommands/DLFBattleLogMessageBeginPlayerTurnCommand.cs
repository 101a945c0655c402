/*
 * Replays the start of the player's turn. It first adds a localized line to the battle log. If the
 * enemy-turn camera clip is still registered, it swaps that clip for the player-turn clip and
 * waits out its length before calling OnBeginPlayerTurn and the completion callback. If no enemy
 * clip is registered, it calls OnBeginPlayerTurn and finishes through the base command at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace DLFBattlePlayerCommands
{
// EVENT
	public class DLFBattleLogMessageBeginPlayerTurnCommand : DLFCommandsBase
	{
		/// <summary>
		/// Resolved once when each command instance is created, so Locale.Instance must already
		/// exist at that point.
		/// </summary>
		private string mMessageFormat = Locale.Instance.GetString("dlf_battle_log_DLFBeginPlayerTurnCommand");
		
		public override void PlayCommand(DLFBattlePlayer battlePlayer, 
			DLFBattleManagerViewController battleView,
			Action onPlayCommandCompleteEvent, IServiceContainer container)
		{	
			battleView.mDLFScreenBattleHUDMediator.GetBattleLogMediator().Add(mMessageFormat);
            
            // The enemy clip is added by the begin-enemy-turn command and removed only in this
            // command's coroutine, so its presence means the camera still needs the player-turn
            // animation.
            if(battleView.MainBattleCamera.GetComponent<Animation>().GetClip(
                battleView.EnemyTurnCameraAnimation.name) == null)
            {                
                battleView.OnBeginPlayerTurn();
                base.PlayCommand(battlePlayer, battleView, onPlayCommandCompleteEvent, container);
            } else {
                
                battleView.StartCoroutine(CameraAnimator(battlePlayer, battleView,onPlayCommandCompleteEvent));               
            }
            
		}
		
        private IEnumerator CameraAnimator(DLFBattlePlayer _battlePlayer, DLFBattleManagerViewController _battleView,
			Action OnPlayCommandCompleteEvent)
        {
                       
            if (_battleView.MainBattleCamera.GetComponent<Animation>().GetClip(
                _battleView.EnemyTurnCameraAnimation.name) != null) {                
                    
                    _battleView.MainBattleCamera.GetComponent<Animation>().RemoveClip(_battleView.EnemyTurnCameraAnimation.name);
            }
            
            if (!_battleView.MainBattleCamera.GetComponent<Animation>().IsPlaying(
                _battleView.PlayerTurnCameraAnimation.name))
            {
                _battleView.MainBattleCamera.GetComponent<Animation>().AddClip(
                    _battleView.PlayerTurnCameraAnimation, _battleView.PlayerTurnCameraAnimation.name);
                _battleView.MainBattleCamera.GetComponent<Animation>().Play(_battleView.PlayerTurnCameraAnimation.name);
            }
            yield return  new WaitForSeconds(_battleView.PlayerTurnCameraAnimation.length);
            
			// END PART //////////////////////////////////
            _battleView.OnBeginPlayerTurn();
			
			// The callback may be null, in which case the coroutine simply ends.
			if (OnPlayCommandCompleteEvent != null)
				OnPlayCommandCompleteEvent();
        }
    }
}
