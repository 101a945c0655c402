/*
 * Drives one dragon's collection page. Setting DragonId resolves the dragon's definition and
 * raises change notifications for every derived property. Each of those properties is recomputed
 * on read from the data center: definitions, player level, owned tokens, tournament, quests and
 * packs. Visible tokens are split into plain tokens that carry progress counts and map-item tokens
 * that are counted against objects on the map, while hidden tokens drive a separate decor bonus
 * label. Event subscriptions keep the counter, selection flag and bonus label in sync, and the
 * token handlers are detached on dispose.
 */
using System.Linq;
using Assets.Scripts.Events;
using System.Collections.Generic;
public class DragonTokensScrollViewModel : ViewModelBase
{
	private bool _showAllTokensCollection;

	private string _dragonId;

	/// <summary>
	/// Cached by the DragonId setter and read by most getters, so DragonId has to be set to a known
	/// type before the view binds.
	/// </summary>
	private DragonDefinition _dragonDef;
	
	private bool _showDecorBonusLabel;
	private string _decorBonusLabelText;

    /// <summary>
    /// Set by SelectDragon when a dragon-list popup is clicked; it is not reset when DragonId
    /// changes.
    /// </summary>
    public bool IsSelectDragon { get; set; }

    public DragonTokensScrollViewModel(IServiceContainer services, IViewModelFactory factory) : base(services, factory)
	{
		Use<IEventDispatcher>().Subscribe<DragonListPageContentPopupClicked>(this, SelectDragon);
		// Token add and remove events refresh the counter and, for hidden tokens, the decor bonus;
		// the handlers filter by DragonId themselves.
		Use<IDataCenter>().Tokens.OnTokensAdded += OnTokensAdded;
		Use<IDataCenter>().Tokens.OnTokensRemoved += OnTokensRemoved;
	}

	protected override void OnDispose()
	{
		base.OnDispose();
		IDataCenter dataCenter = Use<IDataCenter>();
		// Guards against the data center already being gone at dispose time, so unsubscribing does
		// not throw.
		if (dataCenter != null)
		{
			dataCenter.Tokens.OnTokensAdded -= OnTokensAdded;
			dataCenter.Tokens.OnTokensRemoved -= OnTokensRemoved;
		}
	}

    private void SelectDragon(DragonListPageContentPopupClicked args)
    {
        // The empty check stops a selection when no dragon is assigned, for example when a null
        // popup id would otherwise equal a null DragonId.
        IsSelectDragon = args.DragonTypeId == DragonId && !string.IsNullOrEmpty(DragonId);
        PropertyChanged(() => IsSelectDragon);
    }

	public string ButtonLabelText
	{
		get
		{
            string btnText = "go_to";
            if (IsInPack)
                btnText = "pack_offer_button";
            return Locale.Instance.GetString(btnText);
		}
	}
    public string LabelText
    {
        get
        {
            // Branches are checked in priority order: pack, buyable, rewards, eggs, breedable,
            // then a fallback. A dragon that is both buyable and breedable therefore shows the
            // buyable text.
            if (IsInPack)
                return Locale.Instance.GetString("can_buy_such_dragon_in_packs");
            if (_dragonDef.Buyable)
                return Locale.Instance.GetString("no_such_dragon_title");
            if (IsInRewards)
                return Locale.Instance.GetString("can_win_such_dragon_in_events");
            if (InEggs)
                return Locale.Instance.GetString("can_buy_such_dragon_in_random_eggs");
            if (_dragonDef.Breedable)
                return Locale.Instance.GetString("can_breed_dragon_title");
            return Locale.Instance.GetString("cant_buy_dragon_title");
        }
    }
    
    public string GetPrice()
    {
        long gold = _dragonDef.BuyCost.GameBalance;
        long coins = _dragonDef.BuyCost.RealBalance;
        // Gold wins whenever it is positive. For example, GameBalance 0 and RealBalance 50 gives
        // the formatted 50; CashIcon uses the same test to pick its icon.
        if (gold > 0)
        {
            return ToolHelper.StringifyValue(gold);
        }
        else
        {
            return ToolHelper.StringifyValue(coins);
        }
    }

