/*
 * Base for views bound to a view model of type T. SetViewModel attaches the model once, subscribes
 * to its property, action and list events, lets PrepareBindings register bindings, creates and
 * links view models for child views, then pushes all bound values into the view. Afterwards, model
 * events are dispatched by name to the registered property setters, view methods and list
 * handlers. Dispose disposes child views, then unsubscribes and disposes the model.
 * Reflection-built getters and setters are cached in static dictionaries.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Gui.CrossPromo;
using System.Linq;
using System.Reflection;
using System.Linq.Expressions;
using Guilds.Parsing;
using Tools;
using UnityEngine;
using UWP;

public abstract class ViewBaseForViewModel<T> : ViewBase, IView where T : class, IViewModel
{
    /// <summary>
    /// Set with the first view model and reused to create view models for child views.
    /// </summary>
    private IViewModelFactory _factory;

    private T _viewModel;
    /// <summary>
    /// Keyed by view-model property name; one name can map to several bindings, each run when that
    /// property changes.
    /// </summary>
    private MultiDictionary<string, BindingRecord<T>> _propertyBindings = new MultiDictionary<string, BindingRecord<T>>();
    /// <summary>
    /// Keyed by view-model method name, holding view methods invoked with the action's arguments.
    /// </summary>
    private MultiDictionary<string, Delegate> _actionBindings = new MultiDictionary<string, Delegate>();
    private MultiDictionary<string, ListBindingRecord<T>> _listBindings = new MultiDictionary<string, ListBindingRecord<T>>();

    /// <summary>
    /// Getter and Setter use object targets and values so one delegate type serves every property
    /// type.
    /// </summary>
    public delegate object Getter(object target);

    public delegate void Setter(object target, object value);

    public T ViewModel
    {
        get
        {
            // Throws instead of returning null, so use before SetViewModel fails with the view
            // type and object in the message.
            if (!ContainsViewModel)
            {
                throw new NullReferenceException(string.Format("Trying to use ViewModel before init {0} {1}", GetType(), gameObject));
            }
            return _viewModel;
        }
    }

    public IViewModel GetViewModel()
    {
        return _viewModel;
    }

    public void SetViewModel(IViewModel model, IViewModelFactory factory, bool fillForChildren = true)
    {
        var shouldRefreshBindings = false;
        // Only the first model is taken; later calls keep the existing one but can still fill
        // child views.
        if (!ContainsViewModel)
        {
            _factory = factory;
            // No model is held yet at this point, so this only clears any previously registered
            // bindings.
            ReleaseOldViewModel();
            _viewModel = (T)model;

            _viewModel.OnPropertyChanged += ViewModelOnPropertyChanged;
            model.OnActionInvoked += ViewModelOnActionInvoked;
            model.OnListChanged += ViewModelOnListChanged;

            shouldRefreshBindings = true;

            // Bindings are registered after the model is set, since BindAction checks delegate
            // targets against ViewModel.
            PrepareBindings();
        }

        // Child views receive their models before this view's bindings are first executed.
        if (fillForChildren && ViewType != ViewType.Scenario)
        {
            FillViewModelsForChildren();
        }

        if (shouldRefreshBindings)
        {
            RefreshBingings();
        }
    }

    private void RefreshBingings()
    {
        // The model can suppress the initial push; later property events still run bindings,
        // because the change handler does not check this flag.
        if (ViewModel.CanRefreshBingings == false)
        {
            return;
        }

        _propertyBindings.ForEach(a =>
        {
            a.Value.ForEach(b =>
            {
                // A failing binding is caught so the remaining ones still run; the exception is
                // logged only when the config reports debug mode.
                try
                {
                    b.Execute(this, ViewModel);
                }
                catch (Exception e)
                {
                    if (this.Use<IConfig>().IsDebug)
                    {
                        DebugLogs.D.LogWarning("Binding",
                            string.Format("possible use binding {0} for not existing element; {1}", a.Key,
                                e.ToString().Replace("ception", "-------")));
                    }
                }
            });
        });

        // List bindings are initialized from the model after all property bindings have run.
        _listBindings.Values.ForEach(p => p.Initialize(ViewModel));
    }

    public Type ViewModelType { get { return typeof (T); } }

    public bool ContainsViewModel { get { return _viewModel != null; } }

    protected void FillViewModelsForChildren()
    {
        // Collects the models of every IView on this object and its ancestors, inactive ones
        // included, as parents for the new child models.
        var parents = GetComponentsInParent(typeof(IView), true).OfType<IView>().Where(p=>p.ContainsViewModel).Select(p=>p.GetViewModel()).ToList();
        FillForCurrentTransform(transform, parents);
    }

    /// <summary>
    /// Walks the hierarchy depth first. Each view without a model gets one from the factory, linked
    /// both ways to every collected parent. Views that already have a model are skipped and do not
    /// become parents, though their children are still visited.
    /// </summary>
    protected void FillForCurrentTransform(Transform currentTransform, List<IViewModel> parents)
    {
        List<IViewModel> resultList = null;
        var viewsOnChild = currentTransform.GetComponents(typeof(IView));
        for (int i = 0; i < viewsOnChild.Length; i++)
        {
            var view = (IView) viewsOnChild[i];

            if (view.ContainsViewModel)
                continue;

            view.SetContainer(_container);
            var vm = _factory.CreateViewModel(view.ViewModelType);
            // Passing false keeps the child from filling its own subtree, since this recursion
            // already covers it.
            view.SetViewModel(vm, _factory, false);

            foreach (var parent in parents)
            {
                parent.AddChild(vm);
                vm.AddParent(parent);
            }

            if (resultList == null)
            {
                resultList = new List<IViewModel>();
            }

            resultList.Add(vm);
        }

        List<IViewModel> childParents = null;

        if (resultList != null)
        {
            // Example: new model c on this transform with parents [a, b] gives [c, a, b] for the
            // children.
            childParents = resultList;
            childParents.AddRange(parents);
        }
        else
        {
            childParents = parents;
        }

        foreach (Transform childTransform in currentTransform)
        {
            FillForCurrentTransform(childTransform, childParents);
        }
    }

    private void ReleaseOldViewModel()
    {
        if (_viewModel != null)
        {
            _viewModel.OnPropertyChanged -= ViewModelOnPropertyChanged;
            _viewModel.OnActionInvoked -= ViewModelOnActionInvoked;
            _viewModel.OnListChanged -= ViewModelOnListChanged;
            _viewModel.Dispose();
        }

        _propertyBindings.Clear();
        _actionBindings.Clear();
        _listBindings.Clear();
    }

    protected sealed override void OnDestroy()
    {
        base.OnDestroy();
        ReflectUtils.Null(_viewModel);
    }

    protected virtual void PrepareBindings()
    {
    }

    private void ViewModelOnPropertyChanged(string propertyName)
    {
        // The event carries only a name; each binding re-reads the property value through its
        // getter.
        _propertyBindings[propertyName].ForEach(a => a.Execute(this, ViewModel));
    }

    private void ViewModelOnActionInvoked(string actionName, object[] args)
    {
        // Arguments go through DynamicInvoke, so their count and types must match the bound view
        // method at run time.
        _actionBindings[actionName].ForEach(p => p.DynamicInvoke(args));
    }

    private void ViewModelOnListChanged(ListChangedEventArgs eventargs)
    {
        _listBindings[eventargs.PropertyName].ForEach(p => p.Execute(ViewModel, eventargs));
    }

    public sealed override void Dispose()
    {
        // Repeat calls return early, so a view already disposed by a parent view is not processed
        // twice.
        if(IsDisposed)
            return;

        base.Dispose();

        if (_container != null)
        {
            var timersService = _container.Use<ITimersService>();
            if (timersService != null)
            {
                timersService.TryRelease(this);
            }
        }

        // Gathers undisposed views in the whole subtree, inactive objects included, but excludes
        // every view on this same GameObject.
        var subViews = transform.GetComponentsInChildren<IView>(true)
            .Where(p => !p.IsDisposed)
            .OfType<Component>()
            .Where(p => p != null && !ReferenceEquals(p.gameObject, gameObject))
            .OfType<IView>()
            .ToArray();

        foreach (var view in subViews)
        {
            view.Dispose();
        }

        // Runs last, after child views are disposed, unsubscribing from and disposing the model.
        ReleaseOldViewModel();
    }

    /// <summary>
    /// Registers a one-way binding from a view-model property to a view property, both given as
    /// member lambdas such as () =&gt; Title and vm =&gt; vm.Name; the key is the view-model
    /// property name.
    /// </summary>
    protected void Bind<TValue>(Expression<Func<TValue>> viewPropertyExpression,
        Expression<Func<T, TValue>> viewModelPropertyExpression)
    {
        var viewPropertyName = GetPropertyName(viewPropertyExpression);
        var vmPropertyName = GetPropertyName(viewModelPropertyExpression);
        var getProp = VmGetterForProperty(vmPropertyName);
        var setProp = ViewSetterForProperty(viewPropertyName);

        _propertyBindings.Add(vmPropertyName, new BindingRecord<T>(setProp, getProp));
    }

    protected void BindList<TValue>(Expression<Func<T, IList<TValue>>> viewListExpression,
        Action<int, TValue> added, Action<int, TValue> removed, Action<Func<TValue, int>> sorted)
    {
        var vmPropertyName = GetPropertyName(viewListExpression);
        var getProp = VmGetterForProperty(vmPropertyName);

        Action<int, object> addedWrap = null;

        if (added != null)
        {
            // List handlers receive items as object and cast them back to TValue.
            addedWrap = (i, p) => added(i, (TValue)p);
        }

        Action<int, object> removedWrap = null;

        if (removed != null)
        {
            removedWrap = (i, p) => removed(i, (TValue)p);
        }

        Action<Func<object, int>> sortedWrap = null;

        if (sorted != null)
        {
            // Turns the object-based ordering function supplied by the list binding into a
            // TValue-based one for the typed callback.
            sortedWrap = p => sorted(x=>p(x));
        }

        _listBindings.Add(vmPropertyName, new ListBindingRecord<T>(getProp, addedWrap, removedWrap, sortedWrap));
    }

    protected void BindAction(Action viewAction, Action viewModelAction)
    {
        BindActionInner(viewAction, viewModelAction);
    }

    /// <summary>
    /// Static per closed generic type T. View-model getters are keyed by member name; view setters
    /// are keyed by view type and member name.
    /// </summary>
    private static Dictionary<string, Getter> _cachedOpenVmGetters = new Dictionary<string, Getter>();
    private static Dictionary<string, Setter> _cachedOpenViewSetters = new Dictionary<string, Setter>();

    private void BindActionInner(Delegate viewAction, Delegate viewModelAction)
    {

        // Multicast delegates are rejected: each side must wrap exactly one method.
        if (viewAction.GetInvocationList().Length != 1)
        {
            throw new ArgumentException("View action should be a method!");
        }
        // The view method must belong to this view instance.
        if (!ReferenceEquals(viewAction.Target, this))
        {
            throw new ArgumentException("View action should target current view!");
        }

        if (viewModelAction.GetInvocationList().Length != 1)
        {
            throw new ArgumentException("ViewModel action should be a method!");
        }
        // Reading ViewModel here means BindAction works only once a model is set, as during
        // PrepareBindings.
        if (!ReferenceEquals(viewModelAction.Target, ViewModel))
        {
            throw new ArgumentException("ViewModel action should target current viewModel!");
        }

        // Keyed by method name only, so overloads sharing a name share the key.
        _actionBindings.Add(viewModelAction.Method().Name, viewAction);
    }

    private string GetPropertyName(LambdaExpression lambdaExpression)
    {
        // When the body is a conversion, such as boxing or an implicit cast, the member access is
        // its operand.
        var memberExpression = lambdaExpression.Body as MemberExpression;
        if (memberExpression == null)
        {
            var unaryExpression = ((UnaryExpression) lambdaExpression.Body);
            memberExpression = unaryExpression.Operand as MemberExpression;
        }
        if (memberExpression == null)
        {
            DebugLogs.D.LogError("Binding", "PropertyChanged can't extract property name from " + lambdaExpression);
            return null;
        }

        return memberExpression.Member.Name;
    }

    private Getter VmGetterForProperty(string name)
    {
        Getter prop;
        // Built once per property name, then shared by every view with the same T.
        if (!_cachedOpenVmGetters.TryGetValue(name, out prop))
        {
            // Searches T and its base types, including non-public and static members.
            var propInfo = TryGetProp(typeof(T), name);
            if (!propInfo.CanRead)
            {
                DebugLogs.D.LogError("Binding", string.Format("Property '{0}' of type '{1}' has no getter!", propInfo.Name, propInfo.DeclaringType));
            }

            var methodInfo = propInfo.GetGetMethod(true);
            // build open delegate with type of method declaring type and return type
            var funcType = typeof(Func<,>).MakeGenericType(propInfo.DeclaringType, propInfo.PropertyType);

            var openGetterDelegate = UWPWrapper.CreateDelegate(funcType, null, methodInfo);

            //build closed getter
            prop = target => openGetterDelegate.Method().Invoke(target, null);

            _cachedOpenVmGetters.Add(name, prop);
        }

        return prop;
    }

    private Setter ViewSetterForProperty(string name)
    {
        Setter prop;
        // The concrete view type is part of the key, since views sharing T can declare different
        // properties with the same name.
        var cacheKey = GetType().AssemblyQualifiedName + ":" + name;
        if (!_cachedOpenViewSetters.TryGetValue(cacheKey, out prop))
        {
            var propInfo = TryGetProp(GetType(), name);
            if (!propInfo.CanWrite)
            {
                DebugLogs.D.LogError("Binding", string.Format("Property '{0}' of type '{1}' has no setter!", propInfo.Name, propInfo.DeclaringType));
            }

            var methodInfo = propInfo.GetSetMethod(true);
            var actionType = typeof(Action<,>).MakeGenericType(propInfo.DeclaringType, propInfo.PropertyType);
            var openSetterDelegate = UWPWrapper.CreateDelegate(actionType, null, methodInfo);

            //build closed setter
            prop = (target, value) => openSetterDelegate.Method().Invoke(target, new[] { value });

            _cachedOpenViewSetters.Add(cacheKey, prop);
        }

        return prop;
    }

    private PropertyInfo TryGetProp(Type type, string name)
    {
        if (type == null)
            return null;

        var props = type.GetProperty(name,
                                     BindingFlags.Static | BindingFlags.Public | BindingFlags.Instance |
                                     BindingFlags.NonPublic);

        // Falls back to the base type when nothing is found on the type itself; recursion ends
        // once the type is null.
        return props ?? TryGetProp(type.BaseType(), name);
    }

    /// <summary>
    /// The explicit interface member forwards to the inherited SetContainer.
    /// </summary>
    void IView.SetContainer(IServiceContainer container)
    {
        SetContainer(container);
    }

    bool IView.IsDisposed
    {
        get { return IsDisposed; }
    }
}
