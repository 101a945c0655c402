/*
 * Drives the battle screen's on-screen controls. It fills the two dragon panels and team portrait
 * strips, builds the regular skill bar for the player's current dragon and the super skill bar,
 * and turns slot clicks into OnSkillSelected and OnSuperSkillSelected events for the battle
 * controller. Init must run first, because it stores the battle controller that turn timers,
 * dragon changes, surrender commands and the alive-dragon count go through. Battle state is read
 * from the current battle model on each call; only the panel dragon ids and the slot lists are
 * kept between calls. Surrender goes through a yes/no dialog guarded by a flag, and a confirmed
 * answer queues an end-battle command.
 */
using Garsatia.Core.Config;
using Garsatia.Gui;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[PlatformSpecificView(RunPlatform.All, typeof(DLFScreenBattleHUDMediator), "DLFScreenBattleHUD")]
public class DLFScreenBattleHUDMediator : ViewBaseForViewModel<DLFScreenBattleHUDViewModel>, IBackButtonHandler
{
    /// <summary>
    /// Raised by a skill slot click, or by ApplySkillAutomatically when it plays a skill on the
    /// player's behalf; nothing is sent when no handler is attached.
    /// </summary>
    public event Action<DLFSkillItemMediator> OnSkillSelected;
    public event Action<DLFSuperSkillItemMediator> OnSuperSkillSelected;
    [SerializeField]
    private GameObject mSkillItemPrefab;
    [SerializeField]
    private GameObject mSuperSkillItemPrefab;

    [SerializeField]
    private UIButton mButtonSurrender;
    [SerializeField]
    private UIButton mButtonChangeDragon;
    [SerializeField]
    private UIGrid mSkillBar;
    [SerializeField]
    private UIGrid mSuperSkillBar;

    [SerializeField]
    private DLFDragonInfo mDragonInfoTeam1;
    [SerializeField]
    private DLFDragonInfo mDragonInfoTeam2;

    [SerializeField]
    private DLFTeamContainer mDragonTeamContainerTeam1;
    [SerializeField]
    private DLFTeamContainer mDragonTeamContainerTeam2;

    [SerializeField]
    private DLFBattleLogMediator mBattleLogMediator;
    [SerializeField]
    private ThrobberMediator mThrobberElement;
    [SerializeField]
    private UISprite mInterfaceBlockerLabel;

    /// <summary>
    /// Slots of the regular skill bar, in the order of the dragon's selected skills; the first
    /// slot's DragonIdContainSkill tells SetupDragonSkills whose skills are currently shown.
    /// </summary>
    private List<DLFSkillItemMediator> _skillBarItems = new List<DLFSkillItemMediator>();
    private List<DLFSuperSkillItemMediator> _superSkillBarItems = new List<DLFSuperSkillItemMediator>();
    /// <summary>
    /// Written only by SetSkillBarVisible; OnBackButton reads it to decide whether back opens the
    /// surrender dialog.
    /// </summary>
    private bool _skillBarVisible;
    private DLFBattleManagerViewController _battleView;

    /// <summary>
    /// Set while the surrender dialog is open so that repeated button or back presses do not open a
    /// second one.
    /// </summary>
    private bool _bIsSurenderDialogVisible;

    private void Start()
    {
        // Button listeners are attached once here; later rebuilds of the bars do not touch these
        // two buttons.
        Events.Map(mButtonSurrender.onClick, OnSurrenderPressed);
        Events.Map(mButtonChangeDragon.onClick, OnPressDragonChange);
    }

    public bool IsSkillBarVisible()
    {
        return _skillBarVisible;
    }

    public void InitBattleDragonInfo()
    {
        // Both panels start with the initBattle flag, so the hp bar is set from max_hp rather than
        // from the cur_hp ratio.
        SetupDragonInfo(Locator.GlobalModel.PlayerModel.Battles.CurrentBattle.mCurPlayerDragon, mDragonTeamContainerTeam1, mDragonInfoTeam1, true);
        SetupDragonInfo(Locator.GlobalModel.PlayerModel.Battles.CurrentBattle.mCurEnemyDragon, mDragonTeamContainerTeam2, mDragonInfoTeam2, true);
    }

