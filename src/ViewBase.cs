/*
 * Base for views that owns their per-frame update, eased values, button event mappings and
 * tutorial registrations. Dispose tears all of these down at most once. Services are resolved from
 * a container given through SetContainer, so the service properties and Use need that call first.
 * Update handles the one-frame skip, then queued next-tick actions, then registered animations,
 * and LateUpdate runs a one-shot hook on request. Dispose, reached directly or from OnDestroy,
 * notifies the scenario service, calls OnDispose, then releases events, coroutines and animations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Базовый класс всех окон и прочих вещей на экране (включая игровые объекты, но не только)
/// </summary>
public abstract class ViewBase : MonoBehaviour, IDisposable
{
    public abstract ViewType ViewType { get; }

    [HideInInspector]
    public ViewBase Next;

    /// <summary>
    /// Also the prefix under which every tutorial object of this view is registered and
    /// unregistered.
    /// </summary>
    [NonSerialized]
    public string PrefabName;

    protected IServiceContainer _container;
    private bool _isSkipFirstCycle;

    /// <summary>
    /// Multicast delegate that runs on the next Update that is not a skipped frame, then is
    /// cleared. Subclasses combine actions into it with +=.
    /// </summary>
    protected Action ActionsForNextTick;

    private readonly List<DoubleAnimation> _animations = new List<DoubleAnimation>();

    /// <summary>
    /// Created by the field initializer, so each view instance gets its own map.
    /// </summary>
    protected EventMap Events = EventMapManager.Instance.CreateEventMap();

    protected IDataCenter DataCenter
    {
        get { return _container.Use<IDataCenter>(); }
    }

    protected IToolManager ToolManager
    {
        get { return _container.Use<IToolManager>(); }
    }

    protected IGameCamera GameCamera
    {
        get { return _container.Use<IGameCamera>(); }
    }

    protected ICameraPlaneMover CameraPlaneMover
    {
        get { return _container.Use<ICameraPlaneMover>(); }
    }

    protected IMapView MapView
    {
        get { return _container.Use<IMapView>(); }
    }

    protected IQuestHintAction QuestHintAction
    {
        get { return _container.Use<IQuestHintAction>(); }
    }

    protected ISwitchRoomController mSwitchRoomController
    {
        get { return _container.Use<ISwitchRoomController>(); }
    }
    /// <summary>
    /// Null when no container is set or no GUI manager is registered. Tutorial registration then
    /// does nothing.
    /// </summary>
    protected TutorialObjectRegister TutorialObjectRegister
    {
        get
        {
            return _container != null && _container.IsRegistred<IGuiManager>() ? _container.Use<IGuiManager>().TutorialObjectRegister : null;
        }
    }

    public virtual void LateUpdate()
    {
        // Several EnableOnceLateUpdateCall calls before the next LateUpdate still produce a single
        // OnOnceLateUpdate.
        if (_onceLateUpdate)
        {
            _onceLateUpdate = false;
            OnOnceLateUpdate();
        }
    }

    private bool _onceLateUpdate;

    public void EnableOnceLateUpdateCall()
    {
        _onceLateUpdate = true;
    }

    protected virtual void OnOnceLateUpdate()
    {
    }

    public Action<ViewBase> CloseHandler { get; set; }
    public bool IsDisposed { get; private set; }

    /// <summary>
    /// Этот метод может вызывать методы других сервисов для сброса событий.
    /// </summary>
    public virtual void Dispose()
    {
        // IsDisposed is set first, so a reentrant call, such as OnDestroy after an explicit
        // Dispose, returns here. Exceptions from the scenario notification or OnDispose are logged
        // with the UI path and swallowed, so ReleaseOldEvents and the animation clear always run.
        if (IsDisposed)
        {
            return;
        }
        IsDisposed = true;
        try
        {
            if (_container != null)
            {
                this.Use<IScenarioService>().OnViewDestroyed(this);
            }
            OnDispose();
        }
        catch (Exception e)
        {
            DebugLogs.D.LogException("Common", e, gameObject);
            DebugLogs.D.LogUiPath(gameObject);
        }
        ReleaseOldEvents();
        _animations.Clear();
    }

    /// <summary>
    /// From and To both default to 0, so callers pass a range for the value to move. The animation
    /// advances from the next Update and is dropped once complete.
    /// </summary>
    protected DoubleAnimation RegisterAnimation(double duration, double from = 0d, double to = 0d, EasingMode mode = EasingMode.EaseOut, Action onComplete = null, DoubleAnimation.DoubleAnimationEvent onValueChanged = null)
    {
        var animation = new DoubleAnimation(from, to, duration, mode, onComplete, onValueChanged);
        _animations.Add(animation);
        return animation;
    }

    protected void StopAnimation(DoubleAnimation.DoubleAnimationEvent onValueChanged, DoubleAnimation.StopMode stopMode)
    {
        // Matching is by callback identity, so every animation sharing that callback is stopped.
        // Kill drops them with no callbacks fired. Complete and Revert fire the value callback,
        // and Complete also fires onComplete. The snapshot lets removal happen after the loop.
        var animations = _animations.Where(p => p.HasOnValueChanged(onValueChanged)).ToList();
        foreach (var anim in animations)
        {
            switch (stopMode)
            {
                case DoubleAnimation.StopMode.Kill:
                    break;
                case DoubleAnimation.StopMode.Complete:
                    anim.Complete();
                    break;
                case DoubleAnimation.StopMode.Revert:
                    anim.Revert();
                    break;
                default:
                    throw new ArgumentOutOfRangeException("stopMode", stopMode, null);
            }
        }
        animations.ForEach(p => _animations.Remove(p));
    }

    /// <summary>
    /// При создании объектов через Instantiate нельзя скипнуть фрейм.
    /// Поэтому для создаваемого таким способом объекта этот метод не нужен,
    /// а для создаваемого через пулл - необходим.
    /// </summary>
    public void SkipFirstCycle()
    {
        // The flag makes the next Update reactivate the view and return early, skipping queued
        // actions and animations for that frame.
        Disabler.SetActive(this, false);
        _isSkipFirstCycle = true;
    }

    public virtual void OnFocuse()
    {
    }

    public virtual void OnBlur()
    {
    }

    public virtual void Update()
    {
        if (_isSkipFirstCycle)
        {
            _isSkipFirstCycle = false;
            Disabler.SetActive(this, true);
            return;
        }

        if (ActionsForNextTick != null)
        {
            ActionsForNextTick();
            ActionsForNextTick = null;
        }

        // Completed animations are pruned before this frame's updates, so one that completes
        // inside its own Update is dropped on the following frame.
        _animations.RemoveAll(x => x.IsComplete);
        foreach (var animation in _animations)
        {
            // Time.deltaTime is scaled by Unity's timeScale, so animations pause when timeScale is
            // 0.
            animation.Update(Time.deltaTime);
        }
    }

    public void SetContainer(IServiceContainer container)
    {
        _container = container;
    }

    public virtual void SwitchRoomCompleted()
    {

    }

    protected void RegisterTutorialObject(string key, GameObject go)
    {
        if (TutorialObjectRegister != null)
        {
            TutorialObjectRegister.RegisterObject(PrefabName, key, go);
        }
    }

    protected void UnregisterTutorialObject(string key)
    {
        if (TutorialObjectRegister != null)
        {
            TutorialObjectRegister.UnregisterObject(PrefabName, key);
        }
    }

    public virtual void Close()
    {
        // Each handler is invoked separately, so an exception in one is logged and the remaining
        // handlers still run. Close does not dispose the view itself.
        if (CloseHandler != null && !IsDisposed)
        {
            foreach (var @delegate in CloseHandler.GetInvocationList())
            {
                try
                {
                    @delegate.DynamicInvoke(this);
                }
                catch (Exception e)
                {
                    DebugLogs.D.LogException("Common", e, gameObject);
                    DebugLogs.D.LogUiPath(gameObject);
                }
            }
        }
    }

    public virtual void OnCreate()
    {
        // A disposed view refuses to be created again, because Dispose cannot be undone.
        if (IsDisposed)
        {
            throw new InvalidOperationException("Who wants to reuse disposed object?");
        }
    }

    /// <summary>
    /// Вытащить оттуда регистратор окна с заранее заданным префиксом (равным имени
    /// префаба этого окна)
    /// </summary>
    protected Registrator CreateRegistrator()
    {
        // The registrator keeps the register it gets at this call. A null register, with no
        // container or GUI manager yet, makes it do nothing for its whole life.
        return new Registrator(TutorialObjectRegister, PrefabName);
    }

    protected virtual void OnDispose()
    {
    }

    /// <summary>
    /// Этот метод может вызывать методы других сервисов для сброса событий.
    /// </summary>
    protected virtual void ReleaseOldEvents()
    {
        // Stops coroutines, drops every tutorial object under this prefab name, and removes every
        // callback mapped through Events.
        StopAllCoroutines();
        if (TutorialObjectRegister != null)
        {
            TutorialObjectRegister.UnregisterObjects(PrefabName);
        }
        Events.UnmapAll();
    }

    protected virtual void OnDestroy()
    {
        Dispose();
    }

    public void AddButtonAction(UIButton button, EventDelegate.Callback callback)
    {
        // Goes through Events, so the same callback added twice fires once, and Dispose removes
        // it.
        Events.Map(button.onClick, callback);
    }

    public void AddButtonAction(LabeledButton button, EventDelegate.Callback callback)
    {
        Events.Map(button.Button.onClick, callback);
    }


    protected TQ Use<TQ>()
        where TQ : class, IViewService
    {
        // There is no null check, so calling this before SetContainer throws.
        return _container.Use<TQ>();
    }

    /// <summary>
    /// Registers tutorial objects under a fixed prefix, building each key by placing the id into a
    /// format string that starts as "{0}".
    /// </summary>
    public class Registrator
    {
        private readonly string mPrfix;
        private readonly TutorialObjectRegister mRegister;

        private string mKeyPrefix = "{0}";

        public Registrator(TutorialObjectRegister register, string prfix)
        {
            mRegister = register;
            mPrfix = prfix;
        }

        /// <summary>
        /// Регистрируем обджект
        /// </summary>
        public void RegisterObject(string id, GameObject go)
        {
            if (mRegister != null)
            {
                mRegister.RegisterObject(mPrfix, string.Format(mKeyPrefix, id), go);
            }
        }

        /// <summary>
        /// Унегистрируем обджект
        /// </summary>
        public void Unregister(string id)
        {
            if (mRegister != null)
            {
                mRegister.UnregisterObject(mPrfix, string.Format(mKeyPrefix, id));
            }
        }

        /// <summary>
        /// Добавить еще один префикс
        /// </summary>
        public void AddToKeyPrefix(string subPrefix)
        {
            // The sub-prefix replaces the slot, so it must contain {0} to keep a place for ids.
            // Example: "slot_{0}" turns the id "3" into "slot_3". A sub-prefix without {0} makes
            // every id produce the same key.
            mKeyPrefix = string.Format(mKeyPrefix, subPrefix);
        }
    }
}
