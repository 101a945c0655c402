using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

// Base class for map objects images, sprites or whatever
// controls current visual state and appearance
public class MapObjectView : ObjectView, IGameCameraMover
{
	/// <summary>
	/// Degrees per second for animated turns, so a 90 degree step takes a quarter of a second.
	/// </summary>
	private const float ROTATION_SPEED = 360;

	protected MapObjectModel mModel;
	protected Clickable mClickable;
	protected int mRotation;
	protected bool mInUpgradeViewState;
	protected bool mUpgradeViewLoadStarted;
	private bool mSendOnPrefabLoad;
	private bool rotating;
	private Quaternion currentRotation;

	public MapObjectView(MapObjectModel _model) : base(_model)
	{
		if (_model == null)
		{
			throw new ArgumentNullException("_model");
		}

		mModel = _model;

		mRotation = mModel.Rotation;
		// Rotation is a quarter-turn index; 0..3 maps to 0, 90, 180 and 270 degrees about Y.
		currentRotation = Quaternion.Euler(0f, mRotation * 90, 0f);
		TargetModelPosition = mModel.Position;

		mModel.OnCoordsChanged += OnCoordsChangedHandler;
		mModel.OnRotationChanged += OnRotationChangedHandler;
		mModel.OnUpgradeStarted += OnUpgradeStartedHandler;
	}

	public event Action<MapObjectView> RotationCompleted;

	public override void Destroy()
	{
		// if unloaded while rotating
		if (rotating)
		{
			StopRotate();
		}

		// Cleared before base.Destroy so no listener hears about a rotation on a view being torn
		// down.
		RotationCompleted = null;

		base.Destroy();

		mClickable = null;
	}

	public virtual void ShowScreen() { }

	// Readonly model fields
	public MapObjectModel Model
	{
		get
		{
			return mModel;
		}
	}

	public Vector3 Position
	{
		get
		{
			return CalcViewPosition();
		}
	}

	public int Rotation
	{
		get
		{
			return mRotation;
		}
	}

	public override string StatePrefabId
	{
		get
		{
			string resultResourcePath = Model.Definition.ViewStates[Model.ViewStateId].Uri;
			// A nonzero upgrade start date means an upgrade is under way, so the upgrade prefab
			// replaces the view-state prefab.
			if (Model.UpgradeStartDate != 0)
			{
				resultResourcePath = Model.Definition.UpgradePrefab;
			}

			return resultResourcePath;
		}
	}

	protected override void CreatePreview()
	{
		if (PreviewObject != null)
		{
			return;
		}

		GameObject previewObjectPrefab = ResourceStorage.Instance.Get<GameObject>("Loading_Object");
		PreviewObject = CreateGameViewFromPrefab(previewObjectPrefab);
		GetScripts(PreviewObject);

		// In upgrade view state the cube always takes the upgraded footprint; otherwise the
		// footprint follows whether an upgrade has started.
		Vector3 objectSize = (mInUpgradeViewState) ? GetUpgradedSize() : 
			(mModel.UpgradeStartDate == 0 ? GetNormalSize() : GetUpgradedSize());

		Vector3 objectPosition = CalcViewPosition();

		// Cube height is the larger of width and depth, so a 2x4 footprint gives a 2x4x4 cube.
		PreviewObject.transform.localScale = new Vector3(objectSize.x, Math.Max(objectSize.x, objectSize.z), objectSize.z);
		PreviewObject.transform.position = objectPosition;
	}

	public override bool Initialized
	{
		get { return base.Initialized && !mInUpgradeViewState; }
	}

