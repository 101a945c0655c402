/*
 * Places the zeppelin at a random point just outside the available circle or at its centre,
 * depending on the route type, then moves it each frame toward the other point at a fixed speed.
 * UpdateWorldBounds must run before OnZeppelinStart, because both end points come from the stored
 * centre and radius. On arrival it stops moving, hides the view after outbound trips and reports
 * the finished route to the scheduler.
 */
using UnityEngine;

/// <summary>
/// Flies the zeppelin in a straight line between the edge of the world's available circle and the
/// airport at its centre, at a fixed height, and tells the scheduler when a trip ends. Away from
/// the map it waits hidden.
/// </summary>
public class ZeppelinMover : ServiceBaseMonoBehaviour, IZeppelinMover
{
    [SerializeField]
    private float mSpeed = 10f;

    [SerializeField]
    private float mHeight = 30f;

    [SerializeField]
    private float mEdgeMargin = 20f;

    [SerializeField]
    private GameObject mView;

    private Vector2 mCenter;
    private float mRadius;
    private bool mFlying;
    private Vector3 mTarget;
    private ZeppelinRouteType mCurrentZeppelinRouteType;

    public void UpdateWorldBounds(Vector2 centerOfAvailableArea, float radiusOfAvailableArea)
    {
        mCenter = centerOfAvailableArea;
        mRadius = radiusOfAvailableArea;
    }

    public void OnZeppelinStart(ZeppelinRouteType routeType)
    {
        mCurrentZeppelinRouteType = routeType;
        Vector3 airport = new Vector3(mCenter.x, mHeight, mCenter.y);
        float angle = Random.Range(0f, 2f * Mathf.PI);
        // The edge point lies mEdgeMargin beyond the radius. With radius 100 and margin 20, it is
        // 120 units from the centre in a random direction.
        Vector2 direction = new Vector2((float)System.Math.Cos(angle), (float)System.Math.Sin(angle)) * (mRadius + mEdgeMargin);
        Vector3 edge = new Vector3(mCenter.x + direction.x, mHeight, mCenter.y + direction.y);

        // Inbound trips start at the edge and end at the centre; outbound trips go the other way.
        transform.position = routeType == ZeppelinRouteType.ToAirport ? edge : airport;
        mTarget = routeType == ZeppelinRouteType.ToAirport ? airport : edge;
        transform.LookAt(mTarget);
        SetVisible(true);
        mFlying = true;
    }

    void Update()
    {
        if (!mFlying)
        {
            return;
        }
        transform.position = Vector3.MoveTowards(transform.position, mTarget, mSpeed * Time.deltaTime);
        // Arrival counts once the squared distance is at most 0.01, that is, within 0.1 units.
        if ((transform.position - mTarget).sqrMagnitude > 0.01f)
        {
            return;
        }
        mFlying = false;
        if (mCurrentZeppelinRouteType == ZeppelinRouteType.FromAirport)
        {
            SetVisible(false);
        }
        // The scheduler is looked up only when a Container is present; without one, the trip ends
        // with no report.
        IZeppelinScheduler scheduler = Container != null ? Use<IZeppelinScheduler>() : null;
        if (scheduler != null)
        {
            scheduler.OnJourneyComplete(mCurrentZeppelinRouteType);
        }
    }

    private void SetVisible(bool visible)
    {
        if (mView != null)
        {
            mView.SetActive(visible);
        }
    }
}
