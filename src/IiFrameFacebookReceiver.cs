/*
 * Receives the iframe page's string messages, mostly JSON, for conversion info, currency, ad
 * rewards, price points, purchases, gift and invite clicks, language choice, iframe parameters,
 * status URL and version. Results reach the settable callbacks or the OnIFrameParams event. It
 * also stores browser, player and first-or-returning details, and the time the frame start was
 * sent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public interface IiFrameFacebookReceiver : IServiceBase, ISocialReceiver
{
    event Action<Dictionary<string, object>> OnIFrameParams;
    /// <summary>
    /// These callbacks are delegate-typed properties, not events, so each holds a single delegate
    /// value that assignment replaces.
    /// </summary>
    Action<string[]> OnFriendsInviteCallback { get; set; }
    Action<AdRewardData> OnAdRewardRecieved { get; set; }
    Action<List<PricepointVO>> OnPricepointsLoaded { get; set; }
    Action<string> OnStatusUrl { get; set; }
    Dictionary<string, object> IFrameParams { get; }
    string UnityPlayerVersion { get; set; }
    string BrowserName { get; set; }
    string BrowserVersion { get; set; }
    string FirstOrReturning { get; set; }
    float FrameStartSentTime { get; set; }

    void OnConvertionInfoReceived(string convertionInfo);
    void OnCurrencyReceived(string currencyData);
    void OnAdRewardReceived(string dataJson);
    void OnPricepointsReceived(string dataJson);
    void OnPurchaseReceived(string purchaseData);
    void InvokeFriendsInviteCallback(string responseJson);
    void OnFreeGiftClick(string argsJSON);
    void OnReceiveFreeGiftClick(string argsJSON);
    void OnInviteFriends(string argsJSON);
    void OnAddCurrencyClick(string argsJSON);
    void OnLanguageSelected(string locale);
    void OnIFrameParamsReceived(string hashJSON);
    void OnStatusUrlReceived(string url);
    void OnVersionReceived(string str);
    void RequestsAdded(string argsJSON);
    void PrepareOnFriendsInviteCallback(string[] friendIds, Action<string[]> callback);
}
