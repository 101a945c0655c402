/*
 * Shows the dialog that follows a finished quest, an invite gift or an ad reward, and collects or
 * receives the reward when it is dismissed. Awake hides the panel and switches off its stretch and
 * anchor behaviours. Each Init method fills the texts, the character texture and up to three
 * reward elements, and maps both buttons. It then starts a one-shot layout chain: the reward
 * container repositions, then the content container, then the held-back behaviours are re-enabled
 * and the panel is shown. The quest handlers ask the view model to place an egg or collect the
 * reward, and every button path ends in Close.
 */
using Garsatia.Gui;
using Assets.Scripts.Rewards;
using Garsatia.Core.Config;
using UnityEngine;
using System;
using System.Collections.Generic;


[PlatformSpecificView(RunPlatform.All, typeof(DialogQuestCompleteMediator), "DialogQuestComplete")]
public class DialogQuestCompleteMediator : ViewBaseForViewModel<DialogQuestCompleteViewModel>
{
    /// <summary>
    /// Stays hidden until its texture finishes loading in one of the Init paths.
    /// </summary>
    [SerializeField] private UITexture mCharacterTexture;
    [SerializeField] private UILabel mText;
    [SerializeField] private UILabel mCaption;
    [SerializeField] private UIButton mReceiveButton;
    [SerializeField] private UIButton mCloseButton;
    [SerializeField] private Layout mRewardContainer;
    [SerializeField] private Layout mContentContainer;
    [SerializeField] private GameObject mRewardElementPrefab;
    [SerializeField] private DragonLocalize mRecieveButtonLocalize;
    /// <summary>
    /// Behaviours that are enabled and forced through one Update each, in list order, once the
    /// content layout has settled.
    /// </summary>
    [SerializeField] private List<Behaviour> mInitUpdateOrder;

    private StreamPost _streamOptions;
    /// <summary>
    /// Set by the close-button handlers so they can reuse the receive path and still collect the
    /// reward without publishing a story or post.
    /// </summary>
    private bool _blockSharing;
    /// <summary>
    /// Counts every reward passed to AddRewardLabel, including the ones it rejects.
    /// </summary>
    private int _rewardsShown;
    /// <summary>
    /// Only the gift mode sets this, and only OnReceiveClickGifts reads it.
    /// </summary>
    private Dictionary<string, string> _invites;
    private List<Behaviour> _disabledBehaviours = new List<Behaviour>();

    /// <summary>
    /// The panel stays invisible and stretchers and anchors stay off until
    /// OnContentLayoutReposition. Otherwise they would run against a layout that has no reward
    /// elements in it yet. Passing true also collects components on inactive children.
    /// </summary>
    private void Awake()
    {
        NGUITools.SetActive(mCharacterTexture.gameObject, false);
        GetComponent<UIPanel>().alpha = 0f;
        
        foreach(var stretcher in GetComponentsInChildren<UIStretch>(true))
        {
            _disabledBehaviours.Add(stretcher);
            stretcher.enabled = false;
        }

        foreach(var balanceAnchor in GetComponentsInChildren<UIAnchor>(true))
        {
            _disabledBehaviours.Add(balanceAnchor);
            balanceAnchor.enabled = false;
        }
    }

    public override ViewType ViewType { get { return ViewType.Dialog; } }

    public override void OnCreate()
    {
        base.OnCreate();
        Use<IFxSoundManager>().SoundManager.Play("quest_done", null, false, false, false);
    }

    public void InitDragonQuest(DragonQuestObstacleMapObjectModel dragonQuestModel)
	{
		var questDefinition = (DragonQuestObstacleDefinition)dragonQuestModel.Definition;
        // Models must be set before InitCommon, which reads ViewModel.QuestModel and
        // ViewModel.DragonQuestModel.
        ViewModel.SetModels(DataCenter.QuestModel.GetQuest(questDefinition.QuestId), dragonQuestModel);

        InitCommon(questDefinition.QuestCompleteDesciption);
        // Closing does not skip the reward: CloseDragonQuest only sets _blockSharing and then runs
        // the same receive handler.
        Events.Map(mCloseButton.onClick, CloseDragonQuest);
        Events.Map(mReceiveButton.onClick, OnReceiveClickDragonQuest);
	}    
		
