/*
 * View of a map object bound to its IMapObjectModel. It sets or animates rotation, and
 * RotationCompleted carries the view. It computes its center, size and grid bounds, loads and
 * unloads an upgrade view with a completion callback, and handles tutorial highlights and effects.
 */
using System;
using UnityEngine;

public interface IMapObjectView : IObjectView
{
	event Action<IMapObjectView> RotationCompleted;

	Vector3 Position { get; }

	int Rotation { get; }

	Vector3 TargetModelPosition { get; }

	IMapObjectModel Model { get; }

	Clickable Clickable { get; }

	void ShowScreen();

	void SetPosition(Vector3 pos);

	void SetRotation(int rotation);

	void RotateTo(int rotation);

	Vector3 CalcViewCenter();

	Vector3? GetEffectPointPosition();

	MapRect GetGridBounds();

	void LoadUpgradeView(Action onLoadDone);

	void PrepareForUpgrade();

	void UnloadUpgradeView();

	Vector3 GetSize();

	void ResetUpgradeViewLoaded();

	bool IsUpgradedSizeSame();

	void SetTutorHighlight(bool enabled);

	void RestoreIslandTexture();

	void MoveCamera(IGameCamera gameCamera);

	void AddTutorialViewEffect(string prefabId);

	void RemoveTutorialViewEffects();
}
