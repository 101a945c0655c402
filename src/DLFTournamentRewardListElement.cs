/*
 * Renders one tournament reward card in the carousel of the rewards info dialog. SetItem stores
 * the reward and calls SetLayout, which first resets the current marker, the blockers and the
 * hint, then sets captions by reward type. Win streak and battle point cards show a blocker and an
 * already-received hint when the reward id is in the player's collected list. Rating cards show
 * their name, point range and a current marker for the player's bracket. Every card then shows the
 * reward icon and passes the converted reward contents to the nested rewards panel.
 */
using System.Collections.Generic;
using Assets.Scripts.Rewards;
using Garsatia.Core.Config;
using Garsatia.Gui;
using DLFUtils;
using UnityEngine;

[PlatformSpecificView(RunPlatform.All, typeof(DLFTournamentRewardListElementMediator), "DLFTournamentRewardElement")]
public class DLFTournamentRewardListElementMediator : ViewBaseForViewModel<DLFTournamentRewardListElementVM>,
    ICarouselItem<DLFTournamentReward>
{
    [SerializeField]
    private UISprite mBackground;

    [SerializeField]
    private UILabel mRatingCaption;

    [SerializeField]
    private UILabel mBattleScoresCaption;

    [SerializeField]
    private UILabel mBattleScoresIntervalCaption;

    [SerializeField]
    private UISprite mRewardTexture;

    [SerializeField]
    private UISprite mBlocker;
    
    [SerializeField]
    private UILabel mBlockerWinSeriesCaption;

    [SerializeField]
    private UILabel mBlockerRatingCaption;

    [SerializeField]
    private GameObject mCurrent;
    
    [SerializeField]
    private DLFTournamentRewardsGUIMediator mRewardsPanel;

    private DLFTournamentReward mReward;
    
    private void Start()
    {
    }

    /// <summary>
    /// Read by the info dialog to size and place the progress bar marks.
    /// </summary>
    public UISprite getBackground()
    {
        return mBackground;
    }


    /// <summary>
    /// Reports the card as visible for any bounds.
    /// </summary>
    public bool IsVisible(Bounds inBounds, Transform relativeTo)
    {
        return true;
    }

    public void Clear()
    {
    }

    public void SetItem(DLFTournamentReward item, bool isOptimizationCall = false)
    {
        mReward = item;
        SetLayout(mReward.Type, mReward);
    }

    /// <summary>
    /// Resetting first keeps the previous reward's state from carrying over when the element gets a
    /// new reward.
    /// </summary>
    public void SetLayout(EDLFTournamentRewardType _type, DLFTournamentReward _reward)
    {
        Disabler.SetActive(mCurrent.gameObject, false);
        Disabler.SetActive(mBlocker.gameObject, false);
        Disabler.SetActive(mBlockerRatingCaption.gameObject, false);
        Disabler.SetActive(mBlockerWinSeriesCaption.gameObject, false);
        HintManager.Instance.UnbindHint(this);

        Disabler.SetActive(mBattleScoresCaption.gameObject, _type == EDLFTournamentRewardType.WIN_STREAK);
        if (_type == EDLFTournamentRewardType.WIN_STREAK)
        {
            mBattleScoresCaption.text = Locale.Instance.GetString("dlf_win_series_number", _reward.RequiredCount);
        }

        Disabler.SetActive(mRatingCaption.gameObject, _type == EDLFTournamentRewardType.RATING_POINTS);

        int rewardsIndex = -1;
        
        Disabler.SetActive(mBattleScoresIntervalCaption.gameObject, _type == EDLFTournamentRewardType.RATING_POINTS);
        if (_type == EDLFTournamentRewardType.RATING_POINTS)
        {
            rewardsIndex = Locator.Player.Tournament.Model.DeferredRewards.FindIndex(x => x == _reward.Id);
            mRatingCaption.text = Locale.Instance.GetString(_reward.Name);
            
            // The current bracket is the rating reward with the smallest RequiredCount that is not
            // below the player's Rank. Example: counts 1, 3, 10, 50 with rank 7 leave 10 and 50,
            // so the card with 10 gets the marker.
            List<DLFTournamentReward> appropriateElements =
                Locator.Player.Tournament.Config.Rewards.FindAll(
                    x => x.Type == EDLFTournamentRewardType.RATING_POINTS && !(x.RequiredCount < Locator.Player.Tournament.Model.Rank));
            
            appropriateElements.Sort((_a, _b) =>
            {
                if (_a.RequiredCount > _b.RequiredCount) return 1;
                if (_a.RequiredCount < _b.RequiredCount) return -1;

                return 0;
            });
            
            if (appropriateElements.Count > 0 && appropriateElements[0].Id == _reward.Id)
            {
                Disabler.SetActive(mCurrent.gameObject, true);
            }
            else
            {
                Disabler.SetActive(mCurrent.gameObject, false);
            }
            
            string mBurrentDialogRange = Locator.Player.Tournament.Config.GetRaitingPointsRange(_reward.Id);
            mBattleScoresIntervalCaption.text = mBurrentDialogRange;
        }

        // Sets the final state of the score caption: shown for battle points and win streaks,
        // hidden for rating.
        Disabler.SetActive(mBattleScoresCaption.gameObject, _type == EDLFTournamentRewardType.BATTLE_POINTS || _type == EDLFTournamentRewardType.WIN_STREAK);
        Disabler.SetActive(mBlockerRatingCaption.gameObject, !(_type == EDLFTournamentRewardType.WIN_STREAK));
        
        if (_type == EDLFTournamentRewardType.WIN_STREAK)
        {
            rewardsIndex =
                Locator.Player.Tournament.Model.collectedWinStreakRewards.FindIndex(x => x == _reward.Id);
            
            Disabler.SetActive(mBlocker.gameObject, rewardsIndex >= 0);
            if (rewardsIndex >= 0) HintManager.Instance.BindHint(this, Locale.Instance.GetString("dlf_tournament_reward_already_get_web"));
            Disabler.SetActive(mBlockerWinSeriesCaption.gameObject, rewardsIndex >= 0);
        }

        // Overrides the win streak blocker caption set above; after this call the caption is
        // active for every type except battle points.
        Disabler.SetActive(mBlockerWinSeriesCaption.gameObject, !(_type == EDLFTournamentRewardType.BATTLE_POINTS));
        if (_type == EDLFTournamentRewardType.BATTLE_POINTS)
        {
            mBattleScoresCaption.text = Locale.Instance.GetString(_reward.Name);

            rewardsIndex =
                Locator.Player.Tournament.Model.collectedBattlePointsRewards.FindIndex(x => x == _reward.Id);
            
            Disabler.SetActive(mBlocker.gameObject, rewardsIndex >= 0);
            if (rewardsIndex >= 0) HintManager.Instance.BindHint(this, Locale.Instance.GetString("dlf_tournament_reward_already_get_web"));
            // For battle points, the rating blocker caption follows the collected state and
            // replaces the earlier setting.
            Disabler.SetActive(mBlockerRatingCaption.gameObject, rewardsIndex >= 0);
        }
        
        mRewardTexture.spriteName = mReward.Icon;
        // The nested panel receives the reward as converted by the IRewardsHelper service.
        mRewardsPanel.SetRewards(this.Use<IRewardsHelper>().ConvertRewards(_reward).Rewards);
    }

    public override ViewType ViewType
    {
        get { return ViewType.ChildComponent; }
    }
}

/// <summary>
/// View model for the card; it only passes its dependencies on to the base class.
/// </summary>
public class DLFTournamentRewardListElementVM : ViewModelBase
{

    public DLFTournamentRewardListElementVM(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
    {
    }
}