    public void Init(DLFBattleManagerViewController battleView, bool bFirstInit = false)
    {
        _bIsSurenderDialogVisible = false;
        // Every later call that goes through _battleView depends on this assignment, so Init has
        // to come before SetSkillBarVisible, ApplySkillAutomatically, OnDragonChanged and the
        // surrender flow.
        _battleView = battleView;
        mDragonTeamContainerTeam1.SetupTeamIcons(Locator.GlobalModel.PlayerModel.Battles.CurrentBattle.mCurPlayerDragon);
        // The enemy strip is drawn with the darken flag, which tints its living reserve dragons
        // with the team container's mask color.
        mDragonTeamContainerTeam2.SetupTeamIcons(Locator.GlobalModel.PlayerModel.Battles.CurrentBattle.mCurEnemyDragon, true);
        SetupDragonSkills();
        SetupSuperSkills();

        // Anly Stuff.
        DLFBattleModel battleModel = Locator.Player.Battles.CurrentBattle;
        // Without a battle or a league the method returns here, which also skips the
        // OnDragonChanged call at its end.
        if (battleModel == null || Locator.Player.League == null)
            return;
        var arrValues = battleModel.GetAllDragonsInTeam(battleModel.mCurPlayerDragon);
        // Each dragon in the player's team logs two events: one keyed by league stage and dragon
        // type, and one that also adds the type joined to the rank, so rank 3 gives the TypeId
        // followed by "_3".
        foreach (KeyValuePair<string, DLFBattleDragonModel> dep in arrValues)
        {
            // Count dragons player uses per league stage.
            UserEventLog.LogEvent(UserEventType.Fight_use_dragons_in_fight, 1f, Locator.Player.League.Stage.ToString(), dep.Value.mDragonDef.TypeId);

            // Count dragon types player uses per league stage AND per rarity
            UserEventLog.LogEvent(UserEventType.Fight_use_dragons_in_fight,
                1f,
                Locator.Player.League.Stage.ToString(),
                dep.Value.mDragonDef.TypeId,
                dep.Value.mDragonDef.TypeId + "_" + dep.Value.rang.ToString()
            );
        }
        // End Anly Stuff.

        OnDragonChanged();
    }

