/// <summary>
/// Condition action kinds; None is zero, so an unset value means no action.
/// </summary>
public enum ConditionAction
{
    None = 0,
    Crop = 1,
    Breed = 2,
    Market = 3,
    HintAction = 4
}