	protected override void CreateGameViewEffects()
	{
		base.CreateGameViewEffects();

		if (SocialManager.Instance.MapState != MapState.User)
		{
			return;
		}

		MapObjectModel sObjectModel = mModel;

		if (sObjectModel.UpgradeExpiresDate > sObjectModel.UpgradeStartDate && sObjectModel.UpgradeStartDate != 0)
		{
			DateTime now = DateTime.Now;
			double timeFromServer = TimeProvider.Instance.GetTime();
			// Server timestamps are in milliseconds; the offsets turn them into local DateTimes so
			// elapsed and remaining time use the local clock.
			DateTime objectPassedTime = now.AddMilliseconds(-(timeFromServer - sObjectModel.UpgradeStartDate));
			DateTime objectRemainedTime = now.AddMilliseconds(-(timeFromServer - sObjectModel.UpgradeExpiresDate));
			double passedTime = (now - objectPassedTime).TotalMilliseconds;
			double remainedTime = (objectRemainedTime - now).TotalMilliseconds;

			// Only a running upgrade gets a progress bar; an expired one is skipped.
			if (remainedTime > 0)
			{
				// no effect in library
				UnityEngine.Object effectPrefab = ResourceStorage.Instance.Get<UnityEngine.Object>("ProgressBarEffect");
				if (effectPrefab == null)
				{
					throw new Exception("No prefab \"ProgressBarEffect\" in storage");
				}

				GameObject effect = UnityEngine.Object.Instantiate(effectPrefab, EffectPoint.position, Quaternion.identity) as GameObject;
				ViewStateEffectManager sScript = effect.GetComponent<ViewStateEffectManager>();
				// Add throws if the key is already there, so this must not run twice without the
				// dictionary being rebuilt.
				mViewEffects.Add("ProgressBarEffect", sScript);

				effect.transform.parent = EffectPoint;
				effect.transform.localPosition = Vector3.zero;
				sScript.EnableEffect(passedTime, remainedTime);
			}
		}
	}

	protected override GameObject CreateGameViewFromPrefab(UnityEngine.Object _prefab)
	{
		if (_prefab == null)
		{
			throw new ArgumentNullException("_prefab");
		}

		Vector3 objectPosition = CalcViewPosition();

		// Instantiated already turned to the current quarter-turn; the position is computed from
		// the same rotation.
		GameObject gameObject = Instantiator.Instance.Instantiate(INSTANTIATOR_BUNDLE, _prefab, objectPosition, Quaternion.Euler(0, Rotation * 90, 0));
		if (gameObject == null)
		{
			throw new Exception("Can't create a game object from prefab \"" + _prefab.name + "\"");
		}

		mEffectManager = gameObject.GetComponent<EffectAnimationManager>();

		return gameObject;
	}

	protected virtual void ClickHandler(GameInput.InputEvent _event)
	{
		Click(new MouseProxyEvent("click", this, _event));
	}

	protected virtual void ReleaseHandler(GameInput.InputEvent _event)
	{
		Release(new MouseProxyEvent("release", this, _event));
	}

	protected void OnCoordsChangedHandler(MapObjectModelEvent _event)
	{
		// Goes through SetPosition so an unchanged position does not move the view.
		SetPosition(((MapObjectModel)(object)_event.mModel).Position);
	}

	protected void OnRotationChangedHandler(MapObjectModelEvent _event)
	{
		int newRotationValue = ((MapObjectModel)(object)_event.mModel).Rotation;
		mRotation = newRotationValue;
		// Stores the new rotation without animating or moving the view; RotateTo and SetRotation
		// handle visible turns.
		currentRotation = Quaternion.Euler(0f, mRotation * 90, 0f);
	}

	// when an object is upgraded, we need to reload its view
	protected void OnUpgradeStartedHandler(MapObjectModelEvent _event)
	{
		// Waits until the current load finishes so the swap does not race an earlier async prefab
		// load.
		InitWithModel(() => {
			// destroy the previous view
			DestroyTemp();
			// load the new one;
			TryRecreateView();
		});
	}

	#region Rotation stuff

	public Vector3 TargetModelPosition { get; protected set; }

	public void SetPosition(Vector3 _pos)
	{
		if (TargetModelPosition == _pos)
		{
			return; //position is the same, no use to recalculate anything and update view
		}

		TargetModelPosition = _pos;
		UpdateViewPosition();
	}

	public void SetRotation(int _rotation)
	{
		// The pivot must move before mRotation changes, since TranslatePivot compares the old and
		// new rotations.
		TargetModelPosition = TranslatePivot(TargetModelPosition, mRotation, _rotation);
		mRotation = _rotation;
		currentRotation = Quaternion.Euler(0f, Rotation * 90, 0f);
		// CurrentView must exist here; StopRotate checks it before calling.
		CurrentView.transform.rotation = currentRotation;
		UpdateViewPosition();
	}

	/// <summary>
	/// Setups object position and vertical rotation. View position calculates from model position
	/// </summary>
	private void UpdateViewPosition()
	{
		Vector3 viewPosition = CalcViewPosition();

		if (CurrentView)
		{
			CurrentView.transform.position = viewPosition;
		}

		if (PreviewObject)
		{
			PreviewObject.transform.position = viewPosition;
		}
	}