    /// <summary>
    /// Fills one dragon panel and the level label of its team strip. It stores the dragon id in the
    /// panel so that UpdateDragonHp and ChangeDragon can find which side shows which dragon.
    /// </summary>
    private void SetupDragonInfo(string curDragonId, DLFTeamContainer teamContainer, DLFDragonInfo dragonInfo, bool initBattle = false)
    {
        DLFBattleModel battleModel = Locator.GlobalModel.PlayerModel.Battles.CurrentBattle;
        DLFBattleDragonModel playerDragon = battleModel.Dragons[curDragonId];
        if (playerDragon == null)
        {
            throw new Exception("SetPlayerDragonsGameParamSlots not finded player dragon with " + curDragonId.ToString());
        }
        teamContainer.currentDragonLevel.text = playerDragon.level.ToString();

        dragonInfo.mId = curDragonId;
        if (initBattle)
        {
            dragonInfo.DragonExpSlider.SetValue(playerDragon.max_hp);
            dragonInfo.DragonExpSlider.SetText(playerDragon.max_hp, playerDragon.max_hp);
        } 
        else
        {
            dragonInfo.DragonExpSlider.SetValue((float)playerDragon.cur_hp / (float)playerDragon.max_hp);
            dragonInfo.DragonExpSlider.SetText(playerDragon.cur_hp, playerDragon.max_hp);
        }
        dragonInfo.dragonName.text = playerDragon.Dragonname;
        dragonInfo.dragonType.text = playerDragon.mDragonDef.Name;
        dragonInfo.draconRank.Setup(playerDragon.rang);
        // The armor widget shows only when the battle dragon carries armor, and its model comes
        // from the view model. The same armor check then sets a button's y: the change-dragon
        // button for the player panel or the surrender button for the enemy panel, at -175 without
        // armor or -280 with it.
        if (playerDragon.armor != null)
        {
            if (dragonInfo.dragonArmor != null)
            {
                NGUITools.SetActive(dragonInfo.dragonArmor.gameObject, true);
                ArmorModel model = ViewModel.GetArmorModel(teamContainer.IsPlayerTeam(), playerDragon);
                dragonInfo.dragonArmor.Setup(model);
            }
        }
        else
        {
            if (dragonInfo.dragonArmor != null)
            {
                NGUITools.SetActive(dragonInfo.dragonArmor.gameObject, false);
            }
        }
        // set button position
        if (teamContainer.IsPlayerTeam())
            mButtonChangeDragon.transform.localPosition = new Vector3(mButtonChangeDragon.transform.localPosition.x, playerDragon.armor == null ? -175 : -280, mButtonChangeDragon.transform.localPosition.z);
        else
            mButtonSurrender.transform.localPosition = new Vector3(mButtonSurrender.transform.localPosition.x, playerDragon.armor == null ? -175 : -280, mButtonSurrender.transform.localPosition.z);

        dragonInfo.mElementListManager.SetElements(playerDragon.mDragonDef.ElementTypes, ElementIconType.FightIcon);
    }
    /// <summary>
    /// Plays a turn for the player and does nothing outside the player's turn. It needs at least
    /// one skill slot, because the first slot is the fallback choice.
    /// </summary>
    public void ApplySkillAutomatically(bool canApply)
    {
        if (!_battleView.IsPlayerTurn)
        {
            return;
        }

        DLFBattleDragonModel playerStartDragonModel = Locator.Player.Battles.CurrentBattle.Dragons[Locator.Player.Battles.CurrentBattle.mCurPlayerDragon];
        IObjectModel playerStartObjectModel = Locator.GlobalModel.ModelsPool.GetObjectModel(playerStartDragonModel.GetModelId());

        int maxSelectedSkillPower = 0;
        var skillSlot = _skillBarItems[0];
        // Picks the ready skill (cooldown 0) with the highest power, and the strict comparison
        // keeps the earlier slot on ties. With powers 5 ready, 8 on cooldown and 7 ready, the pick
        // is 7; if every skill is on cooldown, the first slot stays selected.
        foreach (var skill in _skillBarItems)
        {
            DLFBattleDragonModel.SelectedBattleSkill battleSkill = playerStartDragonModel.selected_skill_ids[skill.SkillID.ToString()];
            if (battleSkill.coolDown == 0)
            {
                if (skill.SkillPower > maxSelectedSkillPower)
                {
                    maxSelectedSkillPower = skill.SkillPower;
                    skillSlot = skill;
                }
            }
        }

        // An open dragon-selection dialog takes priority. It is closed and the controller's
        // ChangeDragon is called with false instead, and no skill is played even when canApply is
        // true.
        if (GuiManager.I.Dialog.Current != null && GuiManager.I.Dialog.Current is DLFDialogBattleDragonSelectionMediator)
        {
            GuiManager.I.Dialog.CloseDialog(GuiManager.I.Dialog.Current);
            _battleView.ChangeDragon(false);
        }
        else if (canApply) // if we can apply - apply skills
        {
            // Goes through the same click handler as a tap, so subscribers cannot tell an
            // automatic play from a manual one.
            OnSkillItemClick(skillSlot.gameObject);
        }      
    }
    /// <summary>
    /// Rebuilds the bar only when it is empty or belongs to another dragon, for example after a
    /// switch from dragon A to dragon B. Otherwise the slots are kept and only their cooldown
    /// display is refreshed.
    /// </summary>
    public void SetupDragonSkills()
    {
        _bIsSurenderDialogVisible = false;
        DLFBattleModel battleModel = Locator.GlobalModel.PlayerModel.Battles.CurrentBattle;
        if (_skillBarItems.Count == 0 || (_skillBarItems.Count > 0 && _skillBarItems[0].DragonIdContainSkill != battleModel.mCurPlayerDragon)) // skills may be dirty and should be updated
        {
            DestroySkillsDynamicSlots();
            DLFBattleDragonModel playerStartDragonModel = battleModel.Dragons[battleModel.mCurPlayerDragon];
            DragonObjectModel playerStartObjectModel = Locator.GlobalModel.ModelsPool.GetObjectModel(playerStartDragonModel.GetModelId()) as DragonObjectModel;

            // Slot objects are named "0_Slot", "1_Slot" and so on, in creation order.
            int skillItemPrefix = 0;
            List<int> selectedSkills = playerStartObjectModel.SelectedSkills;
            foreach (var skillId in selectedSkills)
            {
                DLFSkillDefiition skillDef = Locator.Def.DLFSkillsDefinition.Skills[skillId.ToString()];

                GameObject go = NGUITools.AddChild(mSkillBar.gameObject, mSkillItemPrefab);
                go.name = (skillItemPrefix).ToString() + "_Slot";
                ++skillItemPrefix;
                DLFSkillItemMediator mediator = go.GetComponent<DLFSkillItemMediator>();
                mediator.SkillName.text = Locale.Instance.GetString(skillDef.SkillName);
                mediator.SkillID = skillId;
                mediator.DragonIdContainSkill = battleModel.mCurPlayerDragon;
                mediator.UpdateSkillTexture(skillDef.IconId);
                _skillBarItems.Add(mediator);

                UIEventListener.Get(mediator.gameObject).onClick += OnSkillItemClick;
            }
            // With sorting off, Reposition lays the slots out in insertion order, which is the
            // order of the dragon's SelectedSkills list.
            mSkillBar.sorting = UIGrid.Sorting.None;
            mSkillBar.Reposition();
        }

        UpdateSkillsCooldownVisibility();
    }

