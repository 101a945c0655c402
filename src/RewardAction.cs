/// <summary>
/// What happens after a reward is shown.
/// </summary>
public enum RewardAction
{
    None,
    Close,
    Dragon,
    BuildingReward,
    CollectReward
}
