/*
 * Takes raw strings from the hosting page, turns them into game data and passes each result on
 * through a callback property or event. JSON messages are parsed with JsonUtils into dictionaries,
 * while conversion and version messages are colon-separated text split by hand. The click handlers
 * for gifts, inbox, invites, currency and language share a chain of guards (tutorial, reload,
 * missing GUI, dialog already open, wrong map or scene) before closing any open dialog and showing
 * a new one. The instance registers itself as the static Instance when its container is set.
 * Friend-invite replies rely on PrepareOnFriendsInviteCallback having stored the ids and callback
 * first.
 */
using System;
using System.Collections.Generic;
using Guilds.Models;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Utils;
using SocialPlatforms = UnityEngine.SocialPlatforms;

[CreateMonoObject("IFrameFacebookReceiver")]
public class IFrameFacebookReceiver : ServiceBaseMonoBehaviour, IiFrameFacebookReceiver, ISocialReceiver {
    /// <summary>
    /// Set once in OnContainerSet; a second instance throws there instead of replacing it.
    /// </summary>
    private static IFrameFacebookReceiver _receiver;
    private bool _firstInteractionSended;
    /// <summary>
    /// Ids saved by PrepareOnFriendsInviteCallback and handed back when the invite response
    /// confirms the request.
    /// </summary>
    private string[] InvitedFriendsIds;
    /// <summary>
    /// One list reused for every load: OnFriendsReceived clears it before parsing, and ParseFriends
    /// appends to it and passes this same list object to OnFriendsLoaded.
    /// </summary>
    private readonly List<SocialPlatforms.IUserProfile> _friendsProfiles = new List<SocialPlatforms.IUserProfile>();

    public static IFrameFacebookReceiver Instance {
        get { return _receiver; }
    }

    public Action<LoginData> OnLoginDataRecieved { get; set; }
    public Action<bool, bool> OnAuthenticatePlayerComplete { get; set; }
    public Action<List<UnityEngine.SocialPlatforms.IUserProfile>> OnFriendsLoaded { get; set; }
    public Action<string[]> OnFriendsInviteCallback { get; set; }
    public Action<CurrencyVO> OnCurrencyLoaded { get; set; }
    public Action<AdRewardData> OnAdRewardRecieved { get; set; }
    public Action<List<PricepointVO>> OnPricepointsLoaded { get; set; }
    public Action<string> OnPurchaseCallback { get; set; }
    public Action<string> OnStatusUrl { get; set; }

    public event Action<Dictionary<string, object>> OnIFrameParams;

    public float FrameStartSentTime { get; set; }
    public Dictionary<string, object> IFrameParams { get; private set; }

    public string UnityPlayerVersion { get; set; }
    public string BrowserName { get; set; }
    public string BrowserVersion { get; set; }
    public string FirstOrReturning { get; set; }

    public override void OnContainerSet() {
        base.OnContainerSet();
        // Keeps a single receiver: creating a second one is an error rather than a silent swap of
        // Instance.
        if (_receiver != null) {
            throw new InvalidOperationException("try create IFrameFacebookReceiver twice");
        }
        _receiver = this;
    }

    #region Unprocessed

    public void OnFriendsReceived(string stringImplementationOfFriendsArray) {
        _friendsProfiles.Clear();
        ParseFriends(stringImplementationOfFriendsArray);
    }

    /// <summary>
    /// Expects "result:milliseconds"; extra colon-separated parts are ignored, and input without a
    /// colon throws IndexOutOfRangeException at parts[1]. For "a:2500", FirstOrReturning becomes
    /// "a" and FrameStartSentTime becomes the provider's AskConvertionInfoTime minus 2.5.
    /// </summary>
    public void OnConvertionInfoReceived(string convertionInfo) {
        var parts = convertionInfo.Split(':');
        var result = parts[0];
        var timeFromFrameStart = parts[1];
        const int MilisecondsInSecond = 1000;
        Debug.Log(string.Format("ConvertionInfoReceived: {0},{1} ", result, timeFromFrameStart));
        FirstOrReturning = result;
        // The millisecond offset is divided by 1000 before subtracting, so the result is in the
        // same unit as AskConvertionInfoTime; float.Parse uses the current culture.
        FrameStartSentTime = Container.Use<IiFrameFacebookProvider>().AskConvertionInfoTime - float.Parse(timeFromFrameStart) / MilisecondsInSecond;
    }

