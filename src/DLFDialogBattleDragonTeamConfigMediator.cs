/*
 * Runs a dialog for building a battle team with one dragon per slot. The user picks a dragon from
 * a filtered list, sets level and rank with two sliders, enters a name, chooses skills and an
 * armor, and adds the dragon to a free slot. OnCreate wires the buttons, sliders and filters, and
 * Init supplies an existing team and the result callback. Slider and filter changes rebuild the
 * skill and armor carousels and refresh the level, rank and HP labels. Applying turns every filled
 * slot into a battle model and passes the list to the callback; closing passes null instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Garsatia.Gui;

[PlatformSpecificView(Garsatia.Core.Config.RunPlatform.All, typeof(DLFDialogBattleDragonTeamConfigMediator), "DLFDialogBattleDragonTeamConfig")]
public class DLFDialogBattleDragonTeamConfigMediator : ViewBase {
	/// <summary>
	/// Inclusive rank range read from the rank slider through Lerp and FloorToInt, so a slider
	/// value of 0 gives rank 0 and a value of 1 gives rank 9.
	/// </summary>
	public const int MIN_RANG = 0;
	public const int MAX_RANG = 9;

	/// <summary>
	/// Inclusive level range read from the level slider in the same way, so a slider value of 0
	/// gives level 4 and a value of 1 gives level 10.
	/// </summary>
	public const int MIN_LEVEL = 4;
	public const int MAX_LEVEL = 10;

	[SerializeField] private UILabel mLableCapture;
	[SerializeField] private UIButton mCloseButton;
	[SerializeField] private UIButton mApplySelectedDragonsButton;
	[SerializeField] private UISlider mInputLevel;
	[SerializeField] private UILabel mLableLevel;
	[SerializeField] private UISlider mInputRank;
	[SerializeField] private UILabel mLableRank;
	[SerializeField] private UIInput mInputName;
	[SerializeField] private UILabel mLableHP;
	/// <summary>
	/// Slots and add buttons are paired by index in every loop here, so both lists need the same
	/// length and order; OnCreate hooks buttons 0 to 2 only.
	/// </summary>
	[SerializeField] private List<DLFDragonsConfigDragonSlot> mSelectedDragonsSlot = new List<DLFDragonsConfigDragonSlot>();
	[SerializeField] private List<UIButton> mAddDragonButton = new List<UIButton>();	
	[SerializeField] private DragonSelectionListMediator mDragonsList;
	[SerializeField] private UIWidget mDragonsListContainer;
	[SerializeField] private ElementsFilterMediator mElementsFilter;
	[SerializeField] private ElementsFilterMediator mSkillsFilter;
	[SerializeField] private ElementsFilterMediator mArmorsFilter;
	private DragonModelData3 mSelectedDragon;
	/// <summary>
	/// Filter values act as element bit masks, and 0 means no filtering.
	/// </summary>
	private int mFilterIndex = 0;
	private int mSkillsFilterIndex = 0;
	private int mArmorsFilterIndex = 0;
	[SerializeField] private DLFSkillsMultiSelectCarousel mSpellsList;
	[SerializeField] private DLFArmorSelectCarousel mArmorsList;
	[SerializeField] private GameObject mOverlayWidgets;
	/// <summary>
	/// Receives the built team and the player flag on apply, or null and the flag when the dialog
	/// is closed through Close.
	/// </summary>
	private Action<List<DLFBattleDragonModel>, bool> mSavedCallBack;

	/// <summary>
	/// Chooses the caption and is handed back through the callback so the caller knows which side
	/// was edited.
	/// </summary>
	private bool is_player;
    
    [ContextMenu("OnCreate")]
	public override void OnCreate() {
		// Gives one slider step per whole value: 10 - 4 + 1 = 7 level steps, so a level value of
		// 0.5 gives Lerp(4, 10, 0.5) = 7. The rank slider gets 9 - 0 + 1 = 10 steps.
		mInputLevel.numberOfSteps = MAX_LEVEL - MIN_LEVEL + 1;
		mInputRank.numberOfSteps = MAX_RANG - MIN_RANG + 1;
		mInputName.value = string.Empty;
		mLableHP.text = string.Empty;

		// Starts every slot empty and treats a press on a slot as a removal.
		foreach(var d in mSelectedDragonsSlot)
		{
			d.mDragon = null;
			d.OnPressSlotButton += OnPressRemoveDragonButtonSlot;
		}
		
		InitDragonsList();

		Events.Map(mCloseButton.onClick, Close);
		Events.Map(mApplySelectedDragonsButton.onClick, OnPressSelectDragonsButton);

		Events.Map(mAddDragonButton[0].onClick, OnPressAddDragonButtonSlot1);
		Events.Map(mAddDragonButton[1].onClick, OnPressAddDragonButtonSlot2);
		Events.Map(mAddDragonButton[2].onClick, OnPressAddDragonButtonSlot3);

		// A level change rebuilds the skill list, because skills are filtered by required level,
		// and UpdateSkills refreshes HP afterwards; a rank change only affects HP.
		Events.Map(mInputLevel.onChange, OnLevelChange);
		Events.Map(mInputRank.onChange, UpdateHP);

		// With every slot empty, this shows all add buttons and hides the apply button.
		CheckDragonsButtonSlots();
		CheckValidTeam();
	}

	/// <summary>
	/// Keeps the current skill filter and passes no reset, so skills already checked for this
	/// dragon stay checked.
	/// </summary>
	private void OnLevelChange()
	{
		UpdateSkills(mSkillsFilterIndex, false);		
	}
	
	/// <summary>
	/// All three filters are built from the elements table and start at index 0, which means no
	/// filtering.
	/// </summary>
	private void InitDragonsList() {
		Events.Map(mElementsFilter.onChange, onFilterChange);
		Events.Map(mSkillsFilter.onChange, onSkillsFilterChange);
		Events.Map(mArmorsFilter.onChange, onArmorsFilterChange);
		
		mDragonsList.OnElementSelectChanged += OnDragonSelectionChanged;
		mDragonsList.SetSize(mDragonsListContainer.width, mDragonsListContainer.height);
		mElementsFilter.Init(DataCenter.Definitions.ElementsTable, mFilterIndex);
		mSkillsFilter.Init(DataCenter.Definitions.ElementsTable, mSkillsFilterIndex);
		mArmorsFilter.Init(DataCenter.Definitions.ElementsTable, mArmorsFilterIndex);
	}

	private void UpdateTrainingDragonSelection() {
		if (mSelectedDragon != null) {
			mDragonsList.SetSelected(mSelectedDragon.Dragon.ItemId);
		}
	}

	/// <summary>
	/// A new dragon resets the sliders and the name and rebuilds skills and armors with index 0 and
	/// a reset, which drops skill selections made for the previous dragon.
	/// </summary>
	private void OnDragonSelectionChanged(DragonSelectionListMediator _list) {
		if (_list.SelectedElement != null) {
			mInputLevel.value = 0;
			mInputRank.value = 0;
			mInputName.value = string.Empty;
			
			UpdateSkills(0, true);
			UpdateArmors(0, true);
		} else {
			mSelectedDragon = null;
		}
	}

	/// <summary>
	/// Loads the dragon definitions that match the element filter and reloads the list, then
	/// reapplies the remembered selection if there is one.
	/// </summary>
	private void UpdateListElements(int _elemFilter) {
		var dragonsData = Use<Scripts.Common.Helpers.IDragonFiltrationHelper>().GetDragonDatasListFromDefinitions(_elemFilter);
		mDragonsList.Init(dragonsData.ToArray(), 0L, 0, false);
		UpdateTrainingDragonSelection();
	}

	private void onFilterChange() {
		UpdateListElements(mElementsFilter.SelectedElement);
	}

	private void onSkillsFilterChange() {
		mSkillsFilterIndex = mSkillsFilter.SelectedElement;
		UpdateSkills(mSkillsFilterIndex, false);
	}

	private void onArmorsFilterChange() {
		mArmorsFilterIndex = mArmorsFilter.SelectedElement;
		UpdateArmors(mArmorsFilterIndex, false);
	}
	#region Callback
	private void OnPressCloseButton() {		
		Close();
	}

	private void OnPressChooseDragonButton() {
		if (mSelectedDragon != null) {
			Close();
		}
	}	
	#endregion

	#region Init

	/// <summary>
	/// Reloads the dragon list and copies at most one team entry into each slot as a
	/// ConfiguredDragon. Entries past the slot count are ignored, and a null team leaves every slot
	/// empty.
	/// </summary>
	public void Init(List<DLFBattleDragonModel> _team, Action<List<DLFBattleDragonModel>, bool> _callBack, bool _is_player = true)
	{
		UpdateListElements(mFilterIndex);
		
		is_player = _is_player;
		
		mSavedCallBack = _callBack;
		mLableCapture.text = is_player ? "PLAYER TEAM" : "ENEMY TEAM";
		
		for (int i = 0; i < mSelectedDragonsSlot.Count; i++)
		{
			mSelectedDragonsSlot[i].mDragon = null;

			if (_team != null && _team.Count > i)
			{
				var drag = _team[i];
				var configuredDragon = new DLFDragonsConfigDragonSlot.ConfiguredDragon();
				configuredDragon.DragonDef = drag.mDragonDef;
				configuredDragon.Name = drag.Dragonname;
				configuredDragon.Level = drag.level;
				configuredDragon.Rang = drag.rang;
				configuredDragon.MaxHP = drag.max_hp;
				// Resolves the armor again from the armor definitions by its type id; a dragon
				// without armor keeps null.
				configuredDragon.Armor = drag.armor != null ? Locator.GlobalModel.Definitions.Armors.GetArmor(drag.armor.type_id) : null;
				configuredDragon.selectedSkills = new List<DLFSkillDefiition>();
				
				foreach (var selSkill in drag.selected_skill_ids)
				{
					// First throws when no definition has the stored id, so every saved skill id
					// must exist in the skills definition.
					var skillDef = Locator.Def.DLFSkillsDefinition.Skills.First(skill => skill.Value.SkillId == selSkill.Value.id).Value;
					configuredDragon.selectedSkills.Add(skillDef);
				}
				
				// Only filled slots hide their add button here; buttons for empty slots keep their
				// current state.
				NGUITools.SetActive(mAddDragonButton[i].gameObject, false);
				mSelectedDragonsSlot[i].mDragon = configuredDragon;
			}
		}
		
		CheckValidTeam();
	}
	
	/// <summary>
	/// The overlay is hidden while the next free depth is calculated, so the result reflects the
	/// rest of the dialog; the overlay is then shown and moved to that depth to draw on top.
	/// </summary>
	private void UpdateOverlayDepths() {
		mOverlayWidgets.SetActive(false);
		var z_depth = NGUITools.CalculateNextDepth(this.gameObject);
		mOverlayWidgets.SetActive(true);
		NGUITools.AdjustDepth(mOverlayWidgets, z_depth);
	}
	#endregion

	/// <summary>
	/// Shows the rank from the rank slider and the HP for the selected dragon, or 0 when no dragon
	/// is selected or its definition is missing. For example, rank value 1 and level value 0 give
	/// CalculateMaxHP(type, 4, 9). The label text is parsed later as the slot's MaxHP.
	/// </summary>
	private void UpdateHP() {
		
		int rang = Mathf.FloorToInt(Mathf.Lerp(MIN_RANG, MAX_RANG, mInputRank.value));
		mLableRank.text = rang.ToString();
		
		if (mDragonsList.SelectedElement == null) {
			mLableHP.text = "0";
			
		} else {
			DragonDefinition dragonDef = (DragonDefinition)Locator.Def.GetDefinition(mDragonsList.SelectedElement.TypeId);

			if (dragonDef == null) {
				mLableHP.text = "0";
			} else {
				int level = Mathf.FloorToInt(Mathf.Lerp(MIN_LEVEL, MAX_LEVEL, mInputLevel.value));
				mLableHP.text = (SharedLogicQuery.Instance.Dragons.CalculateMaxHP(dragonDef.TypeId, level, rang)).ToString();
			} 
		}
	}

	private void OnSelectNewDragon(DragonSelectionListElementProxyMediator _element) {
		mInputLevel.value = 0;
		mInputRank.value = 0;
		mInputName.value = string.Empty;

		UpdateSkills(0, true);
		UpdateArmors(0, true);
	}

	#region UISkillsListContent

	/// <summary>
	/// Rebuilds the skill carousel for the selected dragon at the current slider level and writes
	/// the level label. It returns at once when no dragon is selected.
	/// </summary>
	private void UpdateSkills(int _filterIndex = 0, bool _needReset = false) {
		
		if (mDragonsList.SelectedElement == null) {
			return;
		}
		
		DragonDefinition dragonDef = (DragonDefinition)Locator.Def.GetDefinition(mDragonsList.SelectedElement.TypeId);
		List<DLFSkillDefiition> skillDefs = Locator.Def.DLFSkillsDefinition.Skills.Values.ToList();
		List<DragonSkillListElementData> skillDatas = new List<DragonSkillListElementData>();
		
		int level = Mathf.FloorToInt(Mathf.Lerp(MIN_LEVEL, MAX_LEVEL, mInputLevel.value));
		mLableLevel.text = level.ToString();
		
		for (int i = 0; i < skillDefs.Count; i++) {
			if (skillDefs[i] == null) {
				continue;
			}
	
			if (dragonDef == null) {
				continue;
			}
			
			// A skill qualifies when it shares an element bit with the dragon or has no element at
			// all. For example, dragon 0b0101 and skill 0b0100 qualify together; a nonzero filter
			// 0b0001 then drops that skill, because 0b0100 & 0b0001 is 0. A nonzero filter also
			// drops every skill without an element.
			if ((dragonDef.ElementTypes & skillDefs[i].ElementType) != 0 || skillDefs[i].ElementType == 0) {

				if (level >= skillDefs[i].LevelRequired) {
					if (_filterIndex != 0 && (skillDefs[i].ElementType & _filterIndex) == 0) {
						continue;
					}
					skillDatas.Add(new DragonSkillListElementData(skillDefs[i]));
				}
			}
		}

		// Pre-checks the elementless skill with the highest SkillLevel. Without a reset, the
		// carousel keeps its cached entry for any skill name it already holds, so this pre-check
		// appears only for newly listed skills.
		if (skillDatas != null && skillDatas.Count > 0)
		{
			SelectPhysicalSkillDefault(skillDatas);
		}
		
		mSpellsList.Init(skillDatas.ToArray(), 0, false, _needReset);
		
		// Refreshes HP, since the level may have changed.
		UpdateHP();
	}
	#endregion

	#region UIArmorsListContent

	/// <summary>
	/// Lists the armors for the dragon's elements, narrowed by a nonzero filter mask, and reloads
	/// the armor carousel. Unlike skills, armors have no level check and no default selection.
	/// </summary>
	private void UpdateArmors(int _filterIndex = 0, bool _needReset = false) {
		
		if (mDragonsList.SelectedElement == null) {
			return;
		}
		
		DragonDefinition dragonDef = (DragonDefinition)Locator.Def.GetDefinition(mDragonsList.SelectedElement.TypeId);
		List<ArmorDefinition> armorDefs = Locator.Def.Armors.ArmorsOfElements(dragonDef.ElementTypes).ToList();
		List<ArmorListElementData> armorDatas = new List<ArmorListElementData>();
		
		for (int i = 0; i < armorDefs.Count; i++) {
			if (armorDefs[i] == null) {
				continue;
			}
	
			if (dragonDef == null) {
				continue;
			}
			
			if (_filterIndex != 0 && (armorDefs[i].Elements & _filterIndex) == 0) {
				continue;
			}
			armorDatas.Add(new ArmorListElementData(armorDefs[i]));
		}

		mArmorsList.Init(armorDatas.ToArray(), 0, false, _needReset);
	}

	/// <summary>
	/// Sorts the elementless skills by SkillLevel in descending order and marks the first one; an
	/// empty list changes nothing.
	/// </summary>
	private void SelectPhysicalSkillDefault(List<DragonSkillListElementData> skillData)
	{
		var phisicalSkillData = skillData.FindAll(x => x.mSkillDef.ElementType == 0);
		phisicalSkillData.Sort((a, b) => { return b.mSkillDef.SkillLevel.CompareTo(a.mSkillDef.SkillLevel); });
		if(phisicalSkillData.Count > 0)
		{
			phisicalSkillData[0].Selected = true;
		}
	}
    
	/// <summary>
	/// Orders skill rows alphabetically by skill name using string CompareTo.
	/// </summary>
	private int ListComparer(SpellSelectionListElementMediator a, SpellSelectionListElementMediator b) {
		return a.SkillData.mSkillDef.SkillName.CompareTo(b.SkillData.mSkillDef.SkillName);
	}
	#endregion

	/// <summary>
	/// Each wrapper binds one add button to slot index 0, 1 or 2.
	/// </summary>
	private void OnPressAddDragonButtonSlot1() {
		OnPressAddDragonButtonSlot(0);
	}

	private void OnPressAddDragonButtonSlot2() {
		OnPressAddDragonButtonSlot(1);
	}

	private void OnPressAddDragonButtonSlot3() {
		OnPressAddDragonButtonSlot(2);
	}

	/// <summary>
	/// Recomputes the add buttons and the apply button from whatever the slots now hold.
	/// </summary>
	private void OnPressRemoveDragonButtonSlot()
	{
		CheckDragonsButtonSlots();
		CheckValidTeam();
	}

	/// <summary>
	/// Fills the slot only when it is empty, a dragon is selected and at least one skill is
	/// checked. In every other case only the apply button check runs.
	/// </summary>
	private void OnPressAddDragonButtonSlot(int _slotIdx)
	{
		if (mSelectedDragonsSlot[_slotIdx].mDragon == null && mDragonsList.SelectedElement != null)
		{
			var selectedSkills = mSpellsList.GetSelectedItem();
			if (selectedSkills.Count == 0)
			{
				return;
			}

			var configuredDragon = new DLFDragonsConfigDragonSlot.ConfiguredDragon();
			configuredDragon.DragonDef = (DragonDefinition)Locator.Def.GetDefinition(mDragonsList.SelectedElement.TypeId);
			
			int level = Mathf.FloorToInt(Mathf.Lerp(MIN_LEVEL, MAX_LEVEL, mInputLevel.value));
			configuredDragon.Level = level;

			// An empty name falls back to the input's default text.
			configuredDragon.Name = string.IsNullOrEmpty(mInputName.value) ? mInputName.defaultText : mInputName.value;
			
			configuredDragon.Rang = Mathf.FloorToInt(Mathf.Lerp(MIN_RANG, MAX_RANG, mInputRank.value));
			// MaxHP is read back from the HP label, so it equals the last value UpdateHP wrote.
			configuredDragon.MaxHP = int.Parse(mLableHP.text);
			configuredDragon.selectedSkills = new List<DLFSkillDefiition>();
			
			for(int i = 0; i < selectedSkills.Count; i++)
			{
				configuredDragon.selectedSkills.Add(selectedSkills[i].mSkillDef);
			}
			
			// The armor is optional; no armor selected leaves it null.
			configuredDragon.Armor = mArmorsList.GetSelectedItem() != null ? mArmorsList.GetSelectedItem().mArmorDef : null;
			
			mSelectedDragonsSlot[_slotIdx].mDragon = configuredDragon;
			
			NGUITools.SetActive(mAddDragonButton[_slotIdx].gameObject, false);
		}

		CheckValidTeam();
	}

	/// <summary>
	/// Builds one battle model for each filled slot in slot order and skips empty slots.
	/// </summary>
	private void OnPressSelectDragonsButton()
	{
		var res = new List<DLFBattleDragonModel>();

		for (int i = 0; i < mSelectedDragonsSlot.Count; i++)
		{
			if (mSelectedDragonsSlot[i].mDragon != null)
			{
				var battle_dragon = new DLFBattleDragonModel(mSelectedDragonsSlot[i].mDragon.DragonDef);
				battle_dragon.Dragonname = string.IsNullOrEmpty(mSelectedDragonsSlot[i].mDragon.Name)
					? mInputName.defaultText
					: mSelectedDragonsSlot[i].mDragon.Name;
				battle_dragon.type = mSelectedDragonsSlot[i].mDragon.DragonDef.TypeId;
				battle_dragon.level = mSelectedDragonsSlot[i].mDragon.Level;
				// Current HP starts equal to max HP.
				battle_dragon.max_hp = battle_dragon.CurHP = mSelectedDragonsSlot[i].mDragon.MaxHP;
				battle_dragon.rang = mSelectedDragonsSlot[i].mDragon.Rang;
				battle_dragon.killed_dragons = 0;
				battle_dragon.selected_skill_ids = new Dictionary<string, DLFBattleDragonModel.SelectedBattleSkill>();
				
				for(int j = 0; j < mSelectedDragonsSlot[i].mDragon.selectedSkills.Count; j++)
				{
					// The cooldown start comes from the skills definition, keyed by the skill id
					// as a string. The same string keys the result dictionary, so skill ids within
					// one dragon must differ, since Dictionary.Add throws on a repeat.
					var cd = Locator.Def.DLFSkillsDefinition.Skills[mSelectedDragonsSlot[i].mDragon.selectedSkills[j].SkillId.ToString()].CoolDownStart;
					battle_dragon.selected_skill_ids.Add(mSelectedDragonsSlot[i].mDragon.selectedSkills[j].SkillId.ToString(), new DLFBattleDragonModel.SelectedBattleSkill(mSelectedDragonsSlot[i].mDragon.selectedSkills[j].SkillId, cd));
				}

				if (mSelectedDragonsSlot[i].mDragon.Armor != null) {
					battle_dragon.armor = new DLFBattleDragonModel.DLFBattleArmor(mSelectedDragonsSlot[i].mDragon.Armor.TypeId, 1);
				}

				res.Add(battle_dragon);
			}
		}

		// Calls base.Close rather than the override, which would also fire the callback with null;
		// the callback gets the built list instead.
		base.Close();
		if (mSavedCallBack != null)
			mSavedCallBack(res, is_player);
	}
	
	/// <summary>
	/// An add button is shown exactly when its slot is empty.
	/// </summary>
	private void CheckDragonsButtonSlots()
	{
		for (int i = 0; i < mSelectedDragonsSlot.Count; i++)
		{
			if (mSelectedDragonsSlot[i].mDragon != null)
			{
				NGUITools.SetActive(mAddDragonButton[i].gameObject, false);
			}
			else
			{
				NGUITools.SetActive(mAddDragonButton[i].gameObject, true);
			}
		}
	}

	/// <summary>
	/// The apply button is active as soon as any slot holds a dragon, so an applied team is never
	/// empty.
	/// </summary>
	private void CheckValidTeam()
	{
		for (int i = 0; i < mSelectedDragonsSlot.Count; i++)
		{
			if (mSelectedDragonsSlot[i].mDragon != null)
			{
				NGUITools.SetActive(mApplySelectedDragonsButton.gameObject, true);
				return;
			}
		}
		NGUITools.SetActive(mApplySelectedDragonsButton.gameObject, false);
	}
		
	public override ViewType ViewType { get { return global::ViewType.Dialog; } }

	

	#region UIDragonsListContent
	/// <summary>
	/// Checks run in order: a level below the minimum gives Level, storage gives Storage, any other
	/// activity gives Activity, and only then Available.
	/// </summary>
	private class FakeBattleFilter : IDragonSelectionFilter {
		private int mMinLevelForTraining;

		public FakeBattleFilter(int _minLevelForTraining) {
			mMinLevelForTraining = _minLevelForTraining;
		}

		public DragonAvailability CheckDragon(DragonObjectModel dragon) {
			if (dragon.Level < mMinLevelForTraining) {
				return DragonAvailability.Level;
			}
			if (dragon.ActivityType == DragonObjectModel.Activity.Storage) {
				return DragonAvailability.Storage;
			}
			if (dragon.ActivityType != null) {
				return DragonAvailability.Activity;
			}
			return DragonAvailability.Available;
		}
	}
	#endregion

	/// <summary>
	/// Every close through this override, including the close button, calls the callback with a
	/// null team. This lets the caller tell cancel from apply.
	/// </summary>
	public override void Close()
	{
		base.Close();
		mSavedCallBack(null, is_player);
	}
}
