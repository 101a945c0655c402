/*
 * Shows the skill a dragon is currently learning, with a progress bar, the time left and the
 * current speed-up cost, and hands control back to the dialog once learning ends. ActivateState
 * wires the speed-up button and resolves the learning skill's definition, which DrawState and
 * every cost calculation then depend on. Update polls the training center model each frame and
 * either reports completion or refreshes the timer and cost. Completion can come from the model
 * reaching ResultsAvailable or from a paid speed-up, and mIsFinished keeps it from being reported
 * twice.
 */
using UnityEngine;
using System.Text;
using System.Linq;

public class DLFDialogTCLearningState : DLFDialogTCState
{

    [SerializeField]
    private DLFSkillItemMediator mSkillSelectedToLearn;

    [SerializeField]
    private GameObject mSkillSelectedToLearnPosition;

    [SerializeField]
    private ClippedProgressbar mProgressSlider;

    [SerializeField]
    private UILabel mTimeInfo;

    [SerializeField]
    private UILabel mTimeValue;

    [SerializeField]
    private UIButton mSpeedUpButton;

    [SerializeField]
    private UILabel mSpeedButtonButtonLabel;

    [SerializeField]
    private UILabel mSpeedButtonButtonLabelValue;

    [SerializeField]
    private Layout mSpeedUpLayout;

    /// <summary>
    /// Last cost shown on the button, kept so the layout is repositioned only when the number of
    /// characters may have changed.
    /// </summary>
    private int mSpeedUpCost;
    /// <summary>
    /// Resolved in ActivateState; null when no definition has the training info's LearningSkillID.
    /// </summary>
    private DLFSkillDefiition mLearningSkill;
    /// <summary>
    /// Set by whichever completion path runs first and cleared in DeactivateState so a later
    /// activation can finish again.
    /// </summary>
    private bool mIsFinished = false;

    public override void ActivateState(DLFTrainingInfo _info)
    {
        base.ActivateState(_info);

        Events.Map(mSpeedUpButton.onClick, OnSpeedUpRequested);

        // Skills is searched by value, and FirstOrDefault on no match yields a default pair whose
        // Value is null.
        mLearningSkill = Locator.Def.DLFSkillsDefinition.Skills.FirstOrDefault(
                                            skill => skill.Value.SkillId ==
                                            mCurrentTrainingInfo.LearningSkillID).Value;

        // The format argument is left empty because the numeric cost goes into the separate value
        // label.
        mSpeedButtonButtonLabel.text = string.Format(Locale.Instance.GetString("speed_up_cost"), string.Empty);
    }

    public override void DrawState()
    {
        base.DrawState();

        DragonCombatSkillsHelper.CreateTCSkillGO(mDialogTC.SkillItemPrefab, mSkillSelectedToLearnPosition, ref mSkillSelectedToLearn);

        DragonCombatSkillsHelper.FillSkillItem(mCurrentTrainingInfo.LearningSkillID, mSkillSelectedToLearn, true);

        ActivateInfoButton(mCurrentTrainingInfo.LearningSkillID, mSkillSelectedToLearn);
        // The skill item prefab must carry a DLFTrainingCenterSkillItem, otherwise the cast yields
        // null and the following calls fail.
        var learningItem = mSkillSelectedToLearn as DLFTrainingCenterSkillItem;
        // Relies on ActivateState having run first, since mLearningSkill is only set there.
        learningItem.SetSkillLevel(mLearningSkill.SkillLevel);
        learningItem.SetGlowActive(true);
        learningItem.DisableButton();

        SetTimeLeft();
    }

    public override void DeactivateState()
    {
        base.DeactivateState();

        UnmapItemsEvents();

        mIsFinished = false;
    }

    private int SpeedUpCost()
    {
        return DragonCombatSkillsHelper.CalculateSpeedUpCost(mLearningSkill, mDialogTC.TrainingCenterModel);
    }

    private void OnSpeedUpRequested()
    {
        // Captured before the request so the callback logs the cost that was charged.
        var cost = SpeedUpCost();
        mDialogTC.OnSpeedUpRequested(mCurrentTrainingInfo, SpeedUpCost(), () =>
        {
            if (mLearningSkill != null)
            {
                UserEventLog.LogEvent(UserEventType.Fight_speed_up, cost, mLearningSkill.SkillName, "real_cost");
            }
            // Raised before notifying the dialog so the next Update does not report the finish a
            // second time.
            mIsFinished = true;
            mDialogTC.OnLearningFinished(mCurrentTrainingInfo);                                          
        });
    }

    public override void Update()
    {
        base.Update();

        if (mDialogTC.TrainingCenterModel.StateId == (int)DLFTrainingCenterState.ResultsAvailable &&
            !mIsFinished)
        {
            mIsFinished = true;
            mDialogTC.OnLearningFinished(mCurrentTrainingInfo);
        }
        else
        {
            // Also runs after finishing, so the display keeps refreshing until the state is
            // deactivated.
            SetTimeLeft();
        }
    }

    private void SetTimeLeft()
    {
        var cost = SpeedUpCost();
        mSpeedButtonButtonLabelValue.text = cost.ToString();
        if (mSpeedUpCost != cost)
        {
            mSpeedUpLayout.Reposition();
            mSpeedUpCost = cost;
        }

        // Example: start 1000, expires 1600, now 1300 gives totalTime 600, timeGone 300, timeLeft
        // 300 and progress 0.5.
        long totalTime = mDialogTC.TrainingCenterModel.StateExpiresDate - mDialogTC.TrainingCenterModel.StateStartDate;
        double timeGone = TimeProvider.Instance.GetTime() - mDialogTC.TrainingCenterModel.StateStartDate;
        double timeLeft = mDialogTC.TrainingCenterModel.StateExpiresDate - TimeProvider.Instance.GetTime();

        // This is float division, so a zero total span produces infinity or NaN rather than an
        // exception.
        float progressValue = (float)timeGone / totalTime;
        mProgressSlider.Progress = progressValue;

        mTimeInfo.text = Locale.Instance.GetString("dlf_training_center_time_left");
        mTimeValue.text = ToolHelper.StringifyTime(timeLeft, ToolHelper.SHORT_TIME_SCHEMA, 2);
    }
}