    /// <summary>
    /// Unlike the regular bar, the super skill bar is destroyed and rebuilt on every call, with one
    /// slot per defined super skill.
    /// </summary>
    public void SetupSuperSkills()
    {
        DestroySuperSkillsDynamicSlots();

        List<DLFSuperSkillDefinition> availableSuperSkills = Locator.Def.DLFSuperSkillsDefinition.SuperSkills.Values.ToList();
        // Sorts by SkillId in descending order, so ids 1, 3, 2 appear in the bar as 3, 2, 1.
        availableSuperSkills.Sort((DLFSuperSkillDefinition i1, DLFSuperSkillDefinition i2) =>
            {
                return i2.SkillId.CompareTo(i1.SkillId);
            }
        );

        for (int n = 0; n < availableSuperSkills.Count; n++)
        {
            GameObject go = NGUITools.AddChild(mSuperSkillBar.gameObject, mSuperSkillItemPrefab);

            DLFSuperSkillItemMediator mediator = go.GetComponent<DLFSuperSkillItemMediator>();
            mediator.SkillName.text = Locale.Instance.GetString(availableSuperSkills[n].SkillName);
            mediator.SkillID = availableSuperSkills[n].SkillId;
            mediator.skillPrice.text = availableSuperSkills[n].CostRealBalance.ToString();
            mediator.UpdateSkillTexture(availableSuperSkills[n].IconId);
            _superSkillBarItems.Add(mediator);

            UIEventListener.Get(mediator.gameObject).onClick += OnSuperSkillItemClick;
        }

        mSuperSkillBar.Reposition();

        UpdateSuperSkillsCooldownVisibility();
    }

    /// <summary>
    /// Returns without changing anything if any bar or button reference is missing.
    /// </summary>
    public void SetSkillBarVisible(bool visible)
    {
        if (mSkillBar == null || mSuperSkillBar == null || mButtonChangeDragon == null || mButtonSurrender == null)
        {
            return;
        }
        
        _skillBarVisible = visible;

        // Showing the bar rebuilds both skill bars and starts the turn timer; hiding it only
        // deactivates the objects.
        if (visible)
        {
            SetupDragonSkills();
            SetupSuperSkills();
            _battleView.StartTurnTimer();
        }
        
        NGUITools.SetActive(mSkillBar.gameObject, visible);
        NGUITools.SetActive(mSuperSkillBar.gameObject, visible);
        NGUITools.SetActive(mButtonSurrender.gameObject, visible);
        NGUITools.SetActive(mButtonChangeDragon.gameObject, visible);
        // Must run after the surrender button's state is set, because OnDragonChanged reads it.
        // Hiding the bar therefore also hides the change-dragon button, whatever the dragon count.
        OnDragonChanged();
    }

