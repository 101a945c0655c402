/*
 * Base view model for timed buttons on the main screen. On construction it subscribes to the
 * timers service with an interval of 500. Each tick re-raises change notifications for the
 * properties that vary over time, then reports the button's visibility to the parent main screen
 * view model. Subclasses supply the icon key, title, time text, visibility and click action.
 */
using System;
using System.Linq;
using Assets.Scripts.Gui.CrossPromo;
using UnityEngine;

public abstract class TimeRangedButtonViewModel : ViewModelBase, ITimeRangedButtonViewModel
{
    public TimeRangedButtonViewModel(IServiceContainer container, IViewModelFactory factory)
        : base(container, factory)
    {
        RecreateTimers();
    }

    public virtual string LayoutSpriteName
    {
        get { return Constants.DEFAULT_TIME_RANGED_BUTTON_LAYOUT; }
    }

    public virtual string BackgroundSpriteName
    {
        get { return Constants.DEFAULT_TIME_RANGED_BUTTON_BACKGROUND; }
    }

    protected abstract string IconKey { get; }

    protected virtual bool LoadIcon
    {
        get { return false; }
    }

    public abstract string Title { get; }
    
    public abstract string TimeLeft { get; }

    public virtual Color TimeColor
    {
        get
        {
            return Constants.Styles.Colors.DefaultTimeRangedTimerTextColor;
        }
    }

    public virtual UILabel.Effect EffectStyle
    {
        get
        {
            return Constants.Styles.LabelEffects.DefaultTimeRangedTimerTextEffect;
        }
    }

    public int Order
    {
        get { return 0; }
    }

    public abstract bool IsVisible { get; }

    private void UpdateVisibility()
    {
        // Single throws unless exactly one ScreenMainViewModel is among the parents, so this view
        // model must be attached under one before the first tick.
        Parents.OfType<ScreenMainViewModel>().Single().OnTimeRangedButtonVisibilityChanged(this);
    }

    private void RecreateTimers()
    {
        // Releasing any existing subscription for this object first keeps OnTick from being
        // registered twice.
        Use<ITimersService>().TryRelease(this);

        Use<ITimersService>().Subscribe(500, OnTick);
    }

    private void OnTick()
    {
        Invalidate();
    }

    /// <summary>
    /// TimeColor, EffectStyle and BackgroundSpriteName are not re-notified, so changes to them in
    /// subclasses are not pushed on ticks.
    /// </summary>
    public void Invalidate()
    {
        PropertyChanged(() => IconInfo);
        PropertyChanged(() => LayoutSpriteName);
        PropertyChanged(() => Title);
        PropertyChanged(() => TimeLeft);
        PropertyChanged(() => IsVisible);
        UpdateVisibility();
    }

    public abstract void OnClick();

    public IconInfo IconInfo
    {
        // A new IconInfo is built on every read from LoadIcon and IconKey.
        get { return new IconInfo(LoadIcon, IconKey); }
    }
}
