/*
 * Drives a dragon info dialog with an Info tab and a Fight tab, built from a player's
 * DragonObjectModel, from a tournament buff definition, or from a bare DragonDefinition. The model
 * and buff Init overloads subscribe to model events and then hand off to the DragonDefinition
 * overload. That overload loads the preview, fills the name, level and rate widgets, hooks both
 * tab toggles to UpdateWindow and selects the starting tab. UpdateWindow recomputes the armor
 * attack, defense and multiplier fields and decides through DefineWindowState whether fighting is
 * allowed. The left and right panels are then redrawn from that shared state. OnDispose commits a
 * pending rename and removes the subscriptions made at init.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using DLFUtils;
using Garsatia.Gui;

[PlatformSpecificView(Garsatia.Core.Config.RunPlatform.All, typeof(DialogDragonInfoMediator), "DialogDragonInfo")]
public class DialogDragonInfoMediator : DialogPerkInfoMediator, IInfoView
{
	[SerializeField] private PreviewLoader mPreviewLoader = null;
	[SerializeField] private Layout mTitleLayout = null;
	[SerializeField] private GameObject mRenameButton = null;
	[SerializeField] private UILabel mDragonDefNameLabel = null;
	[SerializeField] private UIInput mDragonNameInput = null;
	[SerializeField] private UILabel mDragonTypeLabel = null;
	[SerializeField] private GameObject mLevelInfo = null;
	[SerializeField] private ClippedProgressbar mLevelProgressBar = null;
	[SerializeField] private UILabel mLevelProgressLabel = null;
	[SerializeField] private UILabel mDragonDescriptionLabel = null;
	[SerializeField] private UILabel mDragonGlowTimeLabel = null;
    [SerializeField] private Layout mDragonInfoLayout = null;
    [SerializeField] private GameObject mContentBackground = null;

    [SerializeField] private UIToggle mInfoTab = null;
    [SerializeField] private UIToggle mFightTab = null;
	[SerializeField] private UIScrollView mInfoPanel = null;
	[SerializeField] private UIScrollView mFightPanel = null;

	[SerializeField] private Layout mRateLayout = null;
	[SerializeField] private UILabel mRateAmount = null;
	[SerializeField] private GameObject mAmplifierUp = null;
	[SerializeField] private GameObject mAmplifierDown = null;
	[SerializeField] private UIButton mResetPerksButton = null;
	[SerializeField] private CarouselElementList mElementsManager = null;
	[SerializeField] private UISprite mBattleIcon = null;

	[SerializeField] private UILabel mRangInfoText = null;
	[SerializeField] private UILabel mNoRangInfoText = null;
	[SerializeField] private DragonRankLabel mRangIcon = null;
	[SerializeField] private UILabel mLabelMaximumWins = null;
	[SerializeField] private UILabel mWinsToNextRang = null;
	[SerializeField] private DLFCompositeColorSlider mProgressWins = null;
	[SerializeField] private UIGrid mSkillsGrid = null;
	[SerializeField] private GameObject mSkillElementPrefab = null;

	[SerializeField] private UILabel mLeftPanelBasePowerLabel = null;
	[SerializeField] private UIButton mLeftPanelDamageModifierArrow = null;
	[SerializeField] private UIButton mLeftPanelDefenseModifierArrow = null;
	[SerializeField] private GameObject mLeftPanelHealthIcon = null;
	[SerializeField] private UILabel mLeftPanelLabelHp = null;

	[SerializeField] private RarityRatingElement mDragonRarityRating = null;
	[SerializeField] private RarityRatingElement mArmorRarity = null;
	[SerializeField] private UILabel mArmorAttackLabel = null;
	[SerializeField] private UILabel mArmorDefenseLabel = null;

	[SerializeField] private UIPanel mLeftPanelCaseArmor = null;
	[SerializeField] private UIPanel mLeftPanelCaseNoArmor = null;
	[SerializeField] private UIPanel mLeftPanelCaseInfo = null;

	[SerializeField] private UISprite mLeftScrollCaseArmor = null;
	[SerializeField] private UISprite mLeftScrollCaseNoArmor = null;
	[SerializeField] private UIPanel mHealthAndBaseDamagePanel = null;

	[SerializeField] private TextureLoaderMediator mArmorIcon = null;

	/// <summary>
	/// True when the Fight tab may be shown. DefineWindowState recomputes it on every UpdateWindow,
	/// and the left and right panel updates read it.
	/// </summary>
	private bool _fightConditions;
	/// <summary>
	/// When true, level, feed count, skills and rank are read from _dragonBuffDefinition instead of
	/// the model. Only the buff Init overload sets that definition, so this flag needs it.
	/// </summary>
	private bool _initedInTournament = false;
    private DLFDragonBuffDefinition _dragonBuffDefinition;
    /// <summary>
    /// Read by GetPreviewUrl only when there is no DragonObjectModel, to pick the grown preview of
    /// the definition.
    /// </summary>
    private bool _isGrown = false;

    private DragonDefinition _dragonDef;
    /// <summary>
    /// With _fightInited, makes each tab build its content once per dialog. The fight build adds
    /// skill grid children, so building it again would add duplicate elements.
    /// </summary>
    private bool _infoInited = false;
    private bool _fightInited = false;
    /// <summary>
    /// Passed to the preview loader as its unload flag and reused when Start reloads the elements.
    /// </summary>
    private bool _shouldUnloadResoures = false;
    /// <summary>
    /// When set, armor, rename and perk reset actions show the read-only dialog instead of acting.
    /// </summary>
    private bool _readOnly = false;
    /// <summary>
    /// UpdateWindow resets the four armor and token values on each call: attack and defense to 0,
    /// both multipliers to 1. A dragon without armor therefore shows skill damage times the token
    /// multiplier alone.
    /// </summary>
    private double _armorAttack;
    private double _armorAttackAmuletMultiplier;
    private double _attackTokenMultiplier;
    private double _armorDefense;
    private double _baseDamageValue = 0;

    /// <summary>
    /// If Init ran before Unity's Start, the elements are initialized again here with the stored
    /// unload flag.
    /// </summary>
    void Start(){
        if (_dragonDef != null) {
            InitElements(_shouldUnloadResoures);
        }
    }

    /// <summary>
    /// Casts the description's InfoDefinition to DragonDefinition, which throws if it is another
    /// type. Takes the definition-only path on the Info tab with isGrown set to true, and does not
    /// assign DragonObjectModel.
    /// </summary>
    public void InitForInfo(IObjectDefinitionDescription description)
    {
        Init((DragonDefinition)description.InfoDefinition, Tab.Info, false, false, true);
    }

    /// <summary>
    /// Each call adds one subscription per model event; OnDispose removes them. The armor icon
    /// click is mapped here only, so the armory can open only for a real model. isGrown stays false
    /// because GetPreviewUrl prefers the model when one exists.
    /// </summary>
    public void Init(DragonObjectModel dragon, Tab tabToOpen = Tab.Fight, bool shouldUnloadResources = false, bool initedInTournament = false, bool isReadOnly = false)
	{
        DragonObjectModel = dragon;
     	_dragonDef = DragonObjectModel.Definition;
        _readOnly = isReadOnly;
        DragonObjectModel.OnNameChanged += UpdateDragonNameWidgets;
	    DragonObjectModel.OnPerksChanged += UpdateDragonInfoWidgets;
        DragonObjectModel.OnLevelChanged += UpdateDragonDataWidgets;
	    DragonObjectModel.OnRateChanged += UpdateDragonDataWidgets;
        DragonObjectModel.OnArmorChanged += OnArmorChanged;

        Events.Map(mArmorIcon.gameObject.GetComponent<UIButton>().onClick, ShowArmoryDialog);

        Init(DragonObjectModel.Definition, tabToOpen, shouldUnloadResources, initedInTournament);
	}
		
	/// <summary>
	/// Builds a fresh model from the buff's dragon definition and applies the buff's values to it,
	/// so the widgets can read level, perks and armor as for an owned dragon. Always asks for the
	/// Fight tab; DefineWindowState may still switch to Info.
	/// </summary>
	public void Init(DLFDragonBuffDefinition dragonBuffDef, bool initedInTournament = false, bool isGrown = false)
	{
		_dragonBuffDefinition =  dragonBuffDef;
		_dragonDef = dragonBuffDef.GetDragonDefinition as DragonDefinition;
        DragonObjectModel = new DragonObjectModel(_dragonDef, _container, null);
        DragonObjectModel.ParseBuff(_dragonBuffDefinition);
        _isGrown = isGrown;
        DragonObjectModel.OnNameChanged += UpdateDragonNameWidgets;
        DragonObjectModel.OnPerksChanged += UpdateDragonInfoWidgets;
        DragonObjectModel.OnLevelChanged += UpdateDragonDataWidgets;
        DragonObjectModel.OnRateChanged += UpdateDragonDataWidgets;
        DragonObjectModel.OnArmorChanged += OnArmorChanged;

        Init(DragonObjectModel.Definition, Tab.Fight, false, initedInTournament, _isGrown);
	}

    public void Init(DragonDefinition dragonDef, Tab tabToOpen = Tab.Fight, bool shouldUnloadResources = false, bool initedInTournament = false, bool isGrown = false)
	{
        // The flags and definition must be stored before InitElements and UpdateLeftPanel, which
        // read them. At this point _fightConditions still holds its previous value, false on first
        // init, until UpdateWindow runs below.
        _shouldUnloadResoures = shouldUnloadResources;
        _initedInTournament = initedInTournament;
        _dragonDef = dragonDef;
        _isGrown = isGrown;

		InitElements(_shouldUnloadResoures);
		UpdateLeftPanel();

        if (_dragonDef != null)
        {
            PlayCreatureSound(_dragonDef.TypeId);
        }

        // Delegates are added before the toggle values are set, so selecting the start tab can
        // already trigger UpdateWindow through onChange. The explicit call below covers the case
        // where the value did not change.
        EventDelegate.Add(mInfoTab.onChange, UpdateWindow);
        EventDelegate.Add(mFightTab.onChange, UpdateWindow);
        if (tabToOpen == Tab.Fight)
        {
            mFightTab.value = true;
        }
        else if (tabToOpen == Tab.Info)
        {
            mInfoTab.value = true;
        }
        UpdateWindow();
    }

    /// <summary>
    /// Gathers the armor values used by the left panel. For example, armor Attack 50, amulet
    /// multiplier 1.2, token multiplier 1.0 and skill damage 100 give a base power of (100 + 50) ×
    /// 1.2 × 1.0 = 180.
    /// </summary>
    private void UpdateWindow()
    {
        _armorAttack = 0;
        _armorDefense = 0;
        _armorAttackAmuletMultiplier = 1;
        _attackTokenMultiplier = 1;

        if (DragonObjectModel != null)
        {
            if (DragonObjectModel.ArmorId != null)
            {
                var armor = (DataCenter.ForgeStorage.Items[DragonObjectModel.ArmorId.Value] as ArmorModel);
                _armorAttack = armor.Attack;
                _armorAttackAmuletMultiplier = ViewModel.GetAttackAmuletMultiplier(armor);
                _armorDefense = armor.Defense;
            }
        }
        
        if (DragonObjectModel != null)
        {
            _attackTokenMultiplier = ViewModel.GetAttackTokenMultiplier(DragonObjectModel);
        }
        
        DefineWindowState();
        UpdateLeftPanel();
        UpdateRightPanel();
    }

    /// <summary>
    /// In read-only mode only a message is shown. Otherwise the armory opens in armor-picking mode
    /// for this dragon.
    /// </summary>
    private void ShowArmoryDialog()
    {
        if (_readOnly)
        {
            ShowReadOnlyDialog();
        }
        else
        {
            var dialog = GuiManager.I.ShowDialog<DialogArmoryMediatorBase>();
            dialog.InitStorageToPickArmor(DragonObjectModel, DataCenter.ModelsPool.GetForge());            
        }
    }

    /// <summary>
    /// Fighting requires a model, a definition that CanFight, and a level at or above
    /// DragonLevelForBattleRequire. With a requirement of 5, a level 4 dragon fails and the Info
    /// tab is forced. A tournament init overrides the check to true.
    /// </summary>
    private void DefineWindowState()
    {
        _fightConditions = DragonObjectModel != null && (_dragonDef.CanFight && (DragonObjectModel.Level >= Locator.Def.DLFCommonDefinition.DragonLevelForBattleRequire));

        if (_initedInTournament)
        {
            _fightConditions = _initedInTournament;
        }

        if (_fightConditions == false)
        {
            mInfoTab.value = true;
            mFightTab.value = false;
        }
    }

	private void UpdateLeftPanel()
	{
	    UpdateLeftPanelTop();
        UpdateLeftPanelBottom();
	}

    /// <summary>
    /// The rarity stars are hidden for random eggs, and the health and base damage panel is shown
    /// only when fighting is allowed. Everything below needs a model.
    /// </summary>
    private void UpdateLeftPanelTop()
    {
        mDragonRarityRating.SetRarity(_dragonDef.Rarity);
        if(IsRandomEgg(_dragonDef)){
            mDragonRarityRating.gameObject.SetActive(false);
        }

        NGUITools.SetActive(mHealthAndBaseDamagePanel.gameObject, _fightConditions);

        if (DragonObjectModel == null)
        {
            return;
        }

        // left panel
        if (DragonObjectModel.ArmorId != null)
        {
            var dragonArmor = (DataCenter.ForgeStorage.Items[DragonObjectModel.ArmorId.Value] as ArmorModel);
            var armorDef = DataCenter.Definitions.Armors.GetArmor(dragonArmor.TypeId);
            mArmorAttackLabel.text = ToolHelper.StringifyValue(dragonArmor.Attack);
            mArmorDefenseLabel.text = ToolHelper.StringifyValue(dragonArmor.Defense);
            mArmorRarity.SetRarity(armorDef.Rarity);      
            mArmorIcon.LoadTexture(armorDef.IconId);
            HintManager.Instance.BindHint(mArmorIcon, armorDef.Name);
        }

        if (_fightConditions)
        {
            // In a tournament, level is derived from the buff's feed count and the type comes from
            // the buff. The rank passed to CalculateMaxHP still comes from the model's
            // VictoryCount.
            var level = _initedInTournament
                ? DragonObjectModel.CalculateLevel(_dragonBuffDefinition.GetProperty(DLFDragonBuffDefinition.PROPERTY_FEED_COUNT))
                : DragonObjectModel.Level;
            var typeId = _initedInTournament ? _dragonBuffDefinition.dragon_type_id : DragonObjectModel.TypeId;

            var basehp = SharedLogicQuery.Instance.Dragons.CalculateMaxHP(typeId, level, DLFUtility.CalcRang(DragonObjectModel.VictoryCount));
            if (DragonObjectModel.ArmorId != null)
            {
                // A present health modifier scales HP and the result is truncated to int. For
                // example, 1000 × 1.15 gives 1150 and 999 × 1.1 gives 1098.
                var healthModifier = SharedLogicQuery.Instance.Armors.GetAllArmorEffects(DragonObjectModel.ArmorId.Value).HealthModifier;
                if (healthModifier != null)
                {
                    basehp = (int)(healthModifier.Value.Value * basehp);
                }
            }

            mLeftPanelLabelHp.text = ToolHelper.StringifyValue(basehp);

            var skills = GetSkills();
            // Only the first skill drives base power. With no skills, or an id not found in
            // DLFSkillsDefinition, the power label and the modifier arrows are left as they were.
            var skillDef = skills.Count == 0 ? null : Locator.Def.DLFSkillsDefinition.Skills.Values.FirstOrDefault(skill => skill.SkillId == skills[0]);

            if (skillDef != null)
            {
                _baseDamageValue = DragonObjectModel.ResultSkillDamage(skillDef);
                var basePower = Mathf.RoundToInt((float)((_baseDamageValue + _armorAttack) * _armorAttackAmuletMultiplier * _attackTokenMultiplier));
                mLeftPanelBasePowerLabel.text = ToolHelper.StringifyValue(basePower);

                Events.Map(mLeftPanelDamageModifierArrow.onClick, OnArmorAttackModifierArrowClick);
                Events.Map(mLeftPanelDefenseModifierArrow.onClick, OnArmorDefenseModifierArrowClick);
                // Each arrow is shown only when the armor adds a positive attack or defense value.
                NGUITools.SetActive(mLeftPanelDamageModifierArrow.gameObject, _armorAttack > 0);
                NGUITools.SetActive(mLeftPanelDefenseModifierArrow.gameObject, _armorDefense > 0);
                if (_armorDefense > 0)
                {
                    // The HP label's right edge anchors to the damage arrow when armor has
                    // defense, otherwise to the health icon. ResetAnchors applies the new target.
                    mLeftPanelLabelHp.rightAnchor.target = mLeftPanelDamageModifierArrow.transform;
                }
                else
                {
                    mLeftPanelLabelHp.rightAnchor.target = mLeftPanelHealthIcon.transform;
                }
                mLeftPanelLabelHp.ResetAnchors();
                mLeftPanelBasePowerLabel.ResetAnchors();
            }
        }
    }

    private bool IsRandomEgg(DragonDefinition dragonDef)
    {
        return ViewModel.IsRandomEgg(dragonDef);
    }

    private void OnArmorAttackModifierArrowClick()
    {
        // The tooltip value is truncated to a whole number, so an attack of 12.7 shows as 12.
        var calculateArmorBonusTooltip = ToolHelper.StringifyValue((long)_armorAttack);
        GuiManager.I.ShowDialog<DialogYesNoMediator>().InitOK(Locale.Get("dragon_info_armor_bonus_title"),
            Locale.Get("dragon_info_armor_bonus_text", calculateArmorBonusTooltip), "close");
    }

    private void OnArmorDefenseModifierArrowClick()
    {
        var calculateArmorDefenseTooltip = ToolHelper.StringifyValue((long)_armorDefense);
        GuiManager.I.ShowDialog<DialogYesNoMediator>().InitOK(Locale.Get("dragon_info_armor_absorbed_title"),
            Locale.Get("dragon_info_armor_absorbed_text", calculateArmorDefenseTooltip), "close");
    }

    private List<int> GetSkills()
    {
        List<int> skills = null;
        if (_initedInTournament)
        {
            // A tournament buff with an empty skill list falls back to the definition's
            // DefaultSkills. Otherwise the model's selected skills are used.
            skills = _dragonBuffDefinition.skills.Count > 0
                ? _dragonBuffDefinition.skills
                : _dragonBuffDefinition.GetDragonDefinition.DefaultSkills;
        }
        else
        {
            skills = DragonObjectModel.SelectedSkills;
        }
        return skills;
    }

    /// <summary>
    /// Info tab: info case and no-armor scroll. Fight tab with armor: armor case and armor scroll.
    /// Fight tab without armor: no-armor scroll, plus the no-armor case outside tournaments.
    /// Without a model, only the no-armor scroll shows.
    /// </summary>
    private void UpdateLeftPanelBottom()
    {
        if (DragonObjectModel != null)
        {
            NGUITools.SetActive(mLeftPanelCaseInfo.gameObject, mInfoTab.value);
            NGUITools.SetActive(mLeftPanelCaseArmor.gameObject, mFightTab.value && DragonObjectModel.ArmorId != null);
            NGUITools.SetActive(mLeftPanelCaseNoArmor.gameObject, mFightTab.value && DragonObjectModel.ArmorId == null && !_initedInTournament);

            NGUITools.SetActive(mLeftScrollCaseArmor.gameObject, mFightTab.value && DragonObjectModel.ArmorId != null);
            NGUITools.SetActive(mLeftScrollCaseNoArmor.gameObject, mInfoTab.value || (mFightTab.value && DragonObjectModel.ArmorId == null));
        }
        else
        {
            NGUITools.SetActive(mLeftScrollCaseArmor.gameObject, false);
            NGUITools.SetActive(mLeftScrollCaseNoArmor.gameObject, true);
            NGUITools.SetActive(mLeftPanelCaseNoArmor.gameObject, false);
            NGUITools.SetActive(mLeftPanelCaseArmor.gameObject, false);            
        }
    }

	/// <summary>
	/// When fighting is not allowed, the Fight tab and panel are hidden and the info widgets are
	/// refreshed on every call. Otherwise the panels follow the toggles.
	/// </summary>
	private void UpdateRightPanel()
	{
        if(_fightConditions)
        {
            NGUITools.SetActive(mInfoPanel.gameObject, mInfoTab.value);
            NGUITools.SetActive(mFightPanel.gameObject, mFightTab.value);
        }
        else
        {
            NGUITools.SetActive(mFightTab.gameObject, false);
            NGUITools.SetActive(mFightPanel.gameObject, false);
            NGUITools.SetActive(mInfoPanel.gameObject, true);
            UpdateDragonInfoWidgets();
        }

        if (mInfoTab.value)
        {
            if (!_infoInited)
            {
                UpdateDragonInfoWidgets();
                _infoInited = true;
            }
        }
		else if(mFightTab.value && _fightConditions)
        {
            // The first Fight visit builds the skill elements. Later visits only refresh the
            // modifiers on the elements already built, because armor may have changed.
            if (!_fightInited)
            {
                UpdateDragonFightInfoWidgets();
                _fightInited = true;
            }
            else
            {
                UpdateSkillsArmorDamageModifier();
            }
        }
        // Once the Fight tab object is inactive, the tab row is collapsed and the info panel
        // layout is changed.
        if (!mFightTab.gameObject.activeSelf)
        {
            HideTabsAndEnlargeInfoPanel();
        }	
	}

    /// <summary>
    /// Expects every child of the skill grid to carry a DLFDragonInfoListSkillsElementMediator, as
    /// the elements added by UpdateDragonFightInfoWidgets do.
    /// </summary>
    private void UpdateSkillsArmorDamageModifier()
    {
        var skillGrid = mSkillsGrid.gameObject.transform;
        for (int i = 0; i < skillGrid.childCount; i++)
        {
            var child = skillGrid.GetChild(i);
            var elementMediator = child.GetComponent<DLFDragonInfoListSkillsElementMediator>();
            elementMediator.UpdateModifiers();
        }
    }
	
	private void PlayCreatureSound(string typeId)
	{
		if (string.IsNullOrEmpty(typeId))
		{
			return;
		}
		
		// Uses the text before the first underscore, so a type id "fire_small" plays
		// "dragon_fire_open". An id without an underscore is used whole.
		string creatureType = typeId.Split('_')[0];
		FxSoundManager.Instance.SoundManager.Play("dragon_" + creatureType + "_open");
	}
    
    /// <summary>
    /// Random eggs always use the definition's preview with the flag set. Otherwise a model's own
    /// preview wins, falling back to the definition with _isGrown.
    /// </summary>
    private string GetPreviewUrl(bool isEgg = false)
    {
        if (isEgg)
        {
            return DragonObjectView.GetPreviewId(_dragonDef, true);
        }
        return DragonObjectModel != null ? DragonObjectView.GetPreviewId(DragonObjectModel) : DragonObjectView.GetPreviewId(_dragonDef, _isGrown);        
    }

    /// <summary>
    /// Returns 0 when there is no model; otherwise the level is converted by
    /// DragonObjectView.LevelToGrow.
    /// </summary>
    private float CalcGrowScale()
    {
        if (DragonObjectModel == null)
        {
            return 0;
        }
        return DragonObjectView.LevelToGrow(DragonObjectModel.Level);
    }

    /// <summary>
    /// Hides both tabs and zeroes the background's vertical pixel offset while setting its vertical
    /// border padding. It also rewrites the info panel's clip region and local y so the panel takes
    /// the changed layout.
    /// </summary>
    private void HideTabsAndEnlargeInfoPanel()
	{
        NGUITools.SetActive(mInfoTab.gameObject, false);
        NGUITools.SetActive(mFightTab.gameObject, false);

        var backgroundAnchor = mContentBackground.GetComponent<UIAnchor>();
        backgroundAnchor.pixelOffset = new Vector2(backgroundAnchor.pixelOffset.x, 0);
        var backgroundStretch = mContentBackground.GetComponent<UIStretch>();
        backgroundStretch.borderPadding = new Vector2(backgroundStretch.borderPadding.x, 70);

	    var regionInfo = mInfoPanel.panel.finalClipRegion;
	    regionInfo.y = -15;
        regionInfo.w = 350; 
        mInfoPanel.panel.baseClipRegion = regionInfo;
        var infoPanelPosition = mInfoPanel.gameObject.transform.localPosition;
        infoPanelPosition.y = -20;
        mInfoPanel.gameObject.transform.localPosition = infoPanelPosition;
	}

    private void InitElements(bool shouldUnload)
    {
        bool isRandomEgg = ViewModel.IsRandomEgg(_dragonDef);
        // InitPreview runs as the loader's callback once the preview object exists.
        mPreviewLoader.Load(GetPreviewUrl(isRandomEgg), _dragonDef, shouldUnload, InitPreview, false, DragonPreview.QuadType.DARGON, isRandomEgg);
        mElementsLayout.OnReposition += RepositionInfoWidgets;
        UpdateDragonNameWidgets();
        UpdateDragonDataWidgets();

        // The reset button exists only for a model on the local map, and it is enabled only when
        // the dragon has perks to reset.
        var shouldEnableResetPerksButton = DragonObjectModel != null && SocialManager.Instance.MapState == MapSocialState.LOCAL_MAP;
        NGUITools.SetActive(mResetPerksButton.gameObject, shouldEnableResetPerksButton);
		if (shouldEnableResetPerksButton)
        {
            var enable = DragonObjectModel.Perks.Count > 0;
            NGUIHelper.ButtonEnable(mResetPerksButton, enable);
        }

		mElementsManager.SetElements(_dragonDef.ElementTypes, ElementIconType.MarketIcon);
		// Each call adds another validator and submit mapping. OnDispose clears onValidate
		// entirely.
		mDragonNameInput.onValidate += OnRenameInputValidate;
		Events.Map(mDragonNameInput.onSubmit, OnRenameInputSubmit);

        if (_dragonDef.CanFight)
        {
            NGUITools.SetActive(mBattleIcon.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(mBattleIcon.gameObject, false);
        }
	}
		
	/// <summary>
	/// Previews without a Creature component are left untouched. The grow scale comes from the
	/// model's level, and Evolve runs once if the model has evolved at least once.
	/// </summary>
	private void InitPreview(GameObject preview)
	{
	    var dragon = preview.GetComponent<Creature>();
	    if (dragon == null)
	    {
	        return;
	    }
        dragon.Grow = CalcGrowScale();

        if (DragonObjectModel != null && DragonObjectModel.EvolutionCounter > 0)
        {
	       dragon.Evolve();
        }
	}
		
	private void RepositionInfoWidgets()
	{
        mDragonInfoLayout.Reposition(true, 1);
	}
		
	/// <summary>
	/// Also the handler for OnPerksChanged. base.Init refreshes the perk info from the model. Grow
	/// time comes from the first state's duration, and a missing duration becomes 0, which hides
	/// the label; States must have at least one entry.
	/// </summary>
	private void UpdateDragonInfoWidgets(GameModelEvent e = null)
    {
        if (DragonObjectModel != null)
        {
            base.Init(DragonObjectModel);
        }

        long growTime = _dragonDef.States[0].Duration.GetValueOrDefault();

        NGUITools.SetActive(mDragonGlowTimeLabel.gameObject, (growTime > 0));
        if (growTime > 0)
        {
            mDragonGlowTimeLabel.text = Locale.Instance.GetString("dragon_grow_time") + " " + ToolHelper.StringifyTime(growTime);
        }

        mDragonDescriptionLabel.text = _dragonDef.Description;
        RepositionInfoWidgets();
	}

    private void UpdateDragonFightInfoWidgets()
    {
        if (DragonObjectModel != null)
        {
            var skills = GetSkills();
            if (skills != null)
            {            
                var parentGameObject = mSkillsGrid.gameObject;
                for (int i = 0; i < skills.Count; i++)
                {
                    // One prefab child is added per skill, with its name prefixed by its index,
                    // such as "0_" and "1_". Each element is given its skill id and the model.
                    var skillElement = NGUITools.AddChild(parentGameObject, mSkillElementPrefab);
                    skillElement.name = i + "_" + skillElement.name;
				
				    var mediator = skillElement.GetComponent<DLFDragonInfoListSkillsElementMediator>();
				    mediator.Init(skills[i], DragonObjectModel);
			    }
            }
        }
        
        UpdateWinsWidgets();
        UpdateRangWidgets();
        mSkillsGrid.Reposition();
    }

    private void UpdateRangWidgets()
    {
        // A buff definition supplies the rank from its battle rank property. Otherwise the rank is
        // calculated from the model's victories, and with neither it is 0. Rank 0 shows the
        // no-rank text and hides the icon.
        var rang = _dragonBuffDefinition != null ? DLFUtility.BattleRangForVictoryCount(_dragonBuffDefinition.GetProperty(DLFDragonBuffDefinition.PROPERTY_BATTLE_RANK)).Key
            : (DragonObjectModel != null ? DLFUtility.CalcRang(DragonObjectModel.VictoryCount) : 0);

        var hasRang = rang != 0;

        NGUITools.SetActive(mNoRangInfoText.gameObject, !hasRang);
        NGUITools.SetActive(mRangInfoText.gameObject, hasRang);
        NGUITools.SetActive(mRangIcon.gameObject, hasRang);

        if (hasRang)
        {
            mRangIcon.Setup(rang);
        }
    }

    private void UpdateWinsWidgets()
    {
        bool shouldInformWins = DragonObjectModel != null;
        if (shouldInformWins)
        {
            // The top rank is the table size minus one, so six rank entries make 5 the maximum. At
            // or above it the bar is full and the maximum label replaces the counter.
            var maxRangInfo = Definitions.DragonRangsTableDefinition.DragonRangs.Count - 1;
            if (DLFUtility.CalcRang(DragonObjectModel.VictoryCount) >= maxRangInfo)
            {
                mProgressWins.SetValue(1);
                NGUITools.SetActive(mLabelMaximumWins.gameObject, true);
                NGUITools.SetActive(mWinsToNextRang.gameObject, false);                
            }
            else
            {
                // The bar shows wins in the current rank over wins needed for the next, so 3 of 10
                // gives 0.3 and the text "3 / 10". The maximum check above uses the model's
                // VictoryCount even in a tournament.
                float winsInRang = DLFUtility.CalcWinsInRang(_initedInTournament ? _dragonBuffDefinition.GetProperty(DLFDragonBuffDefinition.PROPERTY_BATTLE_RANK) : DragonObjectModel.VictoryCount);
                float maxWinsForRang = DLFUtility.CalcWinsToNextRang(_initedInTournament ? _dragonBuffDefinition.GetProperty(DLFDragonBuffDefinition.PROPERTY_BATTLE_RANK) : DragonObjectModel.VictoryCount);
				mProgressWins.SetValue(winsInRang / maxWinsForRang);
                mWinsToNextRang.text = winsInRang.ToString() + " / " + maxWinsForRang.ToString();

                NGUITools.SetActive(mLabelMaximumWins.gameObject, false);
                NGUITools.SetActive(mWinsToNextRang.gameObject, true);                
            }
        }
    }

	/// <summary>
	/// Also handles OnLevelChanged and OnRateChanged. The level and rate widgets are shown only
	/// with a model, and the rate button is disabled in tournaments.
	/// </summary>
	private void UpdateDragonDataWidgets(GameModelEvent e = null)
    {      
		var hasDragonModel = DragonObjectModel != null;
		NGUITools.SetActive(mLevelInfo, hasDragonModel);
        NGUITools.SetActive(mRateLayout.gameObject, hasDragonModel);

	    if (_initedInTournament)
	    {
			var rateLayoutButton = mRateLayout.GetComponent<UIButton>();
	        if (rateLayoutButton != null)
	        {
	            rateLayoutButton.enabled = false;
	        }
	    }

	    if (hasDragonModel)
        {
            var level = _initedInTournament ? DragonObjectModel.CalculateLevel(_dragonBuffDefinition.GetProperty(DLFDragonBuffDefinition.PROPERTY_FEED_COUNT))
                : DragonObjectModel.Level;
            var feedCount = _initedInTournament ? _dragonBuffDefinition.GetProperty(DLFDragonBuffDefinition.PROPERTY_FEED_COUNT) 
                : DragonObjectModel.FeedCounter;

            // DefaultRate is indexed by level minus one, so a tournament level must be at least 1.
            var rate = _initedInTournament ? _dragonDef.DefaultRate[level - 1] : DragonObjectModel.CurrentRate;
            mLevelProgressLabel.text = level.ToString();
            // Progress restarts every four feeds: a feed count of 7 gives 7 % 4 = 3, so 0.75.
            mLevelProgressBar.Progress = (feedCount % 4) / 4f;
            // The rate is shown multiplied by 60, so a rate of 0.5 displays as 30.
            mRateAmount.text = ToolHelper.StringifyValue(rate * 60);

            NGUITools.SetActive(mAmplifierUp, DragonObjectModel.AmplifierChange > 0);
            NGUITools.SetActive(mAmplifierDown, DragonObjectModel.AmplifierChange < 0);

            mRateLayout.Reposition();
        }		
        // Calls the bar's Update by message so it redraws with the new progress now; a missing
        // receiver is ignored.
        mLevelProgressBar.gameObject.SendMessage("Update", SendMessageOptions.DontRequireReceiver);
	}
		
	private void UpdateDragonNameWidgets(GameModelEvent e = null)
    {
        // Only an owned, non-tournament dragon shows its own editable name with the type label
        // beside it. Other cases show the definition name in a plain label, and renaming also
        // requires the local map.
        var hasDragonModel = DragonObjectModel != null && !_initedInTournament;
		var name = hasDragonModel ? DragonObjectModel.Name : _dragonDef.Name;
	    mDragonNameInput.label.text = name;
        mDragonNameInput.value = name;

        var typeLabel = hasDragonModel ? mDragonTypeLabel : mDragonDefNameLabel;
        typeLabel.text = _dragonDef.Name;
		mTitleLayout.Reposition();

		NGUITools.SetActive(mDragonTypeLabel.gameObject, hasDragonModel);
        NGUITools.SetActive(mRenameButton, hasDragonModel && (SocialManager.Instance.MapState == MapSocialState.LOCAL_MAP));
        NGUITools.SetActive(mDragonNameInput.gameObject, hasDragonModel);
        NGUITools.SetActive(mDragonDefNameLabel.gameObject, !hasDragonModel);
	}

    /// <summary>
    /// Set once a rename starts and never cleared, so OnDispose always commits whatever the input
    /// holds after that.
    /// </summary>
    private bool isTryRename = false;
    public void OnRenameClick()
    {
        if (_readOnly)
        {
            ShowReadOnlyDialog();
        }
        else
        {
            // Selecting the input opens it for editing; the result is applied on submit or when
            // the dialog is disposed.
            isTryRename = true;
            mDragonNameInput.isSelected = true;
            mTitleLayout.Reposition();
        }        
    }

	public void OnRenameInputSubmit()
    {
        RenameDragon();
        mTitleLayout.Reposition();
        mDragonNameInput.isSelected = false;
	}

	/// <summary>
	/// Needs a model. Empty names and names equal to the current one are ignored, so only real
	/// changes send a rename command.
	/// </summary>
	private void RenameDragon()
	{
		var newName = mDragonNameInput.value;
		if (DragonObjectModel.Name == newName || string.IsNullOrEmpty(newName))
        {
			return;
        }
        SharedLogicCommands.RenameDragon(DragonObjectModel.ItemId, newName);
	}

	public void OnResetPerksClick()
	{
        if (_readOnly)
        {
            ShowReadOnlyDialog();
        }
        else
        {
            // Counts the perks with id "level_up". A fighting team member whose level would drop
            // below the battle requirement must confirm first; for example, a requirement of 5
            // with level 6 and two level_up perks gives 4 < 5 and a warning.
            var levelUpCount = DragonObjectModel.Perks.Where(perk => perk.Id == "level_up").ToList().Count;
            if (DragonObjectModel.Definition.CanFight && Locator.Player.CheckDragonIsInTeam(DragonObjectModel.ItemId) &&
                DragonObjectModel.Level - levelUpCount < DataCenter.Definitions.DLFCommonDefinition.DragonLevelForBattleRequire)
            {
                var notAllowedResetDialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();
                notAllowedResetDialog.OnConfirm += _result =>
                {
                    if (_result)
                    {
                        OnResetPerksAllowed();
                    }
                    return;
                };
                notAllowedResetDialog.InitYesNo(Locale.Instance.GetString("reset_perks_title"), Locale.Instance.GetString("dlf_reset_perks_dragon_in_team"), "yes", "no");
            }
            else
            {
                OnResetPerksAllowed();
            }
            // Runs right away, before any dialog opened above has been answered.
            UpdateWindow();
        }
    }

    private void OnResetPerksAllowed()
    {
        // With purchase confirmation off, the reset is attempted at once; otherwise a priced
        // yes/no dialog calls OnConfirmResetPerks on yes.
        if (!PlayerPreferences.BuyConfirmation)
        {
            OnConfirmResetPerks();
        }
        else
        {
            string title = Locale.Instance.GetString("reset_perks_title");
            string hintFirstLine = Locale.Instance.GetString("reset_perks_dialog_1");
            string hintSecondLine = Locale.Instance.GetString("reset_perks_dialog_2");
            int cost = DataCenter.Definitions.CommonDef.ResetPerksCost;

            var dialog = MarketController.CreateYesNoDialog(OnConfirmResetPerks);
            dialog.InitYesNo(title, hintFirstLine, hintSecondLine, cost, DialogYesNoMediator.CostType.RealBalance, Locale.Instance.GetString("confirmation_ask_description"), true);
        }
        UpdateWindow();
    }

    /// <summary>
    /// Switches to the Info tab, then checks that the player can pay ResetPerksCost in real
    /// balance. If not, a not-enough-resource dialog leads to the market.
    /// </summary>
    private void OnConfirmResetPerks()
    {
		mInfoTab.value = true;

        var commonDefinition = DataCenter.Definitions.CommonDef;
        var cost = GameCurrency.FromRealBalance(commonDefinition.ResetPerksCost);

	    if (DataCenter.PlayerModel.CanBuy(cost))
	    {
            ViewModel.ResetPerks(DragonObjectModel.ItemId);
            UserEventLog.LogEvent(UserEventType.reset_perks, commonDefinition.ResetPerksCost, DragonObjectModel.Definition.TypeId);
        }
	    else
	    {
	        MarketController.CreateYesNoDialog(OnConfirmBuyRealBalance, null, false).InitNotEnoughResource(cost);
		}
        UpdateWindow();
	}

    private void OnConfirmBuyRealBalance()
    {
        // This dialog closes before the market opens on the Treasures category for real balance.
        Close();

        var dialog = GuiManager.I.ShowDialog<DialogMarketMediatorBase>();
        dialog.Init(MarketCategories.Treasures, "real_balance");
        UpdateWindow();
    }

	/// <summary>
	/// Does nothing in the battle scene. The hint is positive or negative by the sign of
	/// AmplifierChange, "both" when the change is zero but both up and down values are non-zero,
	/// and "no boost" otherwise.
	/// </summary>
	public void OnRateClick()
	{
	    if (Locator.Updater.CurrentScene != GameScene.Battle)
        {
            string hint;
            if (DragonObjectModel.AmplifierChange > 0)
            {
                hint = "positive_dragon_boost_descrin";
            }
            else if (DragonObjectModel.AmplifierChange < 0)
            {
                hint = "negative_dragon_boost_descrin";            
            } 
            else if (DragonObjectModel.AmplifierChange == 0 && DragonObjectModel.AmplifierUpValue != 0 && DragonObjectModel.AmplifierDownValue != 0)
            {
                hint = "both_dragon_boost_descrin";
            }
			else
			{
                hint = "no_dragon_boost_descrin";
            }
		    GuiManager.I.ShowDialog<DialogYesNoMediator>().InitOK(null, Locale.Instance.GetString(hint), "ok_button");
        }
	}
		
	public void OnPickArmorClick()
	{
        if (_readOnly)
        {
            ShowReadOnlyDialog();
        }
        else
        {
            // Removing before adding keeps exactly one armor handler, however often the button is
            // pressed.
            DragonObjectModel.OnArmorChanged -= OnArmorChanged;
            DragonObjectModel.OnArmorChanged += OnArmorChanged;
            var inspector = new WearDragonInspector(DataCenter);
            inspector.TryWearDragon(DragonObjectModel);           
        }        
	}

    /// <summary>
    /// Unsubscribes itself, so each armor pick refreshes the window once. OnPickArmorClick
    /// subscribes again before the next pick.
    /// </summary>
    private void OnArmorChanged(GameModelEvent gameModelEvent)
    {
        if (DragonObjectModel != null)
        {
            DragonObjectModel.OnArmorChanged -= OnArmorChanged;
        }
        UpdateWindow();
    }


    protected override void OnDispose()
    {
        // A pending rename is committed first, while the input still holds the typed name.
        if (isTryRename)
        {
            RenameDragon();
        }
        if (DragonObjectModel != null)
        {
            DragonObjectModel.OnNameChanged -= UpdateDragonNameWidgets;
            DragonObjectModel.OnPerksChanged -= UpdateDragonInfoWidgets;
            DragonObjectModel.OnLevelChanged -= UpdateDragonDataWidgets;
            DragonObjectModel.OnRateChanged -= UpdateDragonDataWidgets;
            DragonObjectModel.OnArmorChanged -= OnArmorChanged;
        }

        if (DragonObjectModel != null)
        {
            DragonObjectModel.OnArmorChanged -= OnArmorChanged;
        }

        // Detaches the layout callback and validator added in InitElements, stops the preview
        // loader, and removes the tab delegates. The base dispose runs last.
        mElementsLayout.OnReposition -= RepositionInfoWidgets;
		mDragonNameInput.onValidate = null;

		if (mPreviewLoader != null)
        {
            mPreviewLoader.Uninit();
        }

        EventDelegate.Remove(mInfoTab.onChange, UpdateWindow);
        EventDelegate.Remove(mFightTab.onChange, UpdateWindow);
        base.OnDispose();
    }

	/// <summary>
	/// Returning '\0' rejects the character. A space is refused at cursor position 0, so a name
	/// cannot start with one.
	/// </summary>
	private char OnRenameInputValidate(string text, int cursorPosition, char c)
	{
	    if (cursorPosition == 0  && c == ' ')
	    {
	        return '\0';
	    }

	    // Проверяет, что введенный символ содержится в текущем языке
        return Locale.Instance.CurrentLanguage.IsCharInputAllowed(c) ? c : '\0';
	}

    /// <summary>
    /// Shared by all actions that are blocked in read-only mode.
    /// </summary>
    private void ShowReadOnlyDialog()
    {
        GuiManager.I.ShowDialog<DialogYesNoMediator>().InitOK(Locale.Instance.GetString("dragon_info_readonly_title"), Locale.Instance.GetString("dragon_info_readonly_message"), "close");
    }

    /// <summary>
    /// The tab an Init overload asks to open. DefineWindowState still forces Info when fighting is
    /// not allowed.
    /// </summary>
    public enum Tab
    {
        Info,
        Fight,
    }
}
