/*
 * Web dialog for sending a free gift or a wish to friends who play the game. Init builds the gift
 * list from the level pack for the player's level, then filters and sorts it into a three-per-line
 * carousel. The carousel's cells come from CreateElementMediator, which collects them in
 * _giftItems, and Init then selects a gift and optionally a friend. Switching between gifts and
 * wishes, clicking a gift, and changes to friends or free gifts all lead back to UpdateDialogTexts
 * and the per-item states. mGift holds the gift that sending uses, and the send button passes the
 * chosen user ids with it to the shared-logic commands before closing.
 */
using Assets.Scripts.Common;
using Garsatia;
using Garsatia.Core.Config;
using Guilds.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using Garsatia.Gui;
using UnityEngine;

/// <summary>
/// The attribute ties this mediator to RunPlatform.Web and the DialogSendGift view name.
/// </summary>
[PlatformSpecificView(RunPlatform.Web, typeof(DialogSendGiftMediator), "DialogSendGift")]
public class DialogSendGiftMediator : ViewBase, ICarouselItemFactory<GiftItemMediator.GiftItemVO>
{
    /// <summary>
    /// Locale keys for the help dialog; HelpTitleLocale also serves as the dialog title in gift
    /// mode.
    /// </summary>
    private const string HelpDescriptionLocale = "gifts_helper_dialog_text_canvas";
    private const string HelpTitleLocale = "web_send_gift_title";

    [SerializeField] protected UIButton closeButton;
    [SerializeField] protected UIButton sendButton;
    [SerializeField] public UIButton helpButton;
    public UILabel sendButtonLabel;
    public UILabel remainingGiftCountLabel;
    public FriendSelectionMediator friendSelection;
    public TextureLoaderMediator giftIcon;
    public UILabel giftNameLabel;
    public UILabel dialogTitle;
    public ScrollBarWithBtnMediator mGiftsScrollBar;
    
    [SerializeField] private GameObject GiftItemPrefab;
    [SerializeField] private UIScrollView ScrollPanel;
    [SerializeField] private UIGrid GiftsTable;
    [SerializeField] private GameObject singleGiftContainer;
    [SerializeField] private GameObject multiplyGiftContainer;
    [SerializeField] private UIToggle giftsToggle;
    [SerializeField] private UIToggle wishesToggle;
    [SerializeField] private UILabel singleHintLabel;
    /// <summary>
    /// Gifts offered by the current level pack, appended by AddGifts and then filtered and ordered
    /// by ReorderGifts; nothing here clears it.
    /// </summary>
    private List<GiftsDefinition.Gift> giftDefs = new List<GiftsDefinition.Gift>();
    /// <summary>
    /// The gift a send uses: first the first configured gift (UpdateGiftButton), then the top
    /// sorted item (ReorderGifts), then whatever the player clicks.
    /// </summary>
    private GiftsDefinition.Gift mGift;
    private GiftItemMediator mCurrentSelectedGift;
    private bool _openInWishMode;
    private List<GiftItemMediator> _giftItems;
    private bool _isWishes;
    /// <summary>
    /// Set only after Init has built the gift cells, so toggle callbacks arriving earlier do
    /// nothing in OnToggleActivatedHandler.
    /// </summary>
    private bool isInited;
    private bool isSingleGift;
    /// <summary>
    /// Set when Init preselects a friend; the next toggle activation is swallowed once and clears
    /// it.
    /// </summary>
    private bool initWithSelection;
    /// <summary>
    /// Horizontal position of the scroll panel taken before the carousel is filled, restored by
    /// ResetListPosition.
    /// </summary>
    private float mListSPosition;
    private CarouselHandler<GiftItemMediator.GiftItemVO> mGiftsCarousel;

    
    /// <summary>
    /// Order matters: _giftItems must exist before AddGifts so CreateElementMediator can add cells,
    /// and selection at the end needs those cells to exist.
    /// </summary>
    public void Init(bool isWishes, string selectedGiftId, UserId selectedUserHybridId)
    {
        _isWishes = isWishes;

        wishesToggle.value = _isWishes;
        giftsToggle.value = !_isWishes;

        DataCenter.PlayerModel.OnFreeGiftsChanged += UpdateDialogTexts;
        OnFriendsUpdate();
        SocialManager.Instance.OnFriendsUpdate += OnFriendsUpdate;
        _giftItems = new List<GiftItemMediator>();
        AddGifts(false);
        isInited = true;
        UpdateDialogTexts();
        UpdateGiftItemsStates();

        // A non-empty id that GiftsDefinition allows to be sent is looked up among the cells,
        // falling back to the first cell when no cell matches; _giftItems[0] needs at least one
        // cell.
        if (selectedGiftId != string.Empty && Locator.Def.GiftsDefinition.CanSendGift(selectedGiftId))
        {
            mCurrentSelectedGift = _giftItems.Find(x => x.GiftId == selectedGiftId) ?? _giftItems[0];
        }
        else
        {
            mCurrentSelectedGift = _giftItems[0];
        }

        mCurrentSelectedGift.Select();

        if (!selectedUserHybridId.IsEmpty)
        {
            friendSelection.SelectFriend(selectedUserHybridId);
            initWithSelection = true;
        }
    }

