/*
 * Builds the data for an essence storage dialog. Init reads the player's storage level and
 * resource total, then turns each essence with a positive count into an item that holds its
 * definition, amount and level-based sell price, sorted by definition weight. InitCarouselHandler
 * must run before FillCarouselHandlerWithItems, which hands the items to the carousel and scrolls
 * to the first one. ProcessReduceEssence lowers the local counts one unit at a time and rebuilds
 * the carousel when an item runs out. ProcessSellEssence sells through SharedLogicCommands and
 * leaves the local counts alone.
 */
using System;
using System.Collections.Generic;
using Scripts.Common;


namespace Assets.Scripts.GameData.ViewModels
{
	public sealed class DialogEssenceStorageViewModel : ViewModelBase
	{
		public ResourceStorageLevel CurrentStorageLevel { get; private set; }
		public long ResourcesCount { get; private set; }

		public ResourceStorageHelper ResourcesStorageHelper { get; private set; }

		public CarouselHandler<EssenceItemMediator.Data> CarouselHandler { get; private set; }
		public List<EssenceItemMediator> EssenceItems { get; private set; }
		public List<EssenceItemMediator.Data> Items { get; private set; }

		public EssenceItemMediator CurrentSelectedItem { get; set; }

		public DialogEssenceStorageViewModel (Container container, IViewModelFactory factory) : base (container, factory)
		{
		}

		public void Init (GameCurrency essences)
		{
			var dataCenter = Use <IDataCenter> ();

			// The player's storage level is used directly as an index into the configured level
			// list, so it must fall inside that list's range.
			CurrentStorageLevel = dataCenter.Definitions.CommonDef.ResourceStorageLevels[dataCenter.PlayerModel.ResourceStorageLevel];
			ResourcesCount = dataCenter.PlayerModel.CountResources ();

			ResourcesStorageHelper = new ResourceStorageHelper (dataCenter);

			Items = new List<EssenceItemMediator.Data> ();
			EssenceItems = new List<EssenceItemMediator> ();

			var resourcesDef = dataCenter.Definitions.Resources;
			foreach (var typeId in essences.Names) {
				// The count is cast to int, and essences with a zero or negative count are skipped
				// so that no empty item is shown.
				var essenceCount = (int)essences.Get (typeId);

				if (essenceCount <= 0)
					continue;

				var essenceDef = resourcesDef.Resources[typeId];

				// The sell price depends on the player's level, and only its game balance part
				// becomes the item's currency.
				var sellCost = essenceDef.GetSellCost (dataCenter.PlayerModel.Level);
				var gameCurrency = GameCurrency.FromGameBalance (sellCost.GameBalance);

				Items.Add (new EssenceItemMediator.Data (essenceDef, essenceCount, gameCurrency));
			}

			// Sorts by ascending weight: definitions with weights 3, 1 and 2 are shown in the
			// order 1, 2, 3.
			Items.Sort ((a, b) => a.ResourceDef.Weight.CompareTo (b.ResourceDef.Weight));
		}

		public void InitCarouselHandler (UIScrollView scrollerPanel, UIGrid scrollerGrid, DialogEssencesStorageMediatorBase mediator)
		{
			CarouselHandler = new CarouselHandler<EssenceItemMediator.Data>(scrollerPanel, scrollerGrid, mediator, true, false);

			CarouselHandler.MaxPerLine = 4;
			CarouselHandler.AlignIfFits = CarouselAlign.START;
			CarouselHandler.ScrollType = ScrollType.Vertical;
			CarouselHandler.ReverseDirection = true;
		}

		public void FillCarouselHandlerWithItems ()
		{
			// The carousel gets an array copy of Items, so any later change to Items needs another
			// SetItems call, as ProcessReduceEssence makes.
			CarouselHandler.SetItems (Items.ToArray (), true);
			CarouselHandler.GotoElement (0, 0f, 0f);
		}

		public bool ProcessReduceEssence (EssenceItemMediator.Data item)
		{
			// The total and the item each drop by one with no lower bound. An item at Amount 3
			// goes to 2 and false is returned. An item at Amount 1 goes to 0, is removed from
			// Items by reference, the carousel is refilled and true is returned.
			ResourcesCount -= 1;
			item.Amount -= 1;
			if (item.Amount == 0) {
				Items.Remove (item);
				CarouselHandler.SetItems (Items.ToArray(), true);
				return true;
			}

			return false;
		}

		public void ProcessSellEssence (string typeId)
		{
			// Always sells exactly one unit, which matches the single-unit decrement in
			// ProcessReduceEssence.
			SharedLogicCommands.SellResource (typeId, 1);   
		}

		public void ProcessUpgrade (Action action)
		{
			ResourcesStorageHelper.UpgradeStorage (action);
		}

		public int ResourceStorageLevel {
			get {
				// Read live on each access, unlike CurrentStorageLevel, which is captured once in
				// Init.
				var dataCenter = Use<IDataCenter> ();
				return dataCenter.PlayerModel.ResourceStorageLevel;
			}
		}
	}
}
