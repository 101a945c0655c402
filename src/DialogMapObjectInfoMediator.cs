/*
 * Shows a dialog describing one map object: its preview, title, element icons, description, build
 * time and a set of parameter panels that appear only when the definition or model has the
 * matching data. Both Init overloads end in InitElements, which loads the preview, fills the
 * labels, runs the four parameter updaters through UpdateParams and decides whether the upgrade
 * button is shown. A model-based Init also keeps the model and an upgrade callback, so live values
 * such as a habitat's cash or a storage's dragon count replace definition values. Start rebuilds
 * everything when a definition is already set, and OnDispose releases both texture loaders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;

/// 
/// Show map object info.
/// 
[PlatformSpecificView(RunPlatform.All, typeof(DialogMapObjectInfoMediator), "DialogMapObjectInfo")]
public class DialogMapObjectInfoMediator : ViewBase, IInfoView
{
    [SerializeField]
    private PreviewLoader mPreviewLoader;
    [SerializeField]
    private UILabel mTitleLabel;
    [SerializeField]
    private UIScrollView mInfoPanel;
    [SerializeField]
    private UILabel mDescriptionLabel;
    [SerializeField]
    private UILabel mBuildTimeLabel;
    [SerializeField]
    private Layout mInfoLayout;
    [SerializeField]
    private UIButton mUpgradeButton;
    [SerializeField]
    private CarouselElementList mElementsManager;

    /// 
    /// Whole panel with capacity info.
    /// 
    [SerializeField]
    private Layout mDragonsCapacityLayout;
    [SerializeField]
    private UILabel mDragonsCapacityLabel;

    /// 
    /// Whole panel with special capacity info.
    /// 
    [SerializeField]
    private Layout mSpecialCapacityLayout;
    [SerializeField]
    private UILabel mSpecialCapacityLabel;

    /// 
    /// Whole params panel with inner params layouts.
    /// 
    [SerializeField]
    private Layout mParamsLayout;

    /// 
    /// Empty space, which replaces capacity panel, if it is inactive - patch for bad layout functionality.
    /// 
    [SerializeField]
    private UIWidget mParamsEmptySpace;
    [SerializeField]
    private UISprite mGoldIcon;
    [SerializeField]
    private UISprite mEssencesIcon;

    /// 
    /// Whole resource information panel.
    /// 
    [SerializeField]
    private Layout mResourcePerIntervalLayout;
    [SerializeField]
    private TextureLoaderMediator mResourcePerIntervalIconLoader;
    [SerializeField]
    private UILabel mResourcePerIntervalNumberLabel;
    [SerializeField]
    private UILabel mResourcePerIntervalTimeLabel;

    /// 
    /// Whole money information panel.
    /// 
    [SerializeField]
    private Layout mCashPerIntervalLayout;
    [SerializeField]
    private UILabel mCashPerIntervalLabel;

    /// <summary>
    /// Stays null when the dialog is set up from a definition alone, through
    /// Init(MapObjectDefinition) or InitForInfo; the upgrade button and the live-value branches
    /// then fall back to definition data.
    /// </summary>
    private IMapObjectModel mModel;
    private MapObjectDefinition mDef;
    /// <summary>
    /// Only the model-based Init sets this; without it OnUpgradeClick does nothing.
    /// </summary>
    private Action mUpgradeClickHandler;

    private void Start()
    {
        // If Init ran before Start, the elements are built a second time here from the same
        // definition.
        if (mDef != null)
        {
            InitElements();
        }
    }

    /// 
    /// Init info by MapObjectDefinition's
    /// 
    public void Init(IMapObjectModel _model, Action _upgradeClickHandler)
    {
        mUpgradeClickHandler = _upgradeClickHandler;
        mModel = _model;
        // The model and handler must be stored before this call, because InitElements reads mModel
        // for the capacity panels and the upgrade button.
        Init(mModel.Definition);
    }
    
    /// 
    /// Init info by MapObjectDefinition's
    /// 
    public void Init(MapObjectDefinition _def)
    {
        mDef = _def;
        InitElements();
    }

    private void InitElements()
    {
        mPreviewLoader.Load(GetPreviewUrl(), mDef);
        mTitleLabel.text = mDef.Name;

        // Non-habitat objects pass element type 0 to the element list.
        int elementType = (mDef is HabitatDefinition) ? (mDef as HabitatDefinition).ElementType : 0;
        mElementsManager.SetElements(elementType, ElementIconType.MarketIcon);

        UpdateParams();

        bool isLocalMap = SocialManager.Instance.MapState == MapSocialState.LOCAL_MAP;
        // The button appears only on the local map, for an upgradable definition with a model
        // whose CanUpgrade check passes.
        NGUITools.SetActive(mUpgradeButton.gameObject, isLocalMap && mModel != null && mDef.Upgradable && CanUpgrade(mModel));

        UpdateInfoText();
    }

    /// 
    /// Parameters of model (in current upgrade state, if model is null - base parameters of definition).
    /// 
    private void UpdateParams()
    {
        UpdateDragonsCapacity();
        UpdateSpecialCapacity();
        UpdateResourcePerInterval();
        UpdateCashPerInterval();
        
        // The empty spacer stands in for both capacity panels when both are hidden, so the params
        // layout keeps its spacing before it is repositioned.
        if (mParamsLayout && mParamsEmptySpace)
        {
            NGUITools.SetActive(mParamsEmptySpace.gameObject, !mDragonsCapacityLayout.gameObject.activeSelf && !mSpecialCapacityLayout.gameObject.activeSelf);
            mParamsLayout.repositionNow = true;
            mParamsLayout.Reposition();
        }
    }

    /// 
    /// Get object state preview, parameters.
    /// 
    private string GetPreviewUrl()
    {
        // Uses the last view state, or the one before it for upgradable objects; with 3 states, an
        // upgradable object uses index 1 and any other uses index 2. The list needs at least one
        // entry, or two when upgradable.
        int index = mDef.ViewStates.Count - 1;
        if (mDef.Upgradable)
        {
            index--;
        }
        return mDef.ViewStates[index].Uri;
    }

    private void UpdateInfoText()
    {
        mDescriptionLabel.text = mDef.Description;
        
        // The build time comes from the first state's duration; a missing duration counts as 0 and
        // hides the label.
        long buildTimeValue = (mDef.States[0].Duration ?? 0);
        bool isBuildTimeExists = buildTimeValue > 0;
        NGUITools.SetActive(mBuildTimeLabel.gameObject, isBuildTimeExists);
        if (isBuildTimeExists)
        {
            mBuildTimeLabel.text = Locale.Instance.GetString("build_time") + " " + ToolHelper.StringifyTime(buildTimeValue);
        }
        
        mInfoLayout.Reposition();
    }

    public void OnUpgradeClick()
    {

        // The dialog closes only after a handler has run, so a definition-only dialog stays open
        // on click.
        if (mUpgradeClickHandler != null)
        {
            mUpgradeClickHandler();
            Close();
        }
    }

    /// 
    /// На сколько макс. драконов может быть зарегистрирован на церменотории
    /// 
    private void UpdateDragonsCapacity()
    {
        int dragonsCapacity = CalcDragonsCapacity();
        // A storage model shows the panel even with zero dragons, so an empty storage still
        // displays "0/capacity".
        bool isDragonCapacityExists = dragonsCapacity > 0 || mModel is StorageMapObjectModel;
        NGUITools.SetActive(mDragonsCapacityLayout.gameObject, isDragonCapacityExists);
        if (isDragonCapacityExists)
        {
            string valueText = dragonsCapacity.ToString();
            if (mModel is StorageMapObjectModel)
            {
                // Expects a storage model's definition to be a StorageDefinition; 3 stored dragons
                // with capacity 10 give "3/10", and a missing capacity prints 0.
                valueText += "/" + (mDef as StorageDefinition).DragonCapacity.GetValueOrDefault();
            }
            mDragonsCapacityLabel.text = valueText;
            mDragonsCapacityLayout.Reposition();
            mDragonsCapacityLayout.repositionNow = true;
        }
    }

    private int CalcDragonsCapacity()
    {
        // Checks run in order: a habitat's dragon capacity, then a nursery's egg capacity, then
        // the number of dragons in a storage model; anything else yields 0, and null capacities
        // also become 0.
        int result = 0;
        if (mDef is HabitatDefinition)
        {
            result = (mDef as HabitatDefinition).DragonCapacity ?? 0;
        }
        else if (mDef is NurseryDefinition)
        {
            result = (mDef as NurseryDefinition).EggCapacity ?? 0;
        }
        else if (mModel is StorageMapObjectModel)
        {
            result = (mModel as StorageMapObjectModel).DragonsId.Count;
        }
        return result;
    }

    /// 
    /// На сколько макс. золота может земля произвести
    /// 
    private void UpdateSpecialCapacity()
    {
        HabitatDefinition habitatDef = mDef as HabitatDefinition;
        bool isCashExists = habitatDef != null;
        // Only habitats show this panel, so the gold icon is visible whenever the panel is.
        bool isSpecialCapacityExists = isCashExists;
        NGUITools.SetActive(mSpecialCapacityLayout.gameObject, isSpecialCapacityExists);
        if (isSpecialCapacityExists)
        {
            string valueText = string.Empty;
            if (mGoldIcon != null)
            {
                NGUITools.SetActive(mGoldIcon.gameObject, isCashExists);
            }
            if (isCashExists)
            {
                HabitatMapObjectModel habitatModel = mModel as HabitatMapObjectModel;
                // A habitat model's live MaxCash wins over the definition's base value.
                int maxCash = habitatModel == null ? habitatDef.MaxCash : habitatModel.MaxCash;
                valueText = ((long)maxCash).StringifyValue();
            }
            mSpecialCapacityLabel.text = valueText;
            mSpecialCapacityLayout.Reposition(true, 1);
        }
    }

    /// 
    /// На сколько ресурса, не время.
    /// 
    private void UpdateResourcePerInterval()
    {
        AmplifierDefinition amplifierDef = mDef as AmplifierDefinition;
        // Non-amplifiers and amplifiers with no collect reward resources hide the panel and skip
        // the loading below.
        if (amplifierDef == null || amplifierDef.CollectReward == null || amplifierDef.CollectReward.Resources.IsEmpty)
        {
            NGUITools.SetActive(mResourcePerIntervalLayout.gameObject, false);
            return;
        }

        // State index 2 supplies the collection interval, so the definition needs at least three
        // states, and that state needs a duration or Value throws.
        int goldIntervalState = 2;
        // Only the first resource of the reward is shown, as an icon and a "+amount" label.
        string resourceName = amplifierDef.CollectReward.Resources.Names.First();
        string resourceIconId = DataCenter.Definitions.Resources.Resources[resourceName].IconId;
        mResourcePerIntervalIconLoader.LoadTexture(resourceIconId);
        
        mResourcePerIntervalNumberLabel.text = "+" + amplifierDef.CollectReward.Resources.Get(resourceName).StringifyValue();
        mResourcePerIntervalTimeLabel.text = ToolHelper.StringifyTime(mDef.States[goldIntervalState].Duration.Value, ToolHelper.SHORT_TIME_SCHEMA, 2);
        mResourcePerIntervalLayout.Reposition(true, 1);
    }

    /// 
    /// Какое бонусное значение в процентах сгенерит франчайзи.
    /// 
    private void UpdateCashPerInterval()
    {
        AmplifierDefinition amplifierDef = mDef as AmplifierDefinition;
        if (amplifierDef == null)
        {
            NGUITools.SetActive(mCashPerIntervalLayout.gameObject, false);
            return;
        }

        int? cash = null;
        // When several values are positive, the last one in the dictionary's enumeration order is
        // shown; values {0, 15, 20} in that order give "+20%".
        foreach (int curCash in amplifierDef.AmplifyValues.Values)
        {
            if (curCash > 0)
            {
                cash = curCash;
            }
        }

        // Hidden when no amplify value is above zero, including when the dictionary is empty.
        if (!cash.HasValue)
        {
            NGUITools.SetActive(mCashPerIntervalLayout.gameObject, false);
            return;
        }

        mCashPerIntervalLabel.text = String.Format("+{0}%", cash.Value);
        mCashPerIntervalLayout.Reposition(true, 1);
    }

    /// <summary>
    /// Fails on the first unmet rule: no upgrade target, a minimum level above the player's level,
    /// or any required building type with no objects on the map. Only when all pass does the
    /// model's own IsInUpgradableState decide.
    /// </summary>
    public bool CanUpgrade(IMapObjectModel _model)
    {
        MapObjectDefinition upgradeTypeDef = _model.Definition.UpgradeTypeDef;
        if (upgradeTypeDef == null)
        {
            return false;
        }

        if (upgradeTypeDef.Restrictions != null)
        {
            if (upgradeTypeDef.Restrictions.MinAvailableLevel != null &&
                upgradeTypeDef.Restrictions.MinAvailableLevel > DataCenter.PlayerModel.Level)
            {
                return false;
            }
            if (upgradeTypeDef.Restrictions.NeedBuildings != null)
            {
                foreach (string needBuildingType in upgradeTypeDef.Restrictions.NeedBuildings)
                {
                    if (DataCenter.ModelsPool.NumObjectsOfMapType(needBuildingType) == 0)
                    {
                        return false;
                    }
                }
            }
        }

        return _model.IsInUpgradableState();
    }

    public override ViewType ViewType
    {
        get { return global::ViewType.Dialog; }
    }

    protected override void OnDispose()
    {
        // Both loaders are checked for null, since their serialized references may be unset.
        if (mPreviewLoader != null)
        {
            mPreviewLoader.Uninit();
        }
        if (mResourcePerIntervalIconLoader != null)
        {
            mResourcePerIntervalIconLoader.Unload();
        }
        base.OnDispose();
    }

    #region IInfoView impl

    /// <summary>
    /// This path sets no model or handler, so the dialog shows definition values and no upgrade
    /// button.
    /// </summary>
    public void InitForInfo(IObjectDefinitionDescription def)
    {
        //Can throw invalid cast exception if objectDescription is not MapObjectDefinition
        Init((MapObjectDefinition)def.InfoDefinition);
    }

    #endregion
    
}
