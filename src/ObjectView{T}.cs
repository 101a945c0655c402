using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Базовый класс для всех объектов на карте
public class ObjectView<T> : IObjectView where T : IObjectModel
{
	// Контроллер игрового объекта
	protected GameObject _gameObject;

	// Временный объект, на данный момент используем для перенесения эггов
    protected GameObject _tempGameObject;

	// Превью объекта, используются для отображения на карте состояния после завершения строительства создаваемого объекта
	// Является безопасным способом создания объекта, никак не влияет на геймплей если что-то там пойдет не так
	// При установке превью игровой объект смещается по оси Y в 1000, после окончания строительства Y восстанавливается
    private GameObject _previewInstance;

	/// <summary>
	/// Prefab id of the instance currently shown; CreateGameView compares against it to skip
	/// reloading the same state prefab.
	/// </summary>
	protected string _prefabId;
	// Точка эффекта, используется в анимациях объектов
	private Transform _effectPoint;

	/// <summary>
	/// Id of the most recent load request; a callback for any other id is discarded, so only the
	/// last state change wins.
	/// </summary>
	protected string _currentPrefabIdToLoad;

	// Модель игрового объекта
	protected T _model;

	// Маркер уничтожения, после него загрузка префабов отменяется
	protected bool _destroyed;
    protected bool _viewInitialized;
	protected bool _initStarted;
    protected Vector3? _previewPos ;

    protected EffectAnimationManager _effectManager;

    private readonly IServiceContainer _container;

    /// <summary>
    /// Starts as a no-op so Click can invoke it even before a subscriber is attached.
    /// </summary>
    private Action<MouseProxyEvent> _onClick = _ => { };

	// Эффекты различных объектов могут храниться тут
    protected Dictionary<string, ViewStateEffectManager> _viewEffects = new Dictionary<string, ViewStateEffectManager>();

    /// <summary>
    /// The model must be a T or the cast throws; handlers attached here are removed in Uninit.
    /// </summary>
    protected ObjectView(IObjectModel model, IServiceContainer container)
    {
        _model = (T) model;
        model.OnStateIdChanged += StateIdChangedHandler;
        model.OnViewStateIdChanged += ViewStateIdChangedHandler;

        _container = container;
    }

    public event Action<MouseProxyEvent> OnRelease;
    public event Action OnPrefabInstantiated;
    public event Action<IObjectView> OnSetGameView;
    public event Action<IObjectView> OnInitDone;

    IObjectModel IObjectView.Model
    {
        get { return Model; }
    }

	// Делегат нажатия на игровой объект
	public Action<MouseProxyEvent> OnClick
	{
	    get { return _onClick; }
	    set { _onClick = value; }
	}

	// Имя игрового объекта в зависимости от активного состояния
    public string Name
    {
        get { return _model != null ? _model.TypeId : _prefabId; }
    }

    public TService Use<TService>() where TService : class, IServiceBase
    {
        return _container.Use<TService>();
    }
    // Игровой объект
    public GameObject GameInstance
    {
        get { return _gameObject; }
    }


    // Установка геймового объекта
    protected virtual void SetGameInstance(GameObject gameObject)
    {
        // GetScripts runs on the old instance first so subclasses can collect state from it before
        // it is replaced.
        GetScripts(_gameObject);

        // The old instance is kept hidden until the new one is ready, then removed by DestroyTemp
        // in CreateGameView.
        _tempGameObject = _gameObject;

        _gameObject = gameObject;
        GetScripts(_gameObject);
    }

	// Если есть превью объекта -- показываем превью, иначе сам игровой объект
	// Превью убирается после окончания строительства зданий
    public GameObject CurrentInstance
    {
        get { return PreviewInstance ?? GameInstance; }
    }

	// Превью объекта
    public GameObject PreviewInstance
    {
        get { return _previewInstance; }
        set
        {
            _previewInstance = value;

            // Setting a preview lifts the real instance to y = 1000 so only one state shows;
            // RecoverHiddenView puts it back at y = 0.
            if (_previewInstance != null)
            {
                if (_gameObject != null)
                {
                    var pos = _gameObject.transform.position;
                    pos.y = 1000f;
                    _gameObject.transform.position = pos;
                }

                GetScripts(_previewInstance);
            }
        }
    }

    public T Model
    {
        get { return _model; }
    }

    public virtual void Destroy()
    {
        _destroyed = true;
        OnPrefabInstantiated = null;
        Uninit();
    }