    /// <summary>
    /// For each slot, the cooldown overlay shows when the cooldown is not 0 and the skill name
    /// shows when it is 0. The label text comes from a locale key built from the count, so cooldown
    /// 2 reads "dlf_skill_cooldown_2".
    /// </summary>
    private void UpdateSkillsCooldownVisibility()
    {
        foreach (DLFSkillItemMediator mediator in _skillBarItems)
        {
            DLFBattleDragonModel playerStartDragonModel = Locator.Player.Battles.CurrentBattle.Dragons[Locator.Player.Battles.CurrentBattle.mCurPlayerDragon];
            DLFBattleDragonModel.SelectedBattleSkill battleSkill = playerStartDragonModel.selected_skill_ids[mediator.SkillID.ToString()];
            NGUITools.SetActive(mediator.CooldownRootGO, battleSkill.coolDown != 0);
            NGUITools.SetActive(mediator.SkillName.gameObject, battleSkill.coolDown == 0);
            if (battleSkill.coolDown != 0)
            {
                mediator.CooldownTurnCountLable.text = battleSkill.coolDown.ToString();
                mediator.CooldownTurnCountNameLable.text = Locale.Instance.GetString("dlf_skill_cooldown_" + battleSkill.coolDown);
            }
        }
    }

    /// <summary>
    /// Uses the same display rule as the regular bar. Super skills with no entry in the battle's
    /// super_skills_cooldown map keep the overlay state they were created with.
    /// </summary>
    private void UpdateSuperSkillsCooldownVisibility()
    {
        foreach (DLFSuperSkillItemMediator mediator in _superSkillBarItems)
        {
            if (Locator.Player.Battles.CurrentBattle.super_skills_cooldown.ContainsKey(mediator.SkillID.ToString()))
            {
                DLFBattleDragonModel.SelectedBattleSkill battleSkill = Locator.Player.Battles.CurrentBattle.super_skills_cooldown[mediator.SkillID.ToString()];
                NGUITools.SetActive(mediator.CooldownRootGO, battleSkill.coolDown != 0);
                NGUITools.SetActive(mediator.SkillName.gameObject, battleSkill.coolDown == 0);
                if (battleSkill.coolDown != 0)
                {
                    mediator.CooldownTurnCountLable.text = battleSkill.coolDown.ToString();
                    mediator.CooldownTurnCountNameLable.text = Locale.Instance.GetString("dlf_skill_cooldown_" + battleSkill.coolDown);
                }
            }
        }
    }

    /// <summary>
    /// The hp is shown against max_hp. The dragon must be shown in
    /// one of the two panels.
    /// </summary>
    public void UpdateDragonHp(string dragonId, int hp)
    {
        DLFBattleModel battleModel = Locator.GlobalModel.PlayerModel.Battles.CurrentBattle;
        DLFBattleDragonModel dragonModel = battleModel.Dragons[dragonId];
        DLFDragonInfo dragonInfo = null;
        if (mDragonInfoTeam1.mId == dragonId)
        {
            dragonInfo = mDragonInfoTeam1;
        }
        else if (mDragonInfoTeam2.mId == dragonId)
        {
            dragonInfo = mDragonInfoTeam2;
        }

        // The fill is a fraction of max_hp, so hp 30 of 120 gives 0.25, and the text shows both
        // numbers.
        dragonInfo.DragonExpSlider.SetValue((float)hp / (float)dragonModel.max_hp);

        dragonInfo.DragonExpSlider.SetText(hp, dragonModel.max_hp);
    }

