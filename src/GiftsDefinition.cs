/*
 * Parses the gift configuration into three tables: gift types, gift packs that cover a player
 * level range and cap how many gifts of each group may be sent, and groups listing gift ids. The
 * query methods combine these tables with player state read through Locator. They pick the gift to
 * offer, check sending limits and work out the level a gift needs. CanSendGift also shows a dialog
 * explaining the first check that failed. The constructor runs Parse, so every table is filled
 * before any query.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class GiftsDefinition : BaseDefinition
{
    /// <summary>
    /// Used only to reach the shared player query that reports how many free gifts are left today.
    /// </summary>
    private readonly IServiceContainer _container;

    public GiftsDefinition(string typeId, AJSValue hash, IDefGenerator generator, IServiceContainer container) :
		base(typeId, hash, generator)
    {
        _container = container;
        Parse(hash);
    }

    public Dictionary<string, Gift> Gifts { get; private set; }
    public Dictionary<string, GiftPack> GiftsPacks { get; private set; }
    public Dictionary<string, List<string>> GiftsEssencesGroup { get; private set; }

    public long GiftRegenTime { get; private set; }
    public long WishActiveTime { get; private set; }
    public long WishRegenTime { get; private set; }
    public long GiftForRealCost { get; private set; }

    public class Gift
    {
        public string GiftId { get; set; }
        public string ItemGiftId { get; set; }
        public string GiftItemType { get; set; }
        public int MinGiftLevelToSend { get; set; }
        public int MinGiftLevelToUnlock { get; set; }
        public CostDefinition ResourcesGift { get; set; }
        public int Level { get; set; }
        public string IconId { get; set; }
        public string GiftDesc { get; set; }
        public bool ShowInfo { get; set; }
        public bool CanSendForReal { get; set; }
        public bool Locked { get; set; }
        public int Cost { get; set; }

        /// <summary>
        /// A positive Cost always wins. Otherwise a gift whose GiftItemType is a known resource
        /// uses that resource's RealBalanceCost, and any other gift uses the shared
        /// GiftForRealCost. For example, Cost 0 on a resource with RealBalanceCost 3 gives 3.
        /// </summary>
        public int GetGiftCost()
        {
            var cost = 0;
            var resource = Locator.Def.Resources.Resources.ContainsKey(GiftItemType) ? Locator.Def.Resources.Resources[GiftItemType] : null;

            if (resource != null)
            {
                cost = Cost > 0 ? Cost : resource.RealBalanceCost;
            } else {
                // GiftForRealCost is stored as a long and is narrowed to int here.
                cost = Cost > 0 ? Cost : (int)Locator.Def.GiftsDefinition.GiftForRealCost;
            }
            return cost;
        }
    }

    public class GiftPack
    {
        public int MinLevel { get; set; }
        public int MaxLevel { get; set; }
        public int RealBalance { get; set; }
        public Dictionary<string, int> Groups { get; set; }

        /// <summary>
        /// A null or empty Groups map counts as having no group at all.
        /// </summary>
        public bool HasGroup(string _id)
        {
            if (Groups == null || Groups.Count == 0) return false;

            return Groups.ContainsKey(_id);
        }
    }

    /// <summary>
    /// Returns the first pack, in dictionary enumeration order, whose inclusive MinLevel..MaxLevel
    /// range holds the level, or null if none does. Where ranges overlap, whichever pack comes
    /// first wins.
    /// </summary>
    public GiftPack GetGiftPack(int playerLevel)
    {
        GiftPack pack = null;
        foreach (var candidate in GiftsPacks.Values)
        {
            if (playerLevel >= candidate.MinLevel && playerLevel <= candidate.MaxLevel)
            {
                pack = candidate;
                break;
            }
        }
        return pack;
    }
		
    /// <summary>
    /// Walks the current pack's groups and offers the first gift of the first group where the
    /// player has sent fewer gifts than the pack allows. When every group is used up it offers the
    /// "real_balance" gift. For example, a pack with groups {fire: 2} and 2 fire gifts already sent
    /// yields "real_balance".
    /// </summary>
    public Gift GetAvailableGift()
    {
        var giftPack = GetGiftPack(Locator.Player.Level);

		foreach (var type in giftPack.Groups.Keys)
		{
			// A group the player has never sent counts as zero sent.
			var sentAmount = Locator.Player.SentGifts.ContainsKey(type) ? Locator.Player.SentGifts[type] : 0;
			if (sentAmount < giftPack.Groups[type])
			{
				// The group's first listed gift id is used as the key into Gifts.
				return Gifts[GiftsEssencesGroup[type][0]];
			}
		}
		return Gifts["real_balance"];
    }

	/// <summary>
	/// Reverse lookup from a gift id to the first group whose list contains it. Ids that belong to
	/// no group map to "real_balance".
	/// </summary>
	public string GetGiftGroupByID(string giftId)
	{
		foreach(var type in GiftsEssencesGroup.Keys)
		{
			if (GiftsEssencesGroup[type].Contains(giftId))
			{
				return type;
			}
		}
		return "real_balance";
	}

	/// <summary>
	/// The group is looked up by the gift's GiftItemType, not its GiftId. Only the first pack
	/// listing that group matters, and its level comes from the essence's unlock level. With no
	/// matching pack the result stays 1.
	/// </summary>
	public int GetNeededPlayerLevelByGiftItemType(Gift gift, bool forSort = false)
	{
		int minLevel = 1;
		string giftTypeGroup = GetGiftGroupByID(gift.GiftItemType);
		// Essence definitions are keyed by TypeId so the gift's item type can be found directly.
		// ToDictionary throws if two essences share a TypeId.
		Dictionary<string, EssenceDefinition> dictionary = Locator.Def.Resources.EnumerateEssences().ToDictionary((EssenceDefinition def) => def.TypeId);
		foreach (var pack in GiftsPacks.Values)
		{
			if (pack.Groups.ContainsKey(giftTypeGroup))
			{
				// The dictionary indexer throws KeyNotFoundException when GiftItemType is not an
				// essence type id.
				EssenceDefinition giftEssenceDef = dictionary[gift.GiftItemType];
				if (giftEssenceDef != null)
				{
					minLevel = giftEssenceDef.GetMinUnlockLevel;
				}
				else
				{
					minLevel = pack.MinLevel;
				}
				if (!forSort)
				{
					// Example: unlock level 8 with MinGiftLevelToSend 12 gives 12, and with
					// MinGiftLevelToSend 0 it stays 8. When forSort is true the override is
					// skipped, so sorting uses the unlock level.
					minLevel = ((gift.MinGiftLevelToSend == 0) ? minLevel : gift.MinGiftLevelToSend);
				}
				break;
			}
		}
		return minLevel;
	}

	/// <summary>
	/// Runs three checks in order: the daily free gift allowance, this gift's group limit (skipped
	/// for an empty id), then the friend's cooldown (skipped without a friend). The first failure
	/// shows an OK dialog with the matching localized text and returns false.
	/// </summary>
	public bool CanSendGift(string _gift_id = "", FriendInfo friendInfo = null)
    {
        if (!CanSendFreeGiftToDay())
        {
            var dialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();
            dialog.InitOK(Locale.Instance.GetString("send_gift"), Locale.Instance.GetString("all_free_gift_sent"), "close");
            return false;
        }
        if (_gift_id != string.Empty && !CanSendThisGiftFree(_gift_id))
        {
            var dialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();
            dialog.InitOK(Locale.Instance.GetString("send_gift"), Locale.Instance.GetString("all_free_gifts_this_type_sent"), "close");
            return false;
        }
        if (friendInfo != null && !friendInfo.CanSendFreeGiftByTime())
        {
            var dialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();
            string message = Locale.Instance.GetString("gift_already_sent") + "\n";
            // Appends the remaining cooldown from TimeTillNextGift, formatted by
            // ToolHelper.StringifyTime.
            message += Locale.Instance.GetString("next_gift_in_text") + " " + ToolHelper.StringifyTime(friendInfo.TimeTillNextGift());
            dialog.InitOK(Locale.Instance.GetString("send_gift"), message, "close");
            return false;
        }
        return true;
    }

    /// <summary>
    /// Compares the player's sent count for the gift's group with the current pack's allowance. The
    /// allowance is RealBalance for the "real_balance" group, the group's limit when the pack lists
    /// it, and otherwise 0. For example, allowance 3 with 2 sent gives true, and with 3 sent gives
    /// false.
    /// </summary>
    public bool CanSendThisGiftFree(string _gift_id)
    {
        var giftPack = GetGiftPack(Locator.Player.Level);
        var _Group = GetGiftGroupByID(_gift_id);
        var giftsAmount = Locator.Player.SentGifts.ContainsKey(_Group) ? Locator.Player.SentGifts[_Group] : 0;

        var maxGifts = _Group.Equals("real_balance") ? giftPack.RealBalance : (giftPack.Groups.ContainsKey(_Group)?giftPack.Groups[_Group] : 0);
        return (maxGifts - giftsAmount > 0) ? true : false;
    }
		
    public bool CanSendFreeGiftToDay()
    {
		// The remaining free gift count comes from shared logic through the service container, not
		// from this definition's tables.
		int freeLeft = _container.Use<SharedLogicQuery>().Player.GetFreeGiftsLeft();
		return (freeLeft > 0) ? true : false;
    }

    /// <summary>
    /// A "real_balance" gift can always be received. Any other gift needs the friend's effective
    /// level, the larger of their profile level and the gift's Level, to reach
    /// GetNeededPlayerLevelByGiftItemType. Missing levels count as 4, so a friend with no profile
    /// and a gift with Level 0 gives 4, which fails against a needed level of 6.
    /// </summary>
    public bool CanReceivedBy(FriendVO _friend, Gift _gift)
    {
		bool res = true;
		if (_gift.GiftItemType != "real_balance")
		{
			int minLevel = getLevelByUserInfo(_friend);
            var minFeederLevel = _gift.Level == 0 ? 4 : _gift.Level;
            var feederLevel = Mathf.Max(minLevel, minFeederLevel);

            var mapLevel = GetNeededPlayerLevelByGiftItemType(_gift);
		    res = feederLevel >= mapLevel;
		}
		return res;
	}

	private int getLevelByUserInfo(FriendVO _friend)
	{
        // A friend with no UserInfo, or with level 0, is treated as level 4.
        return _friend.UserInfo == null ? 4 : _friend.UserInfo.Level == 0 ? 4 : _friend.UserInfo.Level;
    }

    /// <summary>
    /// Returns the highest ElementType among habitats whose minimum available level is at or below
    /// the given level. A habitat with no minimum counts from level 0, and the result is 0 when
    /// none qualifies.
    /// </summary>
    private int getMaxEssenceByLevel(int _level)
    {
        int _maxEssence = 0;
        HabitatDefinition _def = null;

        var habitats = Locator.Def.MapItemTypes["habitat"];
        foreach (var item in habitats)
        {
            _def = Locator.Def.GetDefinition(item) as HabitatDefinition;

            int _level_min = _def.Restrictions.MinAvailableLevel ?? 0;

            if (_level_min <= _level)
            {
                if (_def.ElementType > _maxEssence) _maxEssence = _def.ElementType;
            }
        }
        return _maxEssence;
    }

    private void Parse(AJSValue _hash)
    {
        Gifts = new Dictionary<string, Gift>();
        GiftsPacks = new Dictionary<string, GiftPack>();

        // These four values are read without presence checks, unlike the optional per-gift fields
        // below.
        GiftRegenTime = _hash.GetProperty("giftRegenTime").AsInt;
        WishRegenTime = _hash.GetProperty("wishRegenTime").AsInt;
        WishActiveTime = _hash.GetProperty("wishActiveTime").AsInt;
        GiftForRealCost = _hash.GetProperty("giftForRealCost").AsInt;

        var giftsHash = _hash.GetProperty("giftTypes");
        var properties = giftsHash.GetPropertyNames();

        foreach (var giftId in properties)
        {
            // The nested "gift" object supplies resources and the optional item id. Every other
            // field sits on the gift type entry itself.
            var gift = giftsHash[giftId]["gift"];

            CostDefinition resources = null;
            if (gift.HasProperty("resources"))
            {
                resources = _defGenerator.GenerateDefinition<CostDefinition>(string.Empty, gift["resources"]);
            }

            var level = giftsHash[giftId]["level"].AsInt;
            var iconId = giftsHash[giftId]["icon_id"].AsString;
            string itemGiftId = giftsHash[giftId]["gift"].HasProperty("item") ?  giftsHash[giftId]["gift"]["item"].AsString : null;
            var giftDesc = giftsHash[giftId].HasProperty("gift_desc") ? giftsHash[giftId]["gift_desc"].AsString : null;
            // show_info, locked and send_for_real each default to true exactly when the gift
            // carries an item id, unless the config sets them.
            var showInfo = giftsHash[giftId].HasProperty("show_info") ? giftsHash[giftId]["show_info"].AsBool : !string.IsNullOrEmpty(itemGiftId);
            var locked = giftsHash[giftId].HasProperty("locked") ? giftsHash[giftId]["locked"].AsBool : !string.IsNullOrEmpty(itemGiftId);
            var sendForReal = giftsHash[giftId].HasProperty("send_for_real") ? giftsHash[giftId]["send_for_real"].AsBool : !string.IsNullOrEmpty(itemGiftId);
            var giftItemType = giftsHash[giftId].HasProperty("gift_item_type") ? giftsHash[giftId]["gift_item_type"].AsString : null;
            var minGiftLevelToSend = giftsHash[giftId].HasProperty("min_friend_level_to_send") ? giftsHash[giftId]["min_friend_level_to_send"].AsInt : 0;
            var minGiftLevelToUnlock = giftsHash[giftId].HasProperty("min_player_level_to_unlock") ? giftsHash[giftId]["min_player_level_to_unlock"].AsInt : 0;
            var cost = giftsHash[giftId].HasProperty("cost") ? giftsHash[giftId]["cost"].AsInt : 0;

            Gift giftObj = new Gift()
            {
                GiftId = giftId,
                ItemGiftId = itemGiftId,
                ResourcesGift = resources,
                GiftDesc = giftDesc,
                IconId = iconId,
                Level = level,
                ShowInfo = showInfo,
                Locked = locked,
                Cost = cost,
                CanSendForReal = sendForReal,
				GiftItemType = giftItemType,
				MinGiftLevelToSend = minGiftLevelToSend,
				MinGiftLevelToUnlock = minGiftLevelToUnlock
            };
			Gifts.Add(giftId, giftObj);
        }

        var giftPacksHash = _hash.GetProperty("levelGiftPacks");
        var packProps = giftPacksHash.GetPropertyNames();
        foreach (var packId in packProps)
        {
            // A pack missing both min_level and max_level covers only level 0 in GetGiftPack.
            int minLevel = giftPacksHash[packId].HasProperty("min_level") ? giftPacksHash[packId]["min_level"].AsInt : 0;
            int maxLevel = giftPacksHash[packId].HasProperty("max_level") ? giftPacksHash[packId]["max_level"].AsInt : 0;
            int realBalance = giftPacksHash[packId].HasProperty("real_balance") ? giftPacksHash[packId]["real_balance"].AsInt : 0;
            Dictionary<string, int> groupsDict = new Dictionary<string, int>();
            // A pack without groups gets an empty map, so HasGroup is false for it and
            // GetAvailableGift falls through to "real_balance".
            if( giftPacksHash[packId].HasProperty("groups") ){

                var groupsHash = giftPacksHash[packId]["groups"];
                var groupsProps = groupsHash.GetPropertyNames();
                foreach (var groupID in groupsProps)
                {
                    groupsDict.Add(groupID, groupsHash[groupID].AsInt);
                }
            }

            var packObj = new GiftPack()
            {
                MinLevel = minLevel,
                MaxLevel = maxLevel,
                RealBalance = realBalance,
                Groups = groupsDict
            };
            GiftsPacks.Add(packId, packObj);
        }

		// Each group maps to its gift ids in config order. GetAvailableGift offers the first id in
		// the list.
		var giftsEssencesGroups = _hash.GetProperty("giftEssencesGroups");
		GiftsEssencesGroup = new Dictionary<string, List<string>>();
		var groupsProperties = giftsEssencesGroups.GetPropertyNames();
		foreach (var groupId in groupsProperties)
		{
			List<string > essensesList = new List<string>();
			var hashOfArrays = giftsEssencesGroups.GetProperty(groupId);
			foreach (var essenceHash in hashOfArrays.ToList())
			{
				essensesList.Add(essenceHash.AsString);
			}
			GiftsEssencesGroup.Add(groupId, essensesList);
		}
	}
}
