/*
 * Runs the decor token flow as a coroutine of scenario steps. It opens the decor market, then
 * repeatedly waits on the placement screen and the decor screen until every decor item of the
 * token's type exists, and finally opens the dragon book. Each wait is combined with a yes/no
 * dialog step, and if that dialog appears the flow stops. The yes/no step is recreated before each
 * wait so that a view captured earlier cannot trigger a later break.
 */
using System.Collections.Generic;

public class TokenMarketDecorScenario : ScenarioBase<TokenMarketDecorVm>
{
	public TokenMarketDecorScenario()
	{
		base.KeepAlive<DialogDragonBookView>();
	}

	public override IEnumerable<IScenarioStep> Scenario()
	{
		this.OpenMarket();
		yield return new OrScenarioStep(new IScenarioStep[]
		{
			this._marketClosed,
			this._yesNoOpened
		});
		if (this.NeedBreakForStep0())
		{
			yield break;
		}
		do
		{
			this._yesNoOpened = new SimpleScenarioStep<DialogYesNoMediator>(StepCondition.ViewCreated);
			yield return new OrScenarioStep(new IScenarioStep[]
			{
				this._placeMapObjectClosed,
				this._yesNoOpened
			});
			if (this.NeedBreakForStep1())
			{
				yield break;
			}
			// When only one item is missing, the flow waits for the decor screen to open and
			// returns to the main screen. The break then leaves the loop and falls through to
			// OpenBook.
			if (base.ViewModel.IsGoingToCompleate)
			{
				yield return this._decorOpened;
				base.Use<ClientGame.GameServices.IGuiManager>().Screen.ShowMainScreen();
				break;
			}
			this._yesNoOpened = new SimpleScenarioStep<DialogYesNoMediator>(StepCondition.ViewCreated);
			yield return new OrScenarioStep(new IScenarioStep[]
			{
				this._decorClosed,
				this._yesNoOpened
			});
			if (this.NeedBreakForStep2())
			{
				yield break;
			}
		}
		while (!base.ViewModel.AllDecorCreated);
		this.OpenBook();
	}

	private bool NeedBreakForStep2()
	{
		// The loop continues only when the decor screen closed with a Clone selection and no
		// yes/no dialog appeared.
		return this._yesNoOpened.View != null || this._decorClosed.View.ViewModel.SelectResult != SelecectedMapObjectResult.Clone;
	}

	private bool NeedBreakForStep1()
	{
		// Continues only when placement was confirmed and no yes/no dialog appeared.
		return this._yesNoOpened.View != null || this._placeMapObjectClosed.View.ViewModel.PlaceResult != PlaceDialogResult.Confirm;
	}

	private bool NeedBreakForStep0()
	{
		// Stops on a yes/no dialog, on Closed, or on Back, where Back opens the book first.
		// Otherwise it continues only when an item was Selected and its TypeId equals the token
		// target.
		if (this._yesNoOpened.View != null)
		{
			return true;
		}
		DialogResult result = this._marketClosed.View.ViewModel.Result;
		if (result == DialogResult.Closed)
		{
			return true;
		}
		if (result == DialogResult.Back)
		{
			this.OpenBook();
			return true;
		}
		return result != DialogResult.Selected || !base.ViewModel.RightDecorSecleted(this._marketClosed.View.ViewModel.SelectedItem);
	}

	private void OpenBook()
	{
		DialogDragonBookViewModel dialogDragonBookViewModel = base.ViewModel.CreatDragonBookVM();
		base.Use<ClientGame.GameServices.IGuiManager>().CreateView<DialogDragonBookView>(null, null, dialogDragonBookViewModel);
	}

	private void OpenMarket()
	{
		string targetId = base.ViewModel.Token.TargetId;
		DialogMarketMediatorBase dialogMarketMediatorBase = base.Use<ClientGame.GameServices.IGuiManager>().CreateView<DialogMarketMediatorBase>(null, null, null);
		dialogMarketMediatorBase.Init(MarketCategories.Decor, MarketCategoriesFilters.Other, targetId, false, true, null);
	}

	private SimpleScenarioStep<DialogMarketMediatorBase> _marketClosed = new SimpleScenarioStep<DialogMarketMediatorBase>(StepCondition.ViewClosed);

	private SimpleScenarioStep<ScreenPlaceMapObjectMediator> _placeMapObjectClosed = new SimpleScenarioStep<ScreenPlaceMapObjectMediator>(StepCondition.ViewClosed);

	private SimpleScenarioStep<ScreenDecorMediator> _decorClosed = new SimpleScenarioStep<ScreenDecorMediator>(StepCondition.ViewClosed);

	private SimpleScenarioStep<ScreenDecorMediator> _decorOpened = new SimpleScenarioStep<ScreenDecorMediator>(StepCondition.ViewCreated);

	private SimpleScenarioStep<DialogYesNoMediator> _yesNoOpened = new SimpleScenarioStep<DialogYesNoMediator>(StepCondition.ViewCreated);
}