	public void RotateTo(int _rotation)
	{
		if (mRotation == _rotation)
		{
			return; //already rotated
		}

		// The target changes right away; the frame loop then animates toward it.
		TargetModelPosition = TranslatePivot(TargetModelPosition, mRotation, _rotation);
		mRotation = _rotation;

		if (!rotating)
		{
			// Subscribes, then runs one step immediately, so a step that finishes the turn
			// unsubscribes; the rotating flag stops a second subscription when RotateTo is called
			// mid-turn.
			UpdateEventProvider.Add(Update);
			rotating = true;
			Update();
		}
	}

	private Vector3 TranslatePivot(Vector3 _modelPosition, int _oldRotation, int _newRotation)
	{
		Vector3 objSize = GetSize();

		// Difference between unrotated width and depth, rounded; a square footprint yields 0 and
		// the pivot stays put.
		int size = Mathf.RoundToInt(objSize.x - objSize.z);

		// Only odd quarter-turn changes swap the footprint axes and need the pivot moved.
		if ((Mathf.Abs(_oldRotation - _newRotation) % 2 == 1) && size >= 1)
		{
			bool invertDirection = (_newRotation % 2 == 1);
			// Integer division: a 3x1 object gives size 2 and delta (1,0,-1); a 2x1 gives size 1
			// and delta zero.
			Vector3 delta = new Vector3(size / 2, 0, -size / 2);
			if (invertDirection)
			{
				return _modelPosition + delta;
			}
			else
			{
				return _modelPosition - delta;
			}
		}
		return _modelPosition;
	}

	private void Update()
	{
		if (!CurrentView || !CurrentView.transform)
		{
			StopRotate();
			return;
		}
		float targetRotation = Rotation * 90;
		float currentRotation = this.currentRotation.eulerAngles.y;

		// A gap over 180 degrees means the short way crosses 0/360, so one angle is shifted by a
		// full turn. Example: current 350, target 0 becomes current -10.
		if (Math.Abs(currentRotation - targetRotation) > 180)
		{
			currentRotation = (currentRotation > targetRotation) ? currentRotation - ROTATION_SPEED : currentRotation + ROTATION_SPEED;
		}

		int sign = (targetRotation - currentRotation >= 0) ? 1 : -1;
		float deltaAngle = sign * ROTATION_SPEED * Time.deltaTime;

		Vector3 center = CalcViewCenter();

		// True when the remaining angle fits in this frame's step; the last step is clamped so it
		// does not overshoot.
		bool finish = sign * (targetRotation - currentRotation) <= sign * deltaAngle;

		if (finish)
		{
			deltaAngle = targetRotation - currentRotation;
		}
		// Turning about the footprint centre keeps the object over its cells while it spins.
		CurrentView.transform.RotateAround(center, CurrentView.transform.up.normalized, deltaAngle);

		this.currentRotation = CurrentView.transform.localRotation;
		if (finish)
		{
			StopRotate();
		}
	}

	private void StopRotate()
	{
		UpdateEventProvider.Remove(Update);
		rotating = false;

		if (CurrentView)
		{
			// Snaps to the exact quarter-turn and recomputes position, removing float drift from
			// the frame steps.
			SetRotation(Rotation); //force rotation to be as expected
		}

		if (RotationCompleted != null)
		{
			RotationCompleted(this);
		}
	}

	/*
	 * Calculates view's center according to mesh center located at [0,0,z] and model position
	 */
	public Vector3 CalcViewCenter()
	{
		// get unrotated size
		Vector3 size = GetSize();
		// Odd rotations swap the axes; for a 2x4 object at rotation 1 the centre is position plus
		// (2,0,1).
		if (mRotation % 2 == 0)
		{
			return (TargetModelPosition + new Vector3(size.x / 2f, 0f, size.z / 2f));
		}
		else
		{
			return (TargetModelPosition + new Vector3(size.z / 2f, 0f, size.x / 2f));
		}
	}

	/*
	 * Calculates view object position according to model position and current view rotation 
	 */
	private Vector3 CalcViewPosition()
	{
		Vector3 size = GetSize(); // get unrotated size

		Vector3 center = CalcViewCenter();

		Vector3 baseOffset = new Vector3(-size.x / 2f, 0.0f, -size.z / 2f);
		// Mesh origin sits at the unrotated corner, so the half-size offset is turned by the
		// current rotation and added to the centre.
		Vector3 position = center + currentRotation * baseOffset;

		return position;
	}

	#endregion