    /// <summary>
    /// After a preselected friend, the first activation only resets the flag; later ones read the
    /// wish toggle, refilter friends, refresh texts and blocked states, and reselect the current
    /// gift so its selection survives the refresh.
    /// </summary>
    public void OnToggleActivatedHandler()
    {
        if (initWithSelection)
        {
            initWithSelection = false;
            return;
        }
        if (isInited)
        {
            _isWishes = wishesToggle.value;
            friendSelection.UpdateFriendsBySelectedTab(wishesToggle.value);
            UpdateDialogTexts();
            UpdateGiftItemsStates();
            mCurrentSelectedGift.Select();
        }
    }
    
    public void OnHelpClick()
    {
        GuiManager.I.ShowDialog<DialogHelperInfoMediator>(this).Init(HelpDescriptionLocale, HelpTitleLocale);
    }   

    /// <summary>
    /// Runs on free-gift changes, friend selection changes and toggles; the hint label is only
    /// written in the single-gift layout, and the send button key depends on whether any friend is
    /// selected.
    /// </summary>
    private void UpdateDialogTexts()
    {
        if (isSingleGift)
        {
            singleHintLabel.text = _isWishes ? Locale.Instance.GetString("web_send_wish_hint") : Locale.Instance.GetString("web_send_gift_gift_hint");
        }

        if (_isWishes)
        {
            int numWishesLeft = SharedLogicQuery.Instance.Player.GetWishesLeft();
            remainingGiftCountLabel.text = numWishesLeft > 0 ? Locale.Instance.GetString("wish_gift_dialog_description") : Locale.Instance.GetString("no_wishes_left"); ;

            sendButtonLabel.text = Locale.Instance.GetString(friendSelection.HasSelectedFriends ? "send_wish_short" : "web_send_gift_wish_button_unselected");
            dialogTitle.text = Locale.Instance.GetString("web_send_wish_dialog_title");
        }
        else
        {
            // In gift mode the count text appears only while TotalGiftsRemaining is positive,
            // otherwise the empty label.
            int totalGiftsCounter = Locator.Player.TotalGiftsRemaining;
            remainingGiftCountLabel.text = totalGiftsCounter > 0 ? GetNumericRemainingGiftsText(totalGiftsCounter) : Locale.Instance.GetString("web_send_gift_empty_label");

            sendButtonLabel.text = Locale.Instance.GetString(friendSelection.HasSelectedFriends ? "web_send_gift_send_button" : "web_send_gift_send_button_unselected");
            dialogTitle.text = Locale.Instance.GetString(HelpTitleLocale);
        }

        UpdateGiftItemsTexts();
    }

    /// <summary>
    /// Every cell except the one for mGift gets the current mode's send label, so the selected gift
    /// keeps its own text.
    /// </summary>
    private void UpdateGiftItemsTexts()
    {
        for (int i = 0; i < _giftItems.Count; i++)
        {
            if (_giftItems[i].GiftDef != mGift)
            {
                _giftItems[i].SetText(_isWishes ? Locale.Instance.GetString("send_wish_short") : Locale.Instance.GetString("send_gifts_1"));
            }
        }
    }

