/*
 * Evolution temple dialog where the player picks a dragon, sees the evolution price, and either
 * starts the evolution or pays for what is missing in real currency. OnCreate sets the fixed texts
 * and button handlers, and shows a disabled start button with the price panel hidden. Init shows
 * either an empty dragon slot or the given dragon. Every dragon choice goes through
 * SetDefaulDragon, which prices the evolution in CheckResoures and rebuilds the cost icons, so
 * mEvolutionPrice and mRealsPrice follow the current dragon. Starting and buying both end in
 * StartDragonEvolution, with a flag for paying in reals.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Garsatia.Core;
using Config = Garsatia.Core.Config;
using Garsatia.Gui;
using Scripts.Gui.Dialog.Wrappers;
using UnityEngine;
using Assets.Scripts.GameData.ViewModels;

[PlatformSpecificView(Garsatia.Core.Config.RunPlatform.All, typeof (DialogEvolutionTempleMediator), "DialogEvolutionTemple")]
public class DialogEvolutionTempleMediator : ViewBase {


	public const string LK_BUTTON_BUY = "get_for_real_balance";
	public const string LK_DIALOG_HEADER = "temple_evolution_name";
	public const string LK_DIALOG_DESCRIPTION = "evolution_dialog_message";
	public const string LK_RESOURCE_PANEL_LABEL = "evolution_dialog_price_info_label";
	public const string LK_START_EVOLUTION = "evolution_dialog_message_complete";
	public const string LK_HAVE_NO_RESOURCES = "evolution_dialog_message_resources";
	public const string LK_PRICE_INFO_HINT = "evolution_price_info_hint";

	#region Composition

	[SerializeField]
	private UIButton mCloseButton;
	[SerializeField]
	private UIButton mStartButton;
	[SerializeField]
	private UIButton mInfoButton;
	[SerializeField]
	private UIButton mBuyForRealButton;

	[SerializeField]
	private DragonPeviewElementMediator mDragonPanel;
	[SerializeField]
	private UILabel mHeaderLabel;
	[SerializeField]
	private UILabel mDescriptionLabel;
	[SerializeField]
	private UILabel mResoirceNeedInfo;
	[SerializeField]
	private UILabel mPriceInfoHintText;
	[SerializeField]
	private IconLabelWidget mBuyForRealLabel;


	[SerializeField]
	private GameObject mResourceNeedPanel;
	[SerializeField]
	private Layout mResourcesWidgetLayout;

	[SerializeField]
	private GameObject mResourcesWidget;

	[SerializeField]
	private UITexture mCharacterTexture;

	#endregion Composition

	/// <summary>
	/// Widgets built for the current price; RemoveCostIcons destroys them before a new price is
	/// shown.
	/// </summary>
	private List<GameObject> mCostIcons;
	/// <summary>
	/// Layout scale captured in Init before any shrinking, so it can be restored on each rebuild.
	/// </summary>
	private Vector3 mLayoutDefaultScale;

	//item
	private int mRealsPrice;
	private EvolutionTempleMapObjectModel mItem;
	private GameCurrency mEvolutionPrice; // цена эволюции
	private DragonObjectModel mSelectedDragon;
	private DialogDragonSelectionMediator dialogDragonSelection;

	/// <summary>
	/// The panel's selection event is hooked first, so a click on the dragon slot opens the
	/// selection dialog. A given dragon is priced at once; without one, no price is computed.
	/// </summary>
	public void Init(EvolutionTempleMapObjectModel _item, DragonObjectModel _dragon = null)
	{
		mCostIcons = new List<GameObject>();
		mLayoutDefaultScale = mResourcesWidgetLayout.gameObject.transform.localScale;
		mItem = _item;
		mDragonPanel.OnSelectChanged += OnDragonSelectionButtonClick;
		if (_dragon == null) {
			mDragonPanel.Init(new DragonsModel(),false);
		}
		else {
			SetDefaulDragon(_dragon);
		}
		SetNpcTexture("npc_wizard_level_up");
	}

	public void SetNpcTexture(string _npcIconId) 
	{
		// The texture arrives in a callback, possibly after the dialog has closed, so the callback
		// returns early on a disposed dialog or a missing texture widget.
		Use<IResourceStorage>().Get<Texture>(_npcIconId, this, (_texture) => {
			if (IsDisposed) {
				return;
			}

			if (mCharacterTexture == null) {
				return;
			}

			mCharacterTexture.gameObject.SetActive(true);
			mCharacterTexture.mainTexture = _texture;
		}, false, true);
	}

	private void SwitchToBuyResourcesButton(int _price)
	{
		SwitchActiveButton(false);
		var price = ToolHelper.StringifyValue(_price);
		mBuyForRealLabel.Text = string.Format(Locale.Instance.GetString(LK_BUTTON_BUY, price));
	}

	private void SwitchToStartButton(bool _enabled)
	{
		SwitchActiveButton(true);
		NGUIHelper.ButtonEnable(mStartButton, _enabled);
	}

	/// <summary>
	/// True shows the start button and hides the buy button; false does the reverse.
	/// </summary>
	private void SwitchActiveButton(bool _activeateBuyButton)
	{
		mStartButton.gameObject.SetActive(_activeateBuyButton);
		mBuyForRealButton.gameObject.SetActive(!_activeateBuyButton);
	}

	private void CheckResoures()
	{  // просчитать цену и написать ее на ресурсную панель, затем проверить, хватает ли ресурсов на платформе

		// The cost depends on the selected dragon, so this runs again on every selection.
		mEvolutionPrice = DataCenter.Definitions.CommonDef.EvolutionCosts.CalculateEvolutionCost(DataCenter, mSelectedDragon);

		mResourceNeedPanel.SetActive(true);
		mPriceInfoHintText.gameObject.SetActive(false);
		mRealsPrice = (int) CalculateResourcesCostInReals(mEvolutionPrice);
			
		// Zero means every resource, gold included, is covered and the cost holds no reals. Any
		// shortfall or reals component leads to the buy button showing that total.
		if (mRealsPrice == 0)
		{
			mDescriptionLabel.text = Locale.Instance.GetString(LK_START_EVOLUTION);
			SwitchToStartButton(true);
		}
		else
		{
			mDescriptionLabel.text = Locale.Instance.GetString(LK_HAVE_NO_RESOURCES);
			SwitchToBuyResourcesButton(mRealsPrice);
		}
	}

	private DragonObjectModel CreateElementModel(IDragonElementData data)
	{
		return DataCenter.ModelsPool.GetObjectModel(data.Id) as DragonObjectModel;
	}

	// вставка ценников на ресурсную панель
	private void initEvolutionCostIcons()
	{
		RemoveCostIcons();
		ResourcesDefinition resDef = DataCenter.Definitions.Resources;
		// ставим цены
		foreach (var resource in mEvolutionPrice)
		{
			string resourceType = resource.Key;
			long amountForRsource = resource.Value;

			// Each widget is a copy of mResourcesWidget under the layout, with its depth moved to
			// the next depth after this dialog's widgets.
			GameObject resourceWidgetGameObject = NGUITools.AddChild(mResourcesWidgetLayout.gameObject, mResourcesWidget.gameObject);
			NGUITools.AdjustDepth(resourceWidgetGameObject, NGUITools.CalculateNextDepth(gameObject));
			mCostIcons.Add(resourceWidgetGameObject);
			var resCostWidget = resourceWidgetGameObject.GetComponent<CostWidget>();

			if (resourceType == MarketCategoriesFilters.Gold)
			{
				resCostWidget.SetCost(resource.Value, DataCenter.PlayerModel.GameBalance >= amountForRsource);
				resCostWidget.SetAtlasIcon("icon_money_mini");
				if (DataCenter.PlayerModel.GameBalance < amountForRsource) {
					var gameBalanceCurrency = GameCurrency.FromGameBalance(amountForRsource);
					// Only when gold is short does a click open the not-enough-currency dialog,
					// and it asks for the whole gold cost rather than the shortfall.
					resCostWidget.onResourceClick += _o => MarketController.I.ShowNotEnoughCurrencyDialog(gameBalanceCurrency, Close, true, true);
				}
			}
			else
			{
				var resourceDef = resDef.Resources[resourceType];
				resCostWidget.SetCost(DataCenter.PlayerModel.Resources[resourceType], amountForRsource);
				resCostWidget.SetIcon(resourceDef.IconId);
				// resourceType is a new variable on each iteration, so each click shows info for
				// its own resource.
				resCostWidget.onResourceClick += _data => Use<IResourceGUIHelper>().ShowResourceInfo(resourceType);
			}
		}

		// More than five cost icons would not fit, so each icon is shrunk to 90% and the layout by
		// 0.2 on each axis. The layout scale is restored first, so repeated selections do not
		// shrink it further.
		mResourcesWidgetLayout.gameObject.transform.localScale = mLayoutDefaultScale;
		if (mCostIcons.Count > 5)
		{
			foreach (var icon in mCostIcons)
			{
				icon.transform.localScale = Vector3.Scale(icon.transform.localScale, new Vector3(0.9f, 0.9f, 1));
			}
			mResourcesWidgetLayout.gameObject.transform.localScale -= new Vector3(0.2f, 0.2f, 0f);
		}
		mResourcesWidgetLayout.resetElements = true;
	}

	private void RemoveCostIcons()
	{
		// Destroyed Unity objects compare equal to null and are skipped; the list is emptied
		// either way.
		if (mCostIcons.Count > 0)
		{
			foreach (var icon in mCostIcons)
			{
				if (icon != null)
				{
					NGUITools.Destroy(icon);
				}
			}
		}
		mCostIcons.Clear();
	}

	// посчитать цену выполнения недостающих ресурсов
	private long CalculateResourcesCostInReals(GameCurrency _evolutionColst)
	{
		long realBalancePrice = 0;
		IPlayerModel playerModel = DataCenter.PlayerModel;
		ResourcesDefinition resourceDefinition = DataCenter.Definitions.Resources;
		// Gold and reals are skipped here and handled after the loop. Each other resource adds its
		// shortfall times its RealBalanceCost; for example, needing 10 while holding 4 at a cost
		// of 3 adds 18.
		foreach (var resourceKey in _evolutionColst.Names)
		{
			if (resourceKey == MarketCategoriesFilters.Gold || resourceKey == MarketCategoriesFilters.Reals)
			{
				continue;
			}
			var currentResourceBalance = playerModel.Resources[resourceKey];
			var amountForRsource = _evolutionColst.Get(resourceKey);
			if (amountForRsource > currentResourceBalance)
			{
				realBalancePrice += (amountForRsource - currentResourceBalance) *
				                    resourceDefinition[resourceKey].RealBalanceCost;
			}
		}
		long goldCost = _evolutionColst[MarketCategoriesFilters.Gold];
		// если не хватает монет конвертируем с учетом уровня игрока
		long missingGold = goldCost - playerModel.GameBalance;
		if (missingGold > 0)
		{
			realBalancePrice += DataCenter.Definitions.ExchangeRateTable.GetRealBalanceExchangeResult(missingGold, playerModel.Level);
		}
		// Reals in the cost are added in full, whatever the player holds.
		realBalancePrice += _evolutionColst[MarketCategoriesFilters.Reals];
		return realBalancePrice;
	}

	private void BuyResourcesForEvolution()
	{
		MarketController.I.CheckPrice(GameCurrency.FromRealBalance(mRealsPrice),
		                              BuyResourcesSuccess,
		                              BuyResourcesConfirm, 
		                              Close,
		                              false,
																	true);
	}

	private void BuyResourcesConfirm()
	{
		Use<IResourceGUIHelper>().ShowConfirmEssenceDialog(mRealsPrice, BuyResourcesSuccess, true, BuyResourcesCancel);
	}

	private void BuyResourcesCancel()
	{
		
	}

	private void BuyResourcesSuccess()
	{
		var cost = GameCurrency.FromRealBalance(mRealsPrice);
		// The evolution starts only if the player can pay the reals price; otherwise a yes/no
		// dialog offers the market.
		if (DataCenter.PlayerModel.CanBuy(cost))
		{
			StartEvolution(true);
		}
		else
		{
			var dialog = MarketController.CreateYesNoDialog(OnConfirmBuyResources, OnCancelBuyResources, false);
			dialog.InitNotEnoughResource(cost, string.Empty);
		}
	}

	private void OnConfirmBuyResources()
	{
		GuiManager.I.ShowDialog<DialogMarketMediatorBase>().Init(MarketCategories.Treasures,
			MarketCategoriesFilters.Reals, null, true, true);
	}

	private void OnCancelBuyResources()
	{
		// Declining only logs a funnel event.
		UserEventLog.LogEvent(UserEventType.Funnel, 1, new FunnelEventType(FunnelObject.Evolution, "to_shop_no"));
	}

	private void StartEvolution(bool buyForReals)
	{
		// buyForReals is true only on the purchase path; the start button passes false.
		SharedLogicCommands.StartDragonEvolution(mItem.ItemId, mSelectedDragon.ItemId, buyForReals);
		Close();

	}

	public override void OnCreate()
	{
		mHeaderLabel.text = Locale.Instance.GetString(LK_DIALOG_HEADER);
		mDescriptionLabel.text = Locale.Instance.GetString(LK_DIALOG_DESCRIPTION);
		mResoirceNeedInfo.text = Locale.Instance.GetString(LK_RESOURCE_PANEL_LABEL);
		mPriceInfoHintText.text = Locale.Instance.GetString(LK_PRICE_INFO_HINT);
		Events.Map(mCloseButton.onClick, Close);
		Events.Map(mBuyForRealButton.onClick, BuyResourcesForEvolution);
		Events.Map(mStartButton.onClick, OnStartButtonClick);
		Events.Map(mInfoButton.onClick, OnInfoButtonClick);

		// Until a dragon is chosen, the start button is visible but disabled and only the hint
		// text shows.
		SwitchToStartButton(false);
		mResourceNeedPanel.SetActive(false);
		mPriceInfoHintText.gameObject.SetActive(true);
	}

	protected override void OnDispose()
	{
		if (dialogDragonSelection != null)
			dialogDragonSelection.OnSelected -= OnDragonSelected;

		RemoveCostIcons();
		base.OnDispose();
	}

	private void OnInfoButtonClick()
	{
		GuiManager.I.ShowDialog<DialogHelperInfoMediator>(this).Init("helper_evolution_temple_description", LK_DIALOG_HEADER);
	}

	private void OnDragonSelectionButtonClick(DragonPeviewElementMediator element)
	{
		var dialog = GuiManager.I.ShowDialog<DialogDragonSelectionMediator>(this);
		// The selection dialog gets the temple definition's MaxEvolutionCounter and the evolution
		// sort; its OnSelected leads back to SetDefaulDragon.
		dialog.Init(mHeaderLabel.text, Locale.Instance.GetString(LK_DIALOG_DESCRIPTION),
		            (mItem.Definition as EvolutionTempleDefinition).MaxEvolutionCounter, "evolution",
		            null, DragonElementSortingHelper.EvolutionTempleDragonSort);
		dialog.OnSelected += OnDragonSelected;
	}

	private void OnDragonSelected(DialogDragonSelectionMediator mediator)
	{
		SetDefaulDragon(CreateElementModel(mediator.SelectedItem));
	}

	/// <summary>
	/// The order matters: the icons read mEvolutionPrice, which CheckResoures sets.
	/// </summary>
	private void SetDefaulDragon(DragonObjectModel dragon)
	{
		mSelectedDragon = dragon;
		mDragonPanel.Init(new DragonsModel(dragon), false);
		CheckResoures();
		initEvolutionCostIcons();
	}

	private void OnStartButtonClick()
	{
		StartEvolution(false);
	}

	public override ViewType ViewType
	{
		get { return ViewType.Dialog; }
	}

	#region Internal classes

	public override void Close()
	{
		base.Close();
	}

	/// <summary>
	/// Preview data for the dragon slot. The dragon constructor fills it from the dragon and marks
	/// it Selected; the other constructor leaves it Empty.
	/// </summary>
	private class DragonsModel : DragonPeviewElementMediator.IDragonPreviewElementData
	{
		public DragonsModel(DragonObjectModel _dragon)
		{
			var def = _dragon.Definition;
			var _info = _dragon;
			Element = 0;
			Icon = def.IconId;
			DragonId = _info.ItemId;
			TypeId = def.TypeId;
			Level = _dragon.Level;
			State = DragonPeviewElementMediator.PreviewState.Selected;
			HaveInfo = false;
		}

		public DragonsModel(string icon = null)
		{
			Icon = null;
			Element = 0;
			Level = 0;
			State = DragonPeviewElementMediator.PreviewState.Empty;
		}


		public int Element { get; private set; }
		public string Icon { get; private set; }
		public int DragonId { get; private set; }
		public string TypeId { get; private set; }
		public int Level { get; private set; }
		public bool HaveInfo { get; private set; }
		public DragonPeviewElementMediator.PreviewState State { get; private set; }

		public override string ToString()
		{
			return "_dragon = " + Icon + " - " + Element + " - " + DragonId + " - " + State;
		}
	}

	#endregion Internal classes
}
