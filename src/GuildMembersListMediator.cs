/*
 * Shows the guild member list in a vertical carousel, with a loading indicator until the list view
 * model reports it is ready. IsReady is bound to UpdateElements, so each change fills the carousel
 * with the current Data, or with nothing, and scrolls back to the first item. Each item is built
 * as its own row view with a child view model from the list.
 */
using UnityEngine;

[Garsatia.Gui.PlatformSpecificView(Garsatia.Core.Config.RunPlatform.Develop | Garsatia.Core.Config.RunPlatform.Android | Garsatia.Core.Config.RunPlatform.iOS | Garsatia.Core.Config.RunPlatform.Amazon | Garsatia.Core.Config.RunPlatform.Wp, typeof(GuildMembersListMediator), "DialogGuilds")]
public class GuildMembersListMediator : ViewBaseForViewModel<GuildMembersListViewModel>, ICarouselItemFactory<MemberData> {

	[SerializeField]
	UIScrollView ScrollView;
	[SerializeField]
	UIGrid Grid;
    [SerializeField]
    GameObject Trobber;

    protected CarouselHandler<MemberData> _carouselHandler;

    bool _updateElements;

    public override ViewType ViewType {
		get { return global::ViewType.ChildComponent; }
	}

    /// <summary>
    /// The carousel is created lazily, only once, on the first IsReady update.
    /// </summary>
    void CreateCarousel() { 
        if (_carouselHandler != null)
            return;
        _carouselHandler = new CarouselHandler<MemberData>(ScrollView, Grid, this, false, true);
		_carouselHandler.ScrollType = ScrollType.Vertical;


        _carouselHandler.ReverseDirection = true;
		_carouselHandler.AlignIfFits = CarouselAlign.START;
    }

    protected override void PrepareBindings() {
        Bind(() => UpdateElements, vm => vm.IsReady);
    }

    public bool UpdateElements {
        get { return _updateElements; }
        set {
            _updateElements = value;
            CreateCarousel();
            // The loading indicator shows only while the data is not ready.
            Trobber.SetActive(!value);
            if (value)
                _carouselHandler.SetItems(ViewModel.Data.ToArray(), true);
            else
                _carouselHandler.SetItems(new MemberData[0], true);
            // Return to the first element after each rebuild, so the scroll position is not left
            // past a shorter list.
            _carouselHandler.GotoElement(0, 0, 0);
        }
    }

    public ICarouselItem<MemberData> CreateElementMediator(GameObject parent, MemberData item, GameObject pref = null) {
        return Use<IGuiManager>().CreateView<GuildMemberScrollElementMediator>(parent, null, ViewModel.CreateElementViewModel(item));
    }
}
