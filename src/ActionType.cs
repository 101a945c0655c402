/// <summary>
/// Three action kinds, numbered explicitly from zero to two.
/// </summary>
public enum ActionType
{
    Training = 0,
    Breeding = 1,
    Destroying = 2
}
