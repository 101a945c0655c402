/*
 * Registry of named hint actions that are executed with string parameters. It also holds helpers
 * that open the market or pick and show the nearest map-object views.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public interface IQuestHintPool : IServiceBase
{
    void Execute(string _actionName, Dictionary<string, string> _paarms);

    void AddAction(string _actionName, HintAction _action);

    void Clear();

    void GoToMarket(string _category = null, string _filter = null, string _typeId = null);

    /// <summary>
    /// The optional arguments default to showing the screen with no target element name.
    /// </summary>
    IObjectView ShowMapObjectView(IEnumerable<IObjectView> _views, bool _showScreen = true, string _targetElementName = null);

    IObjectView GetNearestView(IEnumerable<IObjectView> _views);

    List<IObjectView> GetListNearestView(IEnumerable<IObjectView> _views);
}
