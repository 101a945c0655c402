/*
 * Moves one friend row between three substates, toggled by the background button: a default view,
 * an actions view and a short gift-sent popup. Init must run first, since SetSubstate reads and
 * writes the friend data it stores. A static field records which row is in the actions view, so
 * opening one row returns the previously opened row to default. In the actions view a repeating
 * timer refreshes the gift and wish countdown labels until both become available. The popup view
 * runs a one-shot timer that switches back to actions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FriendState : ViewBaseForViewModel<FriendStateViewModel>, IDisposable
{
    public enum Substate
    {
        Default,
        Action,
        Popup
    }
    [SerializeField]
	protected GameObject ActionsState;
    [SerializeField]
    protected GameObject DefaultState;
    [SerializeField]
    protected GameObject GiftPopupState;

    [SerializeField]
    protected UISprite BackgroundSprite;
	[SerializeField]
	protected UIButton BackgroundButton;

	[SerializeField]
	public FriendSNWidget FriendWidget;
	
	[SerializeField]
	public FriendItemMediator FriendItemMediator;

    public UIButton VisitFriendButton;
    public UIButton SendGiftButton;
    public UIButton SendWishButton;

    public UILabel TimeoutLabel;
    public UILabel WishTimeoutLabel;

    public TextureLoaderMediator GiftIconLoader;

    protected FriendInfo _friendInfo;
    protected DummyTimer _timer;
	protected DummyTimer _popupTimer;

    protected FriendVO _vO;

    /// <summary>
    /// Shared by all rows. A null Key means no row is in the actions view.
    /// </summary>
    public static KeyValuePair<FriendState, FriendVO> _selected = default(KeyValuePair<FriendState, FriendVO>);

    /// <summary>
    /// Any running popup timer is stopped and unsubscribed first, so at most one is live per row
    /// and its handler fires once.
    /// </summary>
    protected void StartPopupTimer()
    {
        if (_popupTimer != null)
        {
            StopPopupTimer();
        }

        _popupTimer = Timer.Create<DummyTimer>();

        _popupTimer.SetTime(4, 0);
        _popupTimer.OnTimeIsUp += PopupTimerHandler;
    }

    protected void StopPopupTimer()
    {
        if (_popupTimer == null)
        {
            return;
        }
        _popupTimer.Stop();
        _popupTimer.OnTimeIsUp -= PopupTimerHandler;

        _popupTimer = null;
    }

    protected void StartTimer()
    {
        if (_timer != null)
        {
            StopTimer();
        }

        _timer = Timer.Create<DummyTimer>();

        _timer.SetTime(10, 0);
        _timer.OnTick += TimerTickHandler;
    }

    protected void StopTimer()
    {
        if (_timer == null)
        {
            return;
        }
        _timer.Stop();
        _timer.OnTick -= TimerTickHandler;

        _timer = null;
    }

    /// <summary>
    /// Called when the popup timer ends. The timer is released before the substate changes.
    /// </summary>
    protected void PopupTimerHandler(Timer _timer)
    {
        StopPopupTimer();
        SetSubstate(Substate.Action);
    }

    void TimerTickHandler(Timer arg1, float arg2)
    {
        if (_friendInfo == null)
        {
            return;
        }

        // Once both a free gift and a wish are allowed, the countdown stops. Until then, each tick
        // rewrites both labels with the remaining times.
        if (_friendInfo.CanSendFreeGiftByTime() && _friendInfo.CanSendWish())
        {
            UpdateGiftBlock();
            StopTimer();
        }
        else
        {
            SetGiftTime(_friendInfo.TimeTillNextGift());
            SetWishTime(_friendInfo.TimeTillNextWish());
        }
    }
	
    public virtual void Init(FriendVO friend)
    {
		// Clears earlier mappings so that calling Init again on a reused row does not stack click
		// handlers.
		Events.UnmapAll();
        Events.Map(BackgroundButton.onClick, SwitchStateHandler);

        _vO = friend;
        _friendInfo = _vO.FriendInfo;

        UpdateGiftBlock();
        FriendWidget.SetUserInfo(_vO, false);
        SetSubstate(_vO.Substate);
    }

    public void UpdateUserInfo()
    {
        FriendWidget.SetUserInfo(_vO, true);
    }

    protected virtual void UpdateGiftBlock()
    {
		if (_friendInfo == null) return;
		
		var canSendGift = true;
		var canSendWish = true;

        NGUITools.SetActive(TimeoutLabel.gameObject, !canSendGift);
        NGUITools.SetActive(WishTimeoutLabel.gameObject, !canSendWish);
    }

    protected virtual void SetGiftTime(long timeMs)
    {
        TimeoutLabel.text = Locale.Instance.GetString("next_gift_in_text") + "\n" + ToolHelper.StringifyTime(timeMs);
    }

    protected virtual void SetWishTime(long time)
    {
        WishTimeoutLabel.text = Locale.Instance.GetString("next_gift_in_text") + "\n" + ToolHelper.StringifyTime(time);
    }

    protected void SwitchStateHandler()
    {
        SetSubstate(_vO.Substate == Substate.Action ? Substate.Default : Substate.Action);
    }

    public void ResetSubstateToDefault()
    {
        SetSubstate(Substate.Default);
    }

    public void ShowGiftSentPopup(string giftIconId)
    {
        SetSubstate(Substate.Popup);
        GiftIconLoader.LoadTexture(giftIconId);
    }

    public virtual void SetSubstate(Substate state)
    {		
        switch (state)
        {
            case Substate.Action:
				// Returns the previously selected row to default before claiming the selection,
				// keeping a single row open at a time.
				if (_selected.Key != null && _selected.Key != this)
				{					
					_selected.Key.SetSubstate(Substate.Default);
				}
				
                _selected = new KeyValuePair<FriendState, FriendVO>(this, _vO);
                NGUITools.SetActive(GiftPopupState, false);
                NGUITools.SetActive(DefaultState, false);
                NGUITools.SetActive(ActionsState, true);
                FriendItemMediator.CreateDropDown();
                UpdateGiftBlock();                
				
				// The countdown timer is only needed while a gift or a wish is still on cooldown.
				if (_friendInfo.CanSendFreeGiftByTime() == false || _friendInfo.CanSendWish() == false)
                {
                    StartTimer();
                }
                StopPopupTimer();
                break;
            case Substate.Default:
				// Clears the shared selection only when this row owns it, so resetting another row
				// leaves the open one recorded.
				if (_selected.Key != null && _selected.Key == this)
				{
					_selected = default(KeyValuePair<FriendState, FriendVO>);
				}

				NGUITools.SetActive(GiftPopupState, false);
                NGUITools.SetActive(ActionsState, false);
                NGUITools.SetActive(DefaultState, true);
                StopTimer();
                StopPopupTimer();
                break;
            // The popup leaves the shared selection and the countdown timer untouched; they stay
            // as the previous substate set them.
            case Substate.Popup:
                NGUITools.SetActive(ActionsState, false);
                NGUITools.SetActive(DefaultState, false);
                NGUITools.SetActive(GiftPopupState, true);
                StartPopupTimer();
                break;
        }

        // The substate is saved on the friend data, so Init with the same data restores it and
        // SwitchStateHandler can toggle from it.
        _vO.Substate = state;
    }

    public override ViewType ViewType
    {
		get{ return ViewType.ChildComponent; }
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        // Both timers are stopped so their handlers do not run on a disposed row.
        StopTimer();
        StopPopupTimer();
        if (FriendWidget != null)
        {
            FriendWidget.Dispose();
        }
    }
}
