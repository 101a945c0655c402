/*
 * Turns gameplay requests into named actions, each with a string-keyed parameter dictionary, and
 * hands them to the single shared controller stored by Init. Init must run before nearly every
 * other method, because they dereference the stored controller without a null check; SetPlayerName
 * checks it first. Many methods first ask AllowSendCommand, which reads
 * SocialManager.Instance.IsAtHome, and return without sending anything when it is false. Names are
 * sent Base64 encoded. Wish and gift methods force an immediate game-data save after dispatching,
 * and service results pass true as OnAction's third argument where everything else passes false.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;

using UnityEngine;
using AssemblyCSharp;

using Scripts.Common.Helpers;
using Guilds.Models;

/// <summary>
/// Has no instance state; all members are static and share the one controller reference.
/// </summary>
internal class SharedLogicCommands
{
    /// <summary>
    /// Null until Init is called; every later Init call replaces it for all callers at once.
    /// </summary>
    private static ISharedController _dispatcher;

    /// <summary>
    /// Accepts any value, including null, without checking it; a null here makes later sends throw
    /// rather than skip.
    /// </summary>
    public static void Init(ISharedController dispatcher)
    {
        _dispatcher = dispatcher;
    }

    /// <summary>
    /// Has the same effect as calling _dispatcher.OnAction directly with false as the last
    /// argument, so both styles used below send actions the same way.
    /// </summary>
    private static void DispatchGameAction(string name, Dictionary<string, object> args)
    {
        _dispatcher.OnAction(name, args, false);
    }

    public static void StartSession()
    {
        // When the player is not at home, the session start is dropped silently and the caller
        // gets no signal.
        if (!AllowSendCommand())
        {
            return;
        }

        _dispatcher.OnAction("session_start", new Dictionary<string, object>(), false);
    }

    /// <summary>
    /// This method and the four reward methods after it skip the AllowSendCommand gate, so they
    /// send even when the player is away from home.
    /// </summary>
    public static void InitMonthDailyReward()
    {
        _dispatcher.OnAction("InitMonthDailyRewardsCommand", new Dictionary<string, object>(), false);
    }

    public static void GetMonthDailyReward()
    {
        _dispatcher.OnAction("GetMonthDailyRewardCommand", new Dictionary<string, object>(), false);
    }

    public static void GetDeferredReward()
    {
        _dispatcher.OnAction("GetDeferredRewardCommand", new Dictionary<string, object>(), false);
    }

    public static void SellDeferredReward()
    {
        _dispatcher.OnAction("SellDeferredRewardCommand", new Dictionary<string, object>(), false);
    }
    
    public static void ConvertRandomRewardType()
    {
        _dispatcher.OnAction("ConvertRandomRewardTypeCommand", new Dictionary<string, object>(), false);
    }
    
    public static void SkipTutorial(INameGenerator nameGen)
    {
        Debug.Log("SkipTutorial");

        // Gathers the TypeId of every tutorial quest in the definitions; ToList gives the
        // dictionary a materialized List rather than a lazy query that would be evaluated later.
        var quests = Locator.GlobalModel.Definitions.Quests
            .Where(x => x.Type == QuestDefinition.QuestType.TUTORIAL)
            .Select(x => x.TypeId)
            .ToList();

        // The two names are generated on the client from fixed keys and sent Base64 encoded
        // through ToolHelper, unlike RenameDragon, which encodes inline.
        string earthDragonName = nameGen.GenerateName("earth_dragon");
        string lavaDragonName = nameGen.GenerateName("lava_dragon");

        // SkipTutorial is not gated by AllowSendCommand.
        _dispatcher.OnAction("skip_tutorial",
            new Dictionary<string, object>
            {
                {"quests", quests},
                {"earth_dragon_name", ToolHelper.Base64Encode(earthDragonName)},
                {"lava_dragon_name", ToolHelper.Base64Encode(lavaDragonName)},
            }, false);
    }
    
    public static void RenameDragon(int itemId, string name)
    {
        if (!AllowSendCommand())
        {
            return;
        }

        // The name is converted to UTF-8 bytes and then to Base64; for example "Ab" becomes bytes
        // 0x41 0x62 and the sent value "QWI=".
        byte[] bytes = Encoding.UTF8.GetBytes(name);
        string b64 = Convert.ToBase64String(bytes);

        _dispatcher.OnAction("rename",
            new Dictionary<string, object>
            {
                {"item_id", itemId},
                {"name", b64}
            }, false);
    }

    public static void SellItem(int itemId, string typeId)
    {
        if (!AllowSendCommand())
        {
            return;
        }

        DispatchGameAction("sell", new Dictionary<string, object>
        {
            {"item_id", itemId}
        });

        // Logged after dispatching; typeId is used only for this log entry and is never put into
        // the action parameters.
        UserEventLog.LogEvent(UserEventType.sell_item, null, typeId);
    }

    public static void StartBreeding(int caveId, int motherId, int fatherId)
    {
        if (!AllowSendCommand())
        {
            return;
        }

        // Parameter keys are positional: the cave goes in item_id, the mother in id_1 and the
        // father in id_2, so swapping the arguments swaps the parents.
        DispatchGameAction("breed", new Dictionary<string, object>
        {
            {"item_id", caveId},
            {"id_1", motherId},
            {"id_2", fatherId}
        });
    }

    public static void FeedDragon(int dragonId, string typeId)
    {
        if (!AllowSendCommand())
        {
            return;
        }

        DispatchGameAction("feed", new Dictionary<string, object>
        {
            {"item_id", dragonId}
        });

        // As in SellItem, typeId only feeds the event log.
        UserEventLog.LogEvent(UserEventType.feed, null, typeId);
    }

    /// <summary>
    /// Neither ad-state method is gated, so both send from any location; zoneId is passed through
    /// unchecked.
    /// </summary>
    public static void UpdateAdState(string zoneId)
    {
        _dispatcher.OnAction("update_ad_state", new Dictionary<string, object> { { "zoneId", zoneId } }, false);
    }

    public static void UpdateStateOnCanNotShowAd(string zoneId)
    {
        _dispatcher.OnAction("update_ad_state_on_cannot_show_ad", new Dictionary<string, object> { { "zoneId", zoneId } }, false);
    }

    public static void MarkNewsAsSeen()
    {
        DispatchGameAction("set_news_seen", new Dictionary<string, object>());
    }
    
    public static void BuyObstacleDragon(int itemId, int slotId)
    {
        if (!AllowSendCommand())
        {
            return;
        }

        // slotId is sent under the key dragon_slot.
        var parameters = new Dictionary<string, object>
        {
            { "item_id", itemId},
            { "dragon_slot", slotId}
        };
        
        DispatchGameAction("buy_obstacle_dragon", parameters);
    }

    public static void AddDragonToCleanObstacle(DragonObstacleMapObjectModel model, int[] items, bool forReal = false)
    {
        if (!AllowSendCommand())
        {
            return;
        }

        var parameters = new Dictionary<string, object>
        {
            { "item_id", model.ItemId },
            { "type_id", model.Definition.TypeId },
            { "clean_for_real", forReal }
        };
        
        // Dragons are numbered from 1: items {7, 9} produce id_1 = 7 and id_2 = 9. An empty array
        // adds no id keys, and a null array throws at items.Length after the gate has passed.
        for (int i = 0; i < items.Length; i++)
        {
            parameters.Add("id_" + (i + 1), items[i]);
        }

        DispatchGameAction("clean_obstacle_dragon", parameters);
    }

    public static void AddDragonToCleanDragonQuest(DragonObstacleMapObjectModel obstacle, int[] items)
    {
        if (!AllowSendCommand())
        {
            return;
        }

        var parameters = new Dictionary<string, object>
        {
            { "item_id", obstacle.ItemId },
            { "type_id", obstacle.Definition.TypeId }
        };
        // Uses the same id_1..id_n numbering as AddDragonToCleanObstacle but sends no
        // clean_for_real flag.
        for (int i = 0; i < items.Length; i++)
        {
            parameters.Add("id_" + (i + 1), items[i]);
        }

        DispatchGameAction("clean_dragon_quest", parameters);
    }

    /// <summary>
    /// Not gated, unlike CollectDragonQuestReward below.
    /// </summary>
    public static void CollectQuestReward(string questId)
    {
        DispatchGameAction("collect_quest_reward", new Dictionary<string, object>
        {
            {"quest_id", questId}
        });
    }

    public static void CollectDragonQuestReward(int itemId)
    {
        if (!AllowSendCommand())
        {
            return;
        }

        DispatchGameAction("collect_reward_dragon_quest", new Dictionary<string, object>
        {
            {"item_id", itemId}
        });
    }

    public static void SprayDragon(int dragonId, int magicLabId)
    {
        if (!AllowSendCommand())
        {
            return;
        }

        // The argument order is the reverse of the keys: the magic lab goes in item_id and the
        // dragon in dragon_id.
        var parameters = new Dictionary<string, object>
        {
            { "item_id", magicLabId},
            { "dragon_id", dragonId}
        };
        
        DispatchGameAction("spray_map_dragon", parameters);
    }

    public static void FinishBreeding(int breedintPlaceItemId)
    {
        if (!AllowSendCommand())
        {
            return;
        }

        DispatchGameAction("finish_breed", new Dictionary<string, object>
        {
            {"item_id", breedintPlaceItemId}
        });
    }

    public static void StartDragonEvolution(int itemId, int dragonId, bool payRealBalance)
    {
        if (!AllowSendCommand())
        {
            return;
        }

        var parameters = new Dictionary<string, object>
        {
            { "item_id", itemId },
            { "dragon_id", dragonId }
        };

        // pay_real_balance is added only when true; when false the key is absent, whereas
        // BuyIsland always sends its flag.
        if (payRealBalance)
        {
            parameters["pay_real_balance"] = true;
        }

        _dispatcher.OnAction("start_dragon_evolution", parameters, false);
    }

    public static void BuyIsland(string typeId, bool payRealBalance)
    {
        if (!AllowSendCommand())
        {
            return;
        }

        _dispatcher.OnAction("buy_island", new Dictionary<string, object>
        {
            {"type_id", typeId},
            {"buy_for_real_balance", payRealBalance}
        }, false);
    }

    public static bool UseServiceResult(CustomService serviceId, int operationId, AJSValue serviceResult)
    {
        // An operationId of 0 is treated as a failed service call: the game data is saved
        // immediately with true, nothing is dispatched, and the method returns false.
        if (operationId == 0)
        {
            // there was error, cancel operation
            Locator.Transport.SaveGameDataImmidiately(true);

            return false;
        }

        // The enum is mapped to its message string, which selects the command name and is also
        // sent as service_id.
        String CommandName = _dispatcher.GetUseServiceCommandName(MessageAttribute.GetMessageByEnum(serviceId));

        // The JS value is serialized to JSON text and re-parsed by Utils.JsonUtils.Deserialize
        // before it goes into the dictionary; client_params is the literal string "{}". The method
        // returns whatever OnAction reports.
        return _dispatcher.OnAction(CommandName, new Dictionary<string, object>
        {
            {"operation_id", operationId},
            {"result", Utils.JsonUtils.Deserialize(JsHelper.JSON.ToString(serviceResult))},
            {"error", false},
            {"client_params", "{}"},
            {"service_id", MessageAttribute.GetMessageByEnum(serviceId)}
        }, true);
    }

    /// <summary>
    /// Forwards serviceInfo.Args unchanged, with no operation-id check or gate, and discards
    /// OnAction's result.
    /// </summary>
    public static void UseServiceResult(ServiceInfo serviceInfo)
    {
        String CommandName = _dispatcher.GetUseServiceCommandName(serviceInfo.Id);
        _dispatcher.OnAction(CommandName, serviceInfo.Args, true);
    }

    /// <summary>
    /// The status enum is sent as its underlying int value.
    /// </summary>
    public static void ActionStatusReport(GiftForReviewModel.Status status)
    {
        _dispatcher.OnAction("gift_for_review_status_report", new Dictionary<string, object>
        {
            {"status", (int) status}
        }, false);
    }

    public static void BuyNextState(int itemId, int stateId, string typeId)
    {
        if (!AllowSendCommand())
        {
            return;
        }

        _dispatcher.OnAction("buy_next_state", new Dictionary<string, object>
        {
            {"item_id", itemId},
            {"state_id", stateId},
            {"type_id", typeId},
        }, false);
    }

    public static void WearArmor(int dragonId, int armoId)
    {
        if (!AllowSendCommand())
        {
            return;
        }

        _dispatcher.OnAction("wear_armor", new Dictionary<string, object>
        {
            {"dragon_id", dragonId},
            {"armor_id", armoId},
        }, false);
    }

    public static void CreateClaw()
    {
        if (!AllowSendCommand())
        {
            return;
        }

        _dispatcher.OnAction("create_claw", new Dictionary<string, object>(), false);
    }

    public static void CleanClaws()
    {
        if (!AllowSendCommand())
        {
            return;
        }

        _dispatcher.OnAction("clean_claws", new Dictionary<string, object>(), false);
    }


    public static void UnwearArmor(int dragonId)
    {
        if (!AllowSendCommand())
        {
            return;
        }

        _dispatcher.OnAction("unwear_armor", new Dictionary<string, object>
        {
            {"dragon_id", dragonId}
        }, false);
    }

    /// <summary>
    /// The sacrifice list is placed in the dictionary as the same List instance, so changing it
    /// afterwards changes what the dictionary holds.
    /// </summary>
    public static void AugmentArmor(int targetId, List<int> sacrificeIds, bool forReal = false)
    {
        if (!AllowSendCommand())
        {
            return;
        }

        _dispatcher.OnAction("augment_armor", new Dictionary<string, object>
        {
            {"target_id", targetId},
            {"sacrifice_ids", sacrificeIds},
            {"for_real_balance", forReal},
        }, false);
    }

    public static void MergeArmors(int armor1Id, int armor2Id, bool forReal = false)
    {
        if (!AllowSendCommand())
        {
            return;
        }

        _dispatcher.OnAction("merge_armors", new Dictionary<string, object>
        {
            {"armor1_id", armor1Id},
            {"armor2_id", armor2Id},
            {"for_real_balance", forReal},
        }, false);
    }

    public static void InsertAmulet(int armorId, int amuletId, int slot, bool forReal = false)
    {
        if (!AllowSendCommand())
        {
            return;
        }

        _dispatcher.OnAction("insert_amulet", new Dictionary<string, object>
        {
            {"armor_id", armorId},
            {"amulet_id", amuletId},
            {"slot", slot},
            {"for_real_balance", forReal},
        }, false);
    }

    public static void RemoveAmulet(int armorId, int slot, bool forReal = false)
    {
        if (!AllowSendCommand())
        {
            return;
        }

        _dispatcher.OnAction("remove_amulet", new Dictionary<string, object>
        {
            {"armor_id", armorId},
            {"slot", slot},
            {"for_real_balance", forReal},
        }, false);
    }

    /// <summary>
    /// friendIds is copied into a new List&lt;string&gt;; a null array throws ArgumentNullException
    /// from the List constructor.
    /// </summary>
    public static void SaveFriendsInviteDate(string[] friendIds)
    {
        _dispatcher.OnAction(
            "save_friends_invite_date",
            new Dictionary<string, object>
            {
                {"friend_ids", new List<string>(friendIds)}
            },
            false
        );
    }
    
    public static void SendWish(UserId friendId, string giftId)
    {
        _dispatcher.OnAction(
            "send_wish",
            new Dictionary<string, object>
            {
                { "user_id", friendId },
                { "gift_id", giftId }
            },
            false
            );
        
        // Each single wish triggers its own immediate save, passing false.
        Locator.Transport.SaveGameDataImmidiately(false);
    }

    /// <summary>
    /// Sends one send_wish per friend but saves only once, after the loop; an empty list sends
    /// nothing but still saves.
    /// </summary>
    public static void SendWish(List<UserId> friendIds, string wishGiftId)
    {
        foreach (var id in friendIds)
        {
            _dispatcher.OnAction(
                "send_wish",
                new Dictionary<string, object>
                {
                    { "user_id", id },
                    { "gift_id", wishGiftId }
                },
                false
                );
        }

		Locator.Transport.SaveGameDataImmidiately(false);
    }

    /// <summary>
    /// This action uses the key friend_id, while send_wish and send_gift use user_id.
    /// </summary>
    public static void DisposeWish(UserId friendId)
    {
        _dispatcher.OnAction(
            "dispose_wish",
            new Dictionary<string, object>
            {
                { "friend_id", friendId }
            },
            false
            );
        
        Locator.Transport.SaveGameDataImmidiately(false);
    }


    public static void SendGift(List<UserId> friendIds, string giftId, bool forReal = false)
    {
        foreach (var id in friendIds)
        {
            // When the friend wishes for this gift, the wish is disposed before the gift is sent.
            // DisposeWish saves on its own, so a list with two wished friends saves three times:
            // once per dispose and once at the end.
            var isForWish = Locator.Player.IsFriendWishesGift(id, giftId);
            if (isForWish)
            {
                DisposeWish(id);
            }
            
            _dispatcher.OnAction("send_gift",
                new Dictionary<string, object>
                {
                    {"user_id", id},
                    {"gift_id", giftId},
                    {"for_real", forReal},
                    {"for_wish", isForWish},
                },
                false);

            // One send_gift event is logged per friend, after each dispatch.
            UserEventLog.LogEvent(UserEventType.send_gift);
        }
        
        Locator.Transport.SaveGameDataImmidiately(false);
    }

    public static void SendGift(UserId friendId, string giftId, IServiceContainer container, bool forReal = false)
    {
        // Same wish handling as the list overload, for a single friend, ending with one further
        // save.
        var isForWish = Locator.Player.IsFriendWishesGift(friendId, giftId);
        if (isForWish)
        {
            DisposeWish(friendId);
        }
        
        _dispatcher.OnAction("send_gift",
            new Dictionary<string, object>
            {
                {"user_id", friendId},
                {"gift_id", giftId},
                {"for_real", forReal},
                {"for_wish", isForWish},
            },
            false);
        
        UserEventLog.LogEvent(UserEventType.send_gift);
        
        Locator.Transport.SaveGameDataImmidiately(false);

    }

    public static void GotPlayingFriendsCount(int playingFriendsCount)
    {
        if (!AllowSendCommand())
        {
            return;
        }

        // Sends the action name "fake" and carries the real intent in the command_name parameter.
        _dispatcher.OnAction(
            "fake",
            new Dictionary<string, object>
            {
                {"friends_count", playingFriendsCount},
                {"command_name", "get_friends_count"}
            },
            false
            );
    }

    public static void UpdateEvent()
    {
        if (!AllowSendCommand())
        {
            return;
        }

        // Also sends "fake", but with an empty parameter dictionary.
        _dispatcher.OnAction(
            "fake",
            new Dictionary<string, object>(),
            false
        );
    }

    public static void SellMagicLabReward(int itemId)
    {
        if (!AllowSendCommand())
        {
            return;
        }

        _dispatcher.OnAction("sell_magic_lab_reward", new Dictionary<string, object>
        {
            {"item_id", itemId}
        }, false);
    }

    public static void SellAmplifierEssences(int itemId)
    {
        if (!AllowSendCommand())
        {
            return;
        }

        _dispatcher.OnAction("sell_amplifier_essences", new Dictionary<string, object>
        {
            {"item_id", itemId}
        }, false);
    }

    /// <summary>
    /// Not gated; sends the clicked item id as is.
    /// </summary>
    public static void Click(int itemId)
    {
        _dispatcher.OnAction("click", new Dictionary<string, object>
        {
            {"item_id", itemId}
        }, false);
    }

    public static void SellResource(string resourceId, int amount)
    {
        if (!AllowSendCommand())
        {
            return;
        }

        _dispatcher.OnAction("sell_resources", new Dictionary<string, object>
        {
            {"resource_id", resourceId},
            {"amount", amount}
        }, false);
    }
    
    public static void StartCraftForgeItem(int forgeId, string typeId, ForgeItemTypes itemType, bool buyForReals)
    {
        if (!AllowSendCommand())
        {
            return;
        }

        // The enum name is lowercased before sending, so a member named Armor would be sent as
        // "armor".
        _dispatcher.OnAction("start_craft", new Dictionary<string, object>
        {
            {"forge_id", forgeId},
            {"item_type", itemType.ToString().ToLower()},
            {"type_id", typeId},
            {"buy_for_real_balance", buyForReals}
        }, false);
    }

    public static void UpgradeResourceStorage()
    {
        if (!AllowSendCommand())
        {
            return;
        }

        _dispatcher.OnAction("upgrade_resource_storage", new Dictionary<string, object>(), false);
    }

    public static void SellForgeItem(int itemId)
    {
        if (!AllowSendCommand())
        {
            return;
        }

        _dispatcher.OnAction("sell_forge_item", new Dictionary<string, object>
        {
            {"item_id", itemId}
        }, false);
    }

    public static void SetInviteGifts(Dictionary<string, string> usersData, bool? isfirstTime)
    {
        if (!AllowSendCommand())
        {
            return;
        }

        // usersData is sent under the key friends.
        Dictionary<string, object> parameters = new Dictionary<string, object>
        {
            {"friends", usersData }
        };

        // is_first_time is added only when a value was given; an explicit false is still sent,
        // while null leaves the key out.
        if (isfirstTime != null)
        {
            parameters.Add("is_first_time", isfirstTime.Value);
        }

        DispatchGameAction("set_invite_gifts", parameters);
    }

    public static void ReceiveInviteGifts()
    {
        if (!AllowSendCommand())
        {
            return;
        }

        DispatchGameAction("receive_invite_gifts", new Dictionary<string, object>());
    }

    public static void UpdateEnergyStatus()
    {
        if (!AllowSendCommand())
        {
            return;
        }

        // Energy and tournament updates share TickParameterCommand and differ only by
        // parameter_name.
        _dispatcher.OnAction("TickParameterCommand", new Dictionary<string, object>
        {
            { "parameter_name", "energy" },
        }, false);
    }

    public static void UpdateTournamentStatus()
    {
        if (!AllowSendCommand())
        {
            return;
        }

        _dispatcher.OnAction("TickParameterCommand", new Dictionary<string, object>
        {
            { "parameter_name", "tournament" },
        }, false);
    }

    /// <summary>
    /// Not gated; the ids are sent as the same IList instance under habitat_ids.
    /// </summary>
    public static void SetFriendHelp(UserId friendId, IList<int> ids)
    {
        _dispatcher.OnAction("set_friend_help", new Dictionary<string, object>
        {
            { "friend_id", friendId },
            { "habitat_ids", ids },
        }, false);
    }

    public static void SetPlayerName(string newName)
    {
        // The name is encoded before the null check; this is the only method that tolerates a
        // missing controller, and it silently does nothing before Init.
        var playerName = ToolHelper.Base64Encode(newName);
        if (_dispatcher != null)
        {
            _dispatcher.OnAction("set_player_name", new Dictionary<string, object>
            {
                { "new_name", playerName },
            }, false);
        }
    }

    /// <summary>
    /// Not gated; sends an empty parameter dictionary.
    /// </summary>
    public static void ClearNewTokensCounter()
    {
        _dispatcher.OnAction("clear_new_tokens_counter", new Dictionary<string, object>(), false);
    }
    
    /// <summary>
    /// Gated callers return silently when this is false, so a dropped action leaves no trace for
    /// the caller.
    /// </summary>
    private static bool AllowSendCommand()
    {
        return SocialManager.Instance.IsAtHome;
    }
}
