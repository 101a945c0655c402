/*
 * Hint display that takes its data and the clicked object, a position and an Update call.
 */
using UnityEngine;

public interface IHintView
{
	void SetData(HintData _data, Component clickedObject);

	void SetPosition(Vector2 _position);

	GameObject Content { get; }

	void Update();
}
