/*
 * Drives a dialog that shows a set of essences and lets the player collect or sell them.
 * InitWithMagicLab or Init must run first: each stores the essence currency and the collect and
 * sell callbacks, then builds one view entry per resource with its icon, name and amount.
 * CollectEssences publishes one story per essence entry before it runs the collect callback.
 * HandleCollectEssences checks storage room for the total essence count. Dispose drops both
 * callbacks.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.GameData.Models;


namespace Assets.Scripts.GameData.ViewModels
{
	public class DialogEssencesViewModel : ViewModelBase
	{
		public class ResourceViewData
		{
			public string EssenceIconId { get; private set; }
			public string EssenceName { get; private set; }
			public int Amount { get; private set; }

			/// <summary>
			/// Icon and name are copied when the entry is created, so the entry won't show later
			/// changes to the definition.
			/// </summary>
			public ResourceViewData (ResourceDefinition resDef, int amount)
			{
				EssenceIconId = resDef.IconId;
				EssenceName = resDef.Name;
				Amount = amount;
			}
		}

		private GameCurrency _resources;
		private Action _onCollectEssences;
		private Action _onSellEssences;
		private MagicLabMapObjectModel _magicLab;

		private List<ResourceViewData> _resourcesViewData;

		public List<ResourceViewData> ResourcesViewData
		{
			get
			{
				return _resourcesViewData;
			}
		}

		public DialogEssencesViewModel(Container container, IViewModelFactory factory) : base(container, factory)
		{
		}

		public void InitWithMagicLab(MagicLabMapObjectModel magicLab)
		{
			_magicLab = magicLab;
			// On the magic lab path, private handlers act on the lab by its item id, and the lab's
			// spray reward buffer is what gets shown.
			_onCollectEssences = OnCollectMagicLabHandler;
			_onSellEssences = OnSellMagicLabHandler;
			_resources = _magicLab.SprayResultRewardBuffer;
			FillResourceViewData();
		}

		public void Init(GameCurrency resources, Action onCollectAction, Action onSellAction)
		{
			_onCollectEssences = onCollectAction;
			_onSellEssences = onSellAction;
			_resources = resources;
			FillResourceViewData();
		}

		public void CollectEssences()
		{
			foreach (var res in _resources)
			{
				// The story payload is the essence key and count joined by a comma, for example
				// "fire,3".
				PublishHelper.PublishStory(StreamReason.GET_ESSENCE, (res.Key + "," + res.Value), false);
			}

			_onCollectEssences();
		}

		public void SellEssences()
		{
			_onSellEssences();
		}

		public void HandleCollectEssences(Action<bool> completeAction)
		{
			var storageHelper = new ResourceStorageHelper(Use<IDataCenter>());

			// The total essence count, cast to int, is what the storage check uses; on the failure
			// path the same completeAction receives false.
			var essencesCount = (int)storageHelper.CountEssences(_resources);
			storageHelper.PutItemsIntoStorage(essencesCount, completeAction, () => completeAction(false));
		}

		protected override void OnDispose()
		{
			base.OnDispose();
			// After dispose the callbacks are null, so CollectEssences or SellEssences would throw
			// a NullReferenceException.
			_onCollectEssences = null;
			_onSellEssences = null;
		}

		private void FillResourceViewData()
		{
			_resourcesViewData = new List<ResourceViewData>();
			var resources = Use<IDataCenter>().Definitions.Resources;
			foreach (var essence in _resources.GetResources())
			{
				ResourceDefinition resDef = resources[essence.Key];
				// The resource amount is cast to int for display.
				var viewData = new ResourceViewData(resDef, (int)essence.Value);
				_resourcesViewData.Add(viewData);
			}
		}

		private void OnCollectMagicLabHandler()
		{
			// The action payload identifies the lab by its item id and spray type id.
			var args = new Dictionary<string, object>()
			{
                {"item_id", _magicLab.ItemId},
                {"type_id", _magicLab.SparayTypeId}
			};
			Use<ISharedController>().OnAction("collect_essences", args, false);
		}

		private void OnSellMagicLabHandler()
		{
			SharedLogicCommands.SellMagicLabReward(_magicLab.ItemId);
		}
	}
}
