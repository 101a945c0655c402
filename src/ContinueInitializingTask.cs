/*
 * Continues start-up after the game data is loaded, as one synchronous step. It rewires in-app
 * purchases, replays stored purchase records through the scene updater and then initializes
 * purchasing with the product and pack tables. It also connects camera input, registers the dragon
 * preview and hands time-ranged packs and events to the tick controller. Finally it compares the
 * stored social id with the current one and may reset or rebuild the market's per-category
 * preference keys and known-element marks.
 */
using System.Linq;
using UnityEngine;
using Assets.Scripts.GameData.Definitions;
using DLBuildType = Garsatia.Core.Config.BuildType;

public class ContinueInitializingTask : ContainerTask
{
	public override void Start()
	{
		base.Start();
		IDataCenter dataCenter = Container.Use<IDataCenter>();
        var marketController = Container.Use<IMarketController>();
		IInAppPurchase iap = Container.Use<IInAppPurchase>();
		if (iap != null)
		{
			// Existing callbacks are reset before the scene updater's succeed handler is attached.
			iap.UnsubscribeCallbacks();
            iap.mOnOperationSucceed += Container.Use<ISceneUpdater>().IapPurchaseSucceededHandler;
            // On iPhone or either Wp build type, stored records carry a receipt, transaction id,
            // product id and extra data. Elsewhere each stored entry goes in as the first argument
            // and the other three are empty.
            if (Application.platform == RuntimePlatform.IPhonePlayer || Container.Use<IConfig>().BuildTypeId == DLBuildType.Wp || Container.Use<IConfig>().BuildTypeId == DLBuildType.Wp_INT)
			{
				var items = PlayerPreferences.GetIapInfosIOS(Container);
				DebugLogs.D.Log("InApp", "IAP: ResendingPurchases:" + string.Join(",", items.Select(p => p.ToString()).ToArray()));
				foreach (var item in items)
				{
					Container.Use<ISceneUpdater>().IapPurchaseSucceededHandler(item.Receipt, item.TransactionId, item.ProductId, item.AdditionalData);
				}
			}
			else
			{
				foreach (var iapInfo in PlayerPreferences.GetIapInfos(Container))
				{
					Container.Use<ISceneUpdater>().IapPurchaseSucceededHandler(iapInfo, string.Empty, string.Empty, string.Empty);
				}
			}
			// Purchasing is initialized only after the stored purchases have been resent.
			iap.Init(dataCenter.Definitions.ProductsTable, dataCenter.Definitions.PacksDefinition);
		}

        // Opens the game-helpers loading stage: progress "000" is logged, and a timer starts under
        // the same key that ShowMainScreenTask ends.
        UserEventLog.LogEvent(UserEventType.loading_evt, null, EvtLoadingSender.LoadingEvent._068_game_helpers_init.ToString(), "000", "0");
        TimeTracker.Instance.Start(EvtLoadingSender.LoadingEvent._068_game_helpers_init.ToString());

        var inputAdapter = Container.Use<GameInput.IInputAdapter>();
        var cameraInputManager = Container.Use<GameInput.ICameraInputManager>();
		// The camera input manager is added as a listener before the current screen input and
		// camera mover are enabled.
		Container.Use<GameInput.IInputManager>().AddListener(cameraInputManager);
		Container.Use<ICameraMoverSwitcher>().EnableCurrentScreenInput();
		Container.Use<ICameraMoverSwitcher>().EnableCurrentCameraMover();

        var dragonPreview = Container.Use<IResourceStorage>().Instantiate<DragonPreview>("ObjectPreviewSettings");
        Container.RegisterInstance<IDragonPreview>(dragonPreview);

        // OfType keeps only entries that implement ITimeRanged, so other packs and events are
        // dropped silently.
        Container.Use<ITickController>().RegisterTimeRanged(dataCenter.Definitions.PacksDefinition.Packs.OfType<ITimeRanged>().ToArray());
        Container.Use<ITickController>().RegisterTimeRanged(dataCenter.Definitions.Events.Values.OfType<ITimeRanged>().ToArray());
        Container.Use<ITickController>().RegisterTimeRanged(dataCenter.Definitions.HiddenEventTable.HiddenEvents.Values.OfType<ITimeRanged>().ToArray());
        Container.Use<IMarketInitializer>().Init(dataCenter);

		//Инициализируем логгер
		UserEventLog.Player = dataCenter.PlayerModel;

		// An empty stored id is replaced by the current one and counts as unchanged. A different
		// id is stored and forces a rebuild. For example, stored "a" and current "b" store "b" and
		// call CheckFirstTimeAppStart(true).
		string lastSocialId = PlayerPreferences.LastSocialId;
		string currentSocialId = Container.Use<ISocialUser>().SocialLinkId.Id;
        DebugLogs.D.Log("Social", "Change social id: " + lastSocialId + " -> " + currentSocialId);
		if (string.IsNullOrEmpty(lastSocialId))
		{
			PlayerPreferences.LastSocialId = lastSocialId = currentSocialId;
		}

		if (lastSocialId != currentSocialId) PlayerPreferences.LastSocialId = currentSocialId;

		if (!PlayerPreferences.IsAppStartedFirstTime || lastSocialId != currentSocialId)
		{
			CheckFirstTimeAppStart(lastSocialId != currentSocialId);
		}

	}

	/// <summary>
	/// Below level 6 it only deletes the category keys. Without force, any existing category key
	/// stops it. With force it deletes them, then marks market elements known up to the player's
	/// level and saves.
	/// </summary>
	private void CheckFirstTimeAppStart(bool force = false)
	{
		IDataCenter dataCenter = Container.Use<IDataCenter>();
        var marketController = Container.Use<IMarketController>();
		PlayerPreferences.IsAppStartedFirstTime = false;

		if (dataCenter.PlayerModel.Level <= 5)
		{
			foreach (var item in marketController.ItemsTypeIdsByCategory)
			{
                //перестраховка, вдруг где в игре блокнется скрытие новой маркировки зданий и они не синхронизируются
				if (PlayerPreferences.HasPreferenceValue(item.Key))
				{
					PlayerPreferences.DeleteKey(item.Key);
				}
			}
			return;
		}

		if (!force)
		{
			foreach (var item in marketController.ItemsTypeIdsByCategory)
			{
				if (PlayerPreferences.HasPreferenceValue(item.Key))
				{
					return;
				}
			}
		}
		else
		{
			foreach (var item in marketController.ItemsTypeIdsByCategory)
			{
                //перестраховка, вдруг где в игре блокнется скрытие новой маркировки зданий и они не синхронизируются
				if (PlayerPreferences.HasPreferenceValue(item.Key))
				{
					PlayerPreferences.DeleteKey(item.Key);
				}
			}
		}

		foreach (string type in marketController.MarketElementsTypeIds)
		{
			var definition = dataCenter.Definitions.GetDefinition<ObjectDefinition>(type);
			if (definition != null)
			{
				if (Container.Use<IDataCenter>().Definitions.IsDefMinLevelRestrict(definition) <= Locator.Player.Level)
				{
					Container.Use<IMarketNewLabelHandler>().MarkElementKnown(definition);
				}
			}
			else
			{
				// A type with no definition ends the method before Save, so marks made earlier in
				// this loop are not saved here.
				return;
			}
		}
        Container.Use<IMarketNewLabelHandler>().Save();

	}
}