    /// <summary>
    /// Each cell decides its own blocked look from the current mode.
    /// </summary>
    private void UpdateGiftItemsStates()
    {
        for (int i = 0; i < _giftItems.Count; i++)
        {
            _giftItems[i].TryBlockToGiftWeb(_isWishes);
        }
    }

    #region BaseViewMethods

    /// <summary>
    /// UpdateGiftButton runs here so the single-gift widgets show the first configured gift.
    /// </summary>
    public override void OnCreate()
    {
        base.OnCreate();
        UpdateGiftButton();
        Events.Map(closeButton.onClick, OnCloseButtonClick);
        Events.Map(sendButton.onClick, OnSendButtonClick);
        Events.Map(helpButton.onClick, OnHelpClick);
    }


    private void OnFriendsUpdate()
    {
        UpdateFriendsList();
    }
    #endregion BasevViewMethods

    private void UpdateGiftButton()
    {
        mGift = DataCenter.Definitions.GiftsDefinition.Gifts.First().Value;

        giftIcon.LoadTexture(mGift.IconId, false);
        giftNameLabel.text = Locale.Instance.GetString(mGift.GiftDesc);
    }

    /// <summary>
    /// Leaves the friend list untouched when SocialManager, the social user or the player is
    /// missing. Only friends with IsPlayingGame become unselected entries: five friends with two
    /// playing give two entries.
    /// </summary>
    private void UpdateFriendsList()
    {
        if (SocialManager.Instance == null || _container.Use<ISocialUser>() == null)
        {
            return;
        }

        if (Locator.Player == null)
        {
            return;
        }

        List<FriendSelectionElementMediator.ItemData> items = new List<FriendSelectionElementMediator.ItemData>();
        foreach (UserInfo userInfo in _container.Use<ISocialUser>().Friends.Values)
        {
            if (!userInfo.IsPlayingGame)
            {
                continue;
            }
            items.Add(new FriendSelectionElementMediator.ItemData
            {
                selected = false,
                user = userInfo,
                disabled = null
            });
        }

        friendSelection.Init(items, _isWishes);
        friendSelection.OnSelectionChanged += UpdateDialogTexts;
    }

    /// <summary>
    /// Unsubscribes from the social and player-model events subscribed in Init.
    /// </summary>
    protected override void OnDispose()
    {
        base.OnDispose();
        if (SocialManager.Instance != null)
        {
            SocialManager.Instance.OnFriendsUpdate -= OnFriendsUpdate;
        }
        DataCenter.PlayerModel.OnFreeGiftsChanged -= UpdateDialogTexts;
    }

    /// <summary>
    /// The count is passed as a format argument, and the numeric-form helper is then applied to the
    /// resulting text.
    /// </summary>
    private string GetNumericRemainingGiftsText(int _numGifts)
    {
        var text = Locale.Instance.GetString("web_cant_send_today_gifts_hint", _numGifts);
        text = LocalizationHelper.UpdateLocalizedStringForNumericValue(text, false, _numGifts);
        return LocalizationHelper.UpdateLocalizedStringForNumericValue(text, false, _numGifts);
    }


    /// <summary>
    /// Recipients come from GetSelectedOrRandomUsers; the dialog closes after either command.
    /// </summary>
    private void OnSendButtonClick()
    {        
        var selectedUsers = friendSelection.GetSelectedOrRandomUsers();
        // IMPORTANT NOTE!!! NOW ALWAYS SELECTED!!! BECOUSE UserId.Empty leads to CRASH!!!
        var selectedUsersIds = selectedUsers.Select(p => p.UserId).ToList();
        if (_isWishes)
        {
            SharedLogicCommands.SendWish(selectedUsersIds, mGift.GiftId);
            // In wish mode each recipient's friend info records mGift as its LastWishGiftId.
            for (int i = 0; i < selectedUsersIds.Count; i++)
            {
                Locator.Player.GetFriendInfo(selectedUsersIds[i]).LastWishGiftId = mGift.GiftId;
            }
        }
        else
        {
            SharedLogicCommands.SendGift(selectedUsersIds, mGift.GiftId);
        }

        GuiManager.I.Dialog.CloseDialog(this);
    }

