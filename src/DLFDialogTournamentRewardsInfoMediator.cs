/*
 * Shows the tournament reward info dialog for one reward type: win streak, rating or battle
 * points. Show creates the carousel handler, stores the type and the parent dialog, and calls
 * Refresh. Refresh rebuilds the sorted reward list into the carousel through fillCells. Show then
 * toggles captions and panels for the type and, for battle points, builds a progress bar from the
 * cell count that fillCells left. The win streak clock's reset event calls Refresh again, and the
 * dialog closes itself when the tournament expires or when either button is pressed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Gui.Dialog;
using Assets.Scripts.Rewards;
using Garsatia;
using Garsatia.Core;
using Garsatia.Core.Config;
using Garsatia.Gui;
using DLFUtils;
using Facebook.Unity;
using UnityEngine;
using Action = System.Action;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

[PlatformSpecificView(RunPlatform.All, typeof(DLFDialogTournamentRewardsInfoMediator), "DLFDialogTournamentRewardsInfo")]
public class DLFDialogTournamentRewardsInfoMediator : ViewBase, ICarouselItemFactory<DLFTournamentReward>
{
    [SerializeField]
    private UILabel mWinSeriesCaption;

    [SerializeField]
    private UILabel mRatingCaption;

    [SerializeField]
    private UILabel mBattleScoresCaption;

    [SerializeField]
    private UILabel mWinSeriesDescription;

    [SerializeField]
    private UILabel mRatingDescription;

    [SerializeField]
    private UILabel mBattleScoresDescription;

    [SerializeField]
    private UILabel mBattleScoresValue;

    [SerializeField]
    private UILabel mLabelHasAllRewards;

    [SerializeField]
    private UILabel mTournamentScores;

    [SerializeField]
    private UILabel mPlaceInTournament;

    [SerializeField]
    private UILabel mWinSeriesCount;

    [SerializeField]
    private UILabel mWinSeriesFinishTime;

    [SerializeField]
    private DLFWinStreakTimer mClockObject;

    [SerializeField]
    private UILabel mWinNoLooseLabel;

    [SerializeField]
    private GameObject mWinStreakInfoPanel;

    [SerializeField]
    private GameObject mRatingInfoPanel;

    [SerializeField]
    private GameObject mRewardItem;

    [SerializeField]
    private GameObject mProgressSeparator;

    [SerializeField]
    private UISlider mRewardsProgressbar;

    [SerializeField]
    private UISprite mRewardsProgressbarBackground;

    [SerializeField]
    private UISprite mRewardsProgressbarForeground;

    [SerializeField]
    private GameObject mRewardsProgressbarScoresLabel;

    [SerializeField]
    private UIGrid mRewardsPanelGrid;

    [SerializeField]
    private UIScrollView mScrollerPanel;

    [SerializeField]
    private DLFBattleEnergySliderMediator mEnergyPanel;

    [SerializeField]
    private UIButton mButtonClose;

    [SerializeField]
    private UIButton mButtonFight;
    
    /// <summary>
    /// Number of rewards placed in the carousel by the last fillCells; fillProgressBar lays out one
    /// progress segment per cell.
    /// </summary>
    private int mCellsCount;
    /// <summary>
    /// Rewards of the current type in display order; fillProgressBar indexes it in the same order
    /// as the carousel cells.
    /// </summary>
    private List<DLFTournamentReward> mRewards;
    private List<GameObject> mRewardsObjects;

    /// <summary>
    /// Parent dialog passed to Show; the fight button calls its OnBattlePress after closing this
    /// dialog.
    /// </summary>
    private DLFDialogTournamentMediator mDialogTournamentMediator;

    /// <summary>
    /// Set by Show and reused by Refresh, so Refresh needs Show to have run first.
    /// </summary>
    private EDLFTournamentRewardType mRewardType;

    /// <summary>
    /// Created in Show and disposed in OnDispose; fillCells pushes the reward array into it.
    /// </summary>
    private CarouselHandler<DLFTournamentReward> mCarouselHandler;

    // Use this for initialization
    private void Start()
    {
        // Both buttons close the dialog; the fight button then also calls OnBattlePress on the
        // parent dialog.
        Events.Map(mButtonClose.onClick, OnButtonCloseClick);
        Events.Map(mButtonFight.onClick, OnButtonSharetClick);

        mEnergyPanel.Refresh();
        
        mTournamentScores.text = ToolHelper.StringifyValue(Locator.Player.Tournament.Model.BattlePoints);
    }

    /// <summary>
    /// Carousel factory callback: creates a list element view under parent and activates it, and
    /// the element fills in its content when SetItem is called with a reward.
    /// </summary>
    public ICarouselItem<DLFTournamentReward> CreateElementMediator(GameObject parent, DLFTournamentReward item,
        GameObject pref = null)
    {
        DLFTournamentRewardListElementMediator newItem =
            Use<IGuiManager>().CreateView<DLFTournamentRewardListElementMediator>(parent);
        NGUITools.SetActive(newItem.gameObject, true);

        return newItem;
    }

    /// <summary>
    /// Disposes the carousel before the base teardown, then detaches the reload and win streak
    /// handlers that OnCreate attached.
    /// </summary>
    protected override void OnDispose()
    {
        if (mCarouselHandler != null)
        {
            mCarouselHandler.Dispose();
        }

        base.OnDispose();

        if (Locator.Updater != null)
        {
            Locator.Updater.OnReloadApp -= OnReloadApp;
        }

        mClockObject.OnWinStreakReset -= Refresh;
    }

    public override void OnCreate()
    {
        // Paired with the removals in OnDispose; a win streak reset rebuilds the cells and the
        // streak labels.
        Locator.Updater.OnReloadApp += OnReloadApp;

        mClockObject.OnWinStreakReset += Refresh;
    }

    public override ViewType ViewType
    {
        get { return ViewType.Dialog; }
    }

    public override void Update()
    {
        base.Update();

        // Checked every frame: once the current time passes the tournament's expiry date, the
        // dialog closes itself.
        if (Locator.Player != null)
        {
            if (TimeProvider.Instance.GetTime() > Locator.Player.Tournament.ExpiresDate)
            {
                Close();
            }
        }
    }
    
    /// <summary>
    /// Rebuilds the carousel for the stored type. For win streaks it shows the no-loss label when
    /// the streak count is 0 and the clock otherwise. Relies on Show having created the carousel
    /// handler.
    /// </summary>
    public void Refresh()
    {
        fillCells(mRewardType);
        
        if (mRewardType == EDLFTournamentRewardType.WIN_STREAK)
        {
            mWinSeriesCount.text = Locator.Player.Tournament.Model.WinningStreakCount + string.Empty;
            
            NGUITools.SetActive(mWinNoLooseLabel.gameObject, Locator.Player.Tournament.Model.WinningStreakCount == 0);
            NGUITools.SetActive(mClockObject.gameObject, !(Locator.Player.Tournament.Model.WinningStreakCount == 0));
        }
    }
    
    public void Show(EDLFTournamentRewardType _type, DLFDialogTournamentMediator _DialogTournamentMediator)
    {
        // The handler must exist before Refresh, because fillCells hands the rewards to it.
        mCarouselHandler = new CarouselHandler<DLFTournamentReward>(mScrollerPanel, mRewardsPanelGrid, this);
        mCarouselHandler.UsePrefabOptimization = false;
        mCarouselHandler.AlignIfFits = CarouselAlign.CENTER;

        mRewardType = _type;
        mDialogTournamentMediator = _DialogTournamentMediator;

        // Refresh runs before the toggles below, so mCellsCount is already set when
        // fillProgressBar reads it.
        Refresh();

        NGUITools.SetActive(mWinSeriesCaption.gameObject, _type == EDLFTournamentRewardType.WIN_STREAK);
        NGUITools.SetActive(mRatingCaption.gameObject, _type == EDLFTournamentRewardType.RATING_POINTS);
        NGUITools.SetActive(mBattleScoresCaption.gameObject, _type == EDLFTournamentRewardType.BATTLE_POINTS);
        NGUITools.SetActive(mWinSeriesDescription.gameObject, _type == EDLFTournamentRewardType.WIN_STREAK);

        NGUITools.SetActive(mRatingDescription.gameObject, _type == EDLFTournamentRewardType.RATING_POINTS);
        NGUITools.SetActive(mBattleScoresDescription.gameObject, _type == EDLFTournamentRewardType.BATTLE_POINTS);
        NGUITools.SetActive(mBattleScoresValue.gameObject, _type == EDLFTournamentRewardType.BATTLE_POINTS);
        // Turned on for battle points only as a default; fillProgressBar then keeps it or swaps it
        // for the points-needed value and description.
        NGUITools.SetActive(mLabelHasAllRewards.gameObject, _type == EDLFTournamentRewardType.BATTLE_POINTS);
        NGUITools.SetActive(mWinStreakInfoPanel.gameObject, _type == EDLFTournamentRewardType.WIN_STREAK);
        NGUITools.SetActive(mRatingInfoPanel.gameObject, _type == EDLFTournamentRewardType.RATING_POINTS);
        NGUITools.SetActive(mRewardsProgressbar.gameObject, _type == EDLFTournamentRewardType.BATTLE_POINTS);


        if (_type == EDLFTournamentRewardType.RATING_POINTS)
        {
            mPlaceInTournament.text = ToolHelper.StringifyValue(Locator.Player.Tournament.Model.Rank);
        }

        if (_type == EDLFTournamentRewardType.BATTLE_POINTS)
        {
            fillProgressBar();
        }
    }

    /// <summary>
    /// Replaces the shown rewards with those of _type from the tournament config. FindAll returns a
    /// new list, so the previous mRewards is only cleared, not reused. The carousel receives a copy
    /// as an array and then scrolls to the first element.
    /// </summary>
    private void fillCells(EDLFTournamentRewardType _type)
    {
        // Destroys every object tracked from a previous fill before starting a new list.
        if (mRewardsObjects != null)
        {
            foreach (var child in mRewardsObjects)
            {
                Object.Destroy(child.gameObject);
            }

            mRewardsObjects.Clear();
            mRewardsObjects = null;
        }

        mRewardsObjects = new List<GameObject>();

        if (mRewards != null)
        {
            mRewards.Clear();
        }

        mRewards = Locator.Player.Tournament.Config.Rewards.FindAll(x => x.Type == _type);

        // Rating rewards are ordered by RequiredCount from largest to smallest, and the other
        // types from smallest to largest. Example: rating counts 1, 10, 50 show as 50, 10, 1,
        // while battle point counts 300, 100, 200 show as 100, 200, 300.
        if (_type == EDLFTournamentRewardType.RATING_POINTS)
        {
            mRewards.Sort((_a, _b) =>
            {
                if (_a.RequiredCount < _b.RequiredCount) return 1;
                if (_a.RequiredCount > _b.RequiredCount) return -1;

                return 0;
            });
        }
        else
        {
            mRewards.Sort((_a, _b) =>
            {
                if (_a.RequiredCount > _b.RequiredCount) return 1;
                if (_a.RequiredCount < _b.RequiredCount) return -1;

                return 0;
            });
        }

        if (mCarouselHandler == null)
        {
            CustomLogger.LogDebug("CarouselHandler is null", "car");
        }

        mCarouselHandler.SetItems(mRewards.ToArray(), true);
        mCarouselHandler.GotoElement(0, 0, 0);

        mCellsCount = mRewards.Count;
    }

    /// <summary>
    /// Lays out the battle points bar under the carousel cells and sets its fill from the player's
    /// points. It uses the grid's cell width and the background width of the mRewardItem element so
    /// that bar marks line up with the cards. With no cells it logs and leaves the bar unchanged.
    /// </summary>
    private void fillProgressBar()
    {
        if (mCellsCount == 0)
        {
            DebugLogs.D.Log("AdReward", "No Rewards!");
            return;
        }

        DLFTournamentRewardListElementMediator item =
            mRewardItem.GetComponent<DLFTournamentRewardListElementMediator>();

        for (int i = 0; i < mCellsCount; i++)
        {
            // A separator goes between neighbouring cards, at cellWidth * i minus half the gap
            // between cards. With cellWidth 200 and a card background 160 wide, the gap is 40, so
            // separators sit at 180, 380 and so on, offset from the prefab's own x.
            if (i > 0)
            {
                GameObject newItem = NGUITools.AddChild(mRewardsProgressbar.gameObject, mProgressSeparator);
                newItem.transform.localPosition = new Vector3(newItem.transform.localPosition.x +
                                                              mRewardsPanelGrid.cellWidth * i -
                                                              (mRewardsPanelGrid.cellWidth -
                                                               item.getBackground().width) / 2,
                    mProgressSeparator.transform.localPosition.y,
                    newItem.transform.localPosition.z);
                NGUITools.SetActive(newItem.gameObject, true);
            }

            // Each score label is centered on its card at cellWidth * i + background width / 2,
            // for example 80, 280, 480 with the sizes above. It shows that reward's required
            // points.
            GameObject newItemLabel = NGUITools.AddChild(mRewardsProgressbar.gameObject,
                mRewardsProgressbarScoresLabel);
            newItemLabel.transform.localPosition = new Vector3(
                newItemLabel.transform.localPosition.x + mRewardsPanelGrid.cellWidth * i +
                (mRewardsPanelGrid.cellWidth - (mRewardsPanelGrid.cellWidth - item.getBackground().width)) / 2,
                mRewardsProgressbarScoresLabel.transform.localPosition.y, newItemLabel.transform.localPosition.z);
            newItemLabel.GetComponent<UILabel>().text = string.Empty + ToolHelper.StringifyValue(mRewards[i].RequiredCount);

            NGUITools.SetActive(newItemLabel.gameObject, true);
        }

        // dif keeps the existing width difference between background and foreground. The
        // background then spans from the first card's left edge to the last card's right edge:
        // with 3 cells, cellWidth 200 and background 160 it is 600 - 40 = 560, and the foreground
        // becomes 560 - dif.
        int dif = mRewardsProgressbarBackground.width - mRewardsProgressbarForeground.width;
        mRewardsProgressbarBackground.width = (int) mRewardsPanelGrid.cellWidth * mCellsCount -
                                              (int) (mRewardsPanelGrid.cellWidth - item.getBackground().width);
        mRewardsProgressbarForeground.width = (int) mRewardsPanelGrid.cellWidth * mCellsCount -
                                              (int) (mRewardsPanelGrid.cellWidth - item.getBackground().width) - dif;

        // Rewards the player has already reached. When every reward is reached, the bar is full
        // and the all-rewards label replaces the points-needed text.
        List<DLFTournamentReward> passedRewards =
            mRewards.FindAll(x => x.RequiredCount <= Locator.Player.Tournament.Model.BattlePoints);

        if (passedRewards.Count != mRewards.Count)
        {
            if (passedRewards.Count != 0)
            {
                passedRewards.Sort((_a, _b) =>
                {
                    if (_a.RequiredCount > _b.RequiredCount) return 1;
                    if (_a.RequiredCount < _b.RequiredCount) return -1;

                    return 0;
                });
            }

            List<DLFTournamentReward> needPassRewards =
                mRewards.FindAll(x => x.RequiredCount > Locator.Player.Tournament.Model.BattlePoints);
            needPassRewards.Sort((_a, _b) =>
            {
                if (_a.RequiredCount > _b.RequiredCount) return 1;
                if (_a.RequiredCount < _b.RequiredCount) return -1;

                return 0;
            });

            // The bar fills evenly per reward, and the remainder is interpolated between the last
            // reached count and the next required count; before the first reward the lower bound
            // is 0. Example: counts 100, 200, 300 and 150 points give prev 100, next 200, inRRange
            // 0.5 and value (1 + 0.5) / 3 = 0.5.
            int prevRequiredCount = passedRewards.Count == 0 ? 0 : passedRewards[passedRewards.Count - 1].RequiredCount;
            int nextRequiredCount = needPassRewards[0].RequiredCount;

            float inRRange =
                (float) (Locator.Player.Tournament.Model.BattlePoints - prevRequiredCount) /
                (float) (nextRequiredCount - prevRequiredCount);

            // Correction that shrinks as more rewards are passed; for the example it is 0.009 * (1
            // - 1.23 / 3) ≈ 0.0053. It is subtracted only when the value exceeds half a segment
            // (1/6 here), which gives about 0.4947.
            float gripForSliderOffset = 0.009f * (1f - passedRewards.Count * 1.23f / mRewards.Count);

            float progressbarValue = ((passedRewards.Count + inRRange) / mRewards.Count);

            if (progressbarValue > (1f / (mRewards.Count * 2f)))
            {
                progressbarValue -= gripForSliderOffset;
            }

            mRewardsProgressbar.value = progressbarValue;

            // At 0 points the value is 0 and the foreground sprite is hidden.
            if (mRewardsProgressbar.value == 0)
            {
                NGUITools.SetActive(mRewardsProgressbarForeground.gameObject, false);
            }

            // Points still needed for the next reward, for example 200 - 150 = 50.
            var pointsNeededText = ToolHelper.StringifyValue(nextRequiredCount - Locator.Player.Tournament.Model.BattlePoints);

            mBattleScoresValue.text = pointsNeededText.ToString();
            mBattleScoresDescription.text = Locale.Instance.GetString("dlf_battle_scores_rewards_description", string.Empty);

            NGUITools.SetActive(mLabelHasAllRewards.gameObject, false);
            NGUITools.SetActive(mBattleScoresValue.gameObject, true);
            NGUITools.SetActive(mBattleScoresDescription.gameObject, true);
        }
        else
        {
            mRewardsProgressbar.value = 1f;

            NGUITools.SetActive(mLabelHasAllRewards.gameObject, true);
            NGUITools.SetActive(mBattleScoresValue.gameObject, false);
            NGUITools.SetActive(mBattleScoresDescription.gameObject, false);
        }
    }

    private void OnButtonCloseClick()
    {
        Close();
    }

    /// <summary>
    /// Closes this dialog first, then calls the parent tournament dialog's battle handler.
    /// </summary>
    private void OnButtonSharetClick()
    {
        Close();
        mDialogTournamentMediator.OnBattlePress();
    }

    /// <summary>
    /// On app reload the dialog runs its own teardown, which releases the carousel and the event
    /// subscriptions.
    /// </summary>
    private void OnReloadApp(object sender, EventArgs e)
    {
        OnDispose();
    }
}
