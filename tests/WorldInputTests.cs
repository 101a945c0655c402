/*
 * Tests the game input pieces. MoveZone is expected to clamp look points to a world circle, and
 * the mouse and touch detectors to turn batches of InputEvent into drag, tilt, zoom and rotate
 * values. InputManager is expected to hand input to listeners by priority and stop once one
 * consumes it. The file also checks the input filtering helpers and DLFUtility's roman numerals
 * and battle id splitting.
 */
using System.Collections.Generic;
using GameInput;
using UnityEngine;
using Xunit;

public class WorldInputTests
{
	/// <summary>
	/// Logs each call under its name and returns the configured consume flag, so the test can see
	/// which listeners got input and in what order.
	/// </summary>
	class Listener : IInputListener
	{
		public readonly List<string> Log = new List<string>();
		readonly string _name;
		readonly bool _consume;

		public Listener(string name, int priority, bool consume)
		{
			_name = name;
			Priority = priority;
			_consume = consume;
			Enabled = true;
		}

		public int Priority { get; private set; }
		public bool Enabled { get; set; }
		public bool OnInputCatched(IEnumerable<InputEvent> input) { Log.Add(_name + ":input"); return _consume; }
		public void OnInputFinished() { Log.Add(_name + ":finished"); }
		public void Reset() { }
	}

	/// <summary>
	/// Compares to three decimal places because the results are float arithmetic.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.Equal(expected.x, actual.x, 3);
		Assert.Equal(expected.y, actual.y, 3);
		Assert.Equal(expected.z, actual.z, 3);
	}

	static LinkedList<InputEvent> Batch(params InputEvent[] events)
	{
		return new LinkedList<InputEvent>(events);
	}

	[Fact]
	public void MoveZoneKeepsTheLookPointInsideTheWorldCircle()
	{
		var zone = new MoveZone();
		zone.ADDITIONAL_RADIUS = 15;
		zone.SetGroundLevel(2);
		// Before UpdateWorldBounds the point is expected back unchanged, including y 7 rather than
		// ground level 2.
		Near(new Vector3(500, 7, 500), zone.GetMovePointInZone(new Vector3(500, 7, 500)));

		zone.UpdateWorldBounds(new Vector2(0, 0), 100);
		// With centre (0,0) and radius 100, the point at z 300 is pulled along its direction to
		// 100 + 15 = 115, and y is set to ground level 2.
		Near(new Vector3(0, 2, 115), zone.GetMovePointInZone(new Vector3(0, 0, 300)));
		// The rollback variant clamps to the bare radius 100, without ADDITIONAL_RADIUS.
		Near(new Vector3(0, 2, 100), zone.GetMovePointInZoneWithRollaback(new Vector3(0, 0, 300)));
		// A point already inside the circle keeps x and z; only y moves to ground level 2.
		Near(new Vector3(10, 2, 20), zone.GetMovePointInZone(new Vector3(10, 0, 20)));
	}

	[Fact]
	public void MouseDetectionTurnsLeftDragIntoMoveRightDragIntoRotationAndWheelIntoZoom()
	{
		var detection = new MouseInputDetection();
		// A quarter-screen-width drag is expected as 0.25 and a half-screen-height drag on "-2" as
		// tilt 0.5. A scroll of 0.5 is expected as zoom 0.5, and the tap is not reported.
		var movement = detection.Detect(Batch(
			new InputEvent("-1", InputEvent.Type.Drag, new Vector2(Screen.width / 2f, 0), new Vector2(Screen.width / 4f, 0), false, false),
			new InputEvent("-2", InputEvent.Type.Drag, Vector2.zero, new Vector2(0, Screen.height / 2f), false, false),
			new InputEvent("-1", InputEvent.Type.Scroll, Vector2.zero, new Vector2(0, 0.5f), false, false),
			new InputEvent("0", InputEvent.Type.Tap, Vector2.zero, Vector2.zero, false, true)));

		Assert.Equal(0.25f, movement.DragValue.Delta.x, 3);
		Assert.Equal(0.25f, movement.DragValue.Position.x, 3);
		Assert.Equal(0.5f, movement.TiltValue, 3);
		Assert.Equal(0.5f, movement.ZoomValue, 3);
		Assert.False(movement.HasTap);
	}

	[Fact]
	public void TouchDetectionZoomsWhenTwoFingersMoveApart()
	{
		var detection = new TouchInputDetection();
		// The first batch presses both fingers 100 apart, so the next batch has a starting
		// distance; moving them to 200 apart along one line should give positive zoom and no
		// rotation.
		detection.Detect(Batch(
			new InputEvent("0", InputEvent.Type.Press, new Vector2(100, 100), Vector2.zero, true, false),
			new InputEvent("1", InputEvent.Type.Press, new Vector2(200, 100), Vector2.zero, true, false)));
		var movement = detection.Detect(Batch(
			new InputEvent("0", InputEvent.Type.Drag, new Vector2(50, 100), new Vector2(-50, 0), false, false),
			new InputEvent("1", InputEvent.Type.Drag, new Vector2(250, 100), new Vector2(50, 0), false, false)));

		Assert.True(movement.ZoomValue > 0);
		Assert.Equal(0f, movement.RotateValue, 3);
	}

	[Fact]
	public void InputManagerGivesInputToHigherPriorityFirstAndStopsWhenConsumed()
	{
		var manager = new GameObject("InputManagerTest").AddComponent<InputManager>();
		var camera = new Listener("camera", 0, false);
		var view = new Listener("view", 10, true);
		manager.AddListener(camera);
		manager.AddListener(view);

		// view has the higher priority (10) and consumes the press, so camera never sees it.
		manager.FireEvents(Batch(new InputEvent("-1", InputEvent.Type.Press, Vector2.zero, Vector2.zero, true, false)));
		Assert.Equal(new[] { "view:input" }, view.Log);
		Assert.Empty(camera.Log);

		// With view disabled, camera gets the tap; both listeners are still expected to receive
		// OnInputFinished.
		view.Enabled = false;
		manager.FireEvents(Batch(new InputEvent("-1", InputEvent.Type.Tap, Vector2.zero, Vector2.zero, false, true)));
		Assert.Equal(new[] { "camera:input", "camera:finished" }, camera.Log);
		Assert.Equal(new[] { "view:input", "view:finished" }, view.Log);
	}

	[Fact]
	public void WithInputTypeKeepsOnlyTheGivenTypes()
	{
		var input = Batch(
			new InputEvent("-1", InputEvent.Type.Tap, Vector2.zero, Vector2.zero, false, true),
			new InputEvent("-1", InputEvent.Type.Drag, Vector2.zero, Vector2.one, false, false));
		// Only the Tap matches Tap or DoubleTap; CountIs(2) then shows the filter left the batch
		// itself untouched.
		Assert.Equal(1, input.WithInputType(InputEvent.Type.Tap, InputEvent.Type.DoubleTap).Count());
		Assert.True(input.CountIs(2));
	}

	[Fact]
	public void DlfUtilityFormatsRanksAndSplitsBattleIds()
	{
		// 14 gives XIV and 9 the subtractive form IX.
		Assert.Equal("XIV", DLFUtils.DLFUtility.ToRoman(14));
		Assert.Equal("IX", DLFUtils.DLFUtility.ToRoman(9));
		// The battle id is split at '$' into the user part and the number part.
		Assert.Equal(new[] { "user42", "17" }, DLFUtils.DLFUtility.SplitDrgonBattleId("user42$17"));
	}
}