    /// <summary>
    /// Finds the side by comparing the outgoing dragon id with each panel's stored id. If neither
    /// matches, only the skill bars and the change-dragon button are refreshed.
    /// </summary>
    public void ChangeDragon(string oldDragon, string newDragon)
    {
        if (mDragonInfoTeam1.mId == oldDragon)
        {
            mDragonTeamContainerTeam1.SetupTeamIcons(newDragon);
            SetupDragonInfo(newDragon, mDragonTeamContainerTeam1, mDragonInfoTeam1);
        }
        else if (mDragonInfoTeam2.mId == oldDragon)
        {
            mDragonTeamContainerTeam2.SetupTeamIcons(newDragon);
            SetupDragonInfo(newDragon, mDragonTeamContainerTeam2, mDragonInfoTeam2);
        }

        // The regular bar sees the new current dragon id and rebuilds itself; the super skill bar
        // is rebuilt in any case.
        SetupDragonSkills();
        SetupSuperSkills();
        OnDragonChanged();
    }

    /// <summary>
    /// Runs on the confirm answer. It stops the turn timer and queues an "END_BATTLE" command whose
    /// payload, built by the view model, reports a defeat.
    /// </summary>
    void OnSurrender(bool answer) 
    {
        _bIsSurenderDialogVisible = false;

        _battleView.StopTurnTimer();
        Pair<string, AJSValue> surrender = new Pair<string, AJSValue>();
        surrender.SetValue("END_BATTLE", ViewModel.CreateSurrenderCommand());
        _battleView.BattlePlayer.AddCommands(surrender);
    }

    public void OnSurrenderPressed()
    {
        if (_bIsSurenderDialogVisible)
        {
            return;
        }

        _bIsSurenderDialogVisible = true;

        DialogYesNoMediator dialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();
        dialog.InitYesNo(Locale.Instance.GetString("dlf_question_surrender_1"), Locale.Instance.GetString("dlf_question_surrender_2"), "yes", "no");
        dialog.OnConfirm += OnSurrender;
        dialog.OnCancel += SurrenderCancelPressed;
        // This global close event catches the dialog being closed by other means;
        // SurrenderCancelPressed detaches the handler again.
        GuiManager.I.Dialog.OnCloseGuiMediator += OnDialogClosed;
    }

    /// <summary>
    /// Reacts to any yes/no dialog closing, not only this one, and treats it as a cancel.
    /// </summary>
    private void OnDialogClosed(IGuiMediatorManager manager, ViewBase mediator)
    {
        if (mediator is DialogYesNoMediator)
        {
            SurrenderCancelPressed();
        }
    }

    public void SurrenderCancelPressed()
    {
        GuiManager.I.Dialog.OnCloseGuiMediator -= OnDialogClosed;
        _bIsSurenderDialogVisible = false;
    }

    void OnPressDragonChange()
    {
        _battleView.ChangeDragon(true);
    }

    /// <summary>
    /// Each slot is detached from the grid before Destroy, because Unity destroys objects at the
    /// end of the frame. Without the detach, the Reposition below would still lay out the dying
    /// slots.
    /// </summary>
    private void DestroySuperSkillsDynamicSlots()
    {
        foreach (DLFSuperSkillItemMediator mediator in _superSkillBarItems)
        {
            mediator.transform.parent = null;
            Destroy(mediator.gameObject);
        }
        _superSkillBarItems.Clear();

        mSuperSkillBar.Reposition();
    }

    /// <summary>
    /// Uses the same detach-then-destroy order as the super skill bar, and leaves the list empty
    /// for SetupDragonSkills to refill.
    /// </summary>
    private void DestroySkillsDynamicSlots()
    {
        foreach (DLFSkillItemMediator mediator in _skillBarItems)
        {
            mediator.transform.parent = null;
            Destroy(mediator.gameObject);
        }

        _skillBarItems.Clear();

        mSkillBar.Reposition();
    }


    private void OnSuperSkillItemClick(GameObject sender)
    {
        if (OnSuperSkillSelected != null)
        {
            OnSuperSkillSelected(sender.GetComponent<DLFSuperSkillItemMediator>());
        }
    }

