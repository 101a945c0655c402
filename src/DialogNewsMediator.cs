/*
 * Drives a news dialog built around a paged banner carousel, where each page holds one news item
 * from DialogNewsViewModel. Bindings set up in PrepareBindings push the view model's news type,
 * text, date, header and event timer into setter-only properties that switch and fill the matching
 * panels. OnCreate builds one banner view per news item, then opens the view model's first page,
 * and closes right away when no news is active. Page changes keep the indicator, the selected
 * news, lazy banner image loading and the arrow buttons in step. Choosing a previewed item closes
 * the dialog and leads elsewhere, and any event notification replaces the dialog with a fresh
 * instance.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Gui.Elements;
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;
using System.Linq;

[PlatformSpecificView(RunPlatform.All, typeof (DialogNewsMediator), "DialogNews")]
public class DialogNewsMediator : ViewBaseForViewModel<DialogNewsViewModel>, INotifiable
{
    [SerializeField]
    private UIButton closeButton;
    [SerializeField]
    private UIButton backButton;
    [SerializeField]
    private UIButton forwardButton;
    [SerializeField]
    private PageHorisontalScrollList bannerScrollList;
    [SerializeField]
    private DialogPreviewElementsListMediator mNewItemsList;
    [SerializeField]
    private EventPreviewElementMediator mEventItemPanel;
    [SerializeField]
    private DialogNewsPageseIndicatorElement mPageIndicator;
    [SerializeField]
    private GameObject mEventTimerPanel;
    [SerializeField]
    private UILabel mPanelHeader;
    [SerializeField]
    private UILabel mNewsDateLabel;
    [SerializeField]
    private GameObject mUpdateInfoObject;
    [SerializeField]
    private UILabel mUpdateInfoLabel;
    [SerializeField]
    private UIScrollView mScrollView;
    [SerializeField] 
    private UILabel mEventTimerText;

    /// <summary>
    /// Holds one view per news page in page order; OnPageChange indexes it by page number.
    /// </summary>
    private List<NewsBannerItemView> banners = new List<NewsBannerItemView>();

    private int Page
    {
        get { return bannerScrollList.CurrentPage; }
    }

    private NewsType NewsType
    {
        // Only the setters do work; they receive values through the bindings in PrepareBindings.
        get { return default(NewsType); }
        set
        {
            // Exactly one of the three panels stays active, matching the type.
            mUpdateInfoObject.SetActive(value == global::NewsType.Text);
            mNewItemsList.gameObject.SetActive(value == global::NewsType.Pack);
            mEventItemPanel.gameObject.SetActive(value == global::NewsType.Event);

            switch (value)
            {
                case global::NewsType.Text:
                    break;
                case global::NewsType.Event:
                    ShowEvent();
                    break;
                case global::NewsType.Pack:
                    ShowPreviewItems();
                    break;
                default:
                    // Any value other than Text, Event or Pack throws here, after all three panels
                    // have already been hidden.
                    throw new ArgumentOutOfRangeException("value", value, null);
            }
        }
    }

    private string NewsText
    {
        get { return null; }
        set
        {
            mUpdateInfoLabel.text = value;
            // Long text is pinned to the top so it scrolls from its start; text that fits is
            // centered. The position is reset so the new text does not inherit the previous scroll
            // offset.
            mScrollView.contentPivot = mScrollView.shouldMoveVertically
                ? UIWidget.Pivot.Top
                : UIWidget.Pivot.Center;
            mScrollView.ResetPosition();
        }
    }
 
    private string EventTimer
    {
        get { return null; }
        set
        {
            // A null or empty timer hides the whole timer panel.
            mEventTimerPanel.gameObject.SetActive(!string.IsNullOrEmpty(value));
            mEventTimerText.text = value;
        }
    }

    private string PanelHeaderText
    {
        get { return null; }
        set { mPanelHeader.text = value; }
    }

    private string NewsDateText
    {
        get { return null; }
        set { mNewsDateLabel.text = value; }
    }

    public override ViewType ViewType
    {
        get { return global::ViewType.Dialog; }
    }

    #region Overrides

    public override void OnCreate()
    {
        base.OnCreate();

        Events.Map(closeButton.onClick, Close);

        bannerScrollList.onPageChanged += OnPageChange;
        mNewItemsList.OnItemSelected += OnItemSelectedHandler;
        // Dragging the preview list stops the carousel's automatic scrolling so the page does not
        // change under the user.
        mNewItemsList.OnDragStarted = () => { bannerScrollList.AutoScroll = false; };

        Events.Map(forwardButton.onClick, () => bannerScrollList.Next());
        Events.Map(backButton.onClick, () => bannerScrollList.Prev());

        // Banners must exist before ShowLastNews, because moving to a page triggers OnPageChange,
        // which indexes the banner list.
        CreateBanners();
        
        mPageIndicator.Init(ViewModel.CountNews, 0);
        ShowLastNews();

        NotificationCenter.DefaultCenter.AddObserver(this, typeof(ITimeRangedEventListener));
    }

    protected override void PrepareBindings()
    {
        base.PrepareBindings();

        Bind(() => NewsType, vm => vm.NewsType);
        Bind(() => EventTimer, vm => vm.EventTimer);
        Bind(() => NewsText, vm => vm.NewsText);
        Bind(() => NewsDateText, vm => vm.NewsDateText);
        Bind(() => PanelHeaderText, vm => vm.PanelHeaderText);
    }

    #endregion

    private void CreateBanners()
    {
        var bannerItems = ViewModel.CreateBannersItemVm();
        banners = bannerItems.Select(
            t => Use<IGuiManager>().CreateView<NewsBannerItemView>(bannerScrollList.gameObject, null, t)).ToList();
    }

    private void ShowLastNews()
    {
        // With no active news the dialog closes instead of showing an empty carousel.
        if (!ViewModel.HasActiveNews)
        {
            Close();
            return;
        }

        var lastNews = ViewModel.FirstShowPage;
        mPageIndicator.SetPage(lastNews);
        ViewModel.SelectNews(lastNews);
        bannerScrollList.Goto(lastNews);
        UpdateControls();
    }

    

    private void UpdateControls()
    {
        backButton.isEnabled = Page > 0;
        // With 3 news items, page 2 disables forward and page 0 disables back.
        forwardButton.isEnabled = Page < ViewModel.CountNews-1;
    }

    private void ShowPreviewItems()
    {
        List<DialogPreviewElementsListMediator.PreviewElementItem> itemsToShow = ViewModel.GetPreviewItemsDefs();
        mNewItemsList.Init(itemsToShow);
    }

    private void ShowEvent()
    {
        NewsBannerDefinition curNews = ViewModel.CurrentNews;
        var event1 = DataCenter.Definitions.Events[curNews.EventId];
        mEventItemPanel.Init(DataCenter, QuestHintAction, event1, curNews);
    }

    private void OnPageChange(int page)
    {
        mPageIndicator.SetPage(page);
        ViewModel.SelectNews(page);

        // Images load for the current page and its direct neighbours only; on page 0 of 3, banners
        // 0 and 1 load.
        banners[page].LoadImage();
        if (page - 1 >= 0) banners[page - 1].LoadImage();
        if (page + 1 < banners.Count) banners[page + 1].LoadImage();

        UpdateControls();
    }

    private void OnItemSelectedHandler(ObjectDefinition definition)
    {
        var isWindowDialog = true;
        int currentCount, maxCount;
        bool isWindow = ViewModel.GetMaxCountForElement(definition, out currentCount, out maxCount);

        // When the player already has the maximum count, the existing objects of that type are
        // shown on the map instead of offering a purchase.
        if (isWindow && currentCount == maxCount)
        {
            var query = new ObjectViewQuery();
            query.GetMapObjects().WithMapItemType(definition.TypeId);
            QuestHintAction.Pool.ShowMapObjectView(query.Result);
            isWindowDialog = false;
        }
        else if (definition is IslandDefinition)
        {
            var ids = DataCenter.ModelsPool.GetItemsIdByType(definition.TypeId);
            if (ids.Count != 0)
            {
                var model = DataCenter.ModelsPool.GetObjectModel(ids[0]);
                // For an island whose first model has state id 2, the camera moves to the island's
                // 2D position, mapped to x and z at height 0, instead of opening the market.
                if (model.StateId == 2)
                {
                    var pos = (definition as IslandDefinition).Position;
                    GameCamera.MoveTo(new Vector3(pos.x, 0.0f, pos.y));
                    isWindowDialog = false;
                }
            }
        }

        if (isWindowDialog)
        {
            var dialog = Use<IGuiManager>().ShowDialog<DialogMarketMediatorBase>();
            dialog.Init(definition.Category, definition.Filter, definition.TypeId, true, true);
        }

        // The news dialog closes in every branch, after any follow-up view has been opened.
        Close();
    }

    public void Notify(NotificationCenter.Notification notification)
    {
        // Any notification opens a new news dialog and closes this one, so it is rebuilt from
        // current data.
        Use<IGuiManager>().CreateView<DialogNewsMediator>();
        Close();
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        // Unregisters the same observer type that OnCreate registered.
        NotificationCenter.DefaultCenter.RemoveObserver(this, typeof(ITimeRangedEventListener));
    }
}
