/*
 * Scrolling list of guild announcements. It builds on SubListView with the row view model and row
 * mediator types, giving the layout transform as the parent for rows and _scrollNotItems as the
 * object for an empty list. Its one binding, ScrollViewLargeMode, picks a clip region that is
 * stored and then applied in OnOnceLateUpdate, along with a fresh layout pass.
 */
using Garsatia.Core.Config;
using Garsatia.Gui;
using Guilds.Models;
using Guilds.Models.Services;
using Guilds.SharedLogic;
using Guilds.Views;
using UnityEngine;

[PlatformSpecificView(RunPlatform.Develop | RunPlatform.Android | RunPlatform.iOS | RunPlatform.Amazon | RunPlatform.Wp, typeof(GuildEventsMediator), "DialogGuilds")]
public class GuildEventsMediator : SubListView<GuildEventsViewModel, GuildEventScrollElementViewModel, GuildEventScrollElementMediator>
{
    public GuildEventsMediator()
    {
    }

    #region View

    [SerializeField]
    private Layout _layout;

    [SerializeField]
    private UIScrollView _scrollView;

    [SerializeField]
    private GameObject _scrollNotItems;

    public override GameObject NoItemsLabel
    {
        get
        {
            return _scrollNotItems;
        }
    }

    public override Transform ContentTransform
    {
        get
        {
            return _layout.transform;
        }
    }

    public override ViewType ViewType
    {
        get
        {
            return ViewType.ChildComponent;
        }
    }

    protected override void PrepareBindings()
    {
        base.PrepareBindings();
        Bind(() => ScrollViewLargeMode, vm => vm.ScrollViewLargeMode);
    }

    public bool ScrollViewLargeMode
    {
        get
        {
            return _scrollViewLargeMode;
        }
        set
        {
            _scrollViewLargeMode = value;
            // NGUI baseClipRegion is (center x, center y, width, height). Large mode is 60 taller
            // (450 against 390), and both regions share the bottom edge at -280: -55-225 and
            // -85-195.
            if (value)
            {
                _deferredBaseClipRegion = new Vector4(0, -55, 600, 450);
            }
            else
            {
                _deferredBaseClipRegion = new Vector4(0, -85, 600, 390);
            }
        }
    }
    private bool _scrollViewLargeMode;
    private Vector4 _deferredBaseClipRegion;

    protected override void OnOnceLateUpdate()
    {
        // The clip region is set first, then the rows are reset and repositioned. ResetPosition
        // runs last, so the scroll offset uses the final content bounds.
        _scrollView.panel.baseClipRegion = _deferredBaseClipRegion;
        _layout.ResetElements();
        _layout.Reposition(true, 1);
        _scrollView.ResetPosition();
    }

    #endregion
}
