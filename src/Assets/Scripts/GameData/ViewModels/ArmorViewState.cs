/*
 * Says how many sets of compare data an armor view has: none, one or two.
 */
namespace Assets.Scripts.GameData.ViewModels
{
    public enum ArmorViewState
    {
        NoCompareData,
        OneCompareData,
        TwoCompareData
    }
}
