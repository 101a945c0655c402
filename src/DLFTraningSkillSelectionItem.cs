/*
 * Represents one selectable skill cell in the training center matrix. SetSkill fills the embedded
 * skill widget, the level label and the optional element icons from a skill definition. SetLayout
 * maps a matrix state onto the blue, gray and light backgrounds and the blocker overlay. ShowArrow
 * and SetLayout both write the optional level blocker, which can only show while the main blocker
 * is active, so whichever of them runs last decides that blocker's state. GetHeight gives the
 * spacing for stacking cells.
 */
using UnityEngine;

public class DLFTraningSkillSelectionItem : MonoBehaviour 
{
    [SerializeField] 
    private DLFTrainingCenterSkillItem mTCSkillItem;

    [SerializeField] 
    private UISprite mBlockerBackground;

    [SerializeField]
    private UISprite mBlockerBackgroundLevel;

    [SerializeField] 
    private UILabel mBlockLabel;

    [SerializeField] 
    private UILabel mLevelLabel;

    [SerializeField] 
    private GameObject mArrow;

    [SerializeField] 
    private UISprite mMainBackgroundBlue;

    [SerializeField] 
    private UISprite mMainBackgroundGray;

    [SerializeField] 
    private UISprite mLevelBackgroundBlue;

    [SerializeField] 
    private UISprite mLevelBackgroundGray;

    [SerializeField] 
    private UISprite mMainBackgroundLight;

    [SerializeField] 
    private UISprite mLevelBackgroundLight;

    [SerializeField]
    private CarouselElementList mSkillElementPanel;

    /// <summary>
    /// This amount is subtracted from the blue main background's height in GetHeight.
    /// </summary>
    private int mOffset = 26;

    public DLFTrainingCenterSkillItem GetSkillItem()
    {
        return mTCSkillItem;
    }

    public void ShowArrow(bool _show)
    {
        NGUITools.SetActive(mArrow.gameObject, _show);

        // The level blocker is optional in the prefab. It shows only when the main blocker is
        // already active and the arrow is shown. A later SetLayout call resets it without the
        // arrow condition.
        if (mBlockerBackgroundLevel != null)
        {
            NGUITools.SetActive(mBlockerBackgroundLevel.gameObject, NGUITools.GetActive(mBlockerBackground.gameObject) && _show);
        }
    }

    public void SetSkill(DLFSkillDefiition _skillDef)
    {
        // The name and icon are filled only when the id exists in the definitions, but the level
        // and label below are set in every case.
        DragonCombatSkillsHelper.FillSkillItem(_skillDef.SkillId, mTCSkillItem);
        mTCSkillItem.SetSkillLevel(_skillDef.SkillLevel);
        mLevelLabel.text = _skillDef.SkillLevel.ToString();

        // Element icons are optional, and market-style icons are used for them.
        if (mSkillElementPanel != null)
        {
            mSkillElementPanel.SetElements(_skillDef.ElementType, ElementIconType.MarketIcon);
        }
    }

    public void SetLayout(TCMatrixComposer.SkillMatrixState _state)
    {
        // Each handled state sets all eight objects explicitly, so the result does not depend on
        // the previous layout. LevelOnly and MaxLearned fall to default and leave every object as
        // it was.
        switch (_state)
        {
            case TCMatrixComposer.SkillMatrixState.Locked:
                NGUITools.SetActive(mMainBackgroundBlue.gameObject, false);
                NGUITools.SetActive(mLevelBackgroundBlue.gameObject, false);
                NGUITools.SetActive(mMainBackgroundLight.gameObject, false);
                NGUITools.SetActive(mLevelBackgroundLight.gameObject, false);
                NGUITools.SetActive(mMainBackgroundGray.gameObject, true);
                NGUITools.SetActive(mLevelBackgroundGray.gameObject, true);
                NGUITools.SetActive(mBlockerBackground.gameObject, true);
                NGUITools.SetActive(mBlockLabel.gameObject, false);
                break;
            // This state matches Locked except that the block label is shown.
            case TCMatrixComposer.SkillMatrixState.LockedUsed:
                NGUITools.SetActive(mMainBackgroundBlue.gameObject, false);
                NGUITools.SetActive(mLevelBackgroundBlue.gameObject, false);
                NGUITools.SetActive(mMainBackgroundLight.gameObject, false);
                NGUITools.SetActive(mLevelBackgroundLight.gameObject, false);
                NGUITools.SetActive(mMainBackgroundGray.gameObject, true);
                NGUITools.SetActive(mLevelBackgroundGray.gameObject, true);
                NGUITools.SetActive(mBlockerBackground.gameObject, true);
                NGUITools.SetActive(mBlockLabel.gameObject, true);
                break;
            case TCMatrixComposer.SkillMatrixState.Unlocked:
                NGUITools.SetActive(mMainBackgroundBlue.gameObject, true);
                NGUITools.SetActive(mLevelBackgroundBlue.gameObject, true);
                NGUITools.SetActive(mMainBackgroundLight.gameObject, false);
                NGUITools.SetActive(mLevelBackgroundLight.gameObject, false);
                NGUITools.SetActive(mMainBackgroundGray.gameObject, false);
                NGUITools.SetActive(mLevelBackgroundGray.gameObject, false);
                NGUITools.SetActive(mBlockerBackground.gameObject, false);
                NGUITools.SetActive(mBlockLabel.gameObject, false);
                break;
            // The light overlays are added on top of the blue backgrounds.
            case TCMatrixComposer.SkillMatrixState.UnlockedHighlighted:
                NGUITools.SetActive(mMainBackgroundBlue.gameObject, true);
                NGUITools.SetActive(mLevelBackgroundBlue.gameObject, true);
                NGUITools.SetActive(mMainBackgroundLight.gameObject, true);
                NGUITools.SetActive(mLevelBackgroundLight.gameObject, true);
                NGUITools.SetActive(mMainBackgroundGray.gameObject, false);
                NGUITools.SetActive(mLevelBackgroundGray.gameObject, false);
                NGUITools.SetActive(mBlockerBackground.gameObject, false);
                NGUITools.SetActive(mBlockLabel.gameObject, false);
                break;

            default:
                break;
        }

        // The level blocker mirrors the main blocker here and ignores any arrow state set earlier
        // by ShowArrow.
        if (mBlockerBackgroundLevel != null)
        {
            NGUITools.SetActive(mBlockerBackgroundLevel.gameObject, NGUITools.GetActive(mBlockerBackground.gameObject));
        }
    }

    public int GetHeight()
    {
        // The blue sprite's height is used even in locked states, where that sprite is hidden.
        return mMainBackgroundBlue.height - mOffset;
    }
}
