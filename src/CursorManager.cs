/*
 * Picks the on-screen cursor sprite from tool switches, GUI dialog open/close events and the map
 * objects under the mouse. Init subscribes to the tool manager, the dialog manager and the object
 * tracker, creates the CursorWidget under the GUI 3D camera and publishes the instance as I. Reset
 * removes those subscriptions and destroys the widget. BindObject and UnbindObject keep a table
 * from each view's clickable component to the cursor it should show. Hover events read that table
 * only while the "click" tool is active. Every change reaches the widget through SetCursor, which
 * needs Init to have run first because the widget is only created there.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CursorManager : ServiceBase, ICursorManager
{
    #region cursor type const
    /// <summary>
    /// Assigned at the end of Init, so it stays null until Init has finished.
    /// </summary>
    public static CursorManager I { get; private set; }
    private CursorWidget cursorWidget;
    /// <summary>
    /// Sprite name for each cursor value, passed to CursorWidget.SetCursor; a value missing here
    /// makes SetCursor throw KeyNotFoundException.
    /// </summary>
    private Dictionary<Cursors, string> mCursors = new Dictionary<Cursors, string>
    {
        { Cursors.Default, "cur" },
        { Cursors.Coin, "cur_coin" },
        { Cursors.Dig, "cur_dig" },
        { Cursors.Eat, "cur_eat" },
        { Cursors.Egg, "cur_egg" },
        { Cursors.Move, "cur_move" },
        { Cursors.Selection, "cur_selection" },
        { Cursors.Shovel, "cur_shovel" },
        { Cursors.Turn, "cur_turn" },
        { Cursors.Watch, "cur_watch" },
    };
    #endregion

    // binding cursors to the tools names
    private Dictionary<string, Cursors> _toolCursors = new Dictionary<string, Cursors>()
    {
        {"move", Cursors.Move},
        {"web_move", Cursors.Move},
        {"rotate", Cursors.Turn},
        {"web_sell", Cursors.Coin},
        {"sell", Cursors.Coin},
        {"click", Cursors.Default}
    };

    public CursorManager()
    {
    }

    /// <summary>
    /// Resolved from the service container on every access rather than stored.
    /// </summary>
    private IToolManager mTools
    {
        get { return Use<IToolManager>(); }
    }

    public void Init()
    {
        // attaching to tool changed events
        mTools.OnToolSwitched += ToolSwitchedHandler;

        //чтобы при закрытии гуи мышь отображалась соотвествующей текущей функциональности а не передачи
        Use<IGuiManager>().Dialog.OnOpenGuiMediator += OpenGUIHandler;
        Use<IGuiManager>().Dialog.OnCloseGuiMediator += CloseGUIHandler;

        // The cursor prefab is loaded from Resources and then instantiated as a child of the GUI
        // 3D camera object.
        var _asset = Resources.Load<GameObject>("Content/Prefabs/GUI/web#Cursor");
        _asset = NGUITools.AddChild(Use<IGuiManager>().Camera3d, _asset);
        cursorWidget = _asset.GetComponent<CursorWidget>();
        // Awake and Start are sent as messages to the sprite's GameObject, so the methods of those
        // names on its components run now rather than waiting for Unity to call them.
        cursorWidget.Cursor.SendMessage("Awake");
        cursorWidget.Cursor.SendMessage("Start");
		
		Use<IObjectTracker>().OnObjectsOver += UpdateCursorOnObject;

        I = this;
    }
        
    /// <summary>
    /// Undoes the subscriptions made in Init; it must run against the same service instances, or
    /// the handlers stay attached.
    /// </summary>
    public void Reset()
    {
        mTools.OnToolSwitched -= ToolSwitchedHandler;
        Use<IGuiManager>().Dialog.OnOpenGuiMediator -= OpenGUIHandler;
        Use<IGuiManager>().Dialog.OnCloseGuiMediator -= CloseGUIHandler;
        if (cursorWidget != null)
        {
            UnityEngine.Object.Destroy(cursorWidget.gameObject);
        }
		
		Use<IObjectTracker>().OnObjectsOver -= UpdateCursorOnObject;
    }

    /// <summary>
    /// Keyed by the clickable component, so components reported by hover events can be looked up
    /// directly; each component has at most one entry.
    /// </summary>
    private readonly Dictionary<Component, CursorObjectData> mCursoredObjects = new Dictionary<Component, CursorObjectData>();
    /// <summary>
    /// The checks run in order and the first match wins. A farm view gets Eat even if its states
    /// could be sped up. Only views of none of the listed types fall back to Watch, and only when
    /// some state has a positive Duration without CantSpeedUp. Views that match nothing are not
    /// registered.
    /// </summary>
    public void BindObject(IMapObjectView _view)
    {
        if (_view is FarmMapObjectView)
            AddCursorOnObject(_view.Clickable, Cursors.Eat, _view.Model);
        else if (_view is NurseryMapObjectView)
            AddCursorOnObject(_view.Clickable, Cursors.Egg, _view.Model);
        else if (_view is BreedingPlaceMapObjectView)
            AddCursorOnObject(_view.Clickable, Cursors.Selection, _view.Model);
        else if (_view is ObstacleMapObjectView || _view is DragonObstacleMapObjectView)
            AddCursorOnObject(_view.Clickable, Cursors.Shovel, _view.Model);
        else if (_view is HabitatMapObjectView)
            AddCursorOnObject(_view.Clickable, Cursors.Coin, _view.Model);
        else if (_view.Model.Definition.States.Any(x => x.Duration != null && x.Duration > 0 && !x.CantSpeedUp))
            AddCursorOnObject(_view.Clickable, Cursors.Watch, _view.Model);
    }

    public void UnbindObject(IMapObjectView _view)
    {
        // The null check keeps a null key away from the dictionary, whose ContainsKey would throw
        // on null.
        if (_view.Clickable != null && mCursoredObjects.ContainsKey(_view.Clickable))
            mCursoredObjects.Remove(_view.Clickable);
    }

    /// <summary>
    /// Binding the same component again with the same cursor keeps the existing entry, including
    /// its original model. A different cursor replaces the entry.
    /// </summary>
    private void AddCursorOnObject(Component _element, Cursors _cursor, IMapObjectModel _model)
    {
        if (mCursoredObjects.ContainsKey(_element))
        {
            if (mCursoredObjects[_element].Cursor == _cursor)
                return;

            RemoveCursorOnObject(_element);
        }

        mCursoredObjects[_element] = new CursorObjectData(_cursor, _model);
    }

    private void RemoveCursorOnObject(Component _element)
    {
        if (mCursoredObjects.ContainsKey(_element))
            mCursoredObjects.Remove(_element);
    }

    /// <summary>
    /// The tool's cursor comes back only when no dialog is current. Closing one dialog while
    /// another is still open therefore leaves Default.
    /// </summary>
    private void CloseGUIHandler(IGuiMediatorManager manager, ViewBase mediator)
    {
        // вызывает OnToolSwitch для возврата к текущему курсору
        if (GuiManager.I.Dialog.Current == null)
        {
            ToolSwitchedHandler(mTools, mTools.CurrentTool);
        }
    }

    private void OpenGUIHandler(IGuiMediatorManager _manager, ViewBase _mediator)
    {
        SetCursor(Cursors.Default);
    }

    /// <summary>
    /// Components are scanned in the order given, and the first registered one that decides stops
    /// the scan. A DragonQuestObstacle model stops it with Default. A speed-up-able model gives
    /// Watch even when its own cursor differs, so a habitat in a speedable state shows Watch rather
    /// than Coin. A registered entry whose cursor is inactive, such as a habitat below MaxCash, is
    /// passed over. If nothing decides, the cursor is Default.
    /// </summary>
    private void UpdateCursorOnObject(IEnumerable<Component> components)
    {
        if (mTools.CurrentToolName != "click")
            return;

        Cursors cursor = Cursors.Default;
        foreach (var i in components)
        {
            if (mCursoredObjects.ContainsKey(i))
            {
                var el = mCursoredObjects[i];
                if (el.Model is DragonQuestObstacleMapObjectModel)
                    break;

                if (el.CanSpeedUp)
                {
                    cursor = Cursors.Watch;
                    break;
                }

                if (el.IsCursorActive)
                {
                    cursor = el.Cursor;
                    break;
                }
            }
        }

        this.SetCursor(cursor);
    }

    /// <summary>
    /// The lookup uses the manager's MappedToolName, not _tool. Tools absent from _toolCursors
    /// leave the current cursor unchanged.
    /// </summary>
    private void ToolSwitchedHandler(IToolManager _manager, AToolBase _tool)
    {
        Cursors cursor;
        if (_toolCursors.TryGetValue(_manager.MappedToolName, out cursor))
            SetCursor(cursor);
    }

    public Cursors CurrentCursor { get; private set; }

    /// <summary>
    /// Repeated requests for the current cursor return early, so the sprite is only reset on a real
    /// change.
    /// </summary>
    public void SetCursor(Cursors _cursorType)
    {
        if (CurrentCursor == _cursorType)
            return;

        CurrentCursor = _cursorType;
        cursorWidget.SetCursor(mCursors[_cursorType]);
    }

    /// <summary>
    /// True when the move tool or the buy tool targets this exact view, compared by reference.
    /// </summary>
    public bool IsMapObjectMoving(IMapObjectView _view)
    {
        return mTools.CurrentTool is MoveTool && (mTools.CurrentTool as MoveTool).TargetView == _view
               || mTools.CurrentTool is BuyTool && (mTools.CurrentTool as BuyTool).TargetView == _view;
    }

    /// <summary>
    /// Also covers UpgradeTool, which IsMapObjectMoving does not check. All three tools are read
    /// through AMapToolBase.TargetView.
    /// </summary>
    public IMapObjectView GetMovingMapObject()
    {
        if (mTools != null && (mTools.CurrentTool is MoveTool || mTools.CurrentTool is BuyTool || mTools.CurrentTool is UpgradeTool))
            return (mTools.CurrentTool as AMapToolBase).TargetView;
        return null;
    }
}
