/*
 * Decorates a buffed reward with a dragon battle rank and a level label, and shows each one only
 * when its value is positive.
 */
using UnityEngine;

public class DLFRewardItemBuff : MonoBehaviour
{
    [SerializeField] protected UILabel mLevelLabel;
    [SerializeField] protected DragonRankLabel mDragonRank;

    protected bool showLevel;
    protected bool showRank;

    public virtual void SetBattleRank(int _rank)
    {
        showRank = _rank > 0;
        Disabler.SetActive(mDragonRank.gameObject, showRank);
        mDragonRank.Setup(_rank);
    }

    public virtual void SetLevel(int _feeds)
    {
        // The level is computed from the feed count, and the label stays hidden unless both the
        // level and the feed count are above 0.
        var level = DragonObjectModel.CalculateLevel(_feeds);
        showLevel = level > 0 && _feeds > 0;
        Disabler.SetActive(mLevelLabel.gameObject, showLevel);
        if (showLevel)
        {
            mLevelLabel.text = Locale.Instance.GetString("level_short_label", level);
        }
    }
}