    private void OnCloseButtonClick()
    {
        GuiManager.I.Dialog.CloseDialog(this);
    }

    /// <summary>
    /// The pack is chosen by player level. The real_balance gift comes first when the pack has a
    /// positive RealBalance; then each pack group found in GiftsEssencesGroup adds its unlocked
    /// gifts in listed order, and group keys not found there are skipped. More than one gift shows
    /// the multi-gift container, otherwise the single one; forWish is only passed on.
    /// </summary>
    private void AddGifts(bool forWish)
    {
        GiftsDefinition.GiftPack pack = Locator.Def.GiftsDefinition.GetGiftPack(Locator.Player.Level);
        var giftGroups = Locator.Def.GiftsDefinition.GiftsEssencesGroup;

        //Add real cash first
        if (pack.RealBalance > 0)
        {
            var gift = Locator.Def.GiftsDefinition.Gifts["real_balance"];
            giftDefs.Add(gift);
        }        
        
        foreach (KeyValuePair<string, int> group in pack.Groups)
        {
            if (giftGroups.ContainsKey(group.Key))
            {
                List<string> idList = giftGroups[group.Key];
                foreach (string id in idList)
                {
                    var gift = Locator.Def.GiftsDefinition.Gifts[id];

                    if (!gift.Locked)
                    {
                        giftDefs.Add(gift);                        
                    }
                }
            }
        }       
        
        if (giftDefs.Count > 1)
        {
            isSingleGift = false;
            singleGiftContainer.SetActive(false);
            multiplyGiftContainer.SetActive(true);
        }
        else
        {
            isSingleGift = true;
            singleGiftContainer.SetActive(true);
            multiplyGiftContainer.SetActive(false);
        }

        ReorderGifts(forWish);
    }

    /// <summary>
    /// A gift whose item type is an essence is dropped when no habitat has that essence's element;
    /// gifts of other types are kept. Each kept gift becomes an item with no sender.
    /// </summary>
    private void ReorderGifts(bool forWish)
    {
        var essences = Locator.Def.Resources.EnumerateEssences().ToDictionary(def => def.TypeId);
        var habitatsByElements = Locator.Def.Habitats.GroupBy(h => h.ElementType)
            .ToDictionary(g => g.Key, g => g.First());
        var items = new List<GiftItemMediator.GiftItemVO>();
        foreach (GiftsDefinition.Gift giftDef in giftDefs)
        {

            EssenceDefinition essenceDef = null;
            if (essences.ContainsKey(giftDef.GiftItemType))
            {
                essenceDef = essences[giftDef.GiftItemType];

                if (!habitatsByElements.ContainsKey(essenceDef.Elements))
                {
                    continue;
                }
            }

            GiftItemMediator.GiftItemVO vo = new GiftItemMediator.GiftItemVO()
            {
                Source = null,
                FriendInfo = null,
                SenderName = string.Empty,
                SenderLevel = 0,
                GiftIcon = giftDef.IconId,
                GiftName = giftDef.GiftDesc,
                PlayerModel = Locator.Player,
                Def = giftDef
            };

            items.Add(vo);
        }

        // Ascending by GetPredicateValue. Ties between two essence gifts go by unlock level,
        // higher first (levels 3 and 8 put the level-8 gift first). When both unlock at level 1,
        // ties go by element in descending order. Ties involving a non-essence gift stay equal.
        items.Sort((a, b) =>
        {
            int predicateA = GetPredicateValue(a);
            int predicateB = GetPredicateValue(b);

            int comparison = predicateA.CompareTo(predicateB);
            if (comparison == 0)
            {
                if (!essences.ContainsKey(a.Def.GiftItemType) || !essences.ContainsKey(b.Def.GiftItemType))
                {
                    return 0;
                }

                var habitatADef = essences[a.Def.GiftItemType];
                var habitatBDef = essences[b.Def.GiftItemType];

                int unlockLevelA = Locator.Def.GiftsDefinition.GetNeededPlayerLevelByGiftItemType(a.Def, true);
                int unlockLevelB = Locator.Def.GiftsDefinition.GetNeededPlayerLevelByGiftItemType(b.Def, true);

                if (unlockLevelA == 1 && unlockLevelB == 1)
                {
                    comparison = habitatBDef.Elements.CompareTo(habitatADef.Elements);
                }
                else
                {
                    comparison = unlockLevelB.CompareTo(unlockLevelA);
                }
            }
            return comparison;
        });

        // The top sorted item becomes the default gift; this needs at least one item to survive
        // filtering.
        mGift = items[0].Def;

        // The carousel scrolls vertically with three cells per line in reversed order. After
        // filling, it jumps to element 0, and the saved horizontal position is restored.
        mGiftsCarousel = new CarouselHandler<GiftItemMediator.GiftItemVO>(ScrollPanel, GiftsTable, this);
        mGiftsCarousel.ScrollType = ScrollType.Vertical;
        mGiftsCarousel.MaxPerLine = 3;
        mGiftsCarousel.ReverseDirection = true;
        mListSPosition = ScrollPanel.transform.localPosition.x;
        mGiftsCarousel.SetItems(items.ToArray());
        mGiftsScrollBar.Init(mGiftsCarousel);
        mGiftsCarousel.GotoElement(0);

        ResetListPosition();
    }

