/*
 * Drives one carousel entry for a forge item and fills it according to the item's PrefabName.
 * SetItem stores the data and its context callbacks, loads the info prefab once and starts loading
 * the icon. When the icon reports visibility, OnIconUpdateVisibility runs one of four Init
 * methods. These fill the header, elements, rarity and scroll size, create the info child under
 * mInfoStorage and map its clicks through the shared EventMap. Sell clicks open a yes/no dialog;
 * confirming raises OnSellClick and then sends the sell command. Width and Height changes are
 * applied to the scroll in the next Update, and Clear unmaps every handler.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public class ArmoryScrollItemMediator : MonoBehaviour, ICarouselItem<CarouselItemDataWithContext<ForgeItemData>>
{
	[SerializeField]
	private GnawedScroll mScroll;
	
	[SerializeField]
	private CarouselElementList mElementsList;
	
	[SerializeField]
	private UILabel mHeaderLabel;
	
	[SerializeField]
	private TextureLoaderMediator mIcon;

	[SerializeField]
	private GameObject mInfoStorage;

	[SerializeField]
	private RarityRatingElement mRarity;
	
	[SerializeField]
	private UIButton mSellButton;

	[SerializeField]
	private UILabel mBlockerLabel;

	[SerializeField]
	private UISprite mStackedAmountBubble;

	[SerializeField]
	private UILabel mStackedAmountLabel;

	private UIWidget mWidget;
	private GameObject mPrefab;
	private GameObject currentItem;
	private EventMap mEvents;

	private ForgeItemData mItem;
	public event System.Action<ForgeItemData> ItemSelected;
	public event System.Action<ForgeItemData> OnSellClick;

    public UILabel StackedAmountLabel { get { return mStackedAmountLabel; } }

	private ColorEffectHelper mColorEffect;

	public ForgeItemData Item { get { return mItem; } }

	private DragonObjectModel mDragon;
	/// <summary>
	/// Callbacks supplied with the carousel data; the Init methods call each one with a
	/// single-element array holding this entry.
	/// </summary>
	private List<System.Action<object[]>> mItemContext;

	public DragonObjectModel Dragon { get { return mDragon; } }
	
	private bool mIsWornByCurrentDragon;
	public bool IsWornByCurrentDragon
	{
		get { return mIsWornByCurrentDragon; }
		set { mIsWornByCurrentDragon = value; }
	}

	/// <summary>
	/// Created on the first storage Init and kept across rebinds; its lambda reads mItem when
	/// invoked, so it always acts on the item bound at click time.
	/// </summary>
	public EventDelegate.Callback mOnItemSelectedCallback;

	/// <summary>
	/// The color effect and event map must exist before any SetItem, because every Init path and
	/// Clear depends on them.
	/// </summary>
	private void Awake()
	{
		mWidget = GetComponent<UIWidget>();
		mColorEffect = new ColorEffectHelper(gameObject, Color.gray);
		mEvents = EventMapManager.Instance.CreateEventMap();
		
		// The first UITexture found here, on this object or a child, fixes the icon size so loaded
		// textures keep that size.
		UITexture tex = GetComponentInChildren<UITexture>();
		if (tex != null)
		{
			mIcon.SetFixedTextureSize(tex.width, tex.height);
		}
	}

	/// <summary>
	/// Unsubscribes first so the setup runs once per SetItem, since SetItem adds the handler again
	/// on each bind.
	/// </summary>
	public void OnIconUpdateVisibility()
	{
		mIcon.eventUpdateVisibility -= OnIconUpdateVisibility;
		
		bool isDisabled = !string.IsNullOrEmpty(mItem.DisableReason);
		NGUITools.SetActive(mBlockerLabel.gameObject, isDisabled);
		
		// Restores colors left gray by a previous binding before the new state is applied.
		mColorEffect.RollBackColor();
		switch (mItem.PrefabName)
		{
			case "CreateArmorScrollInfo":
				InitCraftArmorItem();
			break;
			case "StoreArmorScrollInfo":
				InitStorageArmorItem();
			break;
			case "CreateAmuletScrollInfo":
				InitCraftAmuletItem();
			break;
			case "StoreAmuletScrollInfo":
				InitStorageAmuletItem();
			break;
			default:
			break;
		}

		if (!isDisabled)
		{
			return;
		}

		// Only disabled items reach here: the reason is shown and the gray effect set up in Awake
		// is applied, with the blocker label passed in its list.
		mBlockerLabel.text = mItem.DisableReason;
		mColorEffect.SetColor(new List<GameObject>
		{
			mBlockerLabel.gameObject
		});
	}

	public void SetItem(CarouselItemDataWithContext<ForgeItemData> item, bool isOptimizationCall = false)
	{
		// Optimization calls leave the current binding untouched.
		if (isOptimizationCall)
		{
			return;
		}
		
		mItem = item.Data;
		mItemContext = item.Context;
		// The prefab is resolved only on the first call; later items reuse it even when their
		// PrefabName differs.
		if (mPrefab == null)
		{
			mPrefab = ResourceStorage.Instance.Get<GameObject>(mItem.PrefabName);
		}
		mIcon.eventUpdateVisibility += OnIconUpdateVisibility;
		
		switch (mItem.PrefabName)
		{
			case "CreateArmorScrollInfo":
				LoadItemTexture<CraftArmorData>();
			break;
			case "StoreArmorScrollInfo":
				LoadItemTexture<StoreArmorData>();
			break;

			case "CreateAmuletScrollInfo":
				LoadItemTexture<CraftAmuletData>();
			break;
			case "StoreAmuletScrollInfo":
				LoadItemTexture<StoreAmuletData>();
			break;
			default:
			break;
		}
	}

	public bool IsVisible(Bounds inBounds, Transform relativeTo)
	{
		return true;
	}

	/// <summary>
	/// The info child is instantiated once and reused, so each later call returns a component from
	/// that same instance.
	/// </summary>
	public T GetInfoItem<T>() where T : MonoBehaviour
	{
		if (currentItem == null)
		{
			currentItem = NGUITools.AddChild(mInfoStorage, mPrefab);
		}
		return currentItem.GetComponent<T>();
	}

	public int Width
	{
		get { return mWidget.width; }
		set
		{
			mWidget.width = value;
			// Resizing is deferred to Update so several size changes in one frame cause a single
			// scroll update.
			mMeasuereSize = true;
		}
	}

	public int Height
	{
		get { return mWidget.height; }
		set
		{
			mWidget.height = value;
			mMeasuereSize = true;
		}
	}

	private void Update()
	{
		if (!mMeasuereSize || mScroll == null)
		{
			return;
		}
		mScroll.UpdateSize();
		mMeasuereSize = false;
	}

	public BaseArmoryStrategy ArmoryStrategy { private get; set; }

	private bool mMeasuereSize;
	
	private ForgeItemData mData;

	/// <summary>
	/// Casts mItem to the data type picked by PrefabName in SetItem and requests the icon named by
	/// its definition.
	/// </summary>
	private void LoadItemTexture<T>() where T : ForgeItemData
	{
		T data = mItem as T;
		mIcon.LoadTexture(data.Definition.IconId);
	}

	private void InitCraftArmorItem()
	{
		Disabler.SetActive(false, mStackedAmountBubble, mStackedAmountLabel);

		CraftArmorData data = mItem as CraftArmorData;
		mHeaderLabel.text = data.Definition.Name;
		mElementsList.SetElements(data.Definition.Elements, ElementIconType.MarketIcon);
		mRarity.SetRarity(data.Definition.Rarity);
		// The scroll size comes from the first slot only, so a first slot with Amount 3 gives Size
		// 3; no slots gives 0.
		ArmorDefinition armorDef = mItem.Definition as ArmorDefinition;
		if (armorDef.Slots.Count > 0)
		{
			mScroll.Size = armorDef.Slots[0].Amount;
		}
		else
		{
			mScroll.Size = 0;
		}
		mScroll.UpdateSize();
		mSellButton.enabled = false;

		CreateArmorScrollInfoMediator createArmorScrollInfoMediator = GetInfoItem<CreateArmorScrollInfoMediator>();
		createArmorScrollInfoMediator.Init(data);
		// The click first reports an action with the forge's item id, then passes the current item
		// to the strategy.
		mEvents.Map(createArmorScrollInfoMediator.OnSelectClicked, () =>
		{
		    Locator.GlobalModel.ActionDispatcher.OnAction("click", new Dictionary<string, object>
		    {
		        { "item_id", ArmoryStrategy.mForge.ItemId },
		    });
			UnityEngine.Debug.Log(" - -  D E V: item ="+mItem + " model =" + mItem.Model + " /// " + mItem.Model);
			ArmoryStrategy.OnItemAction(mItem);
		});
	}

	private void InitCraftAmuletItem()
	{
		mScroll.Size = 0;
		Disabler.SetActive(false, mStackedAmountBubble, mStackedAmountLabel);

		CraftAmuletData data = mItem as CraftAmuletData;
		mHeaderLabel.text = data.Definition.Name;
		mElementsList.SetElements(data.Definition.Elements, ElementIconType.MarketIcon);
		mRarity.SetRarity(data.Definition.Rarity);

		CreateAmuletScrollInfoMediator createAmuletScrollInfoMediator = GetInfoItem<CreateAmuletScrollInfoMediator>();
		createAmuletScrollInfoMediator.Init(data);
		mEvents.Map(createAmuletScrollInfoMediator.OnSelectClicked, () =>
		{
            Locator.GlobalModel.ActionDispatcher.OnAction("click", new Dictionary<string, object>
		    {
		        { "item_id", ArmoryStrategy.mForge.ItemId },
		    });
			ArmoryStrategy.OnItemAction(mItem);
		});
		mSellButton.enabled = false;

		mScroll.UpdateSize();
	}

	/// <summary>
	/// Fills an amulet entry from storage. Context callbacks run twice here, before and after the
	/// handlers and stack count are set.
	/// </summary>
	private void InitStorageAmuletItem()
	{
        mScroll.Size = 0;
		
		StoreAmuletData data = mItem as StoreAmuletData;
		
		mHeaderLabel.text = data.Definition.Name;
		mElementsList.SetElements(data.Definition.Elements, ElementIconType.MarketIcon);

		StoreAmuletScrollInfoMediator storeAmuletScrollInfoMediator = GetInfoItem<StoreAmuletScrollInfoMediator>();
		storeAmuletScrollInfoMediator.Init(data.Definition);
		
		mRarity.SetRarity(data.Definition.Rarity);

		if (mItemContext != null)
		{
			ToolHelper.DoSeq(mItemContext, ctx => ctx(new object[] { this }));
		}

		if (mOnItemSelectedCallback == null)
		{
			mOnItemSelectedCallback = () =>
				ArmoryStrategy
					.OnItemAction(mItem);
		}

		mEvents.Map(storeAmuletScrollInfoMediator.OnSelectClicked, mOnItemSelectedCallback);
		mEvents.Map(mSellButton.onClick, OnSellAmuletClick);
		// Selling is offered only when the definition's sell cost compares unequal to the
		// zero-cost definition.
		mSellButton.enabled = data.Definition.SellCost != CostDefinition.ZERO_COST_DEFINITION;

		SetStackedAmount(data.Amount);

		if (mItemContext != null)
		{
			ToolHelper.DoSeq(mItemContext, ctx => ctx(new object[] { this }));
		}

		mScroll.UpdateSize();
	}

	private void InitStorageArmorItem()
	{
        StoreArmorData data = mItem as StoreArmorData;

		// With no stored units the method returns at once, so the labels, scroll and handlers keep
		// whatever the previous binding set.
		if (data.Amount == 0)
		{
			return;
		}
		
		mHeaderLabel.text = data.Definition.Name;
		StoreArmorScrollInfoMediator storeArmorScrollInfoMediator = GetInfoItem<StoreArmorScrollInfoMediator>();
		// Scroll size, checked slots and elements come from the storage model of the first stored
		// id; if that entry is not an ArmorModel, those fields stay as they were.
		int firstArmorId = data.GetItemId(0);
		ArmorModel model = Locator.GlobalModel.ForgeStorage.Items[firstArmorId] as ArmorModel;
		if (model != null)
		{
			mScroll.Size = model.AvailableSlots;
			mScroll.CheckedItems = model.Slots.Count;
			mElementsList.SetElements(model.Elements, ElementIconType.MarketIcon);
		}

		int? dragonId = (data.Model as ArmorModel).DragonId;
		mDragon = dragonId.HasValue
			? ArmoryStrategy.mDataCenter.ModelsPool.GetObjectModel(dragonId.Value) as DragonObjectModel
			: null;
		mRarity.SetRarity(data.Definition.Rarity);
		if (mItemContext != null)
		{
			// These callbacks run before Init reads mIsWornByCurrentDragon, so a value they set
			// through IsWornByCurrentDragon reaches the info panel.
			ToolHelper.DoSeq(mItemContext, ctx => ctx(new object[] { this }));
		}

		storeArmorScrollInfoMediator.Init(data, mDragon, mIsWornByCurrentDragon);
		if (mOnItemSelectedCallback == null)
		{
			mOnItemSelectedCallback = () =>
				ArmoryStrategy.OnItemAction(mItem);
		}

		mEvents.Map(storeArmorScrollInfoMediator.OnSelectClicked, mOnItemSelectedCallback);
		mEvents.Map(mSellButton.onClick, OnSellArmorClick);
		mSellButton.enabled = data.Definition.SellCost != CostDefinition.ZERO_COST_DEFINITION;

		SetStackedAmount(data.Amount);

		bool isEnabled = string.IsNullOrEmpty(mItem.DisableReason);
		storeArmorScrollInfoMediator.HideButtons(isEnabled);
		// Enable sets the sell button from the disable state alone; the next line narrows that to
		// items that also have a nonzero sell cost.
		Enable(isEnabled);
		SellButtonEnabled = isEnabled && data.Definition.SellCost != CostDefinition.ZERO_COST_DEFINITION;
		if (mItemContext != null)
		{
			ToolHelper.DoSeq(mItemContext, ctx => ctx(new object[] { this }));
		}

		mScroll.UpdateSize();
	}

	private void SetStackedAmount(int amount)
	{
		// The bubble appears only for stacks above one, so an amount of 3 shows "x3" and an amount
		// of 1 hides it.
		bool hasStackedItems = amount > 1;
		Disabler.SetActive(hasStackedItems, mStackedAmountLabel, mStackedAmountBubble);
		if (hasStackedItems)
		{
			mStackedAmountLabel.text = "x" + amount;
		}
	}

	/// <summary>
	/// Also switches the sell button, so callers that need a cost check must set SellButtonEnabled
	/// afterwards.
	/// </summary>
	public void Enable(bool enable)
	{
		if (enable)
		{
			mColorEffect.RollBackColor();
		}
		else
		{
			mColorEffect.SetColor(new List<GameObject>
			{
				mBlockerLabel.gameObject
			});
		}
		SellButtonEnabled = enable;
	}

	public bool SellButtonEnabled
	{
		get { return mSellButton.enabled; }
		set {mSellButton.enabled = value;}
	}

	private void OnSellArmorClick()
	{
		ArmorDefinition item = (mItem as StoreArmorData).Definition;
		// The item is captured now so the confirm sells the item that was clicked, not one bound
		// later.
		ForgeItemData soldItem = mItem;

		bool hasAmuletsInstalled = (mItem.Model as ArmorModel).HasAmuletsInstalled;

		if (hasAmuletsInstalled)
		{
			var dialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();

			// The total starts from the armor's own sell cost and adds each installed amulet's
			// cost: armor 100 with amulets of 20 and 30 gives 150.
			var totalSellCost = (mItem.Model as ArmorModel).Slots.Aggregate(item.SellCost.Cost, 
					(acc, slot) => slot.Value.Definition.SellCost.Cost + acc);

			dialog.InitYesNo(
				Locale.Get(ScriptLocalization.sell_map_object_title),
				Locale.Instance.GetString("ask_sell_armor_with_amulets"),
				Locale.Instance.GetString(ScriptLocalization.sell_map_object_2),
				totalSellCost,
				null,
				true,
				ScriptLocalization.yes,
				ScriptLocalization.no,
				true);

			// Listeners are told before the sell command is sent.
			dialog.OnConfirm += _obj =>
			{
				if (OnSellClick != null)
				{
					OnSellClick(soldItem);
				}
				SharedLogicCommands.SellForgeItem(soldItem.Model.ItemId);
			};
		}
		else
		{
			var dialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();
			dialog.InitYesNo(
				Locale.Get(ScriptLocalization.sell_map_object_title),
				Locale.Get(ScriptLocalization.sell_map_object_1, Locale.Get((item.Name))),
				Locale.Instance.GetString(ScriptLocalization.sell_map_object_2),
				item.SellCost.Cost,
				null,
				true,
				ScriptLocalization.yes,
				ScriptLocalization.no,
				true);

			dialog.OnConfirm += _obj =>
			{
				if (OnSellClick != null)
				{
					OnSellClick(soldItem);
				}
				SharedLogicCommands.SellForgeItem(soldItem.Model.ItemId);
			};
		}
	}

	private void OnSellAmuletClick()
	{
		var storageData = (StoreAmuletData)mItem;
		// Uses the first stored amulet whose id belongs to this stack; First throws if none
		// matches.
		var amulet = Locator.GlobalModel.ForgeStorage.Items.Values.OfType<AmuletModel>().First(x => storageData.ContainsId(x.ItemId));
		// An amulet fitted into armor cannot be sold from here; the player only gets an
		// explanatory dialog.
		if(amulet.ArmorId.HasValue)
		{
			GuiManager.I.ShowDialog<DialogYesNoMediator>()
				.InitOK(Locale.Instance.GetString("amulet_inside_armor_header"), Locale.Instance.GetString("amulet_inside_armor_text"), ScriptLocalization.close);
			return;
		}

		var amuletItem = storageData.Definition;

		var dialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();
		string text = string.Format(Locale.Instance.GetString(ScriptLocalization.sell_map_object_1), 
				Locale.Instance.GetString(amuletItem.Name));
		string header = Locale.Instance.GetString(ScriptLocalization.sell_map_object_title);
		dialog.InitYesNo(
				header,
				text,
				Locale.Instance.GetString(ScriptLocalization.sell_map_object_2),
		        amuletItem.SellCost.Cost,
		        null,
		        true,
		        ScriptLocalization.yes,
		        ScriptLocalization.no,
		        true);

		// The id and item are captured now, so the confirm sells and reports this amulet even if
		// the entry is rebound before it.
		var amuletId = mItem.Model.ItemId;
		var soldItem = mItem;
		dialog.OnConfirm += ( _obj ) =>
			{
				if (OnSellClick != null)
				{
					OnSellClick(soldItem);
				}
				SharedLogicCommands.SellForgeItem(amuletId);
			};
	}

	/// <summary>
	/// Returns null when the armor has no dragon id or the pool entry is not a DragonObjectModel.
	/// </summary>
	DragonObjectModel GetDragonModelByArmorModel (ArmorModel _model)
	{
		DragonObjectModel dragontModel = null;
		if( _model.DragonId.HasValue )
		{
			dragontModel = ArmoryStrategy.mDataCenter.ModelsPool.GetObjectModel(_model.DragonId.Value) as DragonObjectModel;
		}
		
		return dragontModel;
	}

	private void OnDestroy()
	{
		// Detaches from the icon in case it is destroyed before visibility fired.
		mIcon.eventUpdateVisibility -= OnIconUpdateVisibility;
		Clear();
	}

	public void Clear()
	{
		// mEvents stays null when Awake never ran, so the check avoids a failure on teardown.
		if (mEvents != null)
		{
			mEvents.UnmapAll();
		}
	}
}
