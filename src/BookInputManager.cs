/*
 * Turns a press and release of mouse button 0 into a horizontal swipe event by measuring the x
 * distance between the button going down and coming up.
 */
using UnityEngine;
using System;



public class BookInputManager : MonoBehaviour {

	public event Action<Direction> OnSwipe;

	void Update ()
	{
		if (Input.GetMouseButtonDown(0))
		{
			startInputPosition = Input.mousePosition;
		}
		
		
		if (Input.GetMouseButtonUp(0))
		{
			var shift = Input.mousePosition - startInputPosition;
			
			// Only moves over 150 pixels count: releasing 200 pixels right of the press raises
			// Left, 200 pixels left raises Right, and a shift of exactly 150 raises nothing.
			if (shift.x > dragDeadZone)
			{
				if (OnSwipe!=null)   OnSwipe(Direction.Left);
			}
			
			if (shift.x < -dragDeadZone)
			{
				if (OnSwipe!=null)   OnSwipe(Direction.Right);
			}		
		}
	}

	public enum Direction
	{
		Left = 0,
		Right = 1
	}

	private Vector3 startInputPosition;
	private const int dragDeadZone = 150;
}
