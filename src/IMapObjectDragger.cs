/*
 * Drags map object views. StartDrag begins with an obstacle type and exception and upgrade flags,
 * and StopDrag returns a bool. Position validity is exposed as a flag and an event. Helpers find a
 * valid or screen-centered position for a definition and manage the highlight objects.
 */
using System;
using UnityEngine;

public interface IMapObjectDragger : IServiceBase
{
	event Action<bool> OnValidatePosition;

	event Action<IMapObjectView> DragStarted;

	event Action<IMapObjectView> DragStoped;

	IMapObjectView DraggingView { get; }

	GameObject Highlight
	{
		get;
		set;
	}

	void DestroyHighlights();

	void PauseDrag(bool _pause);

	bool IsValidPosition { get; }

	string PreviousMapObjectTypeId
	{
		get;
		set;
	}

	/// <summary>
	/// applyException defaults to true and upgradeMode to false.
	/// </summary>
	void StartDrag(IMapObjectView view, int obstacleType, bool applyException = true, bool upgradeMode = false);

	void UpdateSelectionOffset();

	bool StopDrag();

	void ValidateInitialPosition(MapRect rect, int itemID = 0);

	Vector3 PositionObjectInCenterOfScreen(MapObjectDefinition targetDefintion);

	Vector3 GetValidPosition(MapObjectDefinition targetDefinition);

	Vector2 GetMapObjectCenter(MapObjectDefinition targetDefintion);
}
