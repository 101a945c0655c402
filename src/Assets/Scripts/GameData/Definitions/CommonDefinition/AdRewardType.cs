/*
 * Lists what an ad can reward, with NoReward as the zero value.
 */
namespace Assets.Scripts.GameData.Definitions.CommonDefinition
{
    public enum AdRewardType
    {
        NoReward,
        FightEnergy,
        RealBalance
    }
}
