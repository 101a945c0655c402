/// <summary>
/// States of an obstacle on the map: it can be cleaned, then (after cleaning) it is done.
/// </summary>
public enum ObstacleState
{
	AVAILABLE = 0,
	READY = 2
}
