using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MapView : ServiceBase, IMapView
{
	// Все игровые объекты на карте
    protected readonly Dictionary<int, IObjectView> MapObjects = new Dictionary<int, IObjectView>();

	// Объекты с данными айдишниками пропускаем и позволяем для взаимодействия
    protected readonly InputFilter<int> _filter = new InputFilter<int>();
    public InputFilter<int> Filter
    {
        get { return _filter; }
    }

	// Все игровые объекты на карте
    public int[] Items
    {
        get
        {
            int[] mapObjects = new int[MapObjects.Count];
            MapObjects.Keys.CopyTo(mapObjects, 0);

            return mapObjects;
        }
    }

	// Добавление объекта в массив хранения игровых объектов
    public void AddObjectView(IObjectView view)
    {
        if (view == null) return;

        // View ids must be unique; adding a second view with the same ItemId throws.
        if (MapObjects.ContainsKey(view.ViewId))
        {
            throw new ArgumentException("View with name \"" + view.ViewId + "\" already added to the view list!");
        }

        view.OnClick += ClickMapObjectView;
        view.OnRelease += ReleaseMapObjectView;

        MapObjects[view.ViewId] = view;
    }

	// Удаление объекта из массива хранения игровых объектов
    public virtual void RemoveObjectView(IObjectView view)
    {
        if (view == null) return;

        if (!MapObjects.ContainsKey(view.ViewId))
        {
            DebugLogs.D.LogWarning("Common", String.Format("View with id \"{0}\" doesent exist in list!", view.ViewId));
            return;
        }

        view.OnClick -= ClickMapObjectView;
        view.OnRelease -= ReleaseMapObjectView;

        var mapObjectView = view as IMapObjectView;
        if (mapObjectView != null)
        {
            HintManager.Instance.UnbindHint(mapObjectView);
        }

        MapObjects.Remove(view.ViewId);
    }

	// Метод для уничтожения всех игровых объектов, которые в данный момент есть на карте
    public void DestroyViews()
    {
        // The values are copied first because RemoveObjectView changes the dictionary during the
        // loop.
        var views = new List<IObjectView>(MapObjects.Values);
        foreach (var view in views)
        {
            view.Destroy();
            RemoveObjectView(view);
        }
    }

	// Игровой объект по айдишнику
    public IObjectView GetView(int viewId)
    {
        if (!MapObjects.ContainsKey(viewId))
        {
            DebugLogs.D.LogWarning("Common", String.Format("View with id \"{0}\" doesent exist in list!", viewId));
            return null;
        }

        return MapObjects[viewId];
    }

    public IObjectView FindByTypeId(string name)
    {
        // Matches by prefix, returning the first view whose type id starts with name; the order
        // between several matches is not fixed.
        return MapObjects.Values.FirstOrDefault((item => item.Model.DefinitionBase.TypeId.StartsWith(name)));
    }

	// Игровые объекты определенного типа
    public T[] GetViews<T>() where T : IObjectView
    {
        return MapObjects.Values.OfType<T>().ToArray();
    }

    public bool HasView(int itemId)
    {
        return MapObjects.ContainsKey(itemId);
    }

	// События когда нажимают/отпускают игровой объект с фильтрацией по id объекта, который может интересовать или нет
    protected void ClickMapObjectView(MouseProxyEvent _event)
    {
        if (_event == null || _event.TargetView == null || _event.TargetView.Model == null) return;

        // Clicks on ids the filter blocks are ignored and never reach the tool manager.
        if (_filter.Allows(_event.TargetView.Model.ItemId))
        {
            Use<IToolManager>().OnClick(_event);
        }
    }

    protected void ReleaseMapObjectView(MouseProxyEvent _event)
    {
        if (_event == null || _event.TargetView == null || _event.TargetView.Model == null) return;

        if (_filter.Allows(_event.TargetView.Model.ItemId))
        {
            TutorialLogger.Instance.LogEvent(TutorialLogger.GetEventId("click_{0}", _event.TargetView));
            Use<IToolManager>().OnRelease(_event);
        }
    }
}

// Класс для веб-версии, дополнительно отвязывает курсор и рамку объекта
public class WebMapView : MapView
{   
    public override void RemoveObjectView(IObjectView view)
    {
        base.RemoveObjectView(view);
        // The base method has already unbound the events and hint; this also clears the cursor and
        // frame bindings.
        if (view == null) return;

        var mapObjectView = view as IMapObjectView;
        if (mapObjectView != null)
        {
            Use<ICursorManager>().UnbindObject(mapObjectView);
            Use<IMapRectDrawer>().Unbind(mapObjectView);
        }
    }
}
