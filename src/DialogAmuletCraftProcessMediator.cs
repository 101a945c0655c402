/*
 * A dialog that shows one amulet's name, effects, elements, rarity and preview in one of four
 * states: commence, crafting in progress, ready, or info only. Each public Init method first sets
 * the view model's forge model or definition and its state, then InitCommon fills the shared
 * fields from ViewModel.AmuletDef, and UpdateView shows or hides the progress bar, info label and
 * buttons and maps their clicks for that state. While crafting runs, a speed-up watcher updates
 * the timer and the speed-up price. In the ready state the submit button opens an armor picker so
 * the finished amulet can be inserted.
 */
using Assets.Scripts.GameData.Definitions;
using Assets.Scripts.GameData.ViewModels;
using Garsatia.Core.Config;
using Garsatia.Gui;

[PlatformSpecificView(RunPlatform.All, typeof(DialogAmuletCraftProcessMediator), "DialogAmuletCraftProcess")]
public class DialogAmuletCraftProcessMediator : ViewBaseForViewModel<DialogAmuletCraftProcessViewModel>, IInfoView
{
	[UnityEngine.SerializeField]
	private FilledProgressBar mProgressBar;

	[UnityEngine.SerializeField]
	private UIButton mCloseButton;

	[UnityEngine.SerializeField]
	private UnityEngine.GameObject mDonateButtonObject;

	[UnityEngine.SerializeField]
	private UnityEngine.GameObject mSubmitButtonObject;

	[UnityEngine.SerializeField]
	private UILabel mAmuletNameLabel;

	[UnityEngine.SerializeField]
	private UILabel mEffect;

	[UnityEngine.SerializeField]
	private UILabel mInfoLabel;

	[UnityEngine.SerializeField]
	private TextureLoaderMediator mAmuletPreview;

	[UnityEngine.SerializeField]
	private CarouselElementList mElementListManager;

	[UnityEngine.SerializeField]
	private RarityRatingElement mRarityRating;

	/// <summary>
	/// Although serialized, this field and the next three are reassigned in InitPrefabComponents
	/// from the children of the submit and donate objects, so inspector values here are replaced.
	/// </summary>
	[UnityEngine.SerializeField]
	private UIButton mSubmitButton;

	[UnityEngine.SerializeField]
	private UILabel mSubmitLabel;

	[UnityEngine.SerializeField]
	private UIButton mDonateButton;

	[UnityEngine.SerializeField]
	private UILabel mDonateLabel;

	/// <summary>
	/// Locale keys that are resolved when shown; the three mLbl fields supply the info-label text
	/// for the commence, in-progress and ready states.
	/// </summary>
	private string mLbl_1_1 = "amulet_craft_process__commence_label_1";

	private string mLbl_2_1 = "amulet_craft_process__in_process_label_1";

	private string mLbl_3_1 = "amulet_created";

	private string SPEED_UP_LOCALE = "speedup_for_real_balance";

	private string CREATE_LOCALE = "amulet_craft_process__commence_button";

	private string READY_LOCALE = "amulet_insert";

	private string ALL_SLOTS_IS_FULL = "all_slots_is_full";

	private string SMELTERY_DIALOG_ARMORY_MEDIATOR_PICK_TEXT = "smeltery__dialog_armory_mediator__pick_text";

	public override ViewType ViewType => ViewType.Dialog;

	public override void OnCreate()
	{
		base.OnCreate();
		// This has to run before any Init method, because InitInProcess writes mDonateLabel and
		// UpdateView writes mSubmitLabel and maps clicks on mSubmitButton and mDonateButton.
		InitPrefabComponents();
	}

	private void InitPrefabComponents()
	{
		mSubmitButton = mSubmitButtonObject.GetComponentInChildren<UIButton>();
		mSubmitLabel = mSubmitButtonObject.GetComponentInChildren<UILabel>();
		mDonateButton = mDonateButtonObject.GetComponentInChildren<UIButton>();
		mDonateLabel = mDonateButtonObject.GetComponentInChildren<UILabel>();
	}

	private void InitCommon()
	{
		// Dropping every earlier mapping lets the dialog be set up again without handlers piling
		// up; close is mapped again right after, and UpdateView adds the handlers for the state.
		Events.UnmapAll();
		Events.Map(mCloseButton.onClick, Close);
		// Reads ViewModel.AmuletDef, so it must be non-null whenever an Init method calls this.
		mAmuletNameLabel.text = ViewModel.AmuletDef.Name;
		mEffect.text = ViewModel.AmuletDef.Effects.GetEffectsDescriprionsList();
		mElementListManager.SetElements(ViewModel.AmuletDef.Elements, ElementIconType.MarketIcon);
		mRarityRating.SetRarity(ViewModel.AmuletDef.Rarity);
		SkipFirstCycle();
		mAmuletPreview.LoadTexture(ViewModel.AmuletDef.IconId, false);
	}