    /// <summary>
    /// OnCurrencyLoaded is invoked without a null check, so it must be assigned before this message
    /// arrives.
    /// </summary>
    public void OnCurrencyReceived(string currencyData) {
        var dict = JsonUtils.Deserialize<Dictionary<string, string>>(currencyData);
        OnCurrencyLoaded(new CurrencyVO(dict));
    }

    /// <summary>
    /// Both "reward" and "sig" keys are required; a missing one throws KeyNotFoundException before
    /// the callback runs.
    /// </summary>
    public void OnAdRewardReceived(string dataJson) {
        var dict = JsonUtils.Deserialize<Dictionary<string, string>>(dataJson);
        OnAdRewardRecieved(new AdRewardData {
            Reward = dict["reward"],
            Sig = dict["sig"]
        });
    }

    /// <summary>
    /// Builds one PricepointVO per object in the JSON array; the result is passed on without a null
    /// check on OnPricepointsLoaded.
    /// </summary>
    public void OnPricepointsReceived(string dataJson) {
        var pricepointRows = new List<PricepointVO>();
        var dicts = JsonUtils.Deserialize<Dictionary<string, string>[]>(dataJson);
        foreach (var dict in dicts) {
            var row = new PricepointVO();
            // TryGetValue leaves a field null when its key is absent, so rows tolerate missing
            // text fields.
            dict.TryGetValue("pricepoint_id", out row.PricepointId);
            dict.TryGetValue("currency", out row.Currency);
            dict.TryGetValue("country", out row.Country);
            string payerAmount;
            dict.TryGetValue("payer_amount", out payerAmount);
            string payoutBaseAmount;
            dict.TryGetValue("payout_base_amount", out payoutBaseAmount);
            // Convert.ToSingle turns a null amount into 0 and parses text with the current
            // culture, e.g. "4.99" becomes 4.99f.
            row.PayerAmount = Convert.ToSingle(payerAmount);
            row.PayotBaseAmount = Convert.ToSingle(payoutBaseAmount);
            pricepointRows.Add(row);
        }
        OnPricepointsLoaded(pricepointRows);
    }

    public void OnPurchaseReceived(string purchaseData) {
        OnPurchaseCallback(purchaseData);
    }

    /// <summary>
    /// The response counts as sent only when it has both "to" and "request"; then the ids stored
    /// earlier are returned, not any ids from the response, and otherwise null is returned.
    /// </summary>
    public void InvokeFriendsInviteCallback(string responseJson) {
        var response = JsonUtils.Deserialize<Dictionary<string, object>>(responseJson);
        string[] result = null;
        if (response.ContainsKey("to") && response.ContainsKey("request")) {
            result = InvitedFriendsIds;
        }
        if (null != OnFriendsInviteCallback) {
            OnFriendsInviteCallback(result);
            // The callback is one-shot: clearing it means a later response with no new Prepare
            // call reaches nobody.
            OnFriendsInviteCallback = null;
        }
    }

    #endregion

    public void InvokeFriendsLoaded(List<UnityEngine.SocialPlatforms.IUserProfile> profiles) {
        if (null != OnFriendsLoaded) {
            OnFriendsLoaded(profiles);
        }
    }

    /// <summary>
    /// A null parse result reports (false, false) at once. Otherwise gender, birthday and email get
    /// defaults, while userID, accessToken, name and locale must be present as strings. On success
    /// the login data callback runs before the (true, false) completion callback, and both are
    /// null-checked.
    /// </summary>
    public void OnAuthenticationComplete(string resultJSON) {
        var deserialized = JsonUtils.Deserialize(resultJSON);
        if (deserialized == null) {
            // This failure path calls OnAuthenticatePlayerComplete without a null check.
            OnAuthenticatePlayerComplete(false, false);
            return;
        }
        var currDict = (Dictionary<string, object>) deserialized;
        if (!currDict.ContainsKey("gender")) {
            currDict.Add("gender", "unknown");
        }
        if (!currDict.ContainsKey("birthday")) {
            currDict.Add("birthday", string.Empty);
        }
        if (!currDict.ContainsKey("email")) {
            currDict.Add("email", string.Empty);
        }
        LoginData loginData;
        try {
            loginData = new LoginData {
                UserID = (string)currDict["userID"],
                AccessToken = (string)currDict["accessToken"],
                UserName = (string)currDict["name"],
                Gender = (string)currDict["gender"],
                Locale = (string)currDict["locale"],
                Birthday = (string)currDict["birthday"],
                Email = (string)currDict["email"]
            };
        } catch {
            // Key names are joined with no separator, so keys "name" and "locale" appear as
            // "namelocale" in the message.
            var testKeys = string.Empty;
            foreach (var key in currDict.Keys) {
                testKeys += key;
            }
            throw new Exception("Invalid auth result, keys: " + testKeys);
        }

        if (OnLoginDataRecieved != null) {
            OnLoginDataRecieved(loginData);
        }
        if (OnAuthenticatePlayerComplete != null) {
            OnAuthenticatePlayerComplete(true, false);
        }
    }