	/*
	 * Returns object occupied rectangle in grid coordinates
	 */
	public MapRect GetGridBounds()
	{
		MapRect rect = new MapRect();
		Vector3 size = GetSize();

		bool rotated = (Rotation % 2 == 1);
		// Width and height are the footprint on the grid after rotation, rounded to whole cells.
		int width = Mathf.RoundToInt(rotated ? size.z : size.x);
		int height = Mathf.RoundToInt(rotated ? size.x : size.z);

		rect.X = Mathf.RoundToInt(TargetModelPosition.x);
		rect.Y = Mathf.RoundToInt(TargetModelPosition.z);

		rect.Width = width;
		rect.Height = height;

		return rect;
	}

	public void LoadUpgradeView(Action _onLoadDone)
	{
		// Bounds are taken before and after the state change because GetSize changes once
		// mInUpgradeViewState is set.
		MapRect firstInitGrid = GetGridBounds();

		// change the view
		mViewInitialized = false;
		mInUpgradeViewState = true;

		// recalc bounds and position
		MapRect secondInitGrid = GetGridBounds();
		CreatePreview();
		// Half the size growth in each axis, truncated toward zero; from 2x2 to 4x4 the object
		// shifts by (-1,-1) so it stays centred.
		int offsetX = (int)((secondInitGrid.Width - firstInitGrid.Width) / 2f);
		int offsetZ = (int)((secondInitGrid.Height - firstInitGrid.Height) / 2f);
		if (offsetX != 0 || offsetZ != 0)
		{
			TargetModelPosition = new Vector3(firstInitGrid.X - offsetX, 0, firstInitGrid.Y - offsetZ);
			CurrentView.transform.position = CalcViewPosition();
		}

		// save old state object's effect point to create child objects for the new view
		Transform effectPoint = CurrentView.transform.Find("EffectPoint");

		string uriToGet = mModel.Definition.UpgradePrefab;

		mUpgradeViewLoadStarted = true;
		// The upgrade prefab loads async; both flags are checked again in the callback because a
		// cancel or reset can happen while it loads.
		GetGameViewPrefab(uriToGet, (UnityEngine.Object _prefab) =>
		{
			// do nothing if canceled
			if (!mUpgradeViewLoadStarted)
			{
				return;
			}

			// special case if the object was told to send event when it's ready
			// but then a new upgrade immediately started
			if (!mInUpgradeViewState)
			{
				if (mSendOnPrefabLoad)
				{
					SendLoadDoneEvent(this);
					mSendOnPrefabLoad = false;
				}
				return;
			}

			// create the new view
			SetGameView(CreateGameViewFromPrefab(_prefab));
			mViewInitialized = true;

			// destroy the preview - our game view has finished loading
			DestroyPreview();

			// copy effects to the new view
			Transform targetEffectPoint = GameView.transform.Find("EffectPoint");

			// The first child is taken each time, since reparenting inside the loop shifts the
			// indices of what remains.
			if (effectPoint != null && targetEffectPoint != null)
			{
				int count = effectPoint.childCount;

				for (int childIndex = 0; childIndex < count; childIndex++)
				{
					Transform effect = effectPoint.GetChild(0);
					effect.position = targetEffectPoint.transform.position;
					effect.parent = targetEffectPoint.transform;
				}
			}

			SendLoadDoneEvent(this);
			_onLoadDone();
			// Cleared last so a cancel flag raised during the callbacks is not overwritten before
			// they finish.
			mUpgradeViewLoadStarted = false;
		});
	}

	// this is to handle the situation when upgrade is initiated while
	// the last click is being handled. our View.Init call which generated
	// this click returns only after LoadUpgradeView
	// we need to tell our view to send the load done event after
	// async prefab loading
	public void PrepareForUpgrade()
	{
		mSendOnPrefabLoad = true;
	}

	/// <summary>
	/// Unloads upgrade view and swap original game object and temporary created for it.
	/// </summary>
	public virtual void UnloadUpgradeView()
	{
		mInUpgradeViewState = false;

		// When the upgrade view is in place the original sits in mTempGameObject; otherwise the
		// current object is still the original, hidden by the preview.
		GameObject badObject = mViewInitialized ? mTempGameObject : mGameObject;
		// copy effects
		Transform effectPoint = GameView.transform.Find("EffectPoint");
		Transform oldEffectPoint = badObject.transform.Find("EffectPoint");

		// Reparenting removes each child from effectPoint, so the first child is taken until none remain.
		while (effectPoint.childCount > 0)
		{
			Transform effect = effectPoint.GetChild(0);
			effect.position = oldEffectPoint.transform.position;
			effect.parent = oldEffectPoint.transform;
		}

		if (mViewInitialized)
		{
			mTempGameObject = null;
			SetGameView(badObject);
		}
		else
		{
			// The original was never swapped out, only lifted out of sight by the preview setter,
			// so it is moved back down.
			RecoverHiddenView();
		}

		mViewInitialized = true;

		// remove the preview - we no longer need it
		DestroyPreview();
		// remove the upgrade view
		DestroyTemp();

		SendLoadDoneEvent(this);
	}

