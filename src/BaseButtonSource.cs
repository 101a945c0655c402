/*
 * Shared base for timed HUD buttons. It holds icon, layout sprite, title, time-left, visibility
 * and order, and reports changes through a single PropertyChanged event that carries the property
 * name. Subclasses set these values in their Update override and react to taps in OnClick.
 * Unsubscribe is the hook for detaching any listeners a subclass attached.
 */
using System;
using UnityEngine;
#region using

#endregion using

public abstract class BaseButtonSource : ITimedButtonSource
{
    #region Fields

    private string _iconKey;
    private bool _isVisible;
    private string _layoutProgressKey;

    #endregion Fields

    #region Methods

    public event Action<ITimedButtonSource, string> PropertyChanged;

    protected virtual void OnPropertyChanged(string name)
    {
        // The handler is copied to a local first, so a listener removed between the null check and
        // the call cannot cause a null invocation.
        Action<ITimedButtonSource, string> action = this.PropertyChanged;
        if (action != null)
        {
            action(this, name);
        }
    }


    #endregion Methods

    #region Properties

    public string IconKey
    {
        get { return _iconKey; }
        protected set
        {
            // Only IconKey suppresses the notification when the value is unchanged.
            // LayoutSpriteName and IsVisible raise PropertyChanged on every assignment, even when
            // the value stays the same.
            if (value == _iconKey)
            {
                return;
            }

            _iconKey = value;

            OnPropertyChanged("IconKey");
        }
    }

    public string LayoutSpriteName
    {
        get { return _layoutProgressKey; }
        protected set
        {
            _layoutProgressKey = value;
            OnPropertyChanged("LayoutSpriteName");
        }
    }

    /// <summary>
    /// Defaults to false. A subclass overrides this to return true when its icon must be loaded
    /// rather than taken as a built-in key.
    /// </summary>
    public virtual bool LoadIcon
    {
        get { return false; }
     
    }

    public virtual string Title
    {
        get; 
        protected set;
    }

    public virtual string TimeLeft
    {
        get; 
        protected set;
    }

    public bool IsVisible
    {
        get { return _isVisible; }
        protected set
        {
            _isVisible = value;
            OnPropertyChanged("IsVisible");
        }
    }

    public int Order
    {
        get;
        protected set;
    }

    #endregion Properties

    #region ITimedButtonSource

    /// <summary>
    /// These no-op defaults let subclasses override only the hooks they need.
    /// </summary>
    public virtual void Update() { }
    
    public virtual void OnClick() { }

    public virtual void Unsubscribe() { }

    #endregion
}
