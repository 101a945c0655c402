/*
 * Drives one row of the cross-promo offers list: the offer's countdown, an accept or go-to button,
 * and a dot animation while an accept request is pending. Setting Offer restarts the timers,
 * clears the waiting state and re-raises every bound property. AcceptOffer sends the request
 * through ICrossPromo and marks the row as waiting. Availability changes are passed up to a parent
 * PromoOffersDialogViewModel, which re-raises them as its own event. The timers service calls back
 * once when the time left runs out, and two more callbacks run on a 500 interval to refresh the
 * countdown and the dots.
 */
using System.Linq;
using System.Linq.Expressions;
using Assets.Scripts.Gui.CrossPromo;
using Assets.Scripts.Infrastracture.Services;
using DebugLogs;

namespace Assets.Scripts.GameData.ViewModels
{
    class PromoOfferElementViewModel : ViewModelBase
    {
        private int _dotsCount;
        private bool _isWaitingResponse;
        private Offer _offer;
        private Captions _captions;

        public PromoOfferElementViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
        {
        }

        /// <summary>
        /// The setter is private. Only a real change raises ButtonText, because the button shows
        /// dots instead of a caption while waiting. Callers raise IsWaitingResponse itself
        /// separately.
        /// </summary>
        public bool IsWaitingResponse
        {
            get { return _isWaitingResponse; }
            private set
            {
                if (_isWaitingResponse != value)
                {
                    _isWaitingResponse = value;
                    PropertyChanged(() => ButtonText);
                }
            }
        }

        public Captions Captions
        {
            get { return _captions; }
            set
            {
                _captions = value;
                PropertyChanged(() => Captions);
                InvalidateAcceptDependency();
            }
        }

        public Offer Offer
        {
            get
            {
                return _offer;
            }
            set
            {
                _offer = value;

                // The expiry callback is scheduled from this offer's time left, so the timers are
                // rebuilt for each new offer.
                RecreateTimers();
                // A new offer clears any pending accept, for example when the dialog hands back
                // the offer that came with an accept response.
                IsWaitingResponse = false;
                Invalidate();
            }
        }

        public string TimerText
        {
            get
            {
                var timeLeft = GetTimeLeft();
                // Gives empty text once the time is used up, so 0 or a negative value shows
                // nothing. Any positive value is formatted by ToolHelper.
                return timeLeft > 0 ? ToolHelper.StringifyTime(timeLeft, ToolHelper.SHORT_TIME_SCHEMA, 2) : string.Empty;
            }
        }

        public bool IsAvailable
        {
            get
            {
                return Use<ICrossPromo>().IsAvailable(Offer);
            }
        }

        private double GetTimeLeft()
        {
            return Use<ICrossPromo>().GetTimeLeft(Offer);
        }

        public bool IsAccepted
        {
            get
            {
                return Offer.Status == OfferStatus.Accepted;
            }
        }

        public string ButtonText
        {
            get
            {
                if (IsWaitingResponse)
                {
                    // OnLoadingTick cycles _dotsCount through 0 to 3, so the text runs "", ".",
                    // "..", "..." and then repeats.
                    return new string('.', _dotsCount);
                }

                if (IsAccepted)
                {
                    return Captions.ButtonGoTo;
                }

                return Captions.ButtonAccept;
            }
        }

        public ColoredButton.ButtonColors ButtonColor
        {
            get { return IsAccepted ? ColoredButton.ButtonColors.GREEN : ColoredButton.ButtonColors.ORANGE; }
        }

        public void AcceptOffer()
        {
            // The request is sent at most once: an accepted offer or a pending response skips it.
            // IsWaitingResponse is raised here because its setter only raises ButtonText.
            if (!IsAccepted && !IsWaitingResponse)
            {
                Use<ICrossPromo>().AcceptOffer(Offer);
                IsWaitingResponse = true;
                PropertyChanged(() => IsWaitingResponse);
            }

            // Runs on every click, whether or not a request was just sent.
            Use<ICrossPromo>().GoToEmployer(Offer);
        }

        public void Invalidate()
        {
            PropertyChanged(() => Offer);
            PropertyChanged(() => Captions);

            InvalidateAcceptDependency();

            PropertyChanged(() => IsWaitingResponse);
        }

        private void InvalidateAcceptDependency()
        {
            PropertyChanged(() => IsAccepted);
            PropertyChanged(() => ButtonColor);
            PropertyChanged(() => ButtonText);
            PropertyChanged(() => TimerText);

            AvailabilityChanged();
        }

        private void AvailabilityChanged()
        {
            PropertyChanged(() => IsAvailable);

            // Only the first parent of the dialog type is told. With no such parent, the change is
            // raised only on this element.
            var promoOffersDialogViewModel = Parents.OfType<PromoOffersDialogViewModel>().FirstOrDefault();
            if (promoOffersDialogViewModel != null)
            {
                promoOffersDialogViewModel.OnElementsAvailabilityChanged(this);   
            }
        }

        private void RecreateTimers()
        {
            // Releases any timers held for this view model before the new subscriptions are made.
            Use<ITimersService>().TryRelease(this, null);
            
            // GetTimeLeft reads Offer, so Offer must already be assigned when this runs.
            Use<ITimersService>().Subscribe(GetTimeLeft(), OnTimeLeft, true);
            Use<ITimersService>().Subscribe(500d, OnTick, false);
            Use<ITimersService>().Subscribe(500d, OnLoadingTick, false);
        }

        private void OnLoadingTick()
        {
            if (!IsWaitingResponse)
            {
                return;
            }

            _dotsCount++;
            // Wraps the counter; for example, 3 becomes 4 and then 0.
            _dotsCount %= 4;

            PropertyChanged(() => ButtonText);
        }

        private void OnTimeLeft()
        {
            AvailabilityChanged();
        }

        private void OnTick()
        {
            PropertyChanged(() => TimerText);
        }
    }
}
