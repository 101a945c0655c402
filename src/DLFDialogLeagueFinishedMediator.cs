/*
 * Runs the dialog shown when the player's league stage finishes: a caption and description with
 * the stage number, and one reward element for each reward calculated by the league logic. Close,
 * Tell and the back button all go through CollectReward, which puts the reward into storage and
 * then closes. The league update command is sent in OnDispose, and only if the collection
 * finished, together with the sell choice the storage helper reported. An app reload closes the
 * dialog without that update.
 */
using UnityEngine;
using Garsatia;
using Garsatia.Gui;
using Garsatia.Core.Config;
using Garsatia.SocialManagement;

/// <inheritdoc />
/// <summary>
/// League completed mediator
/// </summary>
[PlatformSpecificView(RunPlatform.All, typeof (DLFDialogLeagueFinishedMediator), "DLFDialogLeagueFinished")]
public class DLFDialogLeagueFinishedMediator : ViewBase, IBackButtonHandler
{
	[SerializeField] private UIButton mButtonTell;
	[SerializeField] private UIButton mButtonClose;
	[SerializeField] private UILabel mCaptionLabel;
	[SerializeField] private UILabel mRewardLabel;
	[SerializeField] private UILabel mAwardLabel;
	[SerializeField] private EssenceLayout mRewardsGrid;
	[SerializeField] private Transform mOneTwoGiftTransform;
    [SerializeField] private TextureLoaderMediator mLoader;
    [SerializeField]
    private string mLoaderTextureName = "npc_keeper_level_up";

	private CostDefinition _rewardsDefinition;
	/// <summary>
	/// Set only by CompleteLeague. OnDispose reads it to decide whether to send UpdateLeague.
	/// </summary>
	private bool _completeLeague;
	private bool _sellReward;

	private void Start()
	{
	    mLoader.LoadTexture(mLoaderTextureName, false);

		Events.Map( mButtonTell.onClick, OnTellPressed );
		Events.Map (mButtonClose.onClick, OnClosePressed);
	    // The subscription is removed in OnDispose.
	    Locator.Updater.OnReloadApp += OnReloadApp;
		
		_completeLeague = false;
	}

	public void Init ()
	{
		_completeLeague = false;

	    var league = Locator.Player.League;

	    mCaptionLabel.text = Locale.Instance.GetString("dlf_league_finish_caption", league.Stage);
        mRewardLabel.text = Locale.Instance.GetString("dlf_league_finish_description", league.Stage);

	    _rewardsDefinition = SharedLogicQuery.Instance.League.CalculateReward(this.Use<IConfig>().Factory);

	    var rewards = this.Use<Assets.Scripts.Rewards.IRewardsHelper>().FromCostDefinition(_rewardsDefinition);

	    foreach (var reward in rewards.Rewards)
	    {
	        AddTableSource(reward);
	    }

	    // With one or two rewards, the grid is moved to a separate anchor before it is laid out.
	    if (rewards.Rewards.Count < 3)
	        mRewardsGrid.transform.position = mOneTwoGiftTransform.position;

	    mRewardsGrid.Reposition();
	}

    private void AddTableSource(Assets.Scripts.Rewards.RecievedReward recievedReward)
    {
        GameObject prefab = this.Use<IResourceStorage>().Get<GameObject>("RewardElement");
        GameObject item = NGUITools.AddChild(mRewardsGrid.gameObject, prefab);

        var mediator = item.GetComponent<RewardElementMediator>();

        mediator.Init(recievedReward, false, false);
    }

    /// <summary>
    /// Tell publishes the completed stage to the feed and then collects the reward exactly as Close
    /// does.
    /// </summary>
    private void OnTellPressed()
    {
        PublishLeagueCompleted();
        CollectReward();
    }

    private void OnClosePressed()
    {
        CollectReward();
    }

    private void PublishLeagueCompleted()
    {
        var info = this.DataCenter.Definitions.GetStreamDefinition(StreamReason.COMPLETE_LEAGUE);
        _container.Use<ISocialReportManager>().PublishToFacebookFeed(info, StreamReason.COMPLETE_LEAGUE, Locator.Player.League.Stage.ToString(), false);
    }
	
	private void OnReloadApp (object sender, System.EventArgs args)
	{
		Close ();
	}
	
	public void CollectReward ()
	{
		// With no resources, the league completes at once with no sell choice. Otherwise, the
		// resource count goes to the storage helper with CompleteLeague as one callback and this
		// method itself as the other.
		GameCurrency reward = _rewardsDefinition.Resources;
		if (reward.IsEmpty)
		{
			CompleteLeague (false);
			return;
		}
		var helper = new ResourceStorageHelper (this.DataCenter);
		helper.PutItemsIntoStorage (reward.Count, CompleteLeague, CollectReward);
	}
	
	/// <summary>
	/// Records that the league finished and whether the reward was sold. These are the values
	/// OnDispose passes to UpdateLeague.
	/// </summary>
	private void CompleteLeague (bool sellReward)
	{
		_completeLeague = true;
		_sellReward = sellReward;
		Close ();
	}

    public override ViewType ViewType
    {
        get { return ViewType.Dialog; }
    }

	protected override void OnDispose ()
	{
		base.OnDispose ();
		
		Close ();
		
		if (Locator.Updater != null)
		{
			Locator.Updater.OnReloadApp -= OnReloadApp;
		}
		
		// The update is skipped when the dialog closed without collecting, for example on an app
		// reload.
		if(_completeLeague)
		{
			DLFSharedLogicCommands.UpdateLeague(_sellReward);
		}
	}

    /// <summary>
    /// The back button collects the reward, like the close button.
    /// </summary>
    public void OnBackButton()
    {
        CollectReward();
    }
}
