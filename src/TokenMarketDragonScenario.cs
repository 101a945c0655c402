/*
 * Runs the dragon token flow. When the dragon comes in a pack, it shows the packs dialog and opens
 * the dragon book if the dialog closes with nothing selected. Otherwise it opens the dragon market
 * filtered to the dragon's egg and waits for the market to close or for any view to be created. A
 * created view ends the flow. A market closed with Back opens the book, and any other result just
 * ends it.
 */
using System.Collections.Generic;

public class TokenMarketDragonScenario : ScenarioBase<TokenMarketDragonVm>
{
	public TokenMarketDragonScenario()
	{
	}

	public override IEnumerable<IScenarioStep> Scenario()
	{
		if (base.ViewModel.IsInPack)
		{
			DialogPacksMediator dialogPacks = base.Use<ClientGame.GameServices.IGuiManager>().CreateView<DialogPacksMediator>(null, null, null);
			dialogPacks.Init(null);
			yield return this._packClosed;
			if (this._packClosed.View.SelectedItem == null)
			{
				this.OpenBook();
			}
		}
		else
		{
			this.OpenMarket();
			yield return new OrScenarioStep(new IScenarioStep[]
			{
				this._marketClosed,
				this._anyOpened
			});
			if (this._anyOpened.View != null)
			{
				yield break;
			}
			DialogResult result = this._marketClosed.View.ViewModel.Result;
			if (result != DialogResult.Closed)
			{
				if (result == DialogResult.Back)
				{
					this.OpenBook();
				}
			}
		}
		yield break;
	}

	private void OpenBook()
	{
		DialogDragonBookViewModel dialogDragonBookViewModel = base.ViewModel.CreatDragonBookVM();
		base.Use<ClientGame.GameServices.IGuiManager>().CreateView<DialogDragonBookView>(null, null, dialogDragonBookViewModel);
	}

	private void OpenMarket()
	{
		// The market is filtered by the egg that can hatch this dragon, or by the dragon type
		// itself when no egg matches.
		string targetId = base.ViewModel.GetTargetId(base.ViewModel.DragonType.TypeId);
		DialogMarketMediatorBase dialogMarketMediatorBase = base.Use<ClientGame.GameServices.IGuiManager>().CreateView<DialogMarketMediatorBase>(null, null, null);
		dialogMarketMediatorBase.Init(MarketCategories.Dragons, MarketCategoriesFilters.Other, targetId, false, true, null);
	}

	private SimpleScenarioStep<DialogMarketMediatorBase> _marketClosed = new SimpleScenarioStep<DialogMarketMediatorBase>(StepCondition.ViewClosed);

	private SimpleScenarioStep<DialogPacksMediator> _packClosed = new SimpleScenarioStep<DialogPacksMediator>(StepCondition.ViewClosed);

	private AnyScenarioStep _anyOpened = new AnyScenarioStep(StepCondition.ViewCreated);
}
