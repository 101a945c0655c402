/*
 * Shows the gift-sending dialog. It keeps a label in step with how many free gifts the player has
 * left, lets the player pick a gift, and sends that gift to a chosen friend. Init runs on every
 * enable: it subscribes UpdateSendGiftCount to the player's sent-gifts event and then asks for a
 * refresh, so the label is set once that event fires. A gift is chosen through
 * DialogSelectGiftMediator, whose callback stores it in _currentGift for the send step. Button
 * handlers are attached in Start and removed, along with the event subscription, in OnDispose.
 */
using System.Collections.Generic;
using Garsatia;
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;

[PlatformSpecificView(RunPlatform.All, typeof (DialogGiftsMediator), "DialogGifts")]
public class DialogGiftsMediator : ViewBase
{
    [SerializeField] 
    private UILabel GiftsPerDayLabel;
    
    [SerializeField] 
    private SelectGiftItemMediator SelectedGift;
    
    [SerializeField] 
    private UIButton CloseButton;
    
    [SerializeField] 
    private UIButton InfoButton;

    [SerializeField] 
    private FriendsTabGroup FriendsGroup;
    
    [SerializeField] 
    private FriendListTabContent FriendTabContent;

    [SerializeField] 
    private UILabel mDialogTitle;

    /// <summary>
    /// Set only by OnGiftSelected and read when a gift is sent to a friend.
    /// </summary>
    private GiftsDefinition.Gift _currentGift;

    /// <summary>
    /// onlyWishes is accepted but not read; each call keeps a single subscription to
    /// OnSentGiftsUpdated, which OnDispose removes.
    /// </summary>
    public void Init(bool onlyWishes = false)
    {
        mDialogTitle.text = Locale.Instance.GetString("gifts_request_dialog_title");
        Locator.Player.OnSentGiftsUpdated -= UpdateSendGiftCount;
        Locator.Player.OnSentGiftsUpdated += UpdateSendGiftCount;
        Locator.Player.UpdateSentGifts();
    }
    
    private void UpdateSendGiftCount()
    {
        // A count of zero and a negative count both select the all-sent text.
        if (SharedLogicQuery.Instance.Player.GetFreeGiftsLeft() <= 0)
        {
            GiftsPerDayLabel.text = Locale.Instance.GetString("all_free_gift_sent");
        }
        else
        {
            GiftsPerDayLabel.text = Locale.Instance.GetString("gifts_request_dialog_real_description_new");
        }
    }


    #region Gui methods
    public override ViewType ViewType { get { return ViewType.Dialog; } }
    public override void OnCreate() 
    {
        FriendsGroup.Init();
        FriendsGroup.SetAutomaticSelection(1, false);
    }
    
    void OnEnable()
    {
        // Runs on each enable, so the label is refreshed whenever the dialog is shown again.
        Init();
    }

    private void Start()
    {
        EventDelegate.Add(CloseButton.onClick, OnCloseButtonClick);
        EventDelegate.Add(InfoButton.onClick, OnInfoButtonClick);
    }

    protected override void OnDispose()
    {
        base.OnDispose();

        // Clears the tab lock before the handlers are unhooked.
        FriendsGroup.TabSwitchingLocked = false;
        EventDelegate.Remove(CloseButton.onClick, OnCloseButtonClick);
        EventDelegate.Remove(InfoButton.onClick, OnInfoButtonClick);

        Locator.Player.OnSentGiftsUpdated -= UpdateSendGiftCount;
    }

    #endregion

    #region Event Handlers

    private void OnInfoButtonClick()
    {
        var dialog = GuiManager.I.ShowDialog<DialogHelperInfoMediator>(this);
        dialog.Init("gifts_helper_dialog_text", "gifts_request_dialog_title");
    }

    private void OnSelectGiftButtonClicked(GiftsDefinition.Gift selectedGiftDef)
    {
        var dialog = GuiManager.I.ShowDialog<DialogSelectGiftMediator>(null);
        dialog.Init(OnGiftSelected, Locale.Instance.GetString("choose"));
    }

    private void OnCloseButtonClick()
    {
        Close();
    }
    #endregion


    private void OnGiftSelected(GiftsDefinition.Gift selectedGift, bool forReal)
    {
        _currentGift = selectedGift;
        // Passes OnSelectGiftButtonClicked as the callback, so tapping the shown gift reopens the
        // gift chooser.
        SelectedGift.Init(_currentGift, false, true, OnSelectGiftButtonClicked);
    }
    
    private void OnFriendGiftClicked(FriendVO targetFriend)
    {
        SharedLogicCommands.SendGift(targetFriend.FriendInfo.UserId, _currentGift.GiftId, _container);
    }
}
