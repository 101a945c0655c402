/*
 * Exposes one friend's guild data for UI binding and builds that friend's drop-down action menu.
 * It also passes gift, invite and challenge actions on to the social and shared-logic services.
 * SetItem must run first. It stores the friend that the guild properties read and that
 * CreateDropDownViewModel dereferences. It then raises change notifications so bound views read
 * the new values.
 */
using System.Collections.Generic;
using Garsatia.SocialManagement;

public class FriendItemViewModel : ViewModelBase
{
    private const string RequestGiftLocale = "send_wish";
    private const string SendGiftLocale = "send_gift_button";

    private FriendVO _friend;

    public FriendItemViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
    {
    }

    public bool GuildInfoAvailable
    {
        get
        {
            // True only when the friend, its UserInfo, its GuildInfo and the GuildId value are all
            // non-null. GuildEmblem and GuildName fall back to null and an empty string when any
            // link in that chain is missing.
            return _friend != null && _friend.UserInfo != null && _friend.UserInfo.GuildInfo != null &&
                   _friend.UserInfo.GuildInfo.GuildId.Value != null;
        }
    }

    public Guilds.Models.Emblem GuildEmblem
    {
        get { return GuildInfoAvailable ? _friend.UserInfo.GuildInfo.Emblem : null; }
    }

    public string GuildName
    {
        get { return GuildInfoAvailable ? _friend.UserInfo.GuildInfo.Name : string.Empty; }
    }

    public void SetItem(FriendVO item)
    {
        _friend = item;
        // Notifications are raised after the field is assigned, so views that re-read these
        // properties see the new friend rather than the previous one.
        PropertyChanged(() => GuildInfoAvailable);
        PropertyChanged(() => GuildEmblem);
        PropertyChanged(() => GuildName);
    }

    internal DropDownButtonScenarioViewModel CreateDropDownViewModel()
    {
        var vm = new DropDownGuildScenarioViewModel(Guilds.Models.Services.ScreenName.Friends, _container, _viewModelFactory);
        // The menu ids are the FriendActions values cast to int, so RequestGift is 0 and SendGift
        // is 1. The strings are locale keys, not display text.
        vm.Initialize(new List<DropDownValue>{
            new DropDownValue((int)FriendActions.RequestGift, RequestGiftLocale, ColoredButton.ButtonColors.BLUE),
            new DropDownValue((int)FriendActions.SendGift, SendGiftLocale, ColoredButton.ButtonColors.ORANGE)
        });
        // Dereferences the stored friend without checks. SetItem must already have been called
        // with a friend whose UserInfo is set.
        vm.HybridId = _friend.UserInfo.UserId;
        vm.UserName = _friend.UserInfo.UserName;
        vm.GuildInfo = _friend.UserInfo.GuildInfo;
        // The three standard buttons are combined into one value with bitwise OR before being
        // added.
        vm.AddStandartButtons(DropDownGuildScenarioViewModel.StandartButton.Visit
            | DropDownGuildScenarioViewModel.StandartButton.InviteInGuild
            | DropDownGuildScenarioViewModel.StandartButton.ShowGuildInfo);
        return vm;
    }

    public bool InviteAlloced(FriendVO friend)
    {
        var socialType = Use<ISocialUser>().SocialCode;
        // The helper is queried only when the social code is AMAZON, GGS or GC, because &&
        // short-circuits. For any other network the result is false.
        return (socialType == SocialNetwork.AMAZON || socialType == SocialNetwork.GGS || socialType == SocialNetwork.GC) &&
               Use<IFaceBookHelper>().IsFriendInvited(friend.UserInfo.SocialLinkId.Id);
    }

    public void SendChallenge(string userName)
    {
        Use<IGameCenterReceiver>().OnChallengeSent(userName);
    }

    public void InviteFriend(UserInfo friend)
    {
        // The completion callback is empty, so nothing here reacts when the invite finishes.
        Use<ISocialUser>().InviteFriends(friend.SocialLinkId, friend.UserName, () => { });
    }

    public void SendWish(FriendInfo friendInfo, GiftsDefinition.Gift giftDef)
    {
        // The wish is sent through shared logic first. The gift id is then recorded locally as the
        // friend's last wish.
        SharedLogicCommands.SendWish(friendInfo.UserId, giftDef.GiftId);
        friendInfo.LastWishGiftId = giftDef.GiftId;
    }

    public bool AuthenticatedInFacebook
    {
        get { return Use<ISocialUser>().AuthenticatedInFacebook; }
    }

    public bool AuthenticatedInGameCenter
    {
        get { return Use<ISocialUser>().AuthenticatedInGameCenter; }
    }

    public SocialNetwork SocialCode
    {
        get { return Use<ISocialUser>().SocialCode; }
    }

    /// <summary>
    /// These values double as drop-down ids. Only RequestGift and SendGift are placed in the menu
    /// built above.
    /// </summary>
    internal enum FriendActions
    {
        RequestGift,
        SendGift,
        ShowGuildInfo,
    }
}
