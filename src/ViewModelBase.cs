/*
 * Base for the view models here. It resolves services from a container, builds a Binder from the
 * model binding service, and keeps parent and child links between view models. Subclasses raise
 * property, list and action notifications by passing lambdas, and the member name in each lambda
 * becomes the event's property name. Child view models are created through the factory given at
 * construction. Dispose acts once: it releases this instance's timers, its event subscriptions and
 * the Binder, and then calls the OnDispose hook.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using Assets.Scripts.Gui.CrossPromo;
using Guilds.Parsing;
using UnityEngine;
using DebugLogs;

public class ViewModelBase : IDisposable, IListNotifier, IPropertyChanged, IActionInvoker, IViewModel
{
    #region Events

    public event PropertyEventHandler OnPropertyChanged;

    public event ActionEventHandler OnActionInvoked;

    public event ListEventHandler OnListChanged;

    public event ListEventHandler CollectionChanged;

    #endregion

    #region Properties

    public bool IsDisposed { get; private set; }

    /// <summary>
    /// These are sets, so a link added twice is stored once. AddParent adds silently, while
    /// AddChild logs a warning for a duplicate.
    /// </summary>
    readonly HashSet<IViewModel> _parents = new HashSet<IViewModel>();

    public HashSet<IViewModel> Parents { get { return _parents; } }

    readonly HashSet<IViewModel> _children = new HashSet<IViewModel>();

    public HashSet<IViewModel> Children
    {
        get { return _children; }
    }

    protected Binder Binder { get; private set; }

    public virtual bool CanRefreshBingings
    {
        get { return true; }
    }

    #endregion

    #region Initialization

    public ViewModelBase(IServiceContainer container, IViewModelFactory factory)
    {
        IsDisposed = false;
        _container = container;
        _viewModelFactory = factory;

        // Use relies on _container, so the container must be assigned before this line.
        Binder = new Binder(Use<IModelBindingService>());
    }
    #endregion

    #region Hierarchy Methods

    public void AddChild(IViewModel child)
    {
        if (!_children.Contains(child))
        {
            _children.Add(child);
        }
        else
        {
            D.LogWarning("View", "View " + GetType() + " already have child " + child.GetType());
        }
    }

    public void AddParent(IViewModel parent)
    {
        _parents.Add(parent);
    }

    /// <summary>
    /// Searches depth first: each direct parent is checked for T, then that parent's own ancestors,
    /// before the next parent. Parents is a HashSet, so the order among parents is not fixed.
    /// </summary>
    public T FindParent<T>()
        where T : class, IViewModel
    {
        foreach (var parent in Parents)
        {
            var viewmodel = parent as T;

            if (viewmodel != null)
            {
                return viewmodel;
            }

            var viewmodelBase = parent as ViewModelBase;

            viewmodel = viewmodelBase.FindParent<T>();

            if (viewmodel != null)
            {
                return viewmodel;
            }
        }

        return null;
    }
    #endregion

    #region Service Methods
    protected T Use<T>()
        where T : class, IServiceBase
    {
        return _container.Use<T>();
    }
    #endregion

    #region Notify Methods

    /// <summary>
    /// For example, PropertyChanged(() =&gt; Offer) raises "Offer". Nothing happens if no handler
    /// is attached.
    /// </summary>
    protected void PropertyChanged(Expression<Func<object>> propertyExpression)
    {
        var propertyName = GetPropertyName(propertyExpression);

        if (OnPropertyChanged != null)
        {
            OnPropertyChanged(propertyName);
        }
    }

    protected void ItemAdded<TValue>(Expression<Func<IList<TValue>>> listExpression, TValue item, int index)
    {
        var propertyName = GetPropertyName(listExpression);

        if (OnListChanged != null)
        {
            OnListChanged(new ListChangedEventArgs
            {
                Event = ListChangedEvent.Added,
                PropertyName = propertyName,
                Index = index,
                Item = item
            });
        }
    }

    protected void ItemRemoved<TValue>(Expression<Func<IList<TValue>>> listExpression, TValue item, int index)
    {
        var propertyName = GetPropertyName(listExpression);

        if (OnListChanged != null)
        {
            OnListChanged(new ListChangedEventArgs
            {
                Event = ListChangedEvent.Removed,
                PropertyName = propertyName,
                Index = index,
                Item = item
            });
        }
    }

    protected void ListSorted<TValue>(Expression<Func<IList<TValue>>> listExpression)
    {
        var propertyName = GetPropertyName(listExpression);

        if (OnListChanged != null)
        {
            OnListChanged(new ListChangedEventArgs
            {
                Event = ListChangedEvent.Sorted,
                PropertyName = propertyName
            });
        }
    }

    protected void InvokeAction(Action action)
    {
        if (OnActionInvoked != null)
        {
            // Sends the action's method name with an empty argument array.
            OnActionInvoked(UWP.UWPWrapper.Method(action).Name, new object[0]);
        }
    }

    #endregion

    #region Helper Methods

    /// <summary>
    /// For a value-type member, the lambda's body boxes the member access to object inside a
    /// Convert UnaryExpression. For example, () =&gt; Size for an int is unwrapped through the
    /// unary branch.
    /// </summary>
    string GetPropertyName(LambdaExpression lambdaExpression)
    {
        var memberExpression = lambdaExpression.Body as MemberExpression;

        if (memberExpression == null)
        {
            // This cast throws when the body is neither a member access nor a unary expression,
            // such as a method call.
            var unaryExpression = (UnaryExpression)lambdaExpression.Body;
            memberExpression = unaryExpression.Operand as MemberExpression;
        }

        // A unary body whose operand is not a member access logs a warning and gives a null name.
        if (null == memberExpression)
        {
            D.LogWarning("View", "PropertyChanged can't extract property name from " + lambdaExpression);

            return null;
        }

        return memberExpression.Member.Name;
    }
    #endregion

    public T CreateChildViewModel<T>() where T:class, IViewModel
    {
        return _viewModelFactory.CreateViewModel<T>();
    }

    public IViewModel CreateChildViewModel(Type t)
    {
        return _viewModelFactory.CreateViewModel(t);
    }

    protected readonly IServiceContainer _container;
    protected IViewModelFactory _viewModelFactory;

    protected virtual void OnDispose()
    {

    }

    public void Dispose()
    {
        // Repeated calls return here and do nothing.
        if (IsDisposed)
            return;

        if (_container != null)
        {
            var timers = this.Use<ITimersService>();
            if (timers != null)
            {
                timers.TryRelease(this, null);
            }

            this.Use<IEventDispatcher>().Unsubscribe(this);
        }

        Binder.Release();
        // IsDisposed is set before OnDispose runs, so overrides already see the instance as
        // disposed.
        IsDisposed = true;
        OnDispose();
    }
}
