/*
 * Shows a farm's crop as an empty "Crop" root that is reparented under the farm's instance and
 * filled with one copy of the crop prefab per child of the farm's crop target transform. Creating
 * an instance resets the farm link and calls SetFarm, which rebuilds the crops once the view is
 * instantiated; calling SetFarm again with the same farm does nothing. The farm's growth effect is
 * switched on during a rebuild when the state is 0, and switched off when the state changes to 1.
 */
using System;
using UnityEngine;

public class CropObjectView : ObjectView<CropObjectModel>
{
	private GameObject _cropPrefab;
	private FarmMapObjectView _farmView;

	public CropObjectView(IObjectModel model, IServiceContainer container)
		: base(model, container)
	{}

	protected override void InitDone()
	{
		base.InitDone();
		Model.OnStateIdChanged += OnCropStateIdChanged;
		// Run once right away so a crop that is already in state 1 at initialization also stops
		// the farm effect.
		OnCropStateIdChanged(new ObjectModelEvent(Model));
		OnSetGameView += CropObjectView_OnSetGameView;
	}

	void CropObjectView_OnSetGameView(IObjectView view)
	{
		PrefabInstantiated();
	}

	private void OnCropStateIdChanged(ObjectModelEvent _event)
	{
		// Hint: we need to stop grow effect, when crop is cropped
		if (_event.Model.StateId == 1)
		{
			var cropModel = _event.Model as CropObjectModel;

			if (cropModel == null)
				return;

			var farmView = Use<IMapView>().GetView(cropModel.FarmId) as FarmMapObjectView;

			if (farmView == null)
				return;

			farmView.SetCropGrowthEffect(false);
		}
	}

	protected override GameObject CreateInstanceFromPrefab(UnityEngine.Object prefab)
	{
		if (prefab == null)
			throw new ArgumentNullException("prefab");

		// Each new root clears the farm link so that SetFarm rebuilds the crops in it instead of
		// returning early.
		if (_cropPrefab != prefab)
		{
			_cropPrefab = (GameObject)prefab;
		}
		_farmView = null;

		var cropObject = new GameObject("Crop");

		var farmView = Use<IMapView>().GetView(Model.FarmId) as FarmMapObjectView;

		if (farmView != null)
			SetFarm(farmView);

		return cropObject;
	}

	public void SetFarm(FarmMapObjectView farmView)
	{
		if (farmView == null)
			throw new ArgumentException("FarmView cannot be null");

		if (_farmView == farmView)
			return;

		_farmView = farmView;

		RecreateCrops();
	}

	private void RecreateCrops()
	{
		WhenInstantiated(() =>
		{
			if (GameInstance == null || _farmView == null)
			{
				return;
			}

			var root = GameInstance;
			_farmView.SetCropGrowthEffect(Model.StateId == 0);
			GameInstance.transform.parent = _farmView.CurrentInstance.transform;

			var cropTargets = _farmView.GetCropTargets();
			// The root sits at the targets' position, and each child point gets one crop at that
			// point's world position and rotation, so four points give four crops.
			root.transform.position = cropTargets.position;

			foreach (Transform point in cropTargets)
			{
				var crop = Use<Instantiator>().Instantiate(root.transform, _cropPrefab, point.position, point.rotation);

				if (crop == null)
					throw new Exception("Can't create a game object from prefab \"" + _cropPrefab.name + "\"");
			}

			CreateGameViewEffects();
		});
	}

	protected override Transform EffectPoint
	{
		get
		{
			if (_farmView == null || _farmView.CurrentInstance == null)
				return null;

			return _farmView.CurrentInstance.transform.Find("EffectPoint");
		}
	}

	public override void Destroy()
	{
		foreach (var viewEffect in _viewEffects.Values)
		{
			if (viewEffect == null)
				continue;

			viewEffect.transform.parent = null;
			UnityEngine.Object.Destroy(viewEffect.gameObject);
		}
		_viewEffects = null;
		base.Destroy();
	}
}
