/*
 * Shows tournament rewards in a dialog, one reward at a time, and makes the player collect each
 * one. Each of the three Init overloads fills the state differently. Two of them queue
 * DLFTournamentReward objects and show the first via ShowNextReward, which sets
 * mCurCollectedReward. The third builds essence rewards straight from window parameters, leaves
 * the queue empty and sets isSkipedTournament. Both buttons and the back button go through
 * OnAnyButtonClick, which stores any displayed essences first and then reaches Complete. Complete
 * either closes the dialog or calls TakeClick, which collects the current reward, logs it, and
 * shows the next reward or closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garsatia.Gui;
using UnityEngine;

using Assets.Scripts.GameData.Definitions;
using Assets.Scripts.GameData.ViewModels;
using Assets.Scripts.Rewards;

using Garsatia.Core.Config;

[PlatformSpecificView(RunPlatform.All, typeof(DLFDialogTournamentRewardsMediator), "DLFDialogTournamentRewards")]
public class DLFDialogTournamentRewardsMediator : ViewBase, IBackButtonHandler
{
    public enum TournamentRewardsDialogType
    {
        BattleScoresType,
        WinSeriesType,
        TournamentFinishedType,
    }

    [SerializeField]
    private UILabel mBattleScoresCaption;
    [SerializeField]
    private UILabel mWinSeriesCaption;
    [SerializeField]
    private UILabel mTournamentFinishedCaption;

    [SerializeField]
    private UILabel mBattleScoresText;
    [SerializeField]
    private UILabel mWinSeriesText;
    [SerializeField]
    private UILabel mTournamentFinishedText;

    [SerializeField]
    private UIButton mCloseButton;
    [SerializeField]
    private UIButton mTakeButton;
    [SerializeField]
    private DragonLocalize mTakeButtonText;

    /// <summary>
    /// Hosts one element for each non-item reward; SetRewards rebuilds its children and moves it to
    /// one of the three anchor transforms below.
    /// </summary>
    [SerializeField] private EssenceLayout mRewardsGrid;

    /// <summary>
    /// Shows at most one item reward, the first ITEM found in the list passed to SetRewards.
    /// </summary>
    [SerializeField]
    private RewardElementMediator mItemReward;

    [SerializeField] private Transform mPositionRewardsGrid1x1;
    [SerializeField] private Transform mPositionRewardsGrid2x1;
    [SerializeField] private Transform mPositionRewardsGrid4x4;

    [SerializeField]
    private UITexture mCharacterTexture;

    [SerializeField]
    private GameObject mRewardsPrefab;

    /// <summary>
    /// Rewards still to be shown; mCurCollectedReward is the one on screen and stays null in the
    /// window-parameter Init.
    /// </summary>
    private Queue<DLFTournamentReward> mRewardsToCollect;
    private DLFTournamentReward mCurCollectedReward;

    /// <summary>
    /// Set only by the window-parameter Init; makes Complete close the dialog instead of continuing
    /// with TakeClick.
    /// </summary>
    private bool isSkipedTournament;
    /// <summary>
    /// Sum of ESSENCE amounts among the rewards currently displayed, reset by each SetRewards; zero
    /// lets a click skip the storage step.
    /// </summary>
    private long mRewardEssencesCount;


    public override ViewType ViewType
    {
        get { return ViewType.Dialog; }
    }

    private void Start()
    {
        // Close and Take share one handler, so closing the dialog still collects or stores the
        // current reward.
        Events.Map(mCloseButton.onClick, OnAnyButtonClick);
        Events.Map(mTakeButton.onClick, OnAnyButtonClick);
    }

    public void Init()
    {
        if (Locator.Player.Tournament.Model.DeferredRewards.Count > 0)
        {
            mRewardsToCollect = new Queue<DLFTournamentReward>();
            mCurCollectedReward = null;

            foreach (var id in Locator.Player.Tournament.Model.DeferredRewards)
            {
                var rewardID = id;
                // Ids with no matching config reward are dropped, so the queue can end up shorter
                // than DeferredRewards.
                var reward = Locator.Player.Tournament.Config.Rewards.Find(item => item.Id == rewardID);

                if (reward != null)
                {
                    mRewardsToCollect.Enqueue(reward);
                }
            }

            // When every id was skipped there is nothing to show, so the dialog closes.
            if (mRewardsToCollect.Count > 0)
            {
                ShowNextReward();
            }
            else
            {
                Close();
            }
        }
        else
        {
            Close();
        }

        // Runs even after Close, because it sits outside the branches.
        SetNpcTexture("npc_girl_level_up");
    }

    /// <summary>
    /// Each property name is used as a resource key and its int value as an essence amount; for
    /// example, a property k with value 5 becomes one ESSENCE reward of 5 for resource k.
    /// </summary>
    public void Init(AJSValue _windowParams)
    {
        var names = _windowParams.GetPropertyNames();

        SwitchRewardType(EDLFTournamentRewardType.BATTLE_POINTS);

        mBattleScoresText.text = Locale.Instance.GetString("battle_reward_essence_text");
        mBattleScoresCaption.text = Locale.Instance.GetString("congrats");

        mRewardsToCollect = new Queue<DLFTournamentReward>();
        mCurCollectedReward = null;

        var recievedRewards = new List<RecievedReward>();

        foreach (var name in names)
        {
            var resourceDef = Locator.Def.Resources[name];

            var reward = new RecievedReward(RewardType.ESSENCE, _windowParams[name].AsInt, resourceDef);
            recievedRewards.Add(reward);
        }

        SetRewards(recievedRewards);
        SetNpcTexture("npc_girl_level_up");
        isSkipedTournament = true;
    }

    /// <summary>
    /// Shows only the caption and text that match the type and hides the other two pairs; a type
    /// outside these three hides all six labels.
    /// </summary>
    private void SwitchRewardType(EDLFTournamentRewardType rewardType)
    {
        NGUITools.SetActive(mBattleScoresCaption.gameObject, rewardType == EDLFTournamentRewardType.BATTLE_POINTS);
        NGUITools.SetActive(mWinSeriesCaption.gameObject, rewardType == EDLFTournamentRewardType.WIN_STREAK);
        NGUITools.SetActive(mTournamentFinishedCaption.gameObject, rewardType == EDLFTournamentRewardType.RATING_POINTS);

        NGUITools.SetActive(mBattleScoresText.gameObject, rewardType == EDLFTournamentRewardType.BATTLE_POINTS);
        NGUITools.SetActive(mWinSeriesText.gameObject, rewardType == EDLFTournamentRewardType.WIN_STREAK);
        NGUITools.SetActive(mTournamentFinishedText.gameObject, rewardType == EDLFTournamentRewardType.RATING_POINTS);
    }

    /// <summary>
    /// Looks up each id in DelayedRewards and keeps the TournamentPlace of the last match for the
    /// description text. At least one id must match, because ShowNextReward dequeues
    /// unconditionally.
    /// </summary>
    public void Init(List<int> _windowParams)
    {
        mRewardsToCollect = new Queue<DLFTournamentReward>();
        mCurCollectedReward = null;

        int place = 0;

        foreach (var id in _windowParams)
        {
            var rewardID = id;
            var reward = Locator.Player.Tournament.Model.DelayedRewards.Find(item => item.Id == rewardID);

            if (reward != null)
            {
                place = reward.TournamentPlace;
                mRewardsToCollect.Enqueue(reward);
            }
        }

        ShowNextReward();

        // Set after ShowNextReward, so this text replaces the rank-based description that
        // ShowNextReward writes for RATING_POINTS rewards.
        mTournamentFinishedText.text = Locale.Instance.GetString("dlf_tournament_old_finished_description", place);
        mTournamentFinishedCaption.text = Locale.Instance.GetString("dlf_tournament_old_finished_caption");
        SetNpcTexture("npc_girl_level_up");
    }

    public void SetNpcTexture(string _npcIconId)
    {
        // The texture arrives through a callback, so the dialog may already be disposed or lack
        // its texture widget by then; both cases return without touching the UI.
        Use<IResourceStorage>().Get<Texture>(_npcIconId, this, delegate(Texture _texture)
        {
            if (IsDisposed)
            {
                return;
            }

            if (mCharacterTexture == null)
            {
                return;
            }

            mCharacterTexture.gameObject.SetActive(true);
            mCharacterTexture.mainTexture = _texture;
        });
    }

    #region reward
    /// <summary>
    /// The queue must be non-empty here; every caller checks this first, except
    /// Init(List&lt;int&gt;).
    /// </summary>
    private void ShowNextReward()
    {
        mCurCollectedReward = mRewardsToCollect.Dequeue();

        SwitchRewardType(mCurCollectedReward.Type);

        SetRewards(Use<IRewardsHelper>().ConvertRewards(mCurCollectedReward).Rewards);

        // Rating rewards show the player's current tournament rank in place of the format
        // placeholder.
        if (mCurCollectedReward.Type == EDLFTournamentRewardType.RATING_POINTS)
        {
            mTournamentFinishedText.text = string.Format(Locale.Instance.GetString("dlf_tournament_finished_description"),
                                                  Locator.Player.Tournament.Model.Rank);
        }
    }

    private void SetRewards(List<RecievedReward> rewards)
    {
        // The previous reward's elements and essence total are discarded before the new set is
        // built.
        Clear();
        mRewardEssencesCount = 0;

        var itemIsPresent = false;

        foreach (var reward in rewards.Where(p => p.RewardType == RewardType.ITEM))
        {
            // The third argument is true only when this item is the sole reward.
            mItemReward.Init(reward, true, rewards.Count == 1);
            itemIsPresent = true;
            break;
        }

        NGUITools.SetActive(mItemReward.gameObject, itemIsPresent);

        foreach (var reward in rewards)
        {
            if (reward.RewardType == RewardType.ITEM)
                continue;

            // Each non-item reward gets a new element created from the "TournamentRewardElement"
            // prefab under the grid.
            var rewardPrefab = Use<IResourceStorage>().Get<GameObject>("TournamentRewardElement");

            var mProgressBar = NGUITools.AddChild(mRewardsGrid.gameObject, rewardPrefab);

            var element = mProgressBar.GetComponent<RewardElementMediator>();

            element.Init(reward, false, true);
            if (reward.RewardType == RewardType.ESSENCE)
            {
                mRewardEssencesCount += reward.Amount;
            }
        }

        {
            // An item present puts the grid at the 2x1 anchor; otherwise a single reward uses 1x1
            // and any other count uses 4x4. For example, one item plus two essences gives 2x1, one
            // essence alone gives 1x1, and three essences give 4x4.
            mRewardsGrid.transform.position = itemIsPresent
                                                  ? mPositionRewardsGrid2x1.position
                                                  : (rewards.Count == 1
                                                         ? mPositionRewardsGrid1x1.position
                                                         : mPositionRewardsGrid4x4.position);
        }

        mRewardsGrid.Reposition();
    }

    /// <summary>
    /// Unity's Destroy takes effect at the end of the frame, so childCount does not shrink during
    /// this loop, and deactivating each child hides it at once.
    /// </summary>
    private void Clear()
    {
        for (int i = 0; i < mRewardsGrid.transform.childCount; ++i)
        {
            if (mRewardsGrid.transform.GetChild(i) != null)
            {
                NGUITools.SetActive(mRewardsGrid.transform.GetChild(i).gameObject, false);
                Destroy(mRewardsGrid.transform.GetChild(i).gameObject);
            }
        }
    }

    #endregion

    private void ShareReward()
    {
    }

    /// <summary>
    /// With essences on display, PutItemsIntoStorage receives Complete and this method itself as
    /// its two callbacks, so the second path re-enters this handler.
    /// </summary>
    private void OnAnyButtonClick()
    {
        if (mRewardEssencesCount == 0)
        {
            TakeClick();
            return;
        }

        var resourceStorageHelper = new ResourceStorageHelper(DataCenter);
        resourceStorageHelper.PutItemsIntoStorage(mRewardEssencesCount, Complete, OnAnyButtonClick);
    }

    /// <summary>
    /// Collects the reward on screen, publishes and logs it, then shows the next queued reward or
    /// closes.
    /// </summary>
    private void TakeClick()
    {
        // The skipped-tournament dialog has no current reward: with no essences to store it just
        // closes.
        if (mCurCollectedReward == null)
        {
            Close();
            return;
        }

        DLFSharedLogicCommands.CollectTournamentRewards(mCurCollectedReward.Id);

        // A story is published only for resources whose type is "material".
        foreach (var pair in mCurCollectedReward.RewardValue.RewardsList.Resources)
        {
            var resource = Locator.Def.Resources[pair.Key];
            if (resource.ResourceType == "material")
            {
                PublishHelper.PublishStory(StreamReason.GET_RESOURCE, resource.TypeId);
            }
        }

        UserEventLog.LogEvent(UserEventType.tournament, 1,
            "tournament_reward", Enum.GetName(typeof(EDLFTournamentRewardType), mCurCollectedReward.Type),
            mCurCollectedReward.Name.ToString());

        // The energy event is logged only when the reward carries a positive energy amount.
        if (mCurCollectedReward.RewardValue != null && mCurCollectedReward.RewardValue.Energy > 0)
        {
            UserEventLog.LogEvent(UserEventType.receive_energy, mCurCollectedReward.RewardValue.Energy,
                "tournament_reward", Enum.GetName(typeof(EDLFTournamentRewardType), mCurCollectedReward.Type),
                mCurCollectedReward.Name.ToString());
        }

        if (mRewardsToCollect.Count > 0)
        {
            ShowNextReward();
        }
        else
        {
            // Only after the last reward, and only when it is a rating reward and the model
            // reports a rank reward, does ShareReward run before closing.
            if (mCurCollectedReward.Type == EDLFTournamentRewardType.RATING_POINTS &&
                Locator.Player.Tournament.Model.HasRankReward)
            {
                ShareReward();
            }

            Close();
        }
    }

    /// <summary>
    /// A missing argument counts as true, so the default path sells the deferred reward and false
    /// takes it instead. The skipped-tournament dialog then closes, while the others continue with
    /// TakeClick.
    /// </summary>
    void Complete(bool isSelled = true)
    {
        if(isSelled)
            SharedLogicCommands.SellDeferredReward();
        else
        {
            SharedLogicCommands.GetDeferredReward();
        }
        if (isSkipedTournament)
        {
            Close();
        }
        else
        {
            TakeClick();
        }
    }

    public void OnBackButton()
    {
        OnAnyButtonClick();
    }
}
