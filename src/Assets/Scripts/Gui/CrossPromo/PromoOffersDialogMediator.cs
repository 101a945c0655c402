/*
 * Shows the cross-promo offers dialog: its bindings set the window title from Captions and rebuild
 * one PromoOfferElementMediator per element view model inside the grid. When the view model
 * reports that element availability changed, InvalidateLayout repositions the grid. If the scroll
 * view has moved past the end of the now shorter content, it then springs the view back to the
 * top.
 */
using System.Linq.Expressions;

namespace Assets.Scripts.Gui.CrossPromo
{
    using System.Collections.Generic;

    using UnityEngine;

    using Assets.Scripts.GameData.ViewModels;

    using Garsatia.Gui;

    [PlatformSpecificView(Garsatia.Core.Config.RunPlatform.All, typeof(PromoOffersDialogMediator), "PromoOffersDialog")]
    internal class PromoOffersDialogMediator : ListViewBase<PromoOffersDialogViewModel, PromoOfferElementViewModel>
    {
        [SerializeField]
        private UILabel _titleLabel;
        [SerializeField]
        private Layout _grid;
        [SerializeField]
        private UIScrollView _scrollView;
        [SerializeField]
        private UIButton _closeButton;

        /// <summary>
        /// Slack, in scroll-view units, allowed between the scroll offset and the content height
        /// before the view springs back.
        /// </summary>
        private double _visibleSpaceHeight = 20;

        public override ViewType ViewType
        {
            get { return global::ViewType.Dialog; }
        }

        private void Start()
        {
            Events.Map(_closeButton.onClick, Close);
        }

        protected override void PrepareBindings()
        {
            Bind(() => Captions, p => p.Captions);
            Bind(() => ElementViewModels, vm => vm.ElementViewModels);

            ViewModel.ElementsAvailabilityChanged += InvalidateLayout;
        }

        private List<PromoOfferElementViewModel> ElementViewModels
        {
            get { return ViewModel.ElementViewModels; }
            set
            {
                RebuildElementViews<PromoOfferElementMediator>(_grid.gameObject, value);
            }
        }

        private Captions Captions
        {
            get { return ViewModel.Captions; }
            set
            {
                _titleLabel.text = value.OfferWindowTitle;
            }
        }

        private void InvalidateLayout()
        {
            _grid.Reposition();

            var contentBounds = NGUIMath.CalculateRelativeWidgetBounds(_grid.transform, false);

            // Example: content 300 high gives a limit of 280, so a scroll offset of 250 is left
            // alone while 290 triggers the spring.
            if (_scrollView.transform.localPosition.y <= contentBounds.size.y - _visibleSpaceHeight) return;

            var springPanel = _scrollView.GetComponent<SpringPanel>();
            if (springPanel == null)
            {
                springPanel = _scrollView.gameObject.AddComponent<SpringPanel>();
            }

            // An enabled spring is already moving, so its target is only set and started when it
            // is idle.
            if (!springPanel.enabled)
            {
                springPanel.target = Vector3.zero;
                springPanel.enabled = true;
            }
        }
    }
}