    public void OnBuyProcess()
    {
        // All dialogs are closed before the market scenario starts. The child view model carries
        // the definition and pack flag so the scenario can run without this instance.
        Use<IGuiManager>().Dialog.CloseAll(true);

        var tokenMarketDragonVm = CreateChildViewModel<TokenMarketDragonVm>();
        tokenMarketDragonVm.DragonType = _dragonDef;
        tokenMarketDragonVm.IsInPack = IsInPack;
        Use<IScenarioService>().StartScenario<TokenMarketDragonScenario>(tokenMarketDragonVm);
    }

    /// <summary>
    /// Returns typeId itself when the dragon is buyable; otherwise it returns the key of the first
    /// random egg that lists the dragon, or typeId when no egg does.
    /// </summary>
    private string GetDifinitionSettings(string typeId)
    {
        IDataCenter dataCenter = _container.Use<IDataCenter>();
        if (dataCenter.Definitions.IsBuyable(typeId)) return typeId;

        var eggs = Use<IDataCenter>().Definitions.RandomEggs.eggs;
        var targetEggs = eggs.Where(item => item.Value.dragons.ContainsKey(typeId)).ToList();
        return targetEggs.Any() ? targetEggs.First().Key : typeId;
    }

	public Rarity RarityDragon
	{
		get
		{
			return _dragonDef.Rarity;
		}
	}

	public bool ButtonVisible
	{
		get
		{
			// && binds tighter than ||, so the button shows for any egg dragon, or for a buyable
			// dragon once the player reaches its minimum level.
			return InEggs || DragonLevelAvailable && _dragonDef.Buyable;
		}
	}

	private bool InEggs
	{
		get
		{
			// Scans every random egg on each read; this is also called from ButtonVisible,
			// DragonNeedLevel and LabelText.
			return Use<IDataCenter>().Definitions.RandomEggs.eggs.Values.FirstOrDefault(egg => egg.dragons.ContainsKey(_dragonDef.TypeId))
				 !=null;
		}
	}

	public string DragonId
	{
		get
		{
			return _dragonId;
		}
		set
		{
			_dragonId = value;
			// The definition is resolved before the notifications so that bound getters read the
			// new dragon.
			_dragonDef = Use<IDataCenter>().Definitions.Dragons.Find(x => x.TypeId == _dragonId);
			
			PropertyChanged(() => TokenCounterText);
			PropertyChanged(() => ShowAllTokensCollection);
			PropertyChanged(() => RarityDragon);
			PropertyChanged(() => DragonNeedLevel);
			PropertyChanged(() => ExistDragon);
			PropertyChanged(() => CashIcon);
			PropertyChanged(() => ButtonVisible);
			PropertyChanged(() => DragonName);
			PropertyChanged(() => DragonBonus);
			PropertyChanged(() => DragonExistWarning);
			PropertyChanged(() => IsInPack);
			PropertyChanged(() => TextureKey);
			PropertyChanged(() => LabelText);
			PropertyChanged(() => ButtonLabelText);
			PropertyChanged(() => NeedLevelText);
			PropertyChanged(() => Tokens);
			PropertyChanged(() => DragonId);
			PropertyChanged(() => DragonElements);
			PropertyChanged(() => ItemsForMapItemTokens);
		}
	}

	public string CashIcon
	{
		get
		{
			return _dragonDef.BuyCost.GameBalance > 0 ? "icon_money_mini" : "icon_donate_mini";
		}
	}

	public bool DragonBuyable
	{
		get
		{
			return _dragonDef.Buyable;
		}
	}

	public bool DragonNeedLevel
	{
		get
		{
			// Shows the level requirement only for buyable dragons that are not obtainable from
			// eggs and whose minimum level is above the player's level.
			return _dragonDef.Buyable && !InEggs && !DragonLevelAvailable;
		}
	}

	public bool DragonLevelAvailable
	{
		get
		{
			return Use<IDataCenter>().PlayerModel.Level >= DragonMinLevel;
		}
	}

	public int DragonMinLevel
	{
		get
		{
			// Looks the definition up again by the cached type id and reads the minimum level from
			// its restrictions.
			return
				Use<IDataCenter>().Definitions.Dragons.Find(x => x.TypeId == _dragonDef.TypeId).Restrictions.MinAvailableLevel.Value;
		}
	}
	public bool ExistDragon
	{
		get
		{
		    // True when the player owns at least one dragon of this type in the model pool; it is
		    // passed into every TokenItemData.
		    return Use<IDataCenter>().ModelsPool.Dragons.Any(dragon => dragon.TypeId == DragonId);
		}
	}

