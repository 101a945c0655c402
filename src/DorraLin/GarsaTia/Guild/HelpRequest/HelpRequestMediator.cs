/*
 * Builds the guild help-request dialog: on creation it wires the close and info buttons, and
 * creates one item view per HelpItems entry of the dialog view model. Each item view gets a child
 * HelpRequestItemViewModel that is already filled by SetItem and linked to the dialog model as
 * parent. After all rows exist, the grid is laid out and the scroll view reset. The dialog also
 * closes itself when the view model raises OnLostGuild.
 */
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;


namespace DorraLin.GarsaTia.Guild.HelpRequest
{
    [PlatformSpecificView(RunPlatform.Develop | RunPlatform.Android | RunPlatform.iOS | RunPlatform.Amazon | RunPlatform.Wp, typeof(HelpRequestMediator), "DialogGuildHelpRequest")]
    class HelpRequestMediator : ViewBaseForViewModel<HelpRequestViewModel>
    {
        private const string InfoTitleKey = "help_request_dialog_title";
        private const string InfoBodyKey = "help_request_dialog_info";

        [SerializeField]
        private UIButton _closeButton;

        [SerializeField]
        private UIButton _infoButton;

        [SerializeField]
        private UIGrid _itemsGrid;

        [SerializeField]
        private UIScrollView _scrollView;

        public override ViewType ViewType { get { return global::ViewType.Dialog; } }

        public override void OnCreate()
        {
            Events.Map(_closeButton.onClick, Close);
            Events.Map(_infoButton.onClick, () =>
            {
                var viewModel = Use<IGuiManager>().CreateView<DialogHelperInfoMediator>(gameObject, null, null);
                viewModel.Init(Use<ILocale>().GetString(InfoBodyKey), Use<ILocale>().GetString(InfoTitleKey));
            });

            // The grid is repositioned only after this loop, once every row view exists.
            foreach (var item in ViewModel.HelpItems)
            {
                var viewModel = CreateViewModelForHelpItem(item);
                Use<IGuiManager>().CreateView<HelpRequestItemMediator>(_itemsGrid.gameObject, null, viewModel);
            }
            PositionItemsOnGrid();
            // Reset after the layout so the scroll view starts from the laid-out content.
            _scrollView.ResetPosition();
        }

        protected override void PrepareBindings()
        {
            BindAction(Close, ViewModel.OnLostGuild);
        }

        private IViewModel CreateViewModelForHelpItem(Assets.Scripts.GameData.Definitions.GuildHelp.HelpRequestItemDefinition.Item item)
        {
            var item_VM = ViewModel.CreateChildViewModel<HelpRequestItemViewModel>();
            // Filled before the view is created, so the row view binds to a populated model.
            item_VM.SetItem(item);

            item_VM.Parents.Add(ViewModel);
            return item_VM;
        }

        private void PositionItemsOnGrid()
        {
            _itemsGrid.enabled = true;
            _itemsGrid.Reposition();
            // Repositions now and flags the grid to repeat the layout on its next update.
            _itemsGrid.repositionNow = true;
        }
    }
}
