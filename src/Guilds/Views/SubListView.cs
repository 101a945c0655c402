/*
 * Turns a SubListVMBase's ViewModels list into Unity child views under ContentTransform.
 * PrepareBindings hooks list additions, removals and sorts to CreateView, RemoveView and
 * SortViews. Each created view is tracked by its view model so it can be destroyed later. After a
 * sort, each view's sibling order follows its view model's index, and an optional NoItemsLabel is
 * shown only while the list is empty.
 */
using System;
using System.Collections.Generic;
using Garsatia.Gui;
using UnityEngine;

namespace Guilds.Views
{
    public abstract class SubListView<T, TViewModel, TView> : ViewBaseForViewModel<T>
        where T : SubListVMBase<TViewModel>
        where TViewModel : ViewModelBase
        where TView : ViewBaseForViewModel<TViewModel>
    {
        private readonly Dictionary<TViewModel, TView> _views = new Dictionary<TViewModel, TView>();

        protected SubListView()
        {
        }

        public virtual GameObject NoItemsLabel => null;

        public abstract Transform ContentTransform { get; }

        public override ViewType ViewType
        {
            get { return ViewType.Dialog; }
        }

        protected override void PrepareBindings()
        {
            BindList<TViewModel>(vm => vm.ViewModels, CreateView, RemoveView, SortViews);
        }

        /// <summary>
        /// Views are ordered by setting each one's sibling index to its view model's position in
        /// the list. The empty label is refreshed here because every add is followed by a sort.
        /// </summary>
        private void SortViews(Func<TViewModel, int> indexOf)
        {
            UpdateNoItemsLabel();
            foreach (var view in _views)
            {
                view.Value.transform.SetSiblingIndex(indexOf(view.Value.ViewModel));
            }
        }

        private void CreateView(int index, TViewModel viewModel)
        {
            var view = Use<IGuiManager>().CreateView<TView>(ContentTransform.gameObject, null, viewModel);
            _views.Add(viewModel, view);
            EnableOnceLateUpdateCall();
        }

        /// <summary>
        /// By the time this runs, the view model has already left ViewModels. The empty-label check
        /// therefore sees the count after removal: removing the last item gives 0 and shows the
        /// label.
        /// </summary>
        private void RemoveView(int index, TViewModel viewModel)
        {
            UpdateNoItemsLabel();
            TView view;
            if (_views.TryGetValue(viewModel, out view))
            {
                _views.Remove(viewModel);
                Destroy(view.gameObject);
            }
            EnableOnceLateUpdateCall();
        }

        private void UpdateNoItemsLabel()
        {
            if (NoItemsLabel != null)
            {
                NoItemsLabel.gameObject.SetActive(ViewModel.ViewModels.Count == 0);
            }
        }
    }

    public abstract class SubListVMBase<TViewModel> : ViewModelBase
        where TViewModel : ViewModelBase
    {
        public SubListVMBase(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
        {
        }

        public abstract IList<TViewModel> ViewModels { get; }

        /// <summary>
        /// SubListVM sorts its child view models with this comparison, and the sort sets the order
        /// views appear in.
        /// </summary>
        protected abstract int CompareViewModels(TViewModel x, TViewModel y);
    }
}
