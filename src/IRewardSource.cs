
/// <summary>
/// Intreface for some unit that has icon for some resourse that user gets as a reward
/// </summary>
public interface IRewardSource
{
    /// <summary>
    /// Full string of icon atlas and key. In format "atlasId.IconKey(with:__)"
    /// </summary>
    string RewardIconKey { get; }
}
