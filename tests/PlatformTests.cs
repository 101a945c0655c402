/*
 * Unit checks of platform glue: decoding of a query-style reward string, the round trip of a
 * notification id between NotificationData and PushNotificationInfo, a GameEvent field that
 * EventsManager creates on first subscription and clears, and an Android purchase that completes
 * without reporting success.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PlatformTests
{
	[Fact]
	public void RewardFileIsReadAsDecodedPairs()
	{
		// Both %20 and + decode to a space, and a key with no '=' maps to an empty string.
		var kv = HTTP.URL.KeyValue("referrer=ad%20net&reward=crystals_5&sig=ab+cd&empty");

		Assert.Equal("ad net", kv["referrer"]);
		Assert.Equal("crystals_5", kv["reward"]);
		Assert.Equal("ab cd", kv["sig"]);
		Assert.Equal(string.Empty, kv["empty"]);
	}

	[Fact]
	public void LaunchNotificationIdIsSplitAsNotificationDataBuildsIt()
	{
		var data = new NotificationData
		{
			Type = NotificationType.EGG_COMPLETE,
			ObjectId = 7,
			AlterName = PushNotificationToVertica.GetVerticaName(NotificationType.EGG_COMPLETE)
		};

		var info = new PushNotificationInfo(data.Id);

		// The id is AlterName, '@', then Type and ObjectId joined by '_'; the info constructor
		// splits it back into those three parts.
		Assert.Equal("egg_complete@EGG_COMPLETE_7", info.Id);
		Assert.Equal("egg_complete", info.AlterName);
		Assert.Equal("EGG_COMPLETE", info.Type);
		Assert.Equal("7", info.ObjectId);
	}

	private class Holder
	{
		public GameEvent<EventArgs> Changed;
	}

	[Fact]
	public void GameEventFieldIsCreatedOnFirstSubscriptionAndCleared()
	{
		var holder = new Holder();
		// The field is still null here, so this dispatch must do nothing rather than throw.
		EventsManager.Dispatch(holder.Changed, this, EventArgs.Empty);

		var senders = new List<object>();
		holder.Changed += (sender, args) => senders.Add(sender);
		EventsManager.Dispatch(holder.Changed, this, EventArgs.Empty);
		Assert.Equal(new object[] { this }, senders);

		EventsManager.Clear(holder.Changed);
		EventsManager.Dispatch(holder.Changed, this, EventArgs.Empty);
		Assert.Single(senders);
	}

	[Fact]
	public void GooglePlayPurchaseIsNotPaidAndOnlyCompletes()
	{
		var iap = new GameObject("InAppPurchase").AddComponent<InAppPurchaseAndroid>();
		int completed = 0, succeeded = 0;
		iap.mOnOperationComplete += () => completed++;
		iap.mOnOperationSucceed += (receipt, transactionId, productId, extra) => succeeded++;

		iap.Buy("crystals_pack_1");

		Assert.Equal(1, completed);
		Assert.Equal(0, succeeded);
		UnityEngine.Object.DestroyImmediate(iap.gameObject);
	}
}
