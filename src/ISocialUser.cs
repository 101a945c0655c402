/*
 * Contract for the player's social identity across Game Center and Facebook. Authentication,
 * logout and permission requests report through bool callbacks. Friends are kept in a dictionary
 * keyed by SocialLinkId and can be cleared, or queried by link id or user id. Invites, URL opening
 * and asynchronous currency and price-point loading are also offered, along with profile fields
 * and authentication flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Guilds.Models;

public interface ISocialUser : IServiceBase, IModelService
{
    void OpenUrl( string url );
    Dictionary<SocialLinkId, UserInfo> Friends { get; }
    SocialLinkId SocialLinkId { get; }
    SocialNetwork SocialCode { get; }
    void ClearFriends();
    void SetFriendsNewInstance();

    void CleanFriendList( SocialNetwork socialType);

    /// <summary>
    /// The overloads check friendship by SocialLinkId or by UserId.
    /// </summary>
    bool IsFriend( SocialLinkId socialLinkId );
    bool IsFriend( UserId socialLinkId );

    /// <summary>
    /// Обновляет имя игрока
    /// </summary>
    void UpdatePlayerName();

    /// <summary>
    /// Returns a bool and outputs the matching UserInfo through the out parameter.
    /// </summary>
    bool TryFindFriend( UserId hybridId, out UserInfo userInfo );

    #region ****** public

    void OpenFAQUrl();

    void OpenForumUrl();

    void OpenMoreGamesUrl();

    void OpenFanPageUrl();

    void AuthenticateInGameCenter( Action<bool> callback , bool loginTimeoutCheck = false);

    /// <summary>
    /// The Facebook callbacks take two bools, as do the permission, resume-session and connection
    /// requests below.
    /// </summary>
    void AuthenticateInFacebook( Action<bool, bool> callback );

    bool IsGcAccountChanged();

    bool AuthenticatedInDragonsWorld { get; }

    bool AuthenticatedInGameCenter { get; }

    bool AuthenticatedInFacebook { get; }

    #endregion

    #region ----- invite

    /// <summary>
    /// One InviteFriends overload targets a single friend by link id and name; the other takes only
    /// an optional completion and a flag forcing Game Center invites.
    /// </summary>
    void InviteFriends( SocialLinkId friendLinkId, string name, Action onInviteFriendsComplete = null );

    void GetGameCenterFriends( Action<List<IUserProfile>> onFriendsLoaded );
    void GetFacebookFriends( Action<List<IUserProfile>> onFriendsLoaded );

    void InviteFriends( Action onInviteFriendsComplete = null, bool forceGCInvite = false );


    #endregion

    #region ----- permissions

    bool IsAllPermissionGranted();

    void RequestNewPermissionInFacebook( Action<bool, bool> callback );

    #endregion

    #region ---- service

    void ReportFriendInvites();

    void ResumeSessionInFacebook( Action<bool, bool> callback );
    void FacebookConnection( Action<bool, bool> callback );

    void SilentAuth();
    void SaveCurrentId();
    void DismissDialogs();
    void LogoutGC(Action<bool> callback);
    void CheckAuthorized( Action<bool> authStateChecked );
    void GetCurrency(Action<CurrencyVO> _onCurrencyLoaded);
    
    void GetPricepoints(Action<List<PricepointVO>> _onPricepointsLoaded);
    
    void Uninit();
    #endregion
    #region ---  getters--
    string FacebookId{get;}
    string AccessToken{get;}
    # endregion

    void LogoutFacebook();

    string userName { get; }
    string gender { get; }
    string id { get; }

    /// <summary>
    /// isFriend is a property of the exposed profile, distinct from the IsFriend lookup methods
    /// above.
    /// </summary>
    bool isFriend { get; }
    UserState state { get; }

    Texture2D image { get; }

    List<SocialNetwork> socials { get; }

    bool CanInviteFriends { get; }

    bool FriendsAreAvailable { get; }
    bool FriendsAreLoading { get; }
}
