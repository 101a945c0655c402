/// <summary>
/// Breeding readiness stages with values rising from NoIsland at zero to ReadyToGo at three.
/// </summary>
public enum BreedingState
{
    NoIsland = 0,
    NotCleaned = 1,
    Busy = 2,
    ReadyToGo = 3
}
