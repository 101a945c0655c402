/*
 * Backs the screen for one dragon passed to Init, which must run before any member that reads the
 * dragon model. Init subscribes to token and perk changes, and both re-raise PerkItems. OnDispose
 * removes those handlers and also reads the dragon model, so Init comes before disposal. For
 * training, breeding and destroying it finds the building type and building model, and
 * GetContextAction checks in a fixed order whether the dragon can start: level, evolution,
 * building presence, building state. The text helpers return localized strings for busy titles,
 * buy prompts and the feed level.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class ScreenDragonViewModel : ViewModelBaseTemp
{
    private DragonObjectModel _dragonObjectModel;

    public ScreenDragonViewModel(Container container, IViewModelFactory pool) : base(container, pool)
    {

    }

    public string ActionBuildingTypeId(ActionType type)
    {
        switch (type)
        {
            case ActionType.Training:
                // First throws when no definition of this type exists.
                return Use<IDataCenter>().Definitions.Defs.OfType<DLFTrainingCenterDefinition>().First().MapItemType;
            case ActionType.Breeding:
                return Use<IDataCenter>().Definitions.Defs.OfType<BreedingPlaceDefinition>().First().MapItemType;
			case ActionType.Destroying:
				return Use<IDataCenter>().Definitions.Defs.OfType<MagicLabDefinition>().First().MapItemType;
            default:
                // Any other action type throws, here and in the other switches below.
                throw new ArgumentOutOfRangeException(type.GetType().FullName, type, null);
        }
    }

    public IObjectModel GetActionBuildingModel(ActionType type)
    {
        IObjectModel model = null;
        switch (type)
        {
            case ActionType.Training:
                model = Use<IDataCenter>().ModelsPool.GetObjects<DLFTrainingCenterMapObjectModel>().FirstOrDefault();
                break;
            case ActionType.Breeding:
                var places = Use<IDataCenter>().ModelsPool.GetObjects<BreedingPlaceMapObjectModel>().ToList();
                // Preference order: a place in state 2 on the current archipelago, else any place
                // in state 2, else the first place, else null.
                model =
                    places.FirstOrDefault(
                        a =>
                            a.StateId == 2 &&
                            Use<IDataCenter>()
                                .ArchipelagosIndex.HasItem(Use<INavigationService>().CurrentArchipelago, a.ItemId)) ??
                    places.FirstOrDefault(a => a.StateId == 2) ?? places.FirstOrDefault();
                break;
            case ActionType.Destroying:
                model = Use<IDataCenter>().ModelsPool.GetObjects<MagicLabMapObjectModel>().FirstOrDefault();
                break;
            default:
                throw new ArgumentOutOfRangeException(type.GetType().FullName, type, null);
        }
        return model;
    }

    void OnTokensChanged()
    {
        PropertyChanged(() => PerkItems);
    }

    public void Init(DragonObjectModel dragonObjectModel)
    {
        _dragonObjectModel = dragonObjectModel;
        this.Use<IDataCenter>().Tokens.OnTokensChanged += OnTokensChanged;
		_dragonObjectModel.OnPerksChanged += OnPerksChanged;
        PropertyChanged(() => PerkItems);
    }

	void OnPerksChanged(GameModelEvent obj)
	{
		PropertyChanged(() => PerkItems);
	}

	public List<PerkViewInfo> PerkItems {
        get {
            // Before Init the list is empty rather than null.
            if (_dragonObjectModel == null){
                return new List<PerkViewInfo>();
            }
            string category = null;
                
            var result = _dragonObjectModel.GetPerkViewInfos(category);
            return result;
        }
    }

    public int FirstElement
    {
        get
        {
            return ToolHelper.GetFirstBit(_dragonObjectModel.Definition.ElementTypes);
        }
    }

    public int? DragonId
    {
        get { return _dragonObjectModel.ItemId;}
    }

    public DragonObjectModel Dragon
    {
        get { return _dragonObjectModel; }
    }

    public ContextAction GetContextAction(ActionType type)
    {
        // Breeding needs level 4 and the other actions need level 10; a level-7 dragon can breed
        // but not train. The building is looked up before this check, so an unknown type throws
        // even for a low-level dragon.
        int minDragonLevel = type == ActionType.Breeding ? 4 : 10;
        IObjectModel buildingModel = GetActionBuildingModel(type);
        if (_dragonObjectModel.Level < minDragonLevel)
        {
            return ContextAction.DragonLowLevel;
        }
        // A single-element dragon with no evolutions cannot be sent to destroying until it
        // evolves.
        if (type == ActionType.Destroying && Dragon.ElementCount == 1 && Dragon.EvolutionCounter <= 0)
        {
            return ContextAction.NeedEvolutoin;
        }
        if (buildingModel == null)
        {
            return ContextAction.NoBuilding;
        }
        // Any state other than 2 counts as busy, matching the readiness test used when picking a
        // breeding place.
        if (buildingModel.StateId != 2)
        {
            return ContextAction.BuildingBuisy;
        }
        return ContextAction.ReadyToGo;
    }

    public DialogDragonBookViewModel CreatDragonBookVM()
    {
        DialogDragonBookViewModel viewModel = CreateChildViewModel<DialogDragonBookViewModel>();
        viewModel.SelectedDragonId = _dragonObjectModel.TypeId;
        return viewModel;
    }

    protected override void OnDispose()
    {
        this.Use<IDataCenter>().Tokens.OnTokensChanged -= OnTokensChanged;

		_dragonObjectModel.OnPerksChanged -= OnPerksChanged;
        base.OnDispose();
    }

    public string GetBuisyTitle(ActionType type)
    {
        // Breeding has no busy title and throws like any unknown type.
        switch (type)
        {
            case ActionType.Training:
                return Locale.Get("tc_is_busy");
            case ActionType.Destroying:
                return Locale.Get("ml_is_busy");
            default:
                throw new ArgumentOutOfRangeException(type.GetType().FullName, type, null);
        }
    }

    public string BuyBuildingKey(ActionType type)
    {
        // As in GetBuisyTitle, breeding is not handled and throws.
        switch (type)
        {
            case ActionType.Training:
                return Locale.Get("buy_building_tc");
            case ActionType.Destroying:
                return Locale.Get("buy_building_ml");
            default:
                throw new ArgumentOutOfRangeException(type.GetType().FullName, type, null);
        }
    }

    public string FeedDragonText(ActionType type)
    {
        int minDragonLevel = 10;
        if (type == ActionType.Breeding)
        {
            minDragonLevel = 4;
        }
        // Uses the same thresholds as GetContextAction: 4 for breeding and 10 otherwise.
        return Locale.Get("feed_dragon", minDragonLevel);
    }
}