    private void OnSkillItemClick(GameObject sender)
    {
        if (OnSkillSelected != null)
        {
            OnSkillSelected(sender.GetComponent<DLFSkillItemMediator>());
        }
    }

    public DLFBattleLogMediator GetBattleLogMediator()
    {
        return mBattleLogMediator;
    }

    /// <summary>
    /// The blocker and the throbber are toggled independently. Depths 100 and 102 put the throbber
    /// above the blocker, and leaving out isShowThrobber hides the throbber.
    /// </summary>
    public void ShowBlocker(bool isShow, bool isShowThrobber = false)
    {
        if (mInterfaceBlockerLabel != null && mInterfaceBlockerLabel.gameObject != null)
        {
            NGUITools.AdjustDepth(mInterfaceBlockerLabel.gameObject, 100);
            NGUITools.SetActive(mInterfaceBlockerLabel.gameObject, isShow);
        }

        if (mThrobberElement != null && mThrobberElement.gameObject != null)
        {
            NGUITools.AdjustDepth(mThrobberElement.gameObject, 102);
            NGUITools.SetActive(mThrobberElement.gameObject, isShowThrobber);
        }
    }

    /// <summary>
    /// A negative count, the default, means the count comes from the controller's
    /// GetAliveDragonsKeys. The button shows only when the count is above 1 and the surrender
    /// button is active: 2 while the bar is up shows it, 1 hides it.
    /// </summary>
    public void OnDragonChanged(int count = -1)
    {
        if (count < 0)
        {
            count = _battleView.GetAliveDragonsKeys(false).Count;
        }
        NGUITools.SetActive(mButtonChangeDragon.gameObject, (count > 1) && NGUITools.GetActive(mButtonSurrender.gameObject));
    }

    public override ViewType ViewType
    {
        get { return ViewType.Screen; }
    }

    #region IBackButtonHandler implementation

    /// <summary>
    /// Back opens the surrender dialog only while the skill bar is visible; otherwise it is
    /// ignored.
    /// </summary>
    public void OnBackButton()
    {
        if (IsSkillBarVisible())
        {
            OnSurrenderPressed();
        }
    }

    #endregion
}

/// <summary>
/// Supplies the HUD with what the battle model alone does not give it: the surrender command
/// payload and armor models.
/// </summary>
public class DLFScreenBattleHUDViewModel : ViewModelBase
{
    public DLFScreenBattleHUDViewModel(IServiceContainer container, IViewModelFactory factory)
        : base(container, factory)
    {
    }

    /// <summary>
    /// Builds the payload {"battle_status": "DEFEAT"} as a JS value through the configured factory.
    /// </summary>
    public AJSValue CreateSurrenderCommand()
    {
        var jsValueUtil = Scripts.Common.Helpers.JsHelper.JSValueUtil(Use<IConfig>().Factory);
        var dict = new Dictionary<string, object>()
        {
            { "battle_status", DLFBattlePlayerCommands.DLFEndBattleCommand.EBattleResult.DEFEAT.ToString() }
        };
        var jsArgs = jsValueUtil.ConvertToJsValue(dict);
        return jsArgs;
    }

    /// <summary>
    /// For the player team the armor comes from forge storage, looked up by the dragon's ArmorId
    /// read through Value. For the enemy, a new ArmorModel is built from the battle dragon's armor
    /// data.
    /// </summary>
    public ArmorModel GetArmorModel(bool isPlayerTeam, DLFBattleDragonModel playerDragon)
    {
        ArmorModel model = null;
        if (isPlayerTeam)
        {
            var playerStartObjectModel = Locator.GlobalModel.ModelsPool.GetObjectModel(playerDragon.GetModelId()) as DragonObjectModel;
            model = Locator.GlobalModel.ForgeStorage.Items[playerStartObjectModel.ArmorId.Value] as ArmorModel;
        }
        else
        {
            model = new ArmorModel(playerDragon.armor, _container);
        }
        return model;
    }
}
