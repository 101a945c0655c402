/*
 * Each frame eases the forward axis toward new_direction by a deltaTime fraction; RotateTo aims it
 * at target and disables CameraPlaneMover, and RollBack restores the forward saved then.
 */
using System;
using UnityEngine;
 
public class FXCameraRotator : MonoBehaviour
{	
	
	public Vector3 target = Vector3.zero;
	private Vector3 prev_direction;

	private Vector3 new_direction;
	
	private void RotateTo(){
		gameObject.GetComponent<CameraPlaneMover>().enabled = false;
		new_direction = Vector3.Normalize(target - gameObject.transform.position);
		prev_direction = gameObject.transform.forward;
		
	}
	
	
	private void RollBack(){
		new_direction = prev_direction;
	}
	
	private void Update(){
		gameObject.transform.forward = Vector3.Lerp(gameObject.transform.forward, new_direction, Time.deltaTime);
	}
}
