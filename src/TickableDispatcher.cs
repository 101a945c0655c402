/*
 * Fires a tickable's server command at its expiry date, but only while the current map location is
 * the player's own.
 */
using System;


public class TickableDispatcher : TickDispatcher
{
    private readonly ISharedController _actionEventListener;
    private readonly ISharedLogicQuery _sharedLogicQuery;

    public TickableDispatcher(ITaskScheduler taskScheduler, ISharedController actionEventListener, ISharedLogicQuery sharedLogicQuery)
        : base(taskScheduler)
    {
        _actionEventListener = actionEventListener;
        _sharedLogicQuery = sharedLogicQuery;
    }

    protected override double CalculateTime(object data)
    {
        var tickable = data as ITickable;

        if (tickable == null)
        {
            // Scheduling anything but an ITickable throws from here.
            throw new Exception("Is not ITickable!");
        }

        return TickableHelper.GetExpiresDate(tickable);
    }

    protected override void OnTaskStartHandler(object data)
    {
        var tickable = data as ITickable;

        if (tickable == null)
        {
            throw new Exception("Is not ITickable!");
        }

        // On another player's location the tick passes without sending a command, and this class
        // does not reschedule it.
        if (!_sharedLogicQuery.Map.IsCurrentLocationMine())
        {
            return;
        }

        // Tickables flagged IsBatchRequiredOnTick send their command through OnActionAfterBatch;
        // the others go through OnAction with false as the last argument.
        if (tickable.IsBatchRequiredOnTick)
        {
            _actionEventListener.OnActionAfterBatch(TickableHelper.GetCommandName(tickable),
                TickableHelper.GetCommandParams(tickable));
        }
        else
        {
            _actionEventListener.OnAction(TickableHelper.GetCommandName(tickable), TickableHelper.GetCommandParams(tickable), false);
        }
    }
}
