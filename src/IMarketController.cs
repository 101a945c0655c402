/*
 * Market controller. It buys by definition or by type id and starts upgrades, either for a model
 * or from buy and sell cost definitions. It checks prices with success, confirm, close and cancel
 * callbacks, and shows a dialog when currency is short. Events mark dialog close, tab changes, buy
 * start and end, and market opening.
 */
using System;
using System.Collections.Generic;

public interface IMarketController : IViewService, IServiceBase
{
	event Action CloseDialog;

	event Action<string, string, string> ChangeShopTab;

	event Action BuyBegin;

	event Action<BaseDefinition> BuyEnd;

	event Action MarketOpened;

	List<string> MarketElementsTypeIds { get; }

	Dictionary<string, List<string>> ItemsTypeIdsByCategory { get; }

	void BuyItem(BaseDefinition productDef, bool needConfirmGameBalance = false);

	void BuyItem(string typeId);

	void TrySpeedUpIsland(IslandObjectModel model);

	bool CanUpgrade(IMapObjectModel model);

	void InitUpgrade(IMapObjectModel model, Action onSuccess, string dialogYesNoText = null, Action onCancel = null);

	/// <summary>
	/// Unlike the model overload, this one passes the chosen GameCurrency to onConfirm.
	/// </summary>
	void InitUpgrade(CostDefinition buyDefinition, CostDefinition sellDefinition, List<string> upgradeBonuses, string dialogYesNoText, Action<GameCurrency> onConfirm, Action onCancel = null);

	/// <summary>
	/// backButtonToStage0 and controlCamera default to true, and onCancel defaults to null.
	/// </summary>
	void CheckPrice(GameCurrency cost, Action success, Action confirm, Action close, bool backButtonToStage0 = true, bool controlCamera = true, Action onCancel = null);

	void ShowNotEnoughCurrencyDialog(GameCurrency currency, Action confirm = null, bool backButtonToStage0 = true, bool controlCamera = true);

	bool IsEnoughResToBuyDef(ObjectDefinition def);
}