    private void ResetListPosition()
    {
        ScrollPanel.transform.localPosition = new Vector2(mListSPosition, ScrollPanel.transform.localPosition.y);
    }

    private int GiftsCounter;

    /// <summary>
    /// The factory the carousel is given; each cell is created from GiftItemPrefab, scaled to 0.7,
    /// and recorded in _giftItems for selection and refreshes.
    /// </summary>
    public ICarouselItem<GiftItemMediator.GiftItemVO> CreateElementMediator(GameObject _parent, GiftItemMediator.GiftItemVO item, GameObject _prefab = null)
    {
        GiftItemMediator giftItem = Use<IGuiManager>().CreateView<GiftItemMediator>(_parent, GiftItemPrefab);
        // Each new cell takes its definition from its item. The creation count only names the
        // cell and is never reset.
        giftItem.InitForWebSelect(item.Def, OnSelectButtonClicked, Locale.Instance.GetString("send_gifts_1"));

        Transform tr = giftItem.gameObject.transform;
        tr.localRotation = Quaternion.identity;
        tr.localScale = new Vector3(0.7f, 0.7f, 0.7f);

        // Pads to two digits: 7 gives "07_item", 12 gives "12_item".
        string _objectCounterString = (GiftsCounter < 10) ? "0" + GiftsCounter.ToString() : GiftsCounter.ToString();

        giftItem.gameObject.name = _objectCounterString + "_item"; 

        GiftsCounter++;

        _giftItems.Add(giftItem);

        return giftItem;
    }

    /// <summary>
    /// Callback from a cell: mGift changes, the matching cell is found by GiftId, states are
    /// refreshed and its selection reapplied, and friends are refiltered for the gift and mode.
    /// </summary>
    private void OnSelectButtonClicked(GiftsDefinition.Gift gift, bool forReal)
    {
        mGift = gift;

        mCurrentSelectedGift = _giftItems.FirstOrDefault(a => (a.GiftId == gift.GiftId));

        UpdateGiftItemsStates();

        mCurrentSelectedGift.Select();

        friendSelection.UpdateFriendsBySelectedGift(mGift, _isWishes);
    }

    /// <summary>
    /// Lower values sort first: real_balance 2; without a magic lab every other gift 4; a player
    /// level below MinGiftLevelToUnlock 5; otherwise 7. At level 10, a gift needing 12 gets 5 and
    /// sorts before an unlocked one.
    /// </summary>
    private int GetPredicateValue(GiftItemMediator.GiftItemVO gift)
    {
        if (gift.Def.GiftId == "real_balance")
        {
            return 2;
        }
        if (!SharedLogicQuery.Instance.Map.CheckHasMagicLab())
        {
            return 4;
        }
        if (Locator.Player.Level < gift.Def.MinGiftLevelToUnlock)
        {
            return 5;
        }
        return 7;
    }

    /// <summary>
    /// Registers this view as a dialog.
    /// </summary>
    public override ViewType ViewType { get { return ViewType.Dialog; } }
}
