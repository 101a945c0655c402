/*
 * Shows found guilds in a vertical carousel and creates the carousel's items itself as its item
 * factory. Awake builds the carousel with an empty list. Guilds is bound to the view model's
 * FoundGuilds, and each change replaces the carousel's items and scrolls back to the first one.
 */
using System.Collections.Generic;
using System.Linq;
using Garsatia.Core.Config;
using Garsatia.Gui;
using Guilds.Models;
using UnityEngine;

[PlatformSpecificView(RunPlatform.Develop | RunPlatform.Android | RunPlatform.iOS | RunPlatform.Amazon | RunPlatform.Wp, typeof(GuildsListMediator), "GuildsList")]
public class GuildsListMediator : ViewBaseForViewModel<GuildsListViewModel>, ICarouselItemFactory<IGuildInfo>
{

    #region Serialized Fields
    [SerializeField] private UIScrollView _scrollView;
    [SerializeField] private UIGrid _grid;
    [SerializeField] private UIPanel _scrollViewPanel;

    #endregion

    public override ViewType ViewType { get { return ViewType.ChildComponent; }}


    public void SetScrollViewPanelClipRegion(Vector4 clipRegion)
    {
        _scrollViewPanel.baseClipRegion = clipRegion;
    }

    private void Awake()
    {
        InitializeCarouselHandler();
    }

    private void InitializeCarouselHandler()
    {
        // The Guilds setter uses this handler, so the handler must exist before the first bound
        // value arrives.
        _carouselHandler = new CarouselHandler<IGuildInfo>(_scrollView, _grid, this)
        { ScrollType = ScrollType.Vertical, ReverseDirection = true, AlignIfFits = CarouselAlign.START};
        
        _carouselHandler.SetItems(new IGuildInfo[0]);
    }

    protected override void PrepareBindings()
    {
        base.PrepareBindings();
        this.Bind(() => Guilds, vm => vm.FoundGuilds);
    }

    public IEnumerable<IGuildInfo> Guilds
    {
        get
        {
            return _guilds;
        }
        set
        {
            // The sequence is copied to an array once, so the carousel and the getter share one
            // snapshot.
            _guilds = value.ToArray();
            _carouselHandler.SetItems(_guilds);
            _carouselHandler.GotoElement(0, 0f, 0f);
        }
    }


    protected CarouselHandler<IGuildInfo> _carouselHandler;

    /// <summary>
    /// The carousel calls this for each guild, and every element gets its own child view model from
    /// CreateElementVm.
    /// </summary>
    public ICarouselItem<IGuildInfo> CreateElementMediator(GameObject parent, IGuildInfo item, GameObject pref = null)
    {
        var elementMediator =  Use<IGuiManager>().CreateView<GuildScrollElementMediator>(parent.gameObject,
            viewModel: ViewModel.CreateElementVm(item));    
        return elementMediator;
    }

    private IGuildInfo[] _guilds;
}
