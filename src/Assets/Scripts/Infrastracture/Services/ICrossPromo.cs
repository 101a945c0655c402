/*
 * Contract for a cross-promotion service. It requests and keeps a Status, holds lists of available
 * and received offers, and lets the player accept an offer, go to its payer or employer, send
 * events and claim rewards. Events report a received status, a finished offer, and an accept
 * response together with its offer.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;


namespace Assets.Scripts.Infrastracture.Services
{
    public interface ICrossPromo : IServiceBase
    {
        event Action<Offer> OnSomeOfferDone;
        event Action<Status> OnStatusRecieved;
        event Action<AcceptOfferResponse, Offer> OnAcceptOfferRecieved;

        void SubscribeQuests();
        void RequestStatus(Action<Status> callComplete);
        Status Status { get; }
        List<Offer> AvailableTasks { get; }
        List<Offer> ReceivedOffers { get; }
        bool HasOffersToShow { get; }
        double MinimumTimeLeft { get; }
        void AcceptOffer(Offer offer);
        void SendEvent(int eventId);
        void GoToPayer(Offer offer);
        void GoToEmployer(Offer offer);
        void ClaimRewards();
        double GetTimeLeft(Offer offer);
        bool IsAvailable(Offer offer);
        void WhenStatusRecieved(Action<Status> action);
        void Clear();
    }
}