	private Vector3 GetNormalSize()
	{
		int objWidth = mModel.Definition.Width.GetValueOrDefault();
		int objHeight = mModel.Definition.Height.GetValueOrDefault();

		return new Vector3(objWidth, 1f, objHeight);
	}

	private Vector3 GetUpgradedSize()
	{
		int objUpgradeWidth = mModel.Definition.UpgradeTypeDef.Width.GetValueOrDefault();
		int objUpgradeHeight = mModel.Definition.UpgradeTypeDef.Height.GetValueOrDefault();	

		return new Vector3(objUpgradeWidth, 1f, objUpgradeHeight);
	}

	public Vector3 GetSize()
	{
		// Upgraded size is used both while an upgrade runs and while its view is shown.
		if (mModel.UpgradeStartDate != 0 || mInUpgradeViewState)
		{
			return GetUpgradedSize();
		}

		return GetNormalSize();
	}

	// enables or disables the game view clickability
	protected override void GetScripts(GameObject _object)
	{
		// Unsubscribes from the old Clickable first so handlers never stay on an object that is no
		// longer shown.
		if (mClickable != null)
		{
			mClickable.OnClick -= ClickHandler;
			mClickable.OnRelease -= ReleaseHandler;
		}
		if (_object == null)
		{
			return;
		}

		mClickable = _object.GetComponentInChildren<Clickable>();
		if (mClickable == null)
		{
			return;
		}
		HintManager.Instance.BindHint(this);

		// Removing before adding keeps a single subscription when the same object is passed twice.
		mClickable.OnClick -= ClickHandler;
		mClickable.OnClick += ClickHandler;
		mClickable.OnRelease -= ReleaseHandler;
		mClickable.OnRelease += ReleaseHandler;
	}

	public override GameObject CreateEffect(string _effectId)
	{
		GameObject effect = base.CreateEffect(_effectId);

		if (effect == null)
		{
			return null;
		}

		Clickable clickable = effect.GetComponent<Clickable>();
		if (clickable != null)
		{
			clickable.OnClick -= ClickHandler;
			clickable.OnClick += ClickHandler;
			clickable.OnRelease -= ReleaseHandler;
			clickable.OnRelease += ReleaseHandler;
		}

		return effect;
	}

	public void ResetUpgradeViewLoaded()
	{
		mInUpgradeViewState = false;
		if (mViewInitialized)
		{
			SendLoadDoneEvent(this);
		}
	}

	public virtual Clickable Clickable
	{
		get
		{
			return mClickable;
		}
	}

	public bool IsUpgradedSizeSame()
	{
		// Upgrade sizes are compared only when the definition is upgradable and has an upgrade
		// type.
		if (mModel.Definition.Upgradable == false || mModel.Definition.UpgradeTypeDef == null)
		{
			return false;
		}

		return mModel.Definition.UpgradeTypeDef.Width == mModel.Definition.Width
			&& mModel.Definition.UpgradeTypeDef.Height == mModel.Definition.Height;
	}

	public virtual void SetTutorHighlight(bool _enabled)
	{
		if (mClickable == null)
		{
			return;
		}

		if (_enabled)
		{
			mClickable.EnableTutorHighlight();
		}
	}

	#region IGameCameraMover

	public void SwitchIslandTexture()
	{
		if (this.Clickable == null)
		{
			return;
		}

		MapRect rect = GetGridBounds();

		// Raycast starts 100 units above the footprint centre.
		Vector3 pointPos = new Vector3(rect.X + rect.Width / 2f, 100f, rect.Y + rect.Height / 2f);

		this.Clickable.TrySetIslandTextureByRaycast(pointPos);
	}

	
	#endregion

	#region IGameCameraMover impl

	public void MoveCamera(GameCamera gameCamera)
	{
		Vector3 position = Vector3.zero;
		// Without a view the centre comes straight from the model and the unrotated definition
		// size.
		if (GameView == null)
		{
			MapObjectDefinition definition = Model.Definition;

			position = Model.Position + 
				new Vector3(definition.Width.GetValueOrDefault()/2f,
				0f, 
				definition.Height.GetValueOrDefault()/2f);
		}
		else
		{
			position = CalcViewCenter(); 
		}
		gameCamera.MoveTo(position, 5f);
	}

	#endregion
}
