/*
 * Contract for the Facebook side of a game run inside a web iframe. It exposes the signed-in
 * user's name, id, access token, gender, email, birth year and locale, authenticates, and asks the
 * page for friends, currency, ad rewards, price points, iframe parameters and the Unity version,
 * mostly answering through callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

public interface IiFrameFacebookProvider : IServiceBase
{
    string UserName { get; }
    string UserId { get; }
    string AccessToken { get; }
    string Gender { get; }
    string Email { get; }
    /// <summary>
    /// Nullable, so a missing birth year is null rather than zero.
    /// </summary>
    int? YearOfBirth { get; }
    string FBLocale { get; }
    bool Authenticated { get; }
    float AskConvertionInfoTime { get; set; }

    void InviteFriend(string[] friendIds, Action<string[]> callback = null);
    void Authenticate(Action<bool, bool> _onAuthenticated);
    void SetupLocale(string _locale);
    void AskConvertionInfo();
    void ShowReceivedGiftsNumber(uint _numGifts);
    void ShowFreeGiftsNumber(uint _numGifts);
    void GetFriends(Action<List<IUserProfile>> _onFriendsLoaded);
    void GetFriends(Action<List<IUserProfile>> _onFriendsLoaded, string[] filteredIds);
    void GetCurrency(Action<CurrencyVO> _onCurrencyLoaded);
    void GetAdReward(Action<AdRewardData> _onRewardReceived);
    void GetPricepoints(Action<List<PricepointVO>> _onPircepointsLoaded);
    void GetIFrameParams();
    void GetUnityVersion();
    void RemoveRequests();
    void GameStateChanged(string _state);
}
