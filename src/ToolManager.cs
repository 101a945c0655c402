/*
 * Keeps the named tools and routes pointer events, targets, confirmation and cancellation to the
 * current one. SetupTools registers every tool when the container is set, and
 * SetDefaultToolAndInit records the fallback name and switches to it. SwitchTool cancels an
 * outgoing tool that cancels when disabled, picks the new one and raises OnToolSwitched.
 * SetTarget, ResetTarget and CurrentToolName assume a current tool exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ToolManager : ServiceBase, IToolManager
{
    /// <summary>
    /// Keys are the names used by SwitchTool; they can differ from each tool's Name property.
    /// </summary>
    private readonly Dictionary<string, AToolBase> _tools = new Dictionary<string, AToolBase>();

    private string _defaultToolName;

    public AToolBase CurrentTool { get; private set; }

    public event Action<IToolManager, AToolBase> OnToolSwitched;

    public bool IsConfirmReady
    {
        get
        {
            return CurrentTool != null && CurrentTool.IsConfirmReady;
        }
    }

    public override void OnContainerSet()
    {
        base.OnContainerSet();
        SetupTools();
    }

    private void SetupTools()
    {
        var mapObjectDragger = Use<IMapObjectDragger>();
        // One placing helper is shared by the place and hatch tools, so only one of them can have
        // it started at a time.
        var placingHelper = new DragonPlacingToolHelper(Container);

        AddTool("click", new ClickTool(Container));
        AddTool("buy", new BuyTool(Container, mapObjectDragger));
        AddTool("move", new MoveTool(Container, mapObjectDragger));
        AddTool("sell", new SellTool(Container));
        AddTool("upgrade", new UpgradeTool(Container, mapObjectDragger));
        AddTool("buy_egg", new BuyEggTool(Container));
        AddTool("place", new PlaceTool(Container, placingHelper));
        AddTool("hatch", new HatchTool(Container, placingHelper));
        AddTool("quest_reward", new QuestRewardTool(Container, mapObjectDragger));
        AddTool("deferred_item", new DeferredItemTool(Container, mapObjectDragger));
    }

    public void AddTool(string name, AToolBase tool)
    {
        // Adding under an existing name replaces the earlier tool.
        _tools[name] = tool;
    }

    public void SwitchTool(string name)
    {
        // The outgoing tool is cancelled even when the same tool is switched to again.
        if (CurrentTool != null && CurrentTool.CancelsWhenDisabled)
        {
            CurrentTool.Cancel();
        }

        // An unknown name falls back to the default tool; before a default is set, that lookup
        // uses a null key and throws.
        CurrentTool = _tools.ContainsKey(name) ? _tools[name] : _tools[_defaultToolName];

        if (OnToolSwitched != null)
        {
            OnToolSwitched(this, CurrentTool);
        }
    }

    public string CurrentToolName
    {
        get
        {
            // Throws when no tool has been switched in yet.
            return CurrentTool.Name;
        }
    }

    public AToolBase GetTool(string id)
    {
        return _tools[id];
    }

    public T GetTool<T>(string id) where T : AToolBase
    {
        // Returns null when the tool exists under a different type, but throws for an unknown id.
        return _tools[id] as T;
    }

    public void SetTarget(object target)
    {
        // No null check here, unlike ConfirmTool and CancelTool.
        CurrentTool.SetTarget(target);
    }

    public void ResetTarget()
    {
        CurrentTool.ResetTarget();
    }

    public bool ConfirmTool()
    {
        if (CurrentTool != null)
        {
            return CurrentTool.Confirm();
        }

        return false;
    }

    public void AdditionalAction(AdditionalAction action)
    {
        if (CurrentTool != null)
        {
            CurrentTool.AdditionalAction(action);
        }
    }

    public void CancelTool()
    {
        if (CurrentTool != null)
        {
            CurrentTool.Cancel();
        }
    }

    public void SetDefaultToolAndInit(string name)
    {
        // The default must be stored before switching so that an unknown name can fall back to it.
        _defaultToolName = name;
        SwitchTool(name);
    }

    public void OnClick(MouseProxyEvent e)
    {
        if (CurrentTool != null)
        {
            CurrentTool.OnClick(e);
        }
    }

    public void OnRelease(MouseProxyEvent e)
    {
        if (CurrentTool != null)
        {
            CurrentTool.OnRelease(e);
        }
    }

    public string MappedToolName
    {
        get
        {
            // Returns the registered key of the current tool by searching the dictionary, and
            // throws when the current tool is null or not registered.
            foreach (var pair in _tools)
            {
                if (pair.Value == CurrentTool)
                {
                    return pair.Key;
                }
            }

            throw new Exception("Undefined current tool");
        }
    }
}
