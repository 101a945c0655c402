using System.Collections.Generic;
using System.Linq;
using GameInput;
using UnityEngine;

/// <summary>
/// Map view input: each input event is raycast from the game camera, and the clickable views hit
/// (nearest first) go to the click handler. Listens to the input manager above the camera, so a
/// claimed tap does not reach the camera mover.
/// </summary>
public class ViewInput : ServiceBase, IViewInput, IInputListener
{
    private readonly ClickViewInputHandler _clickHandler = new ClickViewInputHandler();
    private readonly DragViewInputHandler _dragHandler = new DragViewInputHandler();
    private readonly ExceptDragViewInputHandler _exceptDragHandler = new ExceptDragViewInputHandler();
    private bool _enabled = true;

    public ClickViewInputHandler ClickHandler { get { return _clickHandler; } }

    public DragViewInputHandler DragHandler { get { return _dragHandler; } }

    public ExceptDragViewInputHandler ExceptDragHanler { get { return _exceptDragHandler; } }

    public IInputListener Listener { get { return this; } }

    public int Priority { get { return 10; } }

    public bool Enabled
    {
        get { return _enabled; }
        set
        {
            if (_enabled && !value)
            {
                Reset();
            }
            _enabled = value;
        }
    }

    public override void OnContainerSet()
    {
        base.OnContainerSet();
        IInputManager inputManager = Use<IInputManager>();
        if (inputManager != null)
        {
            inputManager.AddListener(this);
        }
    }

    public bool OnInputCatched(IEnumerable<GameInput.InputEvent> input)
    {
        IGameCamera gameCamera = Use<IGameCamera>();
        Camera camera = gameCamera != null ? gameCamera.Camera : null;
        if (camera == null)
        {
            return false;
        }
        // A tool that drags its object (move, buy) gets presses and releases; the others get taps.
        AToolBase tool = Use<IToolManager>().CurrentTool;
        bool capturedDrag = tool != null && tool.CapturedDrag;
        bool claimed = false;
        foreach (GameInput.InputEvent inputEvent in input)
        {
            var data = new ViewInputData(inputEvent, GetClickables(camera, inputEvent.Position));
            if (!capturedDrag)
            {
                claimed |= _clickHandler.Handle(data);
                continue;
            }
            // The pressed object holds the finger's drag until the release, so the camera stays.
            if (inputEvent.IsStartEvent)
            {
                _dragHandler.SetDraggingView(data.CollisionObjects.FirstOrDefault());
            }
            claimed |= _dragHandler.Handle(data);
            if (inputEvent.IsFinishEvent)
            {
                _dragHandler.SetDraggingView(null);
            }
        }
        return claimed;
    }

    public void OnInputFinished()
    {
        _clickHandler.HandleInputFinished();
    }

    public void Reset()
    {
        _clickHandler.Reset();
        _dragHandler.Reset();
        _exceptDragHandler.Reset();
    }

    private static List<Clickable> GetClickables(Camera camera, Vector2 screenPoint)
    {
        RaycastHit[] hits = Physics.RaycastAll(camera.ScreenPointToRay(screenPoint));
        List<Clickable> result = new List<Clickable>();
        foreach (RaycastHit hit in hits.OrderBy(x => x.distance))
        {
            Clickable clickable = hit.collider != null ? hit.collider.GetComponentInParent<Clickable>() : null;
            if (clickable != null && !result.Contains(clickable))
            {
                result.Add(clickable);
            }
        }
        return result;
    }
}
