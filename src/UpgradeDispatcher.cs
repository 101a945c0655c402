/*
 * Fires at a map object's upgrade expiry, sends an upgrade tick for its item to the server through
 * the shared controller, then raises OnTaskFinished.
 */
using System;
using System.Collections.Generic;


public class UpgradeDispatcher : TickDispatcher
{
    #region Events

    public event Action<UpgradeDispatcher, MapObjectModel> OnTaskFinished;

    #endregion Events

    #region Members

    private readonly ISharedController _actionEventListener;

    #endregion Members

    #region Construct

    public UpgradeDispatcher(ITaskScheduler taskScheduler, ISharedController actionEventListener) : base(taskScheduler)
    {
        _actionEventListener = actionEventListener;
    }

    #endregion Construct

    #region Private

    protected override double CalculateTime(object data)
    {
        MapObjectModel tickable = data as MapObjectModel;

        if (tickable == null)
        {
            throw new Exception("Is not MapObjectModel!");
        }

        // Unlike the other tickables, the due time here is the upgrade expiry, not the tickable
        // expiry date.
        return tickable.UpgradeExpiresDate;
    }

    protected override void OnTaskStartHandler(object data)
    {
        MapObjectModel tick = data as MapObjectModel;

        if (tick == null)
        {
            throw new Exception("Is not MapObjectModel!");
        }

        Dictionary<string, object> parameters = new Dictionary<string, object>
		{
            {"item_id", tick.ItemId}
		};
        //go to server and execute game tick
        _actionEventListener.OnAction("upgrade_tick", parameters, false);
        // OnTaskFinished is raised only after the command call returns; TickController uses it to
        // cancel the model's other ticks.
        if (OnTaskFinished != null)
        {
            OnTaskFinished(this, tick);
        }
    }

    #endregion
}