	// Отписки от событий и удаление экземпляров
	protected void Uninit()
	{
        DestroyTemp();
		DestroyCurrent();
		DestroyPreview();

        _model.OnStateIdChanged -= StateIdChangedHandler;
        _model.OnViewStateIdChanged -= ViewStateIdChangedHandler;
    }

    /// <summary>
    /// done is called once after the first view is built and effects are created, then dropped.
    /// </summary>
    public virtual void Init(Action<IObjectView> done)
    {
        OnInitDone += done;
        CreateGameView(InitDone);
    }

    /// <summary>
    /// Effects are only built for views whose model has a non-zero ItemId.
    /// </summary>
    protected virtual void InitDone()
    {
        if (_model.ItemId != 0)
        {
            CreateGameViewEffects();
        }

        if (OnInitDone != null)
        {
            OnInitDone(this);
            // Cleared after firing so a later InitDone cannot notify the same callers twice.
            OnInitDone = null;
        }
        PrefabInstantiated();
    }

	// Оповещение о том, что игровой объект создан
    public void NotifyGameViewSetup()
    {
        if (OnSetGameView != null)
        {
            OnSetGameView(this);
        }

    }

    protected virtual void CreatePreview()
    {
    }

    public virtual bool Initialized
    {
        get { return GameInstance != null && _viewInitialized; }
    }

    /// <summary>
    /// Runs done now if the view is ready, otherwise queues it once; removing before adding keeps
    /// the same delegate from being queued twice.
    /// </summary>
    protected void WhenInstantiated(Action done)
    {
        if (Initialized)
        {
            done();
            return;
        }

        OnPrefabInstantiated -= done;
        OnPrefabInstantiated += done;
    }

    protected void PrefabInstantiated()
    {
        // Cleared before firing: a queued TryRecreateView calls this again when it completes at once.
        var handler = OnPrefabInstantiated;
        OnPrefabInstantiated = null;
        if (handler != null)
        {
            handler();
        }
    }

	// Получение всех скриптов манагеров, тут надо переопределять и добавлять новые
    protected virtual void GetScripts(GameObject obj)
    {
    }

    /// <summary>
    /// The destroy helpers null their fields so a second Uninit or Destroy call does nothing.
    /// </summary>
    protected void DestroyTemp()
    {
        DestroyViewObject(_tempGameObject);
        _tempGameObject = null;
    }

    protected void DestroyCurrent()
    {
        DestroyViewObject(_gameObject);
        _gameObject = null;
    }

    protected void DestroyPreview()
    {
        DestroyViewObject(PreviewInstance);
        PreviewInstance = null;
        // After the preview is removed, the game instance becomes current again, so subclass
        // references are rebound to it.
        GetScripts(GameInstance);
    }

    private void DestroyViewObject(GameObject obj)
    {
        if (obj == null) return;

        obj.transform.parent = null;
        
		// Objects on the IslandView layer are deactivated before destruction, because Destroy only
		// takes effect at the end of the frame.
		if(obj.gameObject.layer == LayerMask.NameToLayer("IslandView"))
			obj.gameObject.SetActive(false);

        GameObject.Destroy(obj);
    }

	// Возвращение игрового объекта из скрытой позиции
    protected void RecoverHiddenView()
    {
        if (_gameObject == null) return;

        var pos = _gameObject.transform.position;
        pos.y = 0f;
        _gameObject.transform.position = pos;
    }

	// События о том, что нажали/отпустили игровой объекты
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

	// Айдишник игрового объекта
    public virtual int ViewId
    {
        get
        {
            return _model.ItemId;
        }
    }

	// Обработка изменения состояния объекта
    protected virtual void StateIdChangedHandler(ObjectModelEvent _event)
    {
        // A state change is only acted on once the current view is ready; earlier changes wait on
        // OnPrefabInstantiated.
        WhenInstantiated(TryRecreateView);
    }

    protected virtual void ViewStateIdChangedHandler(ObjectModelEvent _event)
    {
        WhenInstantiated(TryRecreateView);
    }

	// Создание/переопределении старого игрового объекта, если это требуется
    protected void TryRecreateView()
    {
        CreateGameView(() =>
        {
            if (_model.ItemId != 0)
            {
                CreateGameViewEffects();
            }
            PrefabInstantiated();
        });
    }

    public virtual string StatePrefabId { get { return Model.DefinitionBase.ViewStates[Model.ViewStateId].Uri; } }

