/*
 * Implements the same receiver interfaces with members that almost all throw
 * NotImplementedException, so any code path that assigns a callback or delivers a message through
 * this class fails loudly. Only three members work without throwing: FirstOrReturning reads
 * PlayerPreferences.AppFirstStart, FrameStartSentTime returns 0, and the OnIFrameParams event can
 * be subscribed to. That event is never raised here, and IFrameParams has no setter and throws on
 * read.
 */
using System;
using System.Collections.Generic;
using Guilds.Models;
using Newtonsoft.Json;
using Utils;
using SocialPlatforms = UnityEngine.SocialPlatforms;

public class IFrameFacebookReceiverStub : ServiceBase, IiFrameFacebookReceiver, ISocialReceiver {
    /// <summary>
    /// Both accessors throw, so even subscribing a completion handler through this property fails.
    /// </summary>
    public Action<bool, bool> OnAuthenticatePlayerComplete {
        get { throw new NotImplementedException(); }
        set { throw new NotImplementedException(); }
    }

    public Action<List<SocialPlatforms.IUserProfile>> OnFriendsLoaded {
        get { throw new NotImplementedException(); }
        set { throw new NotImplementedException(); }
    }

    public Action<CurrencyVO> OnCurrencyLoaded {
        get { throw new NotImplementedException(); }
        set { throw new NotImplementedException(); }
    }

    public Action<string> OnPurchaseCallback {
        get { throw new NotImplementedException(); }
        set { throw new NotImplementedException(); }
    }

    public Action<LoginData> OnLoginDataRecieved {
        get { throw new NotImplementedException(); }
        set { throw new NotImplementedException(); }
    }

    /// <summary>
    /// The only member that accepts subscribers without throwing; nothing in this class ever raises
    /// it.
    /// </summary>
    public event Action<Dictionary<string, object>> OnIFrameParams;

    /// <summary>
    /// Friend loading and parsing throw, so a friend list never arrives through this class.
    /// </summary>
    public void OnFriendsReceived(string _stringImplementationOfFriendsArray) {
        throw new NotImplementedException();
    }

    public void InvokeFriendsLoaded(List<UnityEngine.SocialPlatforms.IUserProfile> _profiles) {
        throw new NotImplementedException();
    }

    public void OnAuthenticationComplete(string _result) {
        throw new NotImplementedException();
    }

    public void ParseFriends(string _inputString) {
        throw new NotImplementedException();
    }

    public Action<string[]> OnFriendsInviteCallback {
        get { throw new NotImplementedException(); }
        set { throw new NotImplementedException(); }
    }

    public Action<AdRewardData> OnAdRewardRecieved {
        get { throw new NotImplementedException(); }
        set { throw new NotImplementedException(); }
    }

    public Action<List<PricepointVO>> OnPricepointsLoaded {
        get { throw new NotImplementedException(); }
        set { throw new NotImplementedException(); }
    }

    public Action<string> OnStatusUrl {
        get { throw new NotImplementedException(); }
        set { throw new NotImplementedException(); }
    }

    /// <summary>
    /// Read-only here and throws on read, unlike the receiver's private setter.
    /// </summary>
    public Dictionary<string, object> IFrameParams {
        get { throw new NotImplementedException(); }
    }

    public string UnityPlayerVersion {
        get { throw new NotImplementedException(); }
        set { throw new NotImplementedException(); }
    }

    public string BrowserName {
        get { throw new NotImplementedException(); }
        set { throw new NotImplementedException(); }
    }

    public string BrowserVersion {
        get { throw new NotImplementedException(); }
        set { throw new NotImplementedException(); }
    }

    /// <summary>
    /// Answers from stored preferences instead of a conversion message; writing it throws.
    /// </summary>
    public string FirstOrReturning {
        get { return PlayerPreferences.AppFirstStart; }
        set { throw new NotImplementedException(); }
    }

    /// <summary>
    /// Reads as zero, so any time computed from it starts at frame time 0; writing it throws.
    /// </summary>
    public float FrameStartSentTime {
        get { return 0.0f; }
        set { throw new NotImplementedException(); }
    }

    /// <summary>
    /// Every incoming message handler from here on throws, including currency, ad reward,
    /// pricepoint and purchase data.
    /// </summary>
    public void OnConvertionInfoReceived(string convertionInfo) {
        throw new NotImplementedException();
    }

    public void OnCurrencyReceived(string currencyData) {
        throw new NotImplementedException();
    }

    public void OnAdRewardReceived(string dataJson) {
        throw new NotImplementedException();
    }

    public void OnPricepointsReceived(string dataJson) {
        throw new NotImplementedException();
    }

    public void OnPurchaseReceived(string purchaseData) {
        throw new NotImplementedException();
    }

    public void InvokeFriendsInviteCallback(string responseJson) {
        throw new NotImplementedException();
    }

    /// <summary>
    /// The UI click handlers also throw, so no dialog opens through this class.
    /// </summary>
    public void OnFreeGiftClick(string argsJSON) {
        throw new NotImplementedException();
    }

    public void OnReceiveFreeGiftClick(string argsJSON) {
        throw new NotImplementedException();
    }

    public void OnInviteFriends(string argsJSON) {
        throw new NotImplementedException();
    }

    public void OnAddCurrencyClick(string argsJSON) {
        throw new NotImplementedException();
    }

    public void OnLanguageSelected(string locale) {
        throw new NotImplementedException();
    }

    public void OnIFrameParamsReceived(string hashJSON) {
        throw new NotImplementedException();
    }

    public void OnStatusUrlReceived(string url) {
        throw new NotImplementedException();
    }

    public void OnVersionReceived(string str) {
        throw new NotImplementedException();
    }

    public void RequestsAdded(string argsJSON) {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Preparing an invite callback throws, so invite flows cannot start through this class.
    /// </summary>
    public void PrepareOnFriendsInviteCallback(string[] friendIds, Action<string[]> callback) {
        throw new NotImplementedException();
    }
}