    public bool IsInRewards
    {
        get
        {
            // Three sources are checked in order: rewards of an active tournament, accepted
            // quests, and the first dragon-quest obstacle on the map. For the obstacle, only the
            // first dragon of its "dragon" reward is compared.
            var tournament = Use<IDataCenter>().PlayerModel.Tournament;
            if (tournament.IsActive)
            {
                var rewards = tournament.Config.Rewards;
                var find = rewards.FirstOrDefault(x => x.RewardValue.MapItems.Contains(_dragonDef.TypeId));
                if (find != null)
                {
                    return true;                    
                }
            }
            var quests = Use<IDataCenter>().QuestModel.AcceptedQuests();
            var q = quests.Values.FirstOrDefault(x => x.Definition.DragonsReward.Contains(_dragonDef.TypeId));
            if(q != null)
                return true;

            var obstacle = Use<IDataCenter>().ModelsPool.GetObjects<DragonQuestObstacleMapObjectModel>().FirstOrDefault();
            if (obstacle != null)
            {
                var rewards = (obstacle.Definition as DragonQuestObstacleDefinition).Rewards;
                if (rewards.ContainsKey("dragon"))
                {
                    if (rewards["dragon"].DragonsReward.FirstOrDefault() == _dragonDef.TypeId)
                        return true;
                }
            }

            return false;
        }
    }

	public bool IsInPack
	{
		get
		{
            // The active pack depends on the player's level, so the result can change as the
            // player levels up.
            var activePack = Use<IDataCenter>().Definitions.PacksDefinition.GetActivePack(Use<IDataCenter>().PlayerModel.Level);
		    return activePack != null && activePack.ProductPresent.Values.Contains(_dragonDef.TypeId);
		}
	}

	public bool ShowAllTokensCollection
	{
		get
		{
			// Requires a full and non-empty collection. For example, 3/3 gives true, while 0/0 and
			// 2/3 give false.
			return AllTokenCount == ActiveTokenCount && ActiveTokenCount > 0;
		}
	}

	public string TokenCounterText
	{
		get
		{
			// Formats as active/total, for example "2/5".
			return string.Format("{0}/{1}", ActiveTokenCount, AllTokenCount);
		}
	}
	
	private int ActiveTokenCount
	{
		get
		{
			return Use<IDataCenter>().Tokens.GetActiveTokensCount(DragonId, true);
		}
	}

	private int AllTokenCount
	{
		get
		{
			return Use<IDataCenter>().Tokens.GetTotalTokensCount(DragonId, true);
		}
	}
	
	public bool ShowDecorBonusLabel
	{
		get { return _showDecorBonusLabel; }
		set
		{
			_showDecorBonusLabel = value;
			PropertyChanged(() => ShowDecorBonusLabel);
		}
	}
	
	public string DecorBonusLabelText
	{
		get { return _decorBonusLabelText; }
		set
		{
			_decorBonusLabelText = value;
			PropertyChanged(() => DecorBonusLabelText);
		}
	}
	
	/// <summary>
	/// The label text comes from the first hidden token in any group containing this dragon. The
	/// label is shown only if the player owns that token, so the text can be set while the label
	/// stays hidden.
	/// </summary>
	public void UpdateBonusForDecors()
	{
		ShowDecorBonusLabel = false;
		
		IEnumerable<string> hiddenTokenIds = GetHiddenTokenIds(DragonId);
		
		string tokenId = hiddenTokenIds.FirstOrDefault();
		// With no hidden token the label stays hidden and its text is cleared.
		if (tokenId == null)
		{
			DecorBonusLabelText = string.Empty;
			return;
		}
		
		var tokens = Use<IDataCenter>().Tokens.Tokens;
		
		if (tokens.ContainsKey(_dragonDef.TypeId))
		{
			bool haveCurrentTokenId = tokens[_dragonDef.TypeId].Contains(tokenId);

			if (haveCurrentTokenId) ShowDecorBonusLabel = true;
		}
		var defs = Use<IDataCenter>().Definitions;
		// Both lookups use indexers, so a missing token or bonus definition throws here.
		// GetTokenBonusDescription falls back to an empty string instead.
		string bonusId = defs.Tokens[tokenId].BonuseID;
		TokenBonusDefinition bonusDef = Use<IDataCenter>().Definitions.TokenBonuses[bonusId];
		DecorBonusLabelText = Locale.Get(bonusDef.description, bonusDef.force);
	}
	