    // Инстанция созданая из префаба
    // Предполагается, что для каждого стейта для каждого игрового объекта -- будет свой префаб, который содержит в себе всю нужную информацию для отображения и работы объекты в этом состоянии
    protected virtual void CreateGameView(Action done)
    {
	    var prefabId = StatePrefabId;
        // The same prefab is never reloaded; done still runs so callers can refresh effects.
        if (_prefabId == prefabId)
        {
            done();
            return;
        }

        _viewInitialized = false;

        CreatePreview();

        _currentPrefabIdToLoad = prefabId;

        GetGameViewPrefab(prefabId, (_o) =>
        {
            // A newer state change has requested another prefab, so this result is dropped and
            // done is not called.
            if (_currentPrefabIdToLoad != prefabId)
            {
                DebugLogs.D.Log("Common", "Prefab \"" + prefabId + "\" is no longer needed");
                return;
            }

            if (_prefabId == prefabId)
            {
                done();
                return;
            }

            // An empty prefab id counts as initialized with no visual; the old instance is hidden.
            if (String.IsNullOrEmpty(prefabId))
            {
                if (_gameObject != null)
                {
                    _gameObject.SetActive(false);
                }
                DestroyPreview();
                _prefabId = prefabId;
                _viewInitialized = true;
                done();
                return;
            }

            SetGameInstance(CreateInstanceFromPrefab(_o));

            _prefabId = prefabId;

            _viewInitialized = true;
            // Order matters: the new instance is marked ready and unhidden before the preview and
            // the old instance are destroyed.
            RecoverHiddenView();

            DestroyPreview();

            DestroyTemp();

            done();
            
            NotifyGameViewSetup();
        });
    }

	// Эффекты текущего состояния модели
    protected virtual void CreateGameViewEffects()
    {
        if (SocialManager.Instance.MapState != MapSocialState.LOCAL_MAP)
        {
            return;
        }

        // Effects present in both the old and new state are reparented, not recreated, so they
        // keep running without a restart.
        List<string> viewEffects = _model.DefinitionBase.States[_model.StateId].ViewEffects;
        Dictionary<string, ViewStateEffectManager> effectView = new Dictionary<string, ViewStateEffectManager>();

        // Without an effect point no effects are built, and the old ones are kept as they are.
        if (EffectPoint == null) return;

        // Создание новых игровых эффектов, которые не удалось найти на сцене, и перемещение уже созданных игровых эффектов, которые только что были востребованы
        List<string> founded = new List<string>();

        foreach (string viewEffect in viewEffects)
        {
            if (_viewEffects.ContainsKey(viewEffect))
            {
                founded.Add(viewEffect);
                ViewStateEffectManager effect = _viewEffects[viewEffect];
                if (effect == null) continue;

                effectView.Add(viewEffect, effect);
                _viewEffects.Remove(viewEffect);
                effect.transform.parent = EffectPoint;
                effect.transform.localPosition = Vector3.zero;
            }
            else
            {
                GameObject effect = CreateEffect(viewEffect);
                effectView.Add(viewEffect, effect.GetComponent<ViewStateEffectManager>());
            
                if (_effectManager != null)
                {
                    _effectManager.TriggerEffect(viewEffect, true);
                }
            }
        }

        // Уничтожение игровых эффектов, которые отсутствуют в списке необходимых для данного отображения модели
        foreach (ViewStateEffectManager viewEffect in _viewEffects.Values)
        {
            if (viewEffect == null) continue;
        
            viewEffect.transform.parent = null;

            if (_effectManager != null)
            {
                // Instance names carry Unity's "(Clone)" suffix; it is stripped to get back the
                // effect id used in TriggerEffect.
                _effectManager.TriggerEffect(viewEffect.gameObject.name.Replace("(Clone)", String.Empty), false);
            }

            UnityEngine.Object.Destroy(viewEffect.gameObject);
        }

        _viewEffects = effectView;

        // start is the time since the state began and end the time left; for example now 1000,
        // start date 900 and expiry 1300 give start 100 and end 300.
        long now = (long)TimeProvider.Instance.GetTime();
        double start = now - Model.StateStartDate;
        double end = Model.StateExpiresDate - now;

		// Установка новых игровых эффектов в то состояние, в котором они должны находиться согласно времени состояния модели
        foreach (KeyValuePair<string,ViewStateEffectManager> viewEffect in _viewEffects)
        {
            ViewStateEffectManager viewEffectManager = viewEffect.Value;

            if (viewEffectManager == null) continue;
        
            // Only newly created effects are synced to the state time; reused ones already run on
            // their own timeline.
            if (!founded.Contains(viewEffect.Key))
            {
                viewEffectManager.EnableEffect(start, end);
            }
        }
    }

