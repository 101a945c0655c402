/*
 * Screen-level view that reacts to ad playback. While an ad is showing it holds a wait dialog;
 * when the ad finishes it removes that dialog and, if the ad failed, shows an OK dialog. Both
 * values come from UnityAdsViewModel through bindings, so the view holds no ad logic of its own.
 */
using System.Linq.Expressions;
using Garsatia;
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityAds;

namespace Assets.Scripts.Gui.Dialog
{
    [PlatformSpecificView(RunPlatform.Develop|RunPlatform.Android|RunPlatform.iOS|RunPlatform.Amazon|RunPlatform.Web, typeof(UnityAdsView), "UnityAdsView")]
    internal class UnityAdsView : ViewBaseForViewModel<UnityAdsViewModel>
    {
        private DialogWaitMediator _waitDialog;
        private AdShowResult _adShowResult;

        public UnityAdsView()
        {

        }

        #region Service Handlers

        private bool EnableBlocker
        {
            get { return _waitDialog != null; }
            set
            {
                // Opens the wait dialog only if none is held, so repeated true values do not stack
                // dialogs.
                if (value && _waitDialog == null)
                {
                    _waitDialog = Use<IGuiManager>()
                        .ShowDialog<DialogWaitMediator>();
                    _waitDialog.Init(Locale.Get("ads_blocker_text"));
                }
                else if (!value && _waitDialog != null)
                {
                    // The held reference is cleared after closing, so the getter reports
                    // the blocker as off.
                    _waitDialog.Close();
                    _waitDialog = null;
                }
            }
        }

        private AdShowResult AdShowResult
        {
            get { return _adShowResult; }
            set
            {
                _adShowResult = value;
                // The result is stored even without an ad definition, but no dialog is shown for
                // it.
                if (value.AdDefinition == null) return;
                if (value.IsFailed)
                {
                    // The failure dialog is created as a view under this object's gameObject
                    // rather than through ShowDialog.
                    Use<IGuiManager>()
                        .CreateView<DialogYesNoMediator>(gameObject)
                        .InitOK(Locale.Get("ads_unavailable_title"), Locale.Get("ads_unavailable_description"), "close");
                }
            }
        }

        #endregion

        #region Garsatia.Gui.ViewBaseForViewModel

        protected override void PrepareBindings()
        {
            Bind(() => AdShowResult, vm => vm.AdShowResult);
            Bind(() => EnableBlocker, vm => vm.EnableBlocker);
        }

        public override ViewType ViewType
        {
            get { return ViewType.Screen; }
        }

        #endregion
    }
}
