/*
 * Adds bindings for title, background sprite, effect style, icon, time colour and tournament
 * reward count on top of the three that the base class registers. It also exposes the title
 * label's vertical position as an integer.
 */
using System.Linq.Expressions;


namespace Assets.Scripts.Gui.Dialog
{
    internal class GridTimerButtonMediator<T> : TimerButtonMediatorBase<T> where T : TimerButtonViewModel
    {
        #region Bindings

        protected override void PrepareBindings()
        {
            base.PrepareBindings();
            Bind(() => Title, vm => vm.Title);
            Bind(() => BackgroundSpriteName, vm => vm.BackgroundSpriteName);
            Bind(() => EffectStyle, vm => vm.EffectStyle);
            Bind(() => IconInfo, vm => vm.IconInfo);
            Bind(() => TimeColor, vm => vm.TimeColor);
            Bind(() => TournamentRewardCounts, vm => vm.TournamentRewardCounts);
        }
        public int LabelOffset
        {
            get { return (int) _titleLabel.transform.localPosition.y; }
            set
            {
                // localPosition is a struct, so the copy is changed and then written back. Setting
                // y on the returned value alone would not move the label.
                var localPosition = _titleLabel.transform.localPosition;
                localPosition.y = value;
                _titleLabel.transform.localPosition = localPosition;
            }
        }
        #endregion
    }
}
