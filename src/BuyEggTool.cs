/*
 * Sends an egg purchase. SetTarget stores a parameter dictionary, and Confirm forwards it to the
 * shared controller as a "buy_egg" action and then logs the spend. It has no map object, drag or
 * click handling.
 */
using System;
using System.Collections.Generic;
using Scripts.Common.Helpers;


public class BuyEggTool : AToolBase
{
    public BuyEggTool(IServiceContainer container)
        : base(container)
    {
    }

    Dictionary<string, object> _parameters;

    public override string Name
    {
        get { return "buy_egg"; }
    }

    public override bool CancelsWhenDisabled
    {
        get { return false; }
    }

    public override bool CapturedDrag
    {
        get { return false; }
    }

    public override void SetTarget(object target)
    {
        // Any other target type throws before _parameters is touched.
        if (!(target is Dictionary<string, object>))
        {
            throw new Exception("_target for BuyEggTool only can be of string type");
        }

        _parameters = target as Dictionary<string, object>;
    }

    public override void ResetTarget()
    {
    }

    public override void OnClick(MouseProxyEvent e)
    {
    }

    public override void OnRelease(MouseProxyEvent e)
    {
    }

    public override bool Confirm()
    {
        // place
        var shared = _container.Use<ISharedController>();
        shared.OnAction(Name, _parameters, false);

        // The parameters must hold "type_id", or the indexer throws. The currency event is logged
        // only when a DragonDefinition exists for that id, and it uses that definition's buy cost.
        var dragon = _container.Use<IDataCenter>().Definitions.GetDefinition<DragonDefinition>(_parameters["type_id"].ToString());
        if (dragon != null)
            UserEventLog.LogGameCurrencyEvent(UserEventType.buy_item, dragon.BuyCost.Cost, new string[] { _parameters["type_id"].ToString() });

        return true;
    }

    public override void Cancel()
    {
    }
}