	/// <summary>
	/// When GetQuest returns null, InitCommon closes the dialog at once.
	/// </summary>
	public void InitNormalQuest(string questId, string description)
	{
	    QuestModel.Quest questModel = DataCenter.QuestModel.GetQuest(questId);
        ViewModel.SetModels(questModel, null);

		InitCommon(description);
        Events.Map(mCloseButton.onClick, CloseNormalQuest);
        Events.Map(mReceiveButton.onClick, OnReceiveClickNormalQuest);
        
        // Exposes the receive button to the tutorial under the key "TakeButton".
        RegisterTutorialObject("TakeButton", mReceiveButton.gameObject);
	}

    /// <summary>
    /// Gift mode skips any amount equal to zero. Each non-zero amount is narrowed to int for its
    /// RecievedReward. Both buttons run OnReceiveClickGifts, so closing also receives the gifts.
    /// </summary>
    public void InitGiftReciever(long realBalanceReward, long gameBalanceReward, Dictionary<string, string> invites)
    {
        _invites = invites;

        Use<IResourceStorage>().Get<Texture>("npc_keeper_level_up", this, (_texture) =>
        {
            // The texture loads asynchronously and may arrive after the dialog is gone, so the
            // callback does nothing once it is disposed.
            if (IsDisposed)
                return;
                
            NGUITools.SetActive(mCharacterTexture.gameObject, true);
            mCharacterTexture.mainTexture = _texture;
        }, false, true);
            
        mText.text = Locale.Instance.GetString("install_for_gift_received");
        mCaption.text = Locale.Instance.GetString("install_for_gift_caption");

        if(realBalanceReward != 0)
        {
            AddRewardLabel(new RecievedReward(RewardType.REAL_BALANCE, (int)realBalanceReward, _container.Use<IRewardsHelper>().GetSimpleResourceDefinition(RewardType.REAL_BALANCE), false));
        }

        if(gameBalanceReward != 0)
        {
            AddRewardLabel(new RecievedReward(RewardType.GAME_BALANCE, (int)gameBalanceReward, _container.Use<IRewardsHelper>().GetSimpleResourceDefinition(RewardType.GAME_BALANCE), false));
        }

        // The handler is subscribed before ResetElements is called, and it removes itself the
        // first time it runs.
        mRewardContainer.OnReposition += OnRewardLayoutReposition;
        mRewardContainer.ResetElements();

        Events.Map(mCloseButton.onClick, OnReceiveClickGifts);
        Events.Map(mReceiveButton.onClick, OnReceiveClickGifts);
    }

    /// <summary>
    /// InitLabels, InitRewards and this method each call ApplyLayout. Because ApplyLayout
    /// unsubscribes before subscribing, only one OnRewardLayoutReposition stays attached.
    /// </summary>
    public void InitAdRewardReciever(RecievedRewardsData recievedRewardsData)
    {
        InitLabels(Locale.Instance.GetString("dlf_reward_label"),
            Locale.Instance.GetString("ad_reward_label"),
            Locale.Instance.GetString("close"));

        InitRewards(recievedRewardsData);

        Events.Map(mReceiveButton.onClick, Close);

        ApplyLayout(); 
    }

    private void InitRewards(RecievedRewardsData recievedRewardsData)
    {
        Use<IResourceStorage>().Get<Texture>("npc_keeper_level_up", this, (texture) =>
        {
            if (IsDisposed)
                return;
                
            NGUITools.SetActive(mCharacterTexture.gameObject, true);
            mCharacterTexture.mainTexture = texture;
        }, false, true);

        foreach (var reward in recievedRewardsData.Rewards)
            AddRewardLabel(reward);

        ApplyLayout();
    }

    /// <summary>
    /// The receive button's current label text is saved here and written back when the button is
    /// clicked, after being replaced by okButtonText.
    /// </summary>
    private void InitLabels(string captionText, string textText, string okButtonText)
    {
        mCaption.text = captionText;
        mText.text = textText;
        var okLabel = mReceiveButton.GetComponentInChildren<UILabel>();
        var oldText = okLabel.text;
        okLabel.text = okButtonText;

        Events.Map(mCloseButton.onClick, Close);
        Events.Map(mReceiveButton.onClick, () => { okLabel.text = oldText; });

        ApplyLayout();
    }

