/*
 * Base view that turns a model's current view state into a Unity game object and keeps its state
 * effects in step. CreateGameView loads the prefab for StatePrefabId asynchronously and drops
 * results that are stale or arrive after Destroy. It swaps the new object in through SetGameView
 * and only then clears the hiding offset and the preview and destroys the old object. Init runs
 * this once and then fires OnInitDone and ModelLoadingDone; model state changes queue
 * TryRecreateView through InitWithModel, so a recreate waits for the first load. A preview object,
 * when set, stands in as CurrentView and decides where EffectPoint is found.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ObjectView
{

	public const string INSTANTIATOR_BUNDLE = "gameObjects";

	public event Action<MouseProxyEvent> OnRelease;

	public event Action ModelLoadingDone;

	public event Action<bool> OnTimerVisibilityChanged;

	/// <summary>
	/// Starts as an empty delegate, so Click does not find it null unless null is assigned.
	/// </summary>
	private Action<MouseProxyEvent> onClick = (MouseProxyEvent a) => { };

	public Action<MouseProxyEvent> OnClick {
		get {
			return onClick;
		}
		set {
			onClick = value;
		}
	}

	/// <summary>
	/// Live state effects keyed by effect path; CreateGameViewEffects rebuilds this on each call.
	/// </summary>
	protected Dictionary<string, ViewStateEffectManager> mViewEffects = new Dictionary<string, ViewStateEffectManager>();

	protected GameObject mGameObject;
	/// <summary>
	/// The previous game object, kept alive until the new one is set up so it can be destroyed
	/// last.
	/// </summary>
	protected GameObject mTempGameObject;
	private GameObject mPreviewObject;

	/// <summary>
	/// Prefab id of the object now shown; CreateGameView compares against it to skip reloading,
	/// while mCurrentPrefabIdToLoad holds the latest requested id and marks older load callbacks as
	/// stale.
	/// </summary>
	protected string mPrefabId;
	private Transform mEffectPoint;

	// used when loading async game objects!
	protected string mCurrentPrefabIdToLoad;

	protected IObjectModel model;

	protected bool mDestroyed;
	protected bool mViewInitialized;
	protected bool mInitStarted;

	public event Action<ObjectView> OnInitDone;

	protected Vector3? mPreviewPos;

	protected EffectAnimationManager mEffectManager;

	protected ObjectView(IObjectModel _model)
	{
		model = _model;

		// Every state or view-state change on the model goes through the handlers below.
		_model.OnStateIdChanged += StateIdChangedHandler;
		_model.OnViewStateIdChanged += ViewStateIdChangedHandler;
	}

	// readonly access to current view
	public GameObject GameView
	{
		get
		{
			return mGameObject;
		}
	}

	protected virtual void SetGameView(GameObject _object)
	{
		// GetScripts runs on the outgoing object before the swap and on the incoming one after it.
		GetScripts(mGameObject);
		mTempGameObject = mGameObject;
		mGameObject = _object;
		GetScripts(mGameObject);
	}

	// current view -- preview might exist in editor mode only, on which event listeners need to be refreshed

	public GameObject CurrentView
	{
		get
		{
			return PreviewObject ?? GameView;
		}
	}

	// preview object -- a temporary game objects (cube) used to visualize position, scale and rotation when moving an item
	public GameObject PreviewObject
	{
		get
		{
			return mPreviewObject;
		}
		set
		{
			mPreviewObject = value;
			if (mPreviewObject != null)
			{
				if (mGameObject != null)
				{
					Vector3 gameObjectPos = mGameObject.transform.position;
					// While a preview is set, the real object is lifted to y = 1000 to hide it;
					// RecoverHiddenView puts it back at y = 0.
					gameObjectPos.y = 1000f;
					mGameObject.transform.position = gameObjectPos;
				}

				GetScripts(mPreviewObject);
			}
		}
	}

	// read-only model access
	public virtual IObjectModel Model
	{
		get
		{
			return model;
		}
	}

	public virtual void Destroy()
	{
		mDestroyed = true;
		// The flag stops pending prefab loads from calling back, and clearing ModelLoadingDone
		// drops queued waiters.
		ModelLoadingDone = null;
		Uninit();
	}

	// destroys all objects belonging to this view
	protected void Uninit()
	{
		DestroyTemp();
		DestroyCurrent();
		DestroyPreview();
	}

	public virtual void Init(Action<ObjectView> _done)
	{
		OnInitDone += _done;
		// This is subscribed after _done, so the caller's callback fires before the
		// ModelLoadingDone waiters; both are removed after one firing.
		OnInitDone += SendLoadDoneEvent;


		CreateGameView(() =>
					{
						// Effects are built only for a model with a nonzero ItemId.
						if (model.ItemId != 0)
						{
							CreateGameViewEffects();
						}

						if (OnInitDone != null)
						{
							OnInitDone(this);
							OnInitDone = null;
						}
					});
	}

	protected virtual void CreatePreview()
	{
	}

	// async event listener: object init
	public virtual bool Initialized
	{
		get
		{
			return GameView != null && mViewInitialized;
		}
	}

	public void InitWithModel(Action _done)
	{
		if (Initialized)
		{
			_done();
		}
		else
		{
			// Removing first keeps the same delegate from being queued twice.
			ModelLoadingDone -= _done;
			ModelLoadingDone += _done;
		}
	}

	protected void SendLoadDoneEvent(ObjectView view)
	{
		if (ModelLoadingDone != null)
		{
			ModelLoadingDone();
		}
		ModelLoadingDone = null;
	}

	// getting components in subclasses
	protected virtual void GetScripts(GameObject _object)
	{
	}

	protected void DestroyTemp()
	{
		DestroyViewObject(mTempGameObject);
		mTempGameObject = null;
	}

	protected void DestroyCurrent()
	{
		DestroyViewObject(mGameObject);
		mGameObject = null;
	}

	protected void DestroyPreview()
	{
		DestroyViewObject(PreviewObject);
		PreviewObject = null;

		GetScripts(GameView); // refresh event listeners
	}

	private void DestroyViewObject(GameObject _obj)
	{
		if (_obj == null)
		{
			return;
		}
		_obj.transform.parent = null;
		UnityEngine.Object.Destroy(_obj);
	}

	// reset position to 0 - opposite of AdjustHidden
	protected void RecoverHiddenView()
	{
		if (mGameObject == null)
		{
			return;
		}
		Vector3 gameObjectPos = mGameObject.transform.position;
		gameObjectPos.y = 0f;
		mGameObject.transform.position = gameObjectPos;
	}

	protected void Click(MouseProxyEvent _event)
	{
		if (OnClick != null)
		{
			OnClick(_event);
		}
	}

	protected void Release(MouseProxyEvent _event)
	{
		if (OnRelease != null)
		{
			OnRelease(_event);
		}
	}

	public virtual int ViewId
	{
		get
		{
			return model.ItemId;
		}
	}

	// overridable in case a subclass has more states: MapObjectView has two - initial and final
	protected virtual void StateIdChangedHandler(ObjectModelEvent _event)
	{
		// Each change waits for the current load to finish and then recreates the view, which does
		// nothing more if the prefab id has not changed.
		InitWithModel(TryRecreateView);
	}

	protected virtual void ViewStateIdChangedHandler(ObjectModelEvent _event)
	{
		InitWithModel(TryRecreateView);
	}

	protected void TryRecreateView()
	{
		CreateGameView(() =>
		{
			if (model.ItemId != 0)
			{
				CreateGameViewEffects();
			}
		});
	}

	public virtual string StatePrefabId
	{
		get {
			// ViewStateId indexes the definition's ViewStates list; Uri is the prefab id, and an
			// empty one means the state has no object.
			return Model.DefinitionBase.ViewStates[Model.ViewStateId].Uri;
		}
	}

	protected virtual void CreateGameView(Action _done)
	{
		string prefabId = StatePrefabId;

		if (mPrefabId == prefabId)
		{
			// same object -- do nothing
			_done();
			return;
		}

		mViewInitialized = false;

		// non-blocking user effect - show object without delay if possible
		CreatePreview();

		mCurrentPrefabIdToLoad = prefabId;
		// Only the latest request counts: if A is requested and then B before A arrives, A's
		// callback finds mCurrentPrefabIdToLoad equal to B and returns without calling _done.
		GetGameViewPrefab(prefabId, (UnityEngine.Object _o) =>
		{
			// object doesn't need this anymore
			if (mCurrentPrefabIdToLoad != prefabId)
			{
				DebugLogs.D.Log("Prefab \"" + prefabId + "\" is no longer needed");
				return;
			}

			if (mPrefabId == prefabId)
			{
				// same object -- do nothing
				_done();
				return;
			}

			// For an empty id the current object is only deactivated, not destroyed, and the view
			// still counts as initialized.
			if (string.IsNullOrEmpty(prefabId))
			{
				// return empty object
				if (mGameObject != null)
				{
					mGameObject.SetActive(false);
				}
				DestroyPreview();
				mPrefabId = prefabId;
				mViewInitialized = true;
				_done();
				return;
			}

			// create the new view
			SetGameView(CreateGameViewFromPrefab(_o));
			mPrefabId = prefabId;

			mViewInitialized = true;

			// recover alpha - since we're showing real object, make it visible again
			RecoverHiddenView();

			// no need to see the preview anymore
			DestroyPreview();

			// destroy old view only if it exists after the new one has been created,
			// so that Destroy method works correctly inside _done delegate
			DestroyTemp();

			_done();
		});
	}

	/// <summary>
	/// Runs only on the user's own map state. Effects listed for the current state are reused if
	/// present and created otherwise, and the rest are destroyed. E.g. with live {A, B} and state
	/// list {B, C}: B is reparented to EffectPoint, C is created and triggered on, and A is
	/// triggered off and destroyed; only C then gets EnableEffect.
	/// </summary>
	protected virtual void CreateGameViewEffects()
	{
		if (SocialManager.Instance.MapState != MapState.User)
		{
			return;
		}

		List<string> modelEffects = model.DefinitionBase.States[model.StateId].ViewEffects;

		Dictionary<string, ViewStateEffectManager> newEffects = new Dictionary<string, ViewStateEffectManager>();

		// Without an EffectPoint the call leaves mViewEffects untouched.
		if (EffectPoint == null)
		{
			return;
		}

		List<string> dontRemove = new List<string>();

		foreach (string effectPath in modelEffects)
		{
			if (mViewEffects.ContainsKey(effectPath))
			{
				// keep the existing effect
				dontRemove.Add(effectPath);

				ViewStateEffectManager script = mViewEffects[effectPath];

				if (script == null)
				{
					continue;
				}

				newEffects.Add(effectPath, script);
				mViewEffects.Remove(effectPath);
				script.transform.parent = EffectPoint;
				script.transform.localPosition = Vector3.zero;
			}
			else
			{
				// create it
				GameObject effect = CreateEffect(effectPath);
				newEffects.Add(effectPath, effect.GetComponent<ViewStateEffectManager>());
				if (mEffectManager != null)
				{
					mEffectManager.TriggerEffect(effectPath, true);
				}
			}
		}

		// remove leftover effects
		foreach (ViewStateEffectManager effect in mViewEffects.Values)
		{
			if (effect == null)
			{
				continue;
			}

			effect.transform.parent = null;

			if (mEffectManager != null)
			{
				mEffectManager.TriggerEffect(effect.gameObject.name.Replace("(Clone)", string.Empty), false);
			}

			UnityEngine.Object.Destroy(effect.gameObject);
		}

		mViewEffects = newEffects;

		// setup newly added effects
		long timestamp = (long)TimeProvider.Instance.GetTime();
		// Elapsed and remaining time in the units the time provider and model dates share; e.g.
		// start 100, expiry 160 and now 130 give 30 and 30.
		double passedTime = timestamp - Model.StateStartDate;
		double remainedTime = Model.StateExpiresDate - timestamp;

		foreach (KeyValuePair<string, ViewStateEffectManager> newEffectPair in mViewEffects)
		{
			ViewStateEffectManager newEffectScript = newEffectPair.Value;

			if (newEffectScript == null)
			{
				continue;
			}

			if (dontRemove.Contains(newEffectPair.Key))
			{
				continue;
			}

			newEffectScript.EnableEffect(passedTime, remainedTime);
		}
	}

	protected virtual Transform EffectPoint
	{
		get
		{
			if (CurrentView == null)
			{
				return null;
			}

			// The cached point is looked up again when missing or no longer under CurrentView, as
			// after a preview is set or removed.
			if (mEffectPoint == null || !mEffectPoint.IsChildOf(CurrentView.transform))
			{
				mEffectPoint = CurrentView.transform.Find("EffectPoint");
			}

			return mEffectPoint;
		}
	}

	public bool GetHintPoint(out Vector3 _result)
	{
		if (EffectPoint)
		{
			_result = EffectPoint.position;
			return true;
		}
		_result = Vector3.zero;
		return false;
	}

	// "" means no prefab is specified for this state
	protected void GetGameViewPrefab(string _prefabId, Action<UnityEngine.Object> _callback)
	{
		if (mDestroyed)
		{
			DebugLogs.D.Log("Loading canceled 1");
			return;
		}
		if (string.IsNullOrEmpty(_prefabId))
		{
			// An empty id calls back at once with null, before any storage lookup; after Destroy
			// the callback is never called, so _done never runs.
			_callback(null);
		}
		else
		{
			ResourceStorage.Instance.Get<UnityEngine.Object>(_prefabId, (UnityEngine.Object _o) =>
															 {
																 if (mDestroyed)
																 {
																	 DebugLogs.D.Log("Loading canceled 2");
																	 return;
																 }
																 if (_o == null)
																 {
																	 throw new Exception("No prefab \"" + _prefabId + "\" in storage");
																 }
																 _callback(_o);
															 }, false);
		}
	}

	protected virtual GameObject CreateGameViewFromPrefab(UnityEngine.Object _prefab)
	{
		if (_prefab == null)
		{
			throw new ArgumentNullException("_prefab");
		}

		// don't place the object in the same position as the previous
		GameObject gameObject = UnityEngine.Object.Instantiate(_prefab, new Vector3(100000f, 0f, 0f), Quaternion.identity) as GameObject;
		if (gameObject == null)
		{
			throw new Exception("Can't create a game object from prefab \"" + _prefab.name + "\"");
		}

		return gameObject;
	}

	// instantiate a particle effect at the effect point
	public virtual GameObject CreateEffect(string _effectId)
	{
		UnityEngine.Object effectPrefab = ResourceStorage.Instance.Get<UnityEngine.Object>(_effectId);

		if (effectPrefab == null)
		{
			throw new Exception("No prefab \"" + _effectId + "\" in storage");
		}
		Transform effectPoint = EffectPoint;
		if (effectPoint == null)
		{
			throw new Exception("EffectPoint can't be null");
		}

		// Placed at the effect point's world position, then parented under it.
		GameObject result = UnityEngine.Object.Instantiate(effectPrefab, effectPoint.position, Quaternion.identity) as GameObject;
		if (result == null)
		{
			throw new Exception("Can't create a game object from prefab \"" + _effectId + "\"");
		}

		result.transform.parent = effectPoint;

		return result;
	}

	public virtual void SetTimerVisible(bool _visible)
	{
		if (mViewEffects.ContainsKey("ProgressBarEffect"))
		{
			// Only a ProgressBarTimer stored under "ProgressBarEffect" is toggled; the event is
			// raised either way.
			ProgressBarTimer progressBarTimer = mViewEffects["ProgressBarEffect"] as ProgressBarTimer;
			if (progressBarTimer != null)
			{
				progressBarTimer.SetTimerVisible(_visible);
			}
		}

		if (OnTimerVisibilityChanged != null)
		{
			OnTimerVisibilityChanged(_visible);
		}
	}
}