    /// <summary>
    /// Each entry needs string "id" and "name"; "invitable" and "picture" are optional. A null
    /// parse result skips the loop, but listeners are still notified with the current list.
    /// </summary>
    public void ParseFriends(string inputString) {
        var arrayDict = JsonUtils.Deserialize<Dictionary<string, object>[]>(inputString);
        if (arrayDict != null) {
            for (var i = 0; i < arrayDict.Length; i++) {
                var entries = (System.Collections.IDictionary) arrayDict[i];
                var socialId = (string) entries["id"];
                var userName = (string) entries["name"];
                var avatarUrl = string.Empty;
                // canInviteFriend is false only when "invitable" is present and true: invitable
                // true gives false, while invitable false or absent gives true.
                var canInviteFriend = !(entries.Contains("invitable") && (bool) entries["invitable"]);

                if (entries.Contains("picture")) {
                    // The picture is read as a JObject holding data.url; without "picture" the
                    // avatar URL stays empty.
                    var pictureEntries = entries["picture"] as JObject;
                    var dataEntry = pictureEntries["data"];
                    avatarUrl = (string) dataEntry["url"];
                }
                var friendsProfile = new LoadedFriendsProfile(new SocialLinkId(socialId, SocialNetwork.FB), userName, avatarUrl, canInviteFriend);
                _friendsProfiles.Add(friendsProfile);
            }
        }
        InvokeFriendsLoaded(_friendsProfiles);
    }

    /// <summary>
    /// Guards run in order: tutorial, reload or missing GUI, send-gift dialog already open, wrong
    /// map or scene, then no social user. Only after all pass is the current dialog closed and the
    /// gift dialog shown.
    /// </summary>
    public void OnFreeGiftClick(string argsJSON) {
        if (TutorialModel.InTutorialOld) {
            return;
        }
        if (IsReloading() || DialogManagerIsMissing()) {
            return;
        }
        if (GuiManager.I.Dialog.Current is DialogSendGiftMediator) {
            return;
        }
        if (IsOtherMapOrBattleMode()) {
            return;
        }
        if (Container.Use<ISocialUser>() == null) {
            return;
        }
        if (GuiManager.I.Dialog.Current != null) {
            GuiManager.I.Dialog.Current.Close();
        }
        GuiManager.I.ShowDialog<DialogSendGiftMediator>();
    }

    public void OnReceiveFreeGiftClick(string argsJSON) {
        if (TutorialModel.InTutorialOld) {
            return;
        }
        if (IsReloading() || DialogManagerIsMissing()) {
            return;
        }
        if (GuiManager.I.Dialog.Current is WebDialogInboxMediator) {
            return;
        }
        if (IsOtherMapOrBattleMode()) {
            return;
        }
        if (GuiManager.I.Dialog.Current != null) {
            GuiManager.I.Dialog.Current.Close();
        }
        // The inbox is refreshed before its dialog opens, so the dialog starts from fresh data.
        Use<IInboxManager>().Refresh();
        GuiManager.I.ShowDialog<WebDialogInboxMediator>();
    }

    private bool IsReloading() {
        // Treated as reloading when no updater exists yet or the scene controller is mid-load;
        // click handlers then ignore the message.
        return (Locator.Updater == null) || (Use<IScenesController>().State == LoadingSceneSate.Loading);
    }

    private bool DialogManagerIsMissing() {
        // All three GUI parts are checked because the handlers read Dialog.Current and the
        // language handler reads Screen.Current.
        return ((GuiManager.I == null) || (GuiManager.I.Dialog == null) || (GuiManager.I.Screen == null));
    }