	public void InitCommence(ForgeMapObjectModel forgeModel)
	{
		ViewModel.ForgeModel = forgeModel;
		ViewModel.State = DialogAmuletCraftProcessViewModel.EState.Commence;
		InitCommon();
		mInfoLabel.text = Locale.Instance.GetString(mLbl_1_1);
		UpdateView();
	}

	public void InitInProcess(ForgeMapObjectModel forgeModel, bool isProposeWearOnReady = true)
	{
		ViewModel.ForgeModel = forgeModel;
		ViewModel.IsProposeWearOnReady = isProposeWearOnReady;
		ViewModel.State = DialogAmuletCraftProcessViewModel.EState.InProcess;
		// The watcher starts from the remaining seconds and calls UpdateTime on each tick to
		// refresh the bar, its text and the donate price.
		SpeedUpWatcher.Create(System.TimeSpan.FromSeconds(ViewModel.CountTimeLeft()), this, UpdateTime, null);
		// Sets the price once at once so the label is filled before the first watcher tick.
		mDonateLabel.text = Locale.Instance.GetString(SPEED_UP_LOCALE, ViewModel.GetHours());
		InitCommon();
		mInfoLabel.text = Locale.Instance.GetString(mLbl_2_1);
		UpdateView();
	}

	public void InitReady(ForgeMapObjectModel forgeModel, int amuletId)
	{
		ViewModel.AmuletId = amuletId;
		ViewModel.ForgeModel = forgeModel;
		ViewModel.State = DialogAmuletCraftProcessViewModel.EState.Ready;
		InitCommon();
		mInfoLabel.text = Locale.Instance.GetString(mLbl_3_1);
		UpdateView();
	}

	public void InitForInfo(IObjectDefinitionDescription description)
	{
		// A direct cast, so a description whose InfoDefinition is not an AmuletDefinition throws
		// InvalidCastException.
		AmuletDefinition amuletDef = (AmuletDefinition)description.InfoDefinition;
		ViewModel.AmuletDef = amuletDef;
		ViewModel.State = DialogAmuletCraftProcessViewModel.EState.Info;
		InitCommon();
		UpdateView();
		// This runs after UpdateView, which turns the submit object on in the info state, so the
		// object ends up hidden.
		NGUITools.SetActive(mSubmitButtonObject, false);
	}

	/// <summary>
	/// Stores the tick's time in the view model first, and the progress, time text and hour-based
	/// price are then worked out from it.
	/// </summary>
	private void UpdateTime(SpeedupTime time)
	{
		ViewModel.SetTimeLeft(time);
		mProgressBar.Progress = ViewModel.CountProgress(time);
		mProgressBar.SetText(ToolHelper.StringifyTime((long)ViewModel.GetTimeleft(time)));
		mDonateLabel.text = Locale.Instance.GetString(SPEED_UP_LOCALE, ViewModel.GetHours());
	}

	private void ShowSpeedUpDialog()
	{
		SpeedUpHelper.Start("speedup_armor_amulet", ViewModel.ForgeModel, ViewModel.GetPlayerModel(), OnSpeedUpComplete, this, false, false, null);
	}

	private void OnSpeedUpComplete(ISpeedUpCompatible _model)
	{
		// The shared craft logic runs first; its callback queues the close and navigation for the
		// next tick, and ResetTarget below runs without waiting for it.
		ViewModel.DoSharedLogicAmuletCraft(delegate
		{
			ActionsForNextTick += delegate
			{
				Close();
				// On the smeltery screen the forge item is clicked in place. On any other screen,
				// the current screen is closed unless it is already the forge screen, then the
				// forge screen opens for the forge's map view, the camera moves to it and a forge
				// click is sent.
				if (GuiManager.I.Screen.Current is ScreenSmelteryMediator)
				{
					SharedLogicCommands.Click(ViewModel.ForgeModel.ItemId);
				}
				else
				{
					if (!(GuiManager.I.Screen.Current is ScreenForgeMediator))
					{
						GuiManager.I.Screen.CloseScreen(GuiManager.I.Screen.Current);
					}
					IMapObjectView mapObjectView = this.MapView.GetView(ViewModel.ForgeModel.ItemId) as IMapObjectView;
					GuiManager.I.ShowScreen<ScreenForgeMediator>(false).Init(mapObjectView, ViewModel.IsProposeWearOnReady);
					mapObjectView.MoveCamera(this.GameCamera);
					ViewModel.DoSharedLogicClickOnForge();
				}
			};
		});
		this.ToolManager.ResetTarget();
	}