	private IEnumerable<string> GetHiddenTokenIds(string dragonTypeId)
	{
		var defs = Use<IDataCenter>().Definitions;
		var groupsWithGivenDragon = GetGroupsWithDragon(dragonTypeId).ToList();
		// The result is materialized so that FirstOrDefault in the caller does not re-run the
		// group filter.
		return defs.Tokens
			.Where(pair => groupsWithGivenDragon.Contains(pair.Value.dragonGroupID))
			.Where(pair => pair.Value.hidden)
			.Select(pair => pair.Key).ToList();
	}

    public string TextureKey
	{
		get
		{
			// Uses First, so an unknown DragonId throws rather than yielding null.
			return Use<IDataCenter>().Definitions.Dragons.First(x => x.TypeId == DragonId).IconNameId;
		}
	}

    public string DragonName
	{
		get
		{
			return Use<IDataCenter>().Definitions.Dragons.Find(x => x.TypeId == DragonId).Name;
		}
	}

    public string DragonBonus
	{
		get
		{
			return "bonus";
		}
	}

    public string DragonExistWarning
	{
		get
		{
			return Locale.Instance.GetString("dragons_book_info_dragon_dont_exit_warning");
		}
	}

    public int DragonElements
	{
		get
		{
			return Use<IDataCenter>().Definitions.Dragons.Find(x => x.TypeId == DragonId).ElementTypes;
		}
	}

	/// <summary>
	/// Lists visible tokens that have at least one MapItem condition; only the first such condition
	/// is used. Each entry pairs the number of map objects of the target type with the count the
	/// condition requires.
	/// </summary>
	public List<TokenItemData> ItemsForMapItemTokens
	{
		get
		{
			var tokens = new List<TokenItemData>();
			
			var playerTokensForCurrentDragon = GetPlayerTokensForDragon(DragonId).ToList();
			var groupsWithOurDragon = GetGroupsWithDragon(DragonId).ToList();
		    var defs = Use<IDataCenter>().Definitions;
			var tokenDefs = defs.Tokens
									.Where(pair => groupsWithOurDragon.Contains(pair.Value.dragonGroupID))
									.Where(pair => !pair.Value.hidden)
									.Where(pair => GetMapItemConditionsForToken(pair.Value).Any());
			
			foreach (var tokenDef in tokenDefs)
			{
				var tokenId = tokenDef.Key;
				var tokenDefinition = tokenDef.Value;
				
				var conditionForToken = GetMapItemConditionsForToken(tokenDefinition).First();
				var objectDef = defs.GetDefinition<ObjectDefinition>(conditionForToken.targetID);
				bool isTokenActive = playerTokensForCurrentDragon.Contains(tokenId);
				int requiredItemsCount = GetMapItemsCount(conditionForToken.targetID);

				tokens.Add(new TokenItemData(requiredItemsCount, conditionForToken.count, objectDef.IconId,
					conditionForToken.targetID, isTokenActive, TokenInfoElementState.MapItemToken, ExistDragon));
			}
			return tokens;
		}
	}

    /// <summary>
    /// Lists visible tokens with no MapItem condition, which is the complement of
    /// ItemsForMapItemTokens. Progress comes from the shared logic query's "current" and "total"
    /// entries, and any current above zero marks the token as in progress.
    /// </summary>
    public List<TokenItemData> Tokens
	{
		get
		{
			var tokens = new List<TokenItemData>();
			
			var playerTokensForCurrentDragon = GetPlayerTokensForDragon(DragonId).ToList();
			var groupsWithOurDragon = GetGroupsWithDragon(DragonId).ToList();
		    var defs = Use<IDataCenter>().Definitions;
		    var tokenDefs = defs.Tokens
			                    .Where(pair => groupsWithOurDragon.Contains(pair.Value.dragonGroupID))
			                    .Where(pair => !pair.Value.hidden)
			                    .Where(pair => !GetMapItemConditionsForToken(pair.Value).Any());

			foreach (var tokenDef in tokenDefs)
			{
				var tokenId = tokenDef.Key;
				var tokenDefinition = tokenDef.Value;
				var tokenProgress = Use<ISharedLogicQuery>().Tokens.GetTokenProgress(_dragonId, tokenId);

				var descriptionForToken = _container.Use<IDataCenter>().Tokens.GetTokenDescription(tokenDefinition);
				int currentTokenValue = tokenProgress["current"];
				int requiredTokenValue = tokenProgress["total"];
				bool isTokenActive = playerTokensForCurrentDragon.Contains(tokenId);
				bool isProgress = tokenProgress["current"] > 0;
				tokens.Add(new TokenItemData(descriptionForToken, currentTokenValue, requiredTokenValue,
					GetTokenBonusDescription(tokenDefinition), isTokenActive, isProgress, TokenInfoElementState.SimpleToken, ExistDragon));
			}
			return tokens;
		}
	}

