/// <summary>
/// Obstacle selection for a cheat, all obstacles or only trees, with all as zero.
/// </summary>
public enum CheatObstacleTypes
{
    all = 0,
    trees = 1
}
