/*
 * A view that keeps a map object's 3D instance placed, turned and swapped to match its model.
 * Position is kept as the grid corner TargetModelPosition, rotation as quarter turns in mRotation,
 * and the drawn angle in currentRotation. CalcViewCenter and CalcViewPosition turn those into
 * world positions. RotateTo animates a turn through a per-frame Update until StopRotate snaps it
 * and raises RotationCompleted. LoadUpgradeView and UnloadUpgradeView switch between the normal
 * and upgraded prefabs, carrying the children of the EffectPoint object across. GetSize picks the
 * footprint that all the placement maths works from.
 */
using System.Collections.Generic;
using System;
using UnityEngine;


/// <summary>
/// T is the model type handed to the base view; model events wired in the constructor keep
/// position, rotation and the upgrade prefab in step.
/// </summary>
public class MapObjectView<T> : ObjectView<T>, IMapObjectView, IGameCameraMover
	where T: IMapObjectModel
{
	/// <summary>
	/// Update also uses this value as a full turn of 360 degrees when it brings two angles within
	/// 180 of each other.
	/// </summary>
	private const float ROTATION_SPEED = 360f;  //SPEED OF ROTATION. DEGREES PER SECOND

	protected Clickable mClickable;
	/// <summary>
	/// Quarter turns: the angle is always this times 90 degrees, so odd values mean the footprint's
	/// x and z are swapped on the grid.
	/// </summary>
	protected int mRotation;
	public event Action<IMapObjectView> RotationCompleted;

	public MapObjectView(MapObjectModel model, IServiceContainer container) : base(model, container)
	{
		// The starting turn is applied without animation; the instance is created with the same
		// angle in CreateInstanceFromPrefab.
		mRotation = Model.Rotation;
		currentRotation = Quaternion.Euler(0, mRotation * 90f, 0);
		TargetModelPosition = Model.Position;
		
		Model.OnCoordsChanged += OnCoordsChangedHandler;
		Model.OnRotationChanged += OnRotationChangedHandler;
		Model.OnUpgradeStarted += OnUpgradeStartedHandler;
	}

	IMapObjectModel IMapObjectView.Model
	{
		get
		{
			return Model;
		}
	}

	protected override void InitDone()
	{
		base.InitDone();

		RestoreIslandTexture();
	}

	public override void Destroy()
	{
		if (rotating)
		{
			StopRotate();
		}

		RotationCompleted = null;

		base.Destroy();

		mClickable = null;
	}

	public virtual void ShowScreen()
	{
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
			// Once an upgrade has started (a non-zero start date), the upgrade prefab replaces the
			// prefab of the current view state.
			string stateUri = Model.Definition.ViewStates[Model.ViewStateId].Uri;
			if (Model.UpgradeStartDate != 0)
			{
				stateUri = Model.Definition.UpgradePrefab;
			}

			return stateUri;
		}
	}

	protected override void CreatePreview()
	{
		if (PreviewInstance != null)
		{
			return;
		}

		var loadingPrefab = ResourceStorage.Instance.Get<GameObject>("Loading_Object");
		if (loadingPrefab == null)
		{
			throw new Exception("Error creating loading object. Bad internal bundles!");
		}

		PreviewInstance = CreateInstanceFromPrefab(loadingPrefab);
		GetScripts(PreviewInstance);

		// The preview takes the upgraded footprint while the upgrade view is loading or once an
		// upgrade has started, and the normal one otherwise, as GetSize does.
		Vector3 previewScale = mInUpgradeViewState ? GetUpgradedSize() : Model.UpgradeStartDate == 0 ? GetNormalSize() : GetUpgradedSize();
		Vector3 previewPos = CalcViewPosition();

		// The height is the larger of width and depth, so a 3 by 2 footprint gives a placeholder
		// scaled (3, 3, 2).
		PreviewInstance.transform.localScale = new Vector3(previewScale.x, System.Math.Max(previewScale.x, previewScale.z), previewScale.z);
		PreviewInstance.transform.position = previewPos;
	}

	public override bool Initialized
	{
		get
		{
			// Reports false while the upgrade view is being loaded or shown, even when the base
			// view is ready.
			return base.Initialized && !mInUpgradeViewState;
		}
	}
	
	protected override void CreateGameViewEffects()
	{
		base.CreateGameViewEffects();

		// The upgrade progress bar is added only on the player's own map.
		if (SocialManager.Instance.MapState != MapSocialState.LOCAL_MAP)
		{
			return;
		}

		if ((Model.UpgradeExpiresDate > Model.UpgradeStartDate
			&& Model.UpgradeStartDate != 0))
		{
			DateTime t = DateTime.Now;
			double now = TimeProvider.Instance.GetTime();
			// Both dates are rebuilt relative to DateTime.Now, so elapsed is now minus the start
			// time and remains is the expiry time minus now. Start 1000, expiry 5000 and now 3000
			// give 2000 and 2000.
			DateTime start = t.AddMilliseconds(-(now - Model.UpgradeStartDate));
			DateTime end = t.AddMilliseconds(-(now - Model.UpgradeExpiresDate));
			double elapsed = (t - start).TotalMilliseconds;
			double remains = (end - t).TotalMilliseconds;

			if (remains > 0)
			{
				UnityEngine.Object progressBarPrefab = ResourceStorage.Instance.Get<UnityEngine.Object>("ProgressBarEffect");
				if (progressBarPrefab == null)
				{
					throw new Exception("No prefab \"ProgressBarEffect\" in storage");
				}
				GameObject progressBar = Use<Instantiator>().InstantiateAtParent(EffectPoint, progressBarPrefab);
				ViewStateEffectManager viewStateEffectManager = progressBar.GetComponent<ViewStateEffectManager>();
				_viewEffects.Add("ProgressBarEffect", viewStateEffectManager);
				viewStateEffectManager.EnableEffect(elapsed, remains);
			}
		}
	}

	protected override GameObject CreateInstanceFromPrefab(UnityEngine.Object prefab)
	{
		if (prefab == null)
		{
			throw new ArgumentNullException("prefab");
		}

		Vector3 position = CalcViewPosition();
		// The instance is placed at the corner CalcViewPosition gives for the current angle and is
		// turned by whole quarter turns.
		var instance = Use<Instantiator>()
			.Instantiate("gameObjects", prefab, position, Quaternion.Euler(0, Rotation * 90, 0));

		if (instance == null)
		{
			throw new Exception("Can't create a game object from prefab \"" + prefab.name + "\"");
		}

		_effectManager = instance.GetComponent<EffectAnimationManager>();

		return instance;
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
		SetPosition(((MapObjectModel) _event.Model).Position);
	}

	protected void OnRotationChangedHandler(MapObjectModelEvent _event)
	{
		int rotation = ((MapObjectModel)_event.Model).Rotation;
		mRotation = rotation;
		// A rotation coming from the model snaps at once: there is no animation and no pivot
		// shift, and the instance is not touched here.
		currentRotation = Quaternion.Euler(0, mRotation * 90f, 0);
	}

	protected void OnUpgradeStartedHandler(MapObjectModelEvent _event)
	{
		// Waits for the instance to exist so the temporary object and view are rebuilt with the
		// upgrade prefab chosen by StatePrefabId.
		WhenInstantiated(
			() =>
			{
				this.DestroyTemp();
				this.TryRecreateView();
			});
	}

	//Model position is not updated instantly when rotating. This is target for rotate animation and isn't equal to model position during animation
	public Vector3 TargetModelPosition { get; protected set; }

	//set model position and move view to new position
	public void SetPosition(Vector3 pos)
	{
		if (TargetModelPosition == pos)
		{ //no move needed, exit handler
			return;
		}

		TargetModelPosition = pos;
		
		UpdateViewPosition();
	}
	
	//set model rotation and move view to new position
	public void SetRotation(int rotation)
	{	
		// Snaps with no animation; CurrentInstance must already exist, because its transform is
		// set directly.
		TargetModelPosition = TranslatePivot(TargetModelPosition, mRotation, rotation);
		mRotation = rotation;
		currentRotation = Quaternion.Euler(0, Rotation * 90f, 0);
		CurrentInstance.transform.rotation = currentRotation;
		UpdateViewPosition();
	}

	private void UpdateViewPosition()
	{
		Vector3 viewPos = CalcViewPosition();
		{ //object to move
			if(CurrentInstance)
				CurrentInstance.transform.position = viewPos;
			if (PreviewInstance)
				PreviewInstance.transform.position = viewPos;
		}
	}

	#region ROTATION STUFF

	//start rotation process
	public void RotateTo(int rotation)
	{
		if (mRotation == rotation)
		{ //no rotation needed, exit handler
			return;
		}

		//translate position to compensate shifting of pivot point
		TargetModelPosition = TranslatePivot(TargetModelPosition, mRotation, rotation);
		
		mRotation = rotation;

		// Update is called once at once so the turn starts this frame, after it is registered, so a
		// call that finishes the turn unregisters it. It is registered only once, and later RotateTo
		// calls just move the target.
		if (!rotating)
		{
			UpdateEventProvider.Add(Update);
			rotating = true;
			Update();
		}
	}

	//compensate shifting position of pivot point
	private Vector3 TranslatePivot(Vector3 modelPosition, int oldRotation, int newRotation)
	{
        var size = GetSize();
        // Footprint length minus depth, rounded; when depth is the longer side this is negative
        // and no shift is made.
        int delta = Mathf.RoundToInt(size.x - size.z);
        // Only odd changes of quarter turns swap the sides; 0 to 3 counts as well, because 3 % 2
        // is 1.
        if (Mathf.Abs(oldRotation - newRotation) % 2 == 1 
			&& delta >= 1)
		{
			bool shift = newRotation % 2 == 1;

            // Integer division: a 4 by 2 footprint gives d = (1, 0, -1), added when turning to 1
            // or 3 and subtracted when turning to 0 or 2. A 3 by 2 footprint gives a zero shift.
            var d = new Vector3(delta / 2, 0, -delta / 2);
            if (shift)
            {
                return modelPosition + d;
            }
            else
            {
                return modelPosition - d;
            }
		}
        else
        {
            return modelPosition;
        }
    }

	//flag for rotation animation process
	private bool rotating = false;
	//current rotation of object
	private Quaternion currentRotation;

	void Update()
	{
		if (!CurrentInstance || !CurrentInstance.transform)
		{ //someone forgot to stop rotation process
			StopRotate();
			return;
		}

		// The target angle is 0, 90, 180 or 270; the current one comes from the drawn rotation, in
		// the range 0 to 360.
		float newRotation = Rotation * 90f;
		float oldRotation = currentRotation.eulerAngles.y;

        if (System.Math.Abs(oldRotation - newRotation) > 180f)
        {//compensate rotation on small angles(because of RotateTowards don't work properly on angles greater than 180)
            // Moves the current angle by one full turn so the turn takes the short way. Current
            // 270 and target 0 become -90 and 0, a turn of +90.
            oldRotation = oldRotation > newRotation ? oldRotation - ROTATION_SPEED : oldRotation + ROTATION_SPEED;
        }

        int direction = newRotation - oldRotation >= 0 ? 1 : -1;

        // At 360 degrees per second, a frame of 0.02 s turns 7.2 degrees; a quarter turn takes
        // about a quarter of a second.
        float delta = direction * ROTATION_SPEED * Time.deltaTime; //delta in degrees for this iteration

        Vector3 center = CalcViewCenter(); //center of object axe
        //flag every time delta changes direction - last itaration
        bool last = direction * (newRotation - oldRotation) <= direction * delta;

		if (last)
		{//because of round error on last iteration we get some visual anomalies
			delta = newRotation - oldRotation;
		}

		// Turns about the footprint centre, which already uses the new quarter turn and the
		// pivot-shifted corner.
		CurrentInstance.transform.RotateAround(
			center,
			CurrentInstance.transform.up.normalized, 
			delta
			);
		currentRotation = CurrentInstance.transform.localRotation;

		if (last)
		{ //fix temporarily visual anomalies from rotation process
			StopRotate();
		}
	}

	private void StopRotate()
	{
		UpdateEventProvider.Remove(Update);
		rotating = false;
		if (CurrentInstance)
		{
			// SetRotation with the same turn adds no pivot shift, because the change is even; it
			// only removes any leftover angle error and re-places the instance.
			this.SetRotation(Rotation);
		}
		if (RotationCompleted != null)
		{
			RotationCompleted(this);
		}
	}

	#endregion

	public Vector3 CalcViewCenter()
	{
        var size = GetSize();
        // Centre of the footprint measured from its grid corner, with x and z swapped on odd
        // turns: corner (10, 0, 5), size 4 by 2 and turn 1 give (11, 0, 7).
        if (mRotation % 2 == 0)
        {
            return TargetModelPosition + new Vector3(size.x / 2f, 0, size.z / 2f);
        }
        else
        {
            return TargetModelPosition + new Vector3(size.z / 2f, 0, size.x / 2f);
        }
	}

    //caclulate position(in Unity coordinates) of upper left corner
	private Vector3 CalcViewPosition()
	{
        var size = GetSize();
        Vector3 center = CalcViewCenter();
        var posToRotCenter = new Vector3(-size.x / 2f, 0, -size.z / 2f);
        // Uses the drawn angle rather than the target, so during a turn the instance origin
        // circles the centre. At angle 0 this gives back TargetModelPosition.
        Vector3 viewPos = center + currentRotation * posToRotCenter;
        return viewPos;
	}

	public Vector3? GetEffectPointPosition()
	{
		Transform efPoint = EffectPoint;
		return efPoint != null ? efPoint.transform.position : null;
	}

    public MapRect GetGridBounds()
    {
        var bounds = new MapRect();
        Vector3 size = GetSize();

        // Odd turns swap the sides, so a 4 by 2 object at turn 1 covers 2 cells in x and 4 in z.
        var rotated90 = this.Rotation % 2 == 1;

        var width = Mathf.RoundToInt(rotated90 ? size.z : size.x);
        var height = Mathf.RoundToInt(rotated90 ? size.x : size.z);

        bounds.X = Mathf.RoundToInt(this.TargetModelPosition.x);
        bounds.Y = Mathf.RoundToInt(this.TargetModelPosition.z);
        bounds.Width = width;
        bounds.Height = height;

        return bounds;
    }
    
    protected bool mInUpgradeViewState = false;
    protected bool mUpgradeViewLoadStarted = false;
    public void LoadUpgradeView(Action onLoadDone)
    {
        // Taken before the flag is set, because setting it makes GetSize return the upgraded
        // footprint for the second bounds.
        var nowGridBounds = GetGridBounds();

        _viewInitialized = false;
        mInUpgradeViewState = true;

        var upgradedGridBounds = GetGridBounds();

        CreatePreview();

        // Half the growth on each side, truncated: going from 2 by 2 to 4 by 4 moves the corner
        // back by 1 and 1, so the larger object stays centred on the old one.
        int addedOffsetX = (int)((upgradedGridBounds.Width - nowGridBounds.Width) / 2.0f);
        int addedOffsetZ = (int)((upgradedGridBounds.Height - nowGridBounds.Height) / 2.0f);

        if (addedOffsetX != 0 || addedOffsetZ != 0)
        {
            TargetModelPosition = new Vector3(nowGridBounds.X - addedOffsetX, 0, nowGridBounds.Y - addedOffsetZ);
            CurrentInstance.transform.position = CalcViewPosition();
        }

        // Found on the old instance now, before SetGameInstance replaces it in the load callback.
        Transform effectPoint = CurrentInstance.transform.Find("EffectPoint");
        string prefabId = Model.Definition.UpgradePrefab;
        mUpgradeViewLoadStarted = true;
        GetGameViewPrefab(prefabId, _prefab =>
        {
            // A load that is no longer wanted, because the flag was cleared, is ignored.
            if (!mUpgradeViewLoadStarted)
                return;
            // The upgrade view was unloaded before the prefab arrived: nothing is built, and a
            // pending PrepareForUpgrade request is still answered.
            if (!mInUpgradeViewState)
            {
                if (mSendOnPrefabLoad)
                {
                    PrefabInstantiated();
                    mSendOnPrefabLoad = false;
                }
                return;
            }
            this.SetGameInstance(CreateInstanceFromPrefab(_prefab));
            _viewInitialized = true;
            DestroyPreview();
            Transform realEffectPoint = GameInstance.transform.Find("EffectPoint");
            if (effectPoint != null && realEffectPoint != null)
            {
                var childCount = effectPoint.childCount;
                // Always takes child 0, because changing the parent removes it from effectPoint
                // and the next child moves down to index 0.
                for (int ch = 0; ch < childCount; ++ch)
                {
                    var effect = effectPoint.GetChild(0);
                    effect.position = realEffectPoint.transform.position;
                    effect.parent = realEffectPoint.transform;
                }
            }
            PrefabInstantiated();
            onLoadDone();
            mUpgradeViewLoadStarted = false;
        });
    }

    bool mSendOnPrefabLoad = false;
    public void PrepareForUpgrade()
    {
        mSendOnPrefabLoad = true;
    }

    public virtual void UnloadUpgradeView()
    {
        mInUpgradeViewState = false;
        // When the upgrade instance was installed, the normal object is expected in
        // _tempGameObject; otherwise the normal view was only hidden and is recovered below.
        GameObject viewObject = _viewInitialized ? _tempGameObject : _gameObject;
        Transform realEffectPoint = GameInstance.transform.Find("EffectPoint");

        Transform effectPoint = viewObject.transform.Find("EffectPoint");
        // The effects go back the same way, taking child 0 each time as its siblings move down.
        var childCount = realEffectPoint.childCount;
        for (int ch = 0; ch < childCount; ++ch)
        {
            var effect = realEffectPoint.GetChild(0);
            effect.position = effectPoint.transform.position;
            effect.parent = effectPoint.transform;
        }
        
        if (_viewInitialized)
        {
            _tempGameObject = null;
            this.SetGameInstance(viewObject);
        }
        else
        {
            this.RecoverHiddenView();
        }
        _viewInitialized = true;

        DestroyPreview();
        DestroyTemp();

        PrefabInstantiated();
    }

    private Vector3 GetNormalSize()
    {
        Vector3 normalSize = new Vector3(Model.Definition.Width ?? 0, 1, Model.Definition.Height ?? 0);

        return normalSize;
    }

    private Vector3 GetUpgradedSize()
    {
        Vector3 upgradedSize = new Vector3(Model.Definition.UpgradeTypeDef.Width ?? 0, 1, Model.Definition.UpgradeTypeDef.Height ?? 0);

        return upgradedSize;
    }

    public Vector3 GetSize()
    {
        // The upgraded footprint applies from the moment an upgrade starts as well as during the
        // upgrade view; a missing width or height counts as 0.
        return Model.UpgradeStartDate == 0 && !mInUpgradeViewState ? GetNormalSize() : GetUpgradedSize();
    }

    protected override void GetScripts(GameObject obj)
    {
        // Unhooks the previous clickable first, so a new instance does not leave handlers on the
        // old one.
        if (null != mClickable)
        {
            mClickable.OnClick -= ClickHandler;
            mClickable.OnRelease -= ReleaseHandler;
        }

        if (null == obj)
        {
            return;
        }

        mClickable = obj.GetComponentInChildren<Clickable>();

        if (null == mClickable)
        {
            return;
        }

        HintManager.Instance.BindHint(this);

        // The cursor is bound only on the player's own map; hints and the map rectangle drawer are
        // bound on any map.
        if (this.Use<ISocialManager>().MapState == MapSocialState.LOCAL_MAP)
        {
            this.Use<ICursorManager>().BindObject(this);
        }
        this.Use<IMapRectDrawer>().Bind(this);

        // Removing before adding keeps a single subscription when the same clickable is found
        // again.
        mClickable.OnClick -= ClickHandler;
        mClickable.OnClick += ClickHandler;
        mClickable.OnRelease -= ReleaseHandler;
        mClickable.OnRelease += ReleaseHandler;
    }

    public override GameObject CreateEffect(string effectId)
    {
        GameObject effect = base.CreateEffect(effectId);
        if (effect == null)
            return null;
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
        if (_viewInitialized)
            PrefabInstantiated();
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
        // True only for an upgradable object whose upgrade definition has the same width and
        // height; two missing values compare as equal.
        if (Model.Definition.Upgradable &&
            Model.Definition.UpgradeTypeDef != null)
        {
            if (Model.Definition.UpgradeTypeDef.Width == Model.Definition.Width
                && Model.Definition.UpgradeTypeDef.Height == Model.Definition.Height)
            {
                return true;
            }
        }
        return false;
    }

    public virtual void SetTutorHighlight(bool enabled)
    {
        WhenInstantiated(() => 
        {
            if (mClickable == null) return;
            // Passing false changes nothing in this method.
            if (enabled)
            {
                mClickable.EnableTutorHighlight();
            }
        });
    }

    public void RestoreIslandTexture()
    {
        WhenInstantiated(() =>
        {
            if (Clickable == null || !Model.IsVisible)
            {
                return;
            }
        });
    }

    public void MoveCamera(IGameCamera gameCamera)
    {
        Vector3 center = Vector3.zero;
        // Before an instance exists the camera aims at the model's unrotated normal footprint;
        // afterwards it uses the view centre, which accounts for the turn.
        if (GameInstance == null)
        {
            MapObjectDefinition model = Model.Definition;
            center = Model.Position +
                new Vector3((model.Width ?? 0) / 2.0f, 0.0f, (model.Height ?? 0) / 2.0f);
        } 
        else
        {
            center = CalcViewCenter();
        }
        gameCamera.MoveTo(center);
    }

    public void AddTutorialViewEffect(string prefabId)
    {
        WhenInstantiated(()=> 
        {
            Transform effectPoint = GameInstance.transform.FindChild("EffectPoint");
            if (effectPoint == null)
                return;

            GameObject prefab = Use<IResourceStorage>().Get<GameObject>(prefabId);
            GameObject effectInstance = Use<Instantiator>().InstantiateAtParent(effectPoint, prefab);
            effectInstance.name = "TutorEffect";
        });
    }

    public void RemoveTutorialViewEffects()
    {
        WhenInstantiated(() =>
        {
            Transform effectPoint = GameInstance.transform.FindChild("EffectPoint");
            if (effectPoint == null)
                return;

            Transform tempEffect = effectPoint.FindChild("TutorEffect");
            // Each effect is detached before Destroy, which only takes effect at the end of the
            // frame; otherwise FindChild would return the same object and the loop would never
            // end.
            while (tempEffect != null)
            {
                tempEffect.parent = null;
                UnityEngine.Object.Destroy(tempEffect.gameObject);
                tempEffect = effectPoint.FindChild("TutorEffect");
            }
        });
    }

    public override void GetEffectPoint(Action<Vector3?> done)
    {
        WhenInstantiated(() =>
            {
                if (GameInstance == null)
                {
                    done(null);
                    return;
                }
                Transform effectPoint = GameInstance.transform.Find("EffectPoint");
                if (effectPoint != null)
                {
                    done(effectPoint.position);
                }
                else
                {
                    done(null);
                }
            });
    }
}