	//Точка где должен находиться данный игровой эффект -- предполагается, что игровые эффекты назначаются и обрабатываются посредствам префаба эффекта, который может содержать в том же префабе точку эффекта 
    protected virtual Transform EffectPoint
    {
        get
        {
            if (CurrentInstance == null)
            {
                return null;
            }

            // The cached point is looked up again whenever the current instance changes, for
            // example when a preview is shown or removed.
            if (_effectPoint == null || !_effectPoint.IsChildOf(CurrentInstance.transform))
            {
                _effectPoint = CurrentInstance.transform.Find("EffectPoint");
            }

            return _effectPoint;
        }
    }

	// Этот метод позволяет получить точку где будет находиться игровой объект, работает только в случае, когда есть точка эффекта, тип - легаси
    public bool GetHintPoint(out Vector3 result)
    {
        if (EffectPoint)
        {
            result = EffectPoint.position;
            return true;
        }
        else
        {
            result = Vector3.zero;
            return false;
        }
    }

	// Получение префаба игрового объекта из хранилища ресурсов
    protected void GetGameViewPrefab(string prefabId, Action<UnityEngine.Object> callback)
    {
        if (_destroyed)
        {
            DebugLogs.D.Log("Common", "Loading canceled 1");
            return;
        }

        if (String.IsNullOrEmpty(prefabId))
        {
            callback(null);
            return;
        }

        // Loading is asynchronous; _destroyed is checked again in the callback because the view
        // may be destroyed while it waits.
        ResourceStorage.Instance.GetUnsafe<UnityEngine.Object>(prefabId, (_o) =>
        {
            if (_destroyed)
            {
                DebugLogs.D.Log("Common", "Loading canceled 2");
                return;
            }

			if (_o == null)
			{
				throw new Exception("No prefab \"" + prefabId + "\" in storage");
	        }

            callback(_o);
        });
    }

	// Содание игрового объекта и установка его позиции в "нулевое пространство", чтобы на экране не отображалось одновременно два активных состояния
    protected virtual GameObject CreateInstanceFromPrefab(UnityEngine.Object prefab)
    {
        if (prefab == null) {
            throw new ArgumentNullException ("prefab");
        }
		// Instances are spawned far off at x = 100000 so the old and new states are never visible
		// together before repositioning.
		GameObject prefabGameObject = Use<Instantiator>().InstantiateAtRoot(prefab, new Vector3(100000f, 0f, 0f), Quaternion.identity);

        if (prefabGameObject == null)
        {
            throw new Exception("Can't create a game object from prefab \"" + prefab.name + "\"");
        }

        return prefabGameObject;
    }

	// Создание игрового эффекта в точке эффекта
    public virtual GameObject CreateEffect(string effectId)
    {
        UnityEngine.Object prefab = ResourceStorage.Instance.Get<UnityEngine.Object>(effectId);
        if (prefab == null)
        {
            throw new Exception("No prefab \"" + effectId + "\" in storage");
        }

        Transform effectPoint = EffectPoint;
        if (effectPoint == null)
        {
            throw new Exception("EffectPoint can't be null");
        }

		GameObject prefabGameObject = Use<Instantiator>().InstantiateAtParent(effectPoint, prefab);

        if (prefabGameObject == null)
        {
            throw new Exception("Can't create a game object from prefab \"" + effectId + "\"");
        }

        prefabGameObject.transform.parent = effectPoint;

        return prefabGameObject;
    }

	// Установка видимости для таймера объекта
    public virtual void SetTimerVisible(bool visible)
    {
        if (_viewEffects.ContainsKey("ProgressBarEffect"))
        {
            ProgressBarTimer progressBarTimer = _viewEffects["ProgressBarEffect"] as ProgressBarTimer;
            if (progressBarTimer != null)
            {
                progressBarTimer.SetTimerVisible(visible);
            }
        }
    }

	// Вернуть позицию точки эффекта игрового объекта, если есть
    public virtual void GetEffectPoint(Action<Vector3?> done)
    {
        WhenInstantiated( () =>
        {
            if (GameInstance == null)
            {
                done(null);
                return;
            }

            Transform effectPoint = null;

            // Walks up from the game instance through its parents until one has a direct child
            // named "EffectPoint".
            for (Transform effectRoot = GameInstance.transform; effectPoint == null && effectRoot != null; effectPoint = effectRoot.Find("EffectPoint"), effectRoot = effectRoot.parent) { }

            if (effectPoint != null)
            {
                done(effectPoint.position);
                return;
            }

            done(null);
        });
    }
}