    public void OnInviteFriends(string argsJSON) {
        if (TutorialModel.InTutorialOld) {
            return;
        }
        if (IsReloading() || DialogManagerIsMissing()) {
            return;
        }
        if (GuiManager.I.Dialog.Current is DialogFriendInviteMediator) {
            return;
        }
        if (IsOtherMapOrBattleMode()) {
            return;
        }
        if (GuiManager.I.Dialog.Current != null) {
            GuiManager.I.Dialog.Current.Close();
        }
        GuiManager.I.ShowDialog<DialogFriendInviteMediator>();
    }

    public bool FirstInteractionSended
    {
        get
        {
            return _firstInteractionSended;
        }
        
        set
        {
            _firstInteractionSended = value;
        }
    }

    public void OnAddCurrencyClick(string argsJSON) {
        if (TutorialModel.InTutorialOld) {
            return;
        }
        if (IsReloading() || DialogManagerIsMissing()) {
            return;
        }
        if (GuiManager.I.Dialog.Current is DialogMarketMediatorBase) {
            return;
        }
        if (IsOtherMapOrBattleMode()) {
            return;
        }
        if (GuiManager.I.Dialog.Current != null) {
            GuiManager.I.Dialog.Current.Close();
        }
        // Opens the market on the Treasures category with the Reals filter, unless a market dialog
        // is already current.
        GuiManager.I.ShowDialog<DialogMarketMediatorBase>().Init(MarketCategories.Treasures, MarketCategoriesFilters.Reals, null, true);
    }

    /// <summary>
    /// Unlike the click handlers, this checks map and scene first and also refuses while the battle
    /// loading screen is shown. The locale is saved before the reload so the restarted app reads
    /// it.
    /// </summary>
    public void OnLanguageSelected(string locale) {
        if (IsOtherMapOrBattleMode()) {
            return;
        }
        if (IsReloading() || DialogManagerIsMissing()) {
            return;
        }
        if (GuiManager.I.Screen.Current is DLFScreenBattleLoadingMediator) {
            return;
        }
        PlayerPreferences.LanguageShortcut = locale;
        Locator.Updater.ReloadApp(ReloadResaon.LanguageChanged);
    }

    /// <summary>
    /// Params are stored before the event fires, so handlers and later readers of IFrameParams see
    /// the same dictionary.
    /// </summary>
    public void OnIFrameParamsReceived(string hashJSON) {
        var results = JsonUtils.Deserialize<Dictionary<string, object>>(hashJSON);
        IFrameParams = results;
        if (OnIFrameParams != null) {
            OnIFrameParams(results);
        }
    }

    public void OnStatusUrlReceived(string url) {
        if (OnStatusUrl != null) {
            OnStatusUrl(url);
        }
    }

    /// <summary>
    /// Colon-separated "player:browser:browserVersion"; missing parts stay empty, so "x:y" gives
    /// player "x", browser "y" and an empty browser version.
    /// </summary>
    public void OnVersionReceived(string str) {
        var versionData = str.Split(':');
        var versionUnityPlayer = string.Empty;
        var browserName = string.Empty;
        var browserVerison = string.Empty;
        if (versionData.Length > 0) {
            versionUnityPlayer = versionData[0];
        }
        if (versionData.Length > 1) {
            browserName = versionData[1];
        }
        if (versionData.Length > 2) {
            browserVerison = versionData[2];
        }
        UnityPlayerVersion = versionUnityPlayer;
        BrowserName = browserName;
        BrowserVersion = browserVerison;
    }

    public void RequestsAdded(string argsJSON) {
        var results = JsonUtils.Deserialize<Dictionary<string, object>>(argsJSON);
        // Opens the inbox only when "show_inbox" is true, through the same guards as a user click;
        // game data is saved immediately either way.
        if (results.ContainsKey("show_inbox") && (bool)results["show_inbox"]) {
            OnReceiveFreeGiftClick(string.Empty);
        }
        Use<IGameDataLoader>().SaveGameDataImmidiately(true);
    }

    private bool IsOtherMapOrBattleMode() {
        // True when the social map is not the local map or the current scene is not Main; used to
        // block dialogs and language reloads.
        return SocialManager.Instance.MapState != MapSocialState.LOCAL_MAP || Locator.Updater.CurrentScene != GameScene.Main;
    }

    /// <summary>
    /// Replaces any earlier pending callback and ids; InvokeFriendsInviteCallback consumes and
    /// clears the callback.
    /// </summary>
    public void PrepareOnFriendsInviteCallback(string[] friendIds, Action<string[]> callback) {
        OnFriendsInviteCallback = callback;
        InvitedFriendsIds = friendIds;
    }
}
