/*
 * Serves quest hints. Named HintAction delegates are registered with AddAction and run by name
 * through Execute. Helper methods open the market, pick the map object view nearest the camera's
 * look point, move the camera there, optionally open its screen and highlight a named button on
 * the current screen. GetNearestView and GetListNearestView both rank views by squared distance
 * from ICameraPlaneMover.LookToPoint, and ShowMapObjectView builds on GetNearestView and
 * HighlightUIButton. The action table is instance state that lasts until Clear empties it.
 */
using System;
using System.Collections.Generic;

public class QuestHintPool: ServiceBase, IQuestHintPool
{
    /// <summary>
    /// Maps each action name to one handler; adding a name again replaces the earlier handler.
    /// </summary>
    private readonly Dictionary<string, HintAction> mActionPool = new Dictionary<string, HintAction>();

    public IMapView MapView { get { return Use<IMapView>(); } }
    public IGameCamera GameCamera { get { return Use<IGameCamera>(); } }

    public void Execute(string _actionName, Dictionary<string, string> _paarms)
    {
        HintAction action;
        // An unregistered name throws instead of doing nothing, so a hint that names a missing
        // action fails at once.
        if (!mActionPool.TryGetValue(_actionName, out action))
            throw new Exception(string.Format("No hint action with name '{0}'", _actionName));

        action(_paarms);
    }

    public void AddAction(string _actionName, HintAction _action)
    {
        // Re-adding a name overwrites instead of throwing, so registration may safely be repeated.
        if (mActionPool.ContainsKey(_actionName))
            mActionPool[_actionName] = _action;
        else
            mActionPool.Add(_actionName, _action);
    }

    public void Clear()
    {
        mActionPool.Clear();
    }

    public void GoToMarket(string _category=null, string _filter=null, string _typeId = null)
    {
        GuiManager.I.ShowDialog<DialogMarketMediatorBase>()
            .Init(_category, _filter, _typeId, true, true);
    }

    //Камера перемещается к ближайшему объекту из списка
    //_views - список выбираемых объектов(в основном для выбор из определенной категории)
    //_showScreen - открыть окно при выборе объекта
    public IObjectView ShowMapObjectView(IEnumerable<IObjectView> _views, bool _showScreen = true, string _targetElementName = null)
    {
        // Returns null without moving the camera when the input is null or no view has a
        // GameInstance.
        if (_views == null) return null;
        var view = GetNearestView(_views);
        if (view == null) return null;

        //for dragons, show view at nest instead.
        if (view is DragonObjectView)        
            view = MapView.GetView(((DragonObjectModel)view.Model).LocationId);        

        var mapObjectView = (IMapObjectView)view;
        if (mapObjectView == null)
            return null;

        // The screen opens before the camera moves, and only when CanShowScreen allows it.
        if (_showScreen && CanShowScreen(mapObjectView))
            mapObjectView.ShowScreen();

        mapObjectView.MoveCamera(GameCamera);

        // Highlighting runs after the screen step, so the button is searched in whichever screen
        // is current by then.
        if (!string.IsNullOrEmpty(_targetElementName))
            HighlightUIButton(_targetElementName);

        return view;
    }

    private bool CanShowScreen(IMapObjectView mapObjectView)
    {
        // True when the player is at home and the object is not in the BeingBuilt state, or,
        // whatever those are, when the view is a habitat view.
        return (Use<ISocialManager>().IsAtHome && (mapObjectView.Model.StateId != (int)ItemState.BeingBuilt)) ||
               mapObjectView is HabitatMapObjectView;
    }

    public IObjectView GetNearestView(IEnumerable<IObjectView> _views)
    {
        IObjectView viewPointer = null;
        // Starting at float.MaxValue lets the first positioned view win the first comparison; the
        // strict comparison below keeps the earlier view on ties.
        float minDistance = float.MaxValue;

        foreach (var view in _views)
        {
            if (view.GameInstance == null)
                continue;

            // Squared distance orders views the same as true distance but needs no square root;
            // views without a GameInstance have no position and are skipped.
            var tmpdist = (Use<ICameraPlaneMover>().LookToPoint - view.GameInstance.transform.position).sqrMagnitude;
            if (minDistance > tmpdist)
            {
                minDistance = tmpdist;
                viewPointer = view;
            }
        }

        return viewPointer;
    }

    public List<IObjectView> GetListNearestView(IEnumerable<IObjectView> _views)
    {
        var sortedList = new List<KeyValuePair<IObjectView, float>>();
        foreach (var view in _views)
        {
            if (view.GameInstance == null)
                continue;

            var tmpdist = (Use<ICameraPlaneMover>().LookToPoint - view.GameInstance.transform.position).sqrMagnitude;
            sortedList.Add(new KeyValuePair<IObjectView, float>(view, tmpdist));
        }

        var returnList = new List<IObjectView>();
        var rearranged = false;

        // Swaps the first out-of-order neighbours, then restarts the scan, stopping after a full
        // pass with no swap. Equal distances are never swapped, so ties keep input order. Example:
        // distances 4, 1, 9 swap once to 1, 4, 9, then a clean pass ends the loop.
        while (!rearranged)
        {
            rearranged = true;
            for (var i = 1; i < sortedList.Count; ++i)
            {
                var element = sortedList[i - 1];
                var nextElement = sortedList[i];
                if (nextElement.Value >= element.Value)
                    continue;
                sortedList[i - 1] = nextElement;
                sortedList[i] = element;
                rearranged = false;
                break;
            }
        }

        foreach (var pair in sortedList)
        {
            returnList.Add(pair.Key);
        }

        return returnList;
    }

    public static void HighlightUIButton(string _targetElementName)
    {
        // Only buttons under the current screen are searched; the first whose GameObject name
        // matches is highlighted, and with no match nothing happens.
        var buttons = GuiManager.I.Screen.Current.GetComponentsInChildren<UIButton>();

        for (var i = 0; i < buttons.Length; i++)
        {
            if (buttons[i].gameObject.name == _targetElementName)
            {
                NGUIHelper.Highlight(buttons[i].gameObject);
                break;
            }
        }
    }
}