	private IEnumerable<string> GetPlayerTokensForDragon(string dragonTypeId)
	{
	    // Only the entry keyed by this dragon type survives the filter; its token ids are
	    // flattened and deduplicated.
	    return Use<IDataCenter>().Tokens.Tokens
	        .Where(pair => pair.Key == dragonTypeId)
	        .SelectMany(a => a.Value)
	        .Distinct();
	}

	private IEnumerable<string> GetGroupsWithDragon(string dragonTypeId)
	{
		var defs = Use<IDataCenter>().Definitions;
		// Lazy sequence; callers call ToList once so that the per-token Contains checks do not
		// re-scan every group.
		return defs.DragonGroups
			.Where(pair => pair.Value.dragonsID.Contains(dragonTypeId))
			.Select(pair => pair.Key);
	}

	private IEnumerable<TokenConditionDefinition> GetMapItemConditionsForToken(TokenDefinition tokenDef)
	{
		// Condition ids are resolved by indexer, so an unknown id throws. Only MapItem conditions
		// are kept.
		return tokenDef.conditionsID
					.Select(conditionId => Use<IDataCenter>().Definitions.TokenConditions[conditionId])
					.Where(conditionDef => conditionDef.type == TokenConditionTypes.MapItem);
	}

	private string GetTokenBonusDescription(TokenDefinition _token)
	{
		TokenBonusDefinition definition = null;
		// A missing bonus id yields an empty description instead of an exception.
		Use<IDataCenter>().Definitions.TokenBonuses.TryGetValue(_token.BonuseID, out definition);
		return definition == null ? "" : Locale.Get(definition.description, definition.force);
	}

	private int GetMapItemsCount(string _item_type)
	{
		var mapItemsCount = Use<IDataCenter>().ModelsPool.GetItemsIdByType(_item_type).Count;
		return mapItemsCount;
	}

	public string GetPreviewUrl()
	{
		var dragonDefinition = Use<IDataCenter>().Definitions.GetDragonDefinition(DragonId);
		return DragonObjectView.GetPreviewId(dragonDefinition, true);
	}

	public DragonDefinition Definition
	{
		get
		{
			return Use<IDataCenter>().Definitions.GetDragonDefinition(DragonId);
		}
	}

	public string NeedLevelText
	{
		// Inserts DragonMinLevel into the localized format string.
		get { return string.Format(Locale.Instance.GetString("book_level_need"), DragonMinLevel); }
	}
	
	public DragonBookDecorVm CreateDecorVm()
	{
		DragonBookDecorVm decorVm = CreateChildViewModel<DragonBookDecorVm>();
		decorVm.DragonType = Definition;
		return decorVm;
	}

    public DialogDragonPopulationNavigatorViewModel CreateDragonListNavigatorVm()
    {
        DialogDragonPopulationNavigatorViewModel vm = CreateChildViewModel<DialogDragonPopulationNavigatorViewModel>();
        vm.DragonDef = _dragonDef;
        return vm;
    }

	private void OnTokensRemoved(string dragonTypeId, List<string> tokens)
	{
		// Events for other dragons are ignored. The counter is always refreshed, but the bonus
		// label is recomputed only when a hidden token was removed.
		if (dragonTypeId != DragonId) return;
		
		PropertyChanged(() => TokenCounterText);
		
		var defs = Use<IDataCenter>().Definitions;
		bool hasHiddenToken = tokens.Any(tokenId => defs.Tokens[tokenId].hidden);
		if (!hasHiddenToken) return;
		
		UpdateBonusForDecors();
	}

	private void OnTokensAdded(string dragonTypeId, List<string> tokens)
	{
		// Mirrors OnTokensRemoved: counter first, then the decor bonus only if a hidden token was
		// added.
		if (dragonTypeId != DragonId) return;
		
		PropertyChanged(() => TokenCounterText);
		
		var defs = Use<IDataCenter>().Definitions;
		bool hasHiddenToken = tokens.Any(tokenId => defs.Tokens[tokenId].hidden);
		if (!hasHiddenToken) return;
		
		UpdateBonusForDecors();
	}
}
