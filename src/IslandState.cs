/// <summary>
/// States of a bought island: summoning (growing), then summoned and waiting for the player's
/// click.
/// </summary>
public static class IslandState
{
    public const int GROWING = 0;

    public const int READY = 1;
}