    private void InitCommon(string description)
    {
        var questModel = ViewModel.QuestModel;
        // With no quest model the dialog closes and nothing else is loaded or laid out.
        if (questModel == null)
        {
            Close();
            return;    
        }

        Use<IResourceStorage>().Get<Texture>(questModel.Definition.BigIcon, this, (_texture) =>
        {
            if (IsDisposed)
                return;
                
            NGUITools.SetActive(mCharacterTexture.gameObject, true);
            mCharacterTexture.mainTexture = _texture;
        }, false, true);

        // The description is a locale key, not display text.
        mText.text = Locale.Instance.GetString(description);

        // If a dragon quest model is present, its rewards are shown instead of those in the quest
        // definition.
        if (ViewModel.DragonQuestModel != null)
            CreateRewardLabels(ViewModel.DragonQuestModel);
        else
            CreateRewardLabels(questModel.Definition);

        mRewardContainer.OnReposition += OnRewardLayoutReposition;
        mRewardContainer.ResetElements();
    }

    /// <summary>
    /// Runs once: it unsubscribes itself, so later repositions of the reward container do not
    /// restart the chain. The content container is enabled and repositioned only after the reward
    /// elements have been placed, so its layout includes them.
    /// </summary>
    private void OnRewardLayoutReposition()
    {
        mRewardContainer.OnReposition -= OnRewardLayoutReposition;

        mContentContainer.enabled = true;

        mContentContainer.OnReposition += OnContentLayoutReposition;

        mContentContainer.Reposition();
    }

    /// <summary>
    /// Also runs once. Components in mInitUpdateOrder are enabled and sent "Update" one by one, so
    /// each updates after the one before it. Next, the stretchers and anchors disabled in Awake are
    /// re-enabled. The panel becomes visible last.
    /// </summary>
    private void OnContentLayoutReposition()
    {
        mContentContainer.OnReposition -= OnContentLayoutReposition;


        foreach(var component in mInitUpdateOrder)
        {
            component.enabled = true;
            component.SendMessage("Update");
        }

        foreach(var component in _disabledBehaviours)
            component.enabled = true;
                  
        GetComponent<UIPanel>().alpha = 1f;
    }
	
    /// <summary>
    /// The reward selected by RewardTypeId is added only when ShouldGetReward is true. The const
    /// reward is added whenever ConstRewardId is non-empty; otherwise an error naming the object's
    /// TypeId and ItemId is logged.
    /// </summary>
    private void CreateRewardLabels(DragonQuestObstacleMapObjectModel model)
    {
        var questDefinition = model.Definition as DragonQuestObstacleDefinition;
        if (model.ShouldGetReward)
            CreateRewardLabels(questDefinition.GetReward(model.RewardTypeId));
        
        if (!string.IsNullOrEmpty(model.ConstRewardId))
            CreateRewardLabels(questDefinition.GetConstReward(model.ConstRewardId));
        else
            DebugLogs.D.LogError("Common",
                     string.Format("У объекта {0} с id {1} отсутствует поле \"{2}\".", model.TypeId,
                            model.ItemId, "const_reward_id"));
    }
	
    private void CreateRewardLabels(RewardDefinition rewardDefinition)
    {
        var rewards = _container.Use<IRewardsHelper>().FromRewardDefinition(rewardDefinition);
        foreach (var reward in rewards.Rewards)
            AddRewardLabel(reward);
    }

    private void CreateRewardLabels(QuestDefinition questDefinition)
    {
        var rewards = _container.Use<IRewardsHelper>().FromQuestDefinition(questDefinition);
        foreach (var reward in rewards.Rewards)
            AddRewardLabel(reward);
    }
	
    /// <summary>
    /// The counter is incremented before the check, so the first three calls add elements and every
    /// later call is logged and dropped. For example, two quest rewards plus two const rewards show
    /// the first three, and the fourth only produces a warning.
    /// </summary>
    private void AddRewardLabel(RecievedReward recievedReward)
    {
        if (++_rewardsShown > 3)
        {
            Debug.LogWarning(string.Format("Trying to show more than two rewards for quest: {0} (dragon quest {1}", ViewModel.QuestId, ViewModel.DragonQuestModelId));
            return;
        }

        // Each reward becomes a new child of the reward container, built from the reward element
        // prefab.
        var item = NGUITools.AddChild(mRewardContainer.gameObject, mRewardElementPrefab).GetComponent<RewardElementMediator>();
        item.Init(recievedReward, false, false);
    }
	

