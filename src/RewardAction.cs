/// <summary>
/// Follow-up actions for a reward, with None as zero.
/// </summary>
public enum RewardAction
{
    None,
    Close,
    GoTo,
    Dragon,
    BuildingReward,
    CollectReward
}