	public void InsertAmulet()
	{
		// Returns early when the helper reports that the player has no smeltery.
		if (SmelteryHelper.HelpUserHasNoSmeltery())
		{
			return;
		}
		ForgeMapObjectModel forgeModel = ViewModel.ForgeModel;
		DialogArmoryMediatorBase dialogArmoryMediatorBase = GuiManager.I.ShowDialog<DialogArmoryMediatorBase>(null, null, ShowMethod.AddFront, null);
		dialogArmoryMediatorBase.IsProposeWearOnCraftReady = false;
		// The picker handles one chosen armor entry by opening the insert dialog for its first
		// armor model and trying to insert this amulet. The filter returns true for every entry,
		// so full armor is still listed but carries a disable reason.
		dialogArmoryMediatorBase.InitStorage(forgeModel, ForgeItemTypes.Armor, 0, new ForgeItemPicker().StoreArmor(delegate(StoreArmorData armor)
		{
			ArmorModel armorModel = armor.FirstArmorModel();
			DialogAmuletInsertMediator insertDialog = GuiManager.I.ShowDialog<DialogAmuletInsertMediator>(null, null, ShowMethod.AddFront, null);
			insertDialog.InitWithArmor(armorModel.ItemId);
			insertDialog.TryInsertAmulet(ViewModel.AmuletId);
			return true;
		}), new ForgeItemFilter().StoreArmor(delegate(StoreArmorData storeArmorData)
		{
			ArmorModel armorModel = storeArmorData.FirstArmorModel();
			// A piece counts as full once its used slots reach its available slots; for example, 2
			// available and 2 used gives the disable reason.
			if (armorModel.AvailableSlots <= armorModel.Slots.Count)
			{
				storeArmorData.DisableReason = Locale.Get(ALL_SLOTS_IS_FULL);
			}
			return true;
		}), true);
		// The armory dialog calls this for each list item, so every row is relabelled.
		dialogArmoryMediatorBase.ItemContext.Add(ChangeArmorButtonText);
	}

	private void ChangeArmorButtonText(params object[] args)
	{
		// Expects args[0] to be the scroll item; the select label becomes the pick text, and
		// selling and the amulet button are turned off so the row can only be chosen.
		ArmoryScrollItemMediator armoryScrollItemMediator = args[0] as ArmoryScrollItemMediator;
		StoreArmorScrollInfoMediator infoItem = armoryScrollItemMediator.GetInfoItem<StoreArmorScrollInfoMediator>();
		infoItem.SelectButtonLabel.text = Locale.Get(SMELTERY_DIALOG_ARMORY_MEDIATOR_PICK_TEXT);
		armoryScrollItemMediator.SellButtonEnabled = false;
		infoItem.EnableAmuletsButton(false);
	}

	private void UpdateView()
	{
		// The progress bar shows only while crafting runs, and the info label shows only in the
		// commence and ready states.
		NGUITools.SetActive(mProgressBar.gameObject, ViewModel.IsInProcess());
		NGUITools.SetActive(mInfoLabel.gameObject, !ViewModel.IsInProcess() && !ViewModel.IsInInfo());
		if (ViewModel.IsInCommence())
		{
			Disabler.SetActive(mDonateButtonObject, false);
			Disabler.SetActive(mSubmitButtonObject, true);
			mSubmitLabel.text = Locale.Instance.GetString(CREATE_LOCALE);
		}
		else if (ViewModel.IsInProcess())
		{
			Disabler.SetActive(mDonateButtonObject, true);
			Disabler.SetActive(mSubmitButtonObject, false);
			Events.Map(mDonateButton.onClick, ShowSpeedUpDialog);
		}
		else if (ViewModel.IsInReady())
		{
			Disabler.SetActive(mDonateButtonObject, false);
			Disabler.SetActive(mSubmitButtonObject, true);
			mSubmitLabel.text = Locale.Instance.GetString(READY_LOCALE);
			// InsertAmulet opens the armory dialog first, so closing this dialog afterwards leaves
			// the picker in front.
			Events.Map(mSubmitButton.onClick, delegate
			{
				InsertAmulet();
				Close();
			});
		}
		else if (ViewModel.IsInInfo())
		{
			Disabler.SetActive(mDonateButtonObject, false);
			Disabler.SetActive(mSubmitButtonObject, true);
			mSubmitLabel.text = Locale.Get("close");
			mSubmitButton.normalSprite = "button_red";
			Events.Map(mSubmitButton.onClick, Close);
		}
	}

	protected override void OnDispose()
	{
		base.OnDispose();
	}
}
