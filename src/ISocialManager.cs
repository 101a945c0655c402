/*
 * Tracks whose map is shown, home or a friend's, with change events. It loads currency, price
 * points and leaderboards through completion callbacks and exposes Facebook-login and
 * friend-loading flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using Guilds.Models;

public interface ISocialManager : IResettable, IServiceBase, IModelService
{
    event Action OnMapStateChanged;
    event Action OnFriendsUpdate;
    bool IsAtHome { get; }
    bool IsAtFriend { get; }
    UserId MapOwnerId { get; }
    void LoadCurrency(Action onCurrencyLoaded);
    void GetPricepoints(Action onPricepointsLoaded);
    void SetNewMapOwner(UserId newId);
    void ApplyMapOwner(string mapOwnerId = null);
    /// <summary>
    /// The forceReload flag defaults to false.
    /// </summary>
    void GetLeaderboards(Action onLeaderboardsLoaded, bool forceReload = false);
    MapSocialState MapState { get; }
    bool FBLoginInProgress { get; set; }
    List<PricepointVO> Pricepoints { get; }
    CurrencyVO Currency { get; }
    bool FriendsAreLoading { get; }
}