    /// <summary>
    /// Closing still collects the reward; only the publishing step is suppressed.
    /// </summary>
    private void CloseDragonQuest()
    {
        _blockSharing = true;
        OnReceiveClickDragonQuest();
    }

    private void OnReceiveClickDragonQuest()
    {
        var questDefinition = (DragonQuestObstacleDefinition)ViewModel.DragonQuestModel.Definition;        
        var definition = questDefinition.GetReward(ViewModel.DragonQuestModel.RewardTypeId);
        List<string> eggsReward = new List<string>();
        // Egg rewards count only when the definition lists dragons and the model says the reward
        // should be granted. Otherwise the empty list routes to a plain reward collection.
        if (definition.DragonsReward != null && ViewModel.DragonQuestModel.ShouldGetReward)
        {
            eggsReward.AddRange(definition.DragonsReward);
        }
        CheckForDragonsAndCollectReward(eggsReward);

        // Publishing runs after CheckForDragonsAndCollectReward has already called Close.
        if (!_blockSharing)
            PublishHelper.PublishStory(StreamReason.COMPLETE_DRAGON_QUEST, ViewModel.DragonQuestModel.TypeId, true);
    }
    
    private void CloseNormalQuest()
    {
        _blockSharing = true;
        OnReceiveClickNormalQuest();
    }

    private void OnReceiveClickNormalQuest()
    {
        // The tutorial event is logged before the completion check, so it is recorded even when
        // the dialog closes without collecting.
        TutorialLogger.Instance.LogEvent(TutorialLogger.GetEventId("collect_reward", ViewModel.QuestModel.Definition));

        // An incomplete quest is logged as an error and the dialog closes without collecting
        // anything.
        if (!DataCenter.QuestModel.IsQuestComplete(ViewModel.QuestModel.Id))
        {
            DebugLogs.D.LogError("Common",
                                 string.Format("Quest with id '{0}' was not complited", ViewModel.QuestModel.Id));
            Close();
            return;
        }

        // A post is published only when stream options exist and the dialog was not dismissed
        // through the close button.
        if(_streamOptions != null && !_blockSharing)
        {
            PublishHelper.PublishPost(_streamOptions, StreamReason.COMPLETE_QUEST, ViewModel.QuestModel.Id);
        }

        CheckForDragonsAndCollectReward(ViewModel.QuestModel.Definition.DragonsReward);
    }

    /// <summary>
    /// For each invite with a non-empty value, one user event is logged, carrying that value and an
    /// id built from the social user's link id. Null or empty invite dictionaries skip the logging.
    /// The gifts are received and the dialog closes in every case.
    /// </summary>
    private void OnReceiveClickGifts()
    {
        if(_invites != null)
        {
            if(_invites.Count > 0)
            {
                foreach(var invite in _invites)
                {
                    if(!string.IsNullOrEmpty(invite.Value))
                    {
                        string value = invite.Value;
                        string stamp = "0";
                        string eventData = String.Empty;
                        float eventDataFloat = 0;
                        var userId = _container.Use<ISocialUser>().SocialLinkId.Id;

                        UserEventLog.LogEvent(UserEventType.inr, eventData, eventDataFloat, value, stamp,
                            UserEventRequest.GetIdFromMD5Hash(userId));
                    }
                }
            }
        }

        SharedLogicCommands.ReceiveInviteGifts();

        Close();
    }

    /// <summary>
    /// A non-empty dragon list makes the view model place an egg, which collects the reward from
    /// the egg helper's callback. An empty list collects right away. Close is called directly in
    /// both cases, without waiting for the egg placement.
    /// </summary>
    private void CheckForDragonsAndCollectReward(List<string> dragonReward)
    {
        if (dragonReward.Count > 0)
        {
            ViewModel.PlaceEgg();
        }
        else
        {
            ViewModel.CollectReward();
        }

        Close();
    }

    /// <summary>
    /// Removing the handler before adding it keeps repeated calls from attaching it twice.
    /// ResetElements is then called to start the layout chain.
    /// </summary>
    private void ApplyLayout()
    {
        mRewardContainer.OnReposition -= OnRewardLayoutReposition;
        mRewardContainer.OnReposition += OnRewardLayoutReposition;
        mRewardContainer.ResetElements();
    }
}
