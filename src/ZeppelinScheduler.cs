using UnityEngine;

/// <summary>
/// Sends the zeppelin on its trips: after a pause it flies to the airport, after another pause it
/// flies away again, and so on. The mover reports each finished trip.
/// </summary>
public class ZeppelinScheduler : ServiceBaseMonoBehaviour, IZeppelinScheduler
{
    [SerializeField]
    private float mMinPause = 30f;

    [SerializeField]
    private float mMaxPause = 90f;

    private ZeppelinRouteType mNextRoute = ZeppelinRouteType.ToAirport;
    private float mStartTime = -1f;

    public override void OnContainerSet()
    {
        base.OnContainerSet();
        ScheduleNext(ZeppelinRouteType.ToAirport);
    }

    public void OnJourneyComplete(ZeppelinRouteType mCurrentZeppelinRouteType)
    {
        ScheduleNext(mCurrentZeppelinRouteType == ZeppelinRouteType.ToAirport
            ? ZeppelinRouteType.FromAirport
            : ZeppelinRouteType.ToAirport);
    }

    void Update()
    {
        if (mStartTime < 0f || Time.time < mStartTime)
        {
            return;
        }
        mStartTime = -1f;
        IZeppelinMover mover = Container != null ? Use<IZeppelinMover>() : null;
        if (mover != null)
        {
            mover.OnZeppelinStart(mNextRoute);
        }
    }

    private void ScheduleNext(ZeppelinRouteType route)
    {
        mNextRoute = route;
        mStartTime = Time.time + Random.Range(mMinPause, mMaxPause);
    }
}
