/*
 * Shows a dialog with one armor item's details: name, icon, rarity, level, attack, defence,
 * experience progress, elements and inserted amulet slots. Name, icon, rarity and the enchant
 * button state reach the view through the bindings in PrepareBindings. Init fills the remaining
 * labels, and it calls ViewModel.Init before reading anything from the view model. In the
 * two-snapshot comparison state, old-to-new values are animated. Slot taps and buttons open other
 * dialogs, and some of them also close this one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.Scripts.GameData.ViewModels;
using Garsatia.Gui;
using Garsatia.Core.Config;
using System.Globalization;
using System.Linq.Expressions;

[PlatformSpecificView(RunPlatform.All, typeof(DialogArmorInfoMediator), "DialogArmorInfo")]
public class DialogArmorInfoMediator : ViewBaseForViewModel<DialogArmorInfoViewModel> {

	[SerializeField] private GameObject mElementPrefab;
	[SerializeField] private UILabel mArmorTitle;
	[SerializeField] private TextureLoaderMediator mArmorTextureLoader;
	[SerializeField] private CarouselElementList mElementList;
	[SerializeField] private UILabel mArmorLevel;
	[SerializeField] private UILabel mArmorAttack;
	[SerializeField] private UILabel mArmorDefence;
	[SerializeField] private RarityRatingElement mRating;

	[SerializeField] private UIGrid mAmuletList;
	[SerializeField] private UISprite mProgress; 
	[SerializeField] private AProgressBar mProgressBar;
	[SerializeField] private UILabel mProgressLabel;
	[SerializeField] private UIButton mXButton;
	[SerializeField] private UIButton mHelpButton;
	[SerializeField] private UIButton mDressButton;
	[SerializeField] private UIButton mEnchantButton;
	[SerializeField] private UIButton mCloseButton; 

	[SerializeField] private UILabel mAmuletsLabel;
	[SerializeField] private UILabel mAmuletsNotInsertLabel;
	[SerializeField] private UILabel mDressButtonLabel;
	[SerializeField] private UILabel mEnchantButtonLabel;
	[SerializeField] private UILabel mCloseButtonLabel;
	[SerializeField] private UILabel mChangesLevelLabel;
	[SerializeField] private UILabel mChangesExperienceLabel;
	[SerializeField] private UILabel mChangesAttackLabel;
	[SerializeField] private UILabel mChangesDefenceLabel;
	[SerializeField] private GameObject mCommon;
	[SerializeField] private GameObject mChanges;
	[SerializeField] private UIGrid mInfoPanel;
	[SerializeField] private UIWidget mFrame;
	[SerializeField] private UISprite mArrowLevel;
	[SerializeField] private UISprite mArrowExperience;
	[SerializeField] private UISprite mArrowAttack;
	[SerializeField] private UISprite mArrowDefence;

	private Rarity mRarity;
	private string mArmorIcon;

	/// <summary>
	/// Pairs each property below with a view model member; the property setters do the UI work,
	/// such as loading the texture or redrawing the rating.
	/// </summary>
	protected override void PrepareBindings()
	{
		Bind(() => ArmorName, vm => vm.ArmorName);
		Bind(() => ArmorIcon, vm => vm.ArmorIconId);
		Bind(() => Rarity, vm => vm.Rarity);
		Bind(() => EnchantEnabled, vm => vm.IsMaxLevel);
	}

	/// <summary>
	/// Inverted: this is bound to IsMaxLevel, so true disables the enchant button and false enables
	/// it, and the getter reports that same inverted state.
	/// </summary>
	public bool EnchantEnabled
	{
		get { return !mEnchantButton.enabled; }
		set { mEnchantButton.enabled = !value; }
	}

	public Rarity Rarity
	{
		get { return mRarity; }
		set { mRarity = value; mRating.SetRarity(value); }
	}

	public string ArmorIcon
	{
		get { return mArmorIcon; }
		set { mArmorIcon = value; mArmorTextureLoader.LoadTexture(value, false); }
	}

	public string ArmorName
	{
		get { return mArmorTitle.text; }
		set { mArmorTitle.text = value; }
	}

	/// <summary>
	/// The snapshots are optional and are only handed to ViewModel.Init. The enchant button is also
	/// set directly here from level versus maximum, so level 4 of 5 enables it and 5 of 5 disables
	/// it.
	/// </summary>
	public void Init(ArmorModel armor, ArmorSnapshot oldSnapshot = null, ArmorSnapshot newSnapshot = null)
	{
		ViewModel.Init(armor, oldSnapshot, newSnapshot);
		mDressButtonLabel.text = Locale.Instance.GetString("armor_craft_process__ready_button");
		mEnchantButton.enabled = armor.Level<armor.MaxLevel;
		mEnchantButtonLabel.text = Locale.Instance.GetString("enchant");
		mCloseButtonLabel.text = Locale.Instance.GetString("close");
		
		ArmorShowData data = ViewModel.ArmorShowData;

		// Only the comparison state animates the change labels; any other state hides the whole
		// changes block.
		if (ViewModel.ArmorViewState == ArmorViewState.TwoCompareData)
		{
			RegisterWithAnimation();
		}
		else
			mChanges.SetActive(false);

		mArmorLevel.text = data.ArmorLevel;
		mArmorAttack.text = data.ArmorAttack;
		mArmorDefence.text = data.ArmorDefence;

		mProgressLabel.text = data.Progress;

		// This is the static fill from current values; in the comparison state the experience
		// animation registered above also writes this label and fill.
		SetProgress(ViewModel.CurrentExp, ViewModel.NeedExp);

		mChangesExperienceLabel.text = data.ChangeExp;
		mArrowLevel.gameObject.SetActive(data.ShowLevelUp);
		mArrowAttack.gameObject.SetActive(data.ShowAtckUp);
		mArrowDefence.gameObject.SetActive(data.ShowDefUp);

		mInfoPanel.Reposition();
		UpdateSlots();

		// In battle the dress, enchant and help buttons are hidden, which leaves only the close
		// controls.
		if (Locator.Updater.CurrentScene == GameScene.Battle)
		{
			NGUITools.SetActive(mDressButton.gameObject, false);
			NGUITools.SetActive(mEnchantButton.gameObject, false);
			NGUITools.SetActive(mHelpButton.gameObject, false);
		}
	}

	/// <summary>
	/// Registers four one-second ease-out animations. Level, attack and defence run from the old
	/// snapshot's value to the new one, and experience runs from 0 to the experience delta. Each
	/// step writes the value truncated to int, and each end action writes the snapshot's exact
	/// final value.
	/// </summary>
	private void RegisterWithAnimation()
	{
		double duration =  1.0f;

		Action endAnimationAction =()=>
		{
			mChangesLevelLabel.text = string.Format(Locale.Instance.GetString("level_label"), ViewModel.NewSnapshot.Level);
		};

		RegisterAnimation(duration, ViewModel.OldSnapshot.Level, ViewModel.NewSnapshot.Level, EasingMode.EaseOut, endAnimationAction, (a, t, v, s) =>
		{
			mChangesLevelLabel.text = string.Format(Locale.Instance.GetString("level_label"), (int)v);
		});

		// Reassigning the variable does not change the animation already registered, because that
		// call received the delegate itself.
		endAnimationAction = () =>
		{
			mChangesAttackLabel.text = ViewModel.NewSnapshot.Attack.ToString(CultureInfo.InvariantCulture);
		};

		RegisterAnimation(duration, ViewModel.OldSnapshot.Attack, ViewModel.NewSnapshot.Attack,  EasingMode.EaseOut, endAnimationAction, (a, t, v, s) =>
		{
			mChangesAttackLabel.text = ((int)v).ToString(CultureInfo.InvariantCulture);
		});

		endAnimationAction = () =>
		{
			mChangesDefenceLabel.text = ViewModel.NewSnapshot.Defense.ToString(CultureInfo.InvariantCulture);
		};

		RegisterAnimation(duration, ViewModel.OldSnapshot.Defense, ViewModel.NewSnapshot.Defense,  EasingMode.EaseOut, endAnimationAction, (a, t, v, s) =>
		{
			mChangesDefenceLabel.text = ((int)v).ToString(CultureInfo.InvariantCulture);
		});

		// The step callback below advances this object by the truncated s argument, so 12.7 adds
		// 12. The end action then replaces both label and bar with NewExpData.
		ExpData currentData = ViewModel.OldExpData;

		endAnimationAction = () =>
		{
			ExpData newData = ViewModel.NewExpData;
			mProgressLabel.text = newData.ProgressText;
			SetProgress(newData.CurrentExp, newData.NextExp);
		};

		RegisterAnimation(duration, 0, ViewModel.GetExperienceDelta(), EasingMode.EaseOut, endAnimationAction, (a, t, v, s) =>
		{
			currentData.AddExp((int)s);
			mProgressLabel.text = currentData.ProgressText;
			SetProgress(currentData.CurrentExp, currentData.NextExp);
		});
	}

	/// <summary>
	/// needExp is a float, so the division is done in floating point: 30 of 120 gives a fill of
	/// 0.25 instead of the integer result 0.
	/// </summary>
	private void SetProgress(int currentExp, float needExp)
	{
		mProgress.fillAmount = currentExp / needExp;
	}

	private void UpdateSlots()
	{
		// ToList copies the children first, so removing them from the grid inside the loop does
		// not change the sequence being iterated.
		foreach (var child in mAmuletList.GetChildList().ToList())
		{
			mAmuletList.RemoveChild(child);
			NGUITools.Destroy(child.gameObject);
		}

		List<KeyValuePair<ArmorModel.InsertedAmulet, int>> slotsData = ViewModel.GetSlotsData.ToList();

		slotsData.ForEach(a => AddAmuletSlot(a.Key, a.Value));

		mAmuletList.Reposition();
		// Three or more slots get the taller frame: 3 slots give 560, and 2 or fewer give 500.
		mFrame.height = slotsData.Count() > 2 ? 560 : 500;

		UpdateArmorElements();

		// When the view model asks for it, the list and the amulets label are hidden and the
		// not-inserted label is shown; otherwise the labels swap and the list's active state is
		// left as it is.
		if (ViewModel.NeedDeactivateAmuletList)
		{
			NGUITools.SetActive(mAmuletList.gameObject, false);
			NGUITools.SetActive(mAmuletsLabel.gameObject, false);
			NGUITools.SetActive(mAmuletsNotInsertLabel.gameObject, true);
		}
		else
		{
			NGUITools.SetActive(mAmuletsLabel.gameObject, true);
			NGUITools.SetActive(mAmuletsNotInsertLabel.gameObject, false);
		}
	}

	private void UpdateArmorElements()
	{
		mElementList.SetElements(ViewModel.CurrentElement(), ElementIconType.MarketIcon);
	}

	private void AddAmuletSlot(ArmorModel.InsertedAmulet amuletModel, int slot)
	{
		// Each slot is a new prefab instance parented under the grid, so the Reposition call in
		// UpdateSlots lays it out.
		GameObject slotGO = NGUITools.AddChild(mAmuletList.gameObject, mElementPrefab);
		AmuletSlotItemMediator slotItem = slotGO.GetComponent<AmuletSlotItemMediator>();
		slotItem.Init(ViewModel.GetAmuletDef(amuletModel), slot);

		Events.Map(slotItem.ItemSelected, () => OnAmuletSlotSelected(slotItem));
	}

	/// <summary>
	/// Does nothing in combat or when HelpUserHasNoSmeltery returns true. Otherwise it opens the
	/// amulet insert dialog in front for this armor's item id and then closes this dialog.
	/// </summary>
	private void OnAmuletSlotSelected(AmuletSlotItemMediator slotItem)
	{
		if (Locator.InCombat)
			return;

		if (SmelteryHelper.HelpUserHasNoSmeltery())
			return;

		DialogAmuletInsertMediator childView = GuiManager.I.ShowDialog<DialogAmuletInsertMediator>(null, null, ShowMethod.AddFront);
		childView.InitWithArmor(ViewModel.ItemId);
		Close();
	}

	public override ViewType ViewType
	{
		get
		{
			return ViewType.Dialog;
		}
	}

	/// <summary>
	/// Button handlers are mapped once at creation, and the X button and the close button share
	/// OnCloseButton.
	/// </summary>
	public override void  OnCreate()
	{
		base.OnCreate();
		Events.Map(mXButton.onClick, OnCloseButton);
		Events.Map(mDressButton.onClick, OnDressButton);
		Events.Map(mEnchantButton.onClick, OnEnchantButton);
		Events.Map(mCloseButton.onClick, OnCloseButton);
		Events.Map(mHelpButton.onClick, OnHelpButton);
	}

	private void OnHelpButton()
	{
		DialogYesNoMediator childView = GuiManager.I.ShowDialog<DialogYesNoMediator>(null, null, ShowMethod.AddFront);
		childView.InitOK(  Locale.Instance.GetString("dialog_armor_info_title"),
			Locale.Instance.GetString("dialog_armor_info_description"),
			"close", true);
	}

	/// <summary>
	/// If a suitable dragon is owned, opens the cloak room for this item with GetFirstBit of the
	/// defined elements; otherwise starts the buy-absent-item flow for the Dragons category with
	/// those elements. This dialog stays open either way.
	/// </summary>
	private void OnDressButton()
	{
		if (ViewModel.IsSuitableDragonOwned)
		{
			DialogCloakRoomMediator cloakDialog = GuiManager.I.ShowDialog<DialogCloakRoomMediator>(null, null, ShowMethod.AddFront);
			cloakDialog.Init(ViewModel.ItemId, null, ToolHelper.GetFirstBit(ViewModel.DefinedElements));
		}
		else
		{
			DialogYesNoBuyAbsentItem.Init(MarketCategories.Dragons, ViewModel.DefinedElements);
		}
	}

	private void OnEnchantButton()
	{
		DialogSmelteryAugmentMediator childView = GuiManager.I.ShowDialog<DialogSmelteryAugmentMediator>(null, null, ShowMethod.AddFront);
		childView.Init(ViewModel.SmelteryMapObjectModel, ViewModel.CurrentArmor);
		Close();
	}

	private void OnCloseButton()
	{
		Close();
	}
}
