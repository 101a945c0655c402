/*
 * Client for the cross-promotion offer server. Every request is a form POST built from BaseFields
 * (or from MappingAttribute for events) and sent through Post. The last Status received is kept in
 * memory. RequestStatus replaces it and stamps the local time; GetTimeLeft counts down from that
 * stamp, and IsAvailable and every derived list read through it. Once SubscribeQuests has run, a
 * completed quest that matches an open task of an available offer sends an event, and the reply
 * marks the task and may mark the offer done. AcceptOffer and ClaimRewards change offers in place
 * only when the server answers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Newtonsoft.Json;
using UnityEngine;

namespace Assets.Scripts.Infrastracture.Services
{
    /// <summary>
    /// Cross-promotion client. Without offer_url in the config no request is made and every status
    /// request is answered at once with an empty status.
    /// </summary>
    public class CrossPromo : ServiceBase, ICrossPromo
    {
        public event Action<Offer> OnSomeOfferDone;
        public event Action<Status> OnStatusRecieved;
        public event Action<AcceptOfferResponse, Offer> OnAcceptOfferRecieved;

        /// <summary>
        /// Null before the first SetStatus and after Clear; readers then see an empty offer list.
        /// </summary>
        private Status _status;
        // Local time the status arrived; offer time_left counts from it.
        private double _statusTime;
        private QuestModel _questModel;

        public Status Status { get { return _status; } }

        public List<Offer> ReceivedOffers
        {
            // With no status this is a new empty list each time, so adding to it changes nothing
            // stored. Otherwise it is the live list.
            get { return _status == null || _status.Offers == null ? new List<Offer>() : _status.Offers; }
        }

        /// <summary>
        /// Offers with tasks still to be done in this game.
        /// </summary>
        public List<Offer> AvailableTasks
        {
            get { return ReceivedOffers.Where(p => IsAvailable(p) && p.Tasks != null && p.Tasks.Any(t => !t.Completed)).ToList(); }
        }

        public bool HasOffersToShow
        {
            get { return ReceivedOffers.Any(IsAvailable); }
        }

        public double MinimumTimeLeft
        {
            get
            {
                List<Offer> offers = ReceivedOffers.Where(IsAvailable).ToList();
                // 0 when no offer is available, otherwise the smallest remaining time in
                // TimeProvider units.
                return offers.Count == 0 ? 0 : offers.Min(p => GetTimeLeft(p));
            }
        }

        public double GetTimeLeft(Offer offer)
        {
            // Example: time_left 600 received at time 1000 and read at 1250 leaves 350. Read at
            // 1700, it is clamped to 0.
            double left = offer.TimeLeft - (TimeProvider.Instance.GetTime() - _statusTime);
            return left > 0 ? left : 0;
        }

        public bool IsAvailable(Offer offer)
        {
            // Only created or accepted offers with time left count, so done or expired offers drop
            // out of every list that filters on this.
            return (offer.Status == OfferStatus.Created || offer.Status == OfferStatus.Accepted) && GetTimeLeft(offer) > 0;
        }

        public void Clear()
        {
            _status = null;
            _statusTime = 0;
        }

        public void SubscribeQuests()
        {
            QuestModel questModel = Use<IDataCenter>().QuestModel;
            // Subscribing again to the same model does nothing, so the handler is never attached
            // twice. A new model takes the handler over from the old one.
            if (_questModel == questModel)
            {
                return;
            }
            if (_questModel != null)
            {
                _questModel.OnStateCompleted -= OnQuestCompleted;
            }
            _questModel = questModel;
            if (_questModel != null)
            {
                _questModel.OnStateCompleted += OnQuestCompleted;
            }
        }

        private void OnQuestCompleted(QuestModel.Quest quest)
        {
            foreach (Offer offer in ReceivedOffers.Where(IsAvailable).ToList())
            {
                if (offer.Tasks == null)
                {
                    continue;
                }
                // Every open task for this quest sends an event. The task stays open until
                // OnEventSent marks it on the server's reply.
                foreach (PromoTask task in offer.Tasks.Where(t => !t.Completed && t.QuestId == quest.Id))
                {
                    SendEvent(task.ID);
                }
            }
        }

        public void RequestStatus(Action<Status> callComplete)
        {
            if (string.IsNullOrEmpty(Use<IConfig>().OffersUrl))
            {
                // Still goes through SetStatus, so callers and OnStatusRecieved subscribers are
                // answered at once with no request.
                SetStatus(new Status { Offers = new List<Offer>() }, callComplete);
                return;
            }
            // The error callback also reports an empty status, so callComplete runs when the
            // request fails too.
            Post(BaseFields("get_status"), json => SetStatus(JsonConvert.DeserializeObject<Status>(json), callComplete),
                () => SetStatus(new Status { Offers = new List<Offer>() }, callComplete));
        }

        private void SetStatus(Status status, Action<Status> callComplete)
        {
            // A missing offers list is replaced by an empty one, so the code that reads it needs
            // no null test.
            if (status.Offers == null)
            {
                status.Offers = new List<Offer>();
            }
            foreach (Offer offer in status.Offers)
            {
                // Each offer gets a link back to the status it arrived in.
                offer.ParentStatus = status;
            }
            _status = status;
            // Stamped after parsing; every offer's time_left counts from this moment.
            _statusTime = TimeProvider.Instance.GetTime();
            if (callComplete != null)
            {
                // The caller's callback runs before the general event subscribers.
                callComplete(status);
            }
            if (OnStatusRecieved != null)
            {
                OnStatusRecieved(status);
            }
        }

        public void WhenStatusRecieved(Action<Status> action)
        {
            // With a status already cached, the action runs at once and nothing is subscribed.
            if (_status != null)
            {
                action(_status);
                return;
            }
            // Declared first so the lambda can refer to itself to unsubscribe. It then runs for
            // the next status only.
            Action<Status> once = null;
            once = status =>
            {
                OnStatusRecieved -= once;
                action(status);
            };
            OnStatusRecieved += once;
        }

        public void AcceptOffer(Offer offer)
        {
            if (string.IsNullOrEmpty(Use<IConfig>().OffersUrl))
            {
                return;
            }
            Dictionary<string, string> fields = BaseFields("accept_offer");
            fields["offer_id"] = offer.ID.ToString();
            Post(fields, json =>
            {
                // The offer becomes Accepted only on a successful reply. Errors leave it unchanged
                // and raise nothing.
                offer.Status = OfferStatus.Accepted;
                if (OnAcceptOfferRecieved != null)
                {
                    OnAcceptOfferRecieved(JsonConvert.DeserializeObject<AcceptOfferResponse>(json), offer);
                }
            }, null);
        }

        /// <summary>
        /// Reports a finished task; the reply names the offer and its new status.
        /// </summary>
        public void SendEvent(int eventId)
        {
            IConfig config = Use<IConfig>();
            if (string.IsNullOrEmpty(config.OffersUrl))
            {
                return;
            }
            SendEventParams request = new SendEventParams
            {
                UserId = config.UserHybridId,
                Social = config.OfferSocialPlatform,
                PrivateKey = config.OfferKey,
                EventId = eventId.ToString(),
                Locale = config.GetLanguageShortcut(),
                Level = Use<IDataCenter>().PlayerModel.Level.ToString()
            };
            // Form field names come from MappingAttribute on SendEventParams, not from BaseFields,
            // and each value is turned into text with ToString.
            Dictionary<string, string> fields = MappingAttribute.CollectValues(request).ToDictionary(p => p.Key, p => p.Value.ToString());
            Post(fields, json => OnEventSent(eventId, JsonConvert.DeserializeObject<Dictionary<string, object>>(json)), null);
        }

        private void OnEventSent(int eventId, Dictionary<string, object> answer)
        {
            if (answer == null || !answer.ContainsKey("offer_id"))
            {
                return;
            }
            // Convert.ToInt32 accepts either the number or the numeric string the JSON reply
            // yields.
            int offerId = Convert.ToInt32(answer["offer_id"]);
            Offer offer = ReceivedOffers.FirstOrDefault(p => p.ID == offerId);
            if (offer == null)
            {
                return;
            }
            // Only the reported task is marked; the offer's other tasks keep their state. A null
            // task list is treated as empty.
            foreach (PromoTask task in offer.Tasks ?? new List<PromoTask>())
            {
                if (task.ID == eventId)
                {
                    task.Completed = true;
                }
            }
            object status;
            // Done is reported once: an offer that is already Done raises no second
            // OnSomeOfferDone.
            if (answer.TryGetValue("user_offer_status", out status) && Convert.ToString(status) == "done" && offer.Status != OfferStatus.Done)
            {
                offer.Status = OfferStatus.Done;
                if (OnSomeOfferDone != null)
                {
                    OnSomeOfferDone(offer);
                }
            }
        }

        public void GoToPayer(Offer offer)
        {
            if (!string.IsNullOrEmpty(offer.BackLink))
            {
                Application.OpenURL(offer.BackLink);
            }
        }

        public void GoToEmployer(Offer offer)
        {
            if (!string.IsNullOrEmpty(offer.StartLink))
            {
                Application.OpenURL(offer.StartLink);
            }
        }

        /// <summary>
        /// Rewards of done offers come back through the game server (DialogPromoReward); here each
        /// done offer is reported once so the promo server can hand them over.
        /// </summary>
        public void ClaimRewards()
        {
            if (string.IsNullOrEmpty(Use<IConfig>().OffersUrl))
            {
                return;
            }
            // Claims only done offers that still have an unclaimed reward. ToList takes a snapshot
            // before any request goes out.
            foreach (Offer offer in ReceivedOffers.Where(p => p.Status == OfferStatus.Done && p.Rewards != null && p.Rewards.Any(r => !r.Completed)).ToList())
            {
                Dictionary<string, string> fields = BaseFields("claim_rewards");
                fields["offer_id"] = offer.ID.ToString();
                Post(fields, json =>
                {
                    // A successful reply marks every reward of the offer, so the next ClaimRewards
                    // skips that offer.
                    foreach (PromoReward reward in offer.Rewards)
                    {
                        reward.Completed = true;
                    }
                }, null);
            }
        }

        /// <summary>
        /// The fields every action shares: the action name, the user's hybrid id, the social
        /// platform, the key, the locale, and the player level under "l".
        /// </summary>
        private Dictionary<string, string> BaseFields(string action)
        {
            IConfig config = Use<IConfig>();
            return new Dictionary<string, string>
            {
                { "action", action },
                { "uid", config.UserHybridId },
                { "social", config.OfferSocialPlatform },
                { "key", config.OfferKey },
                { "locale", config.GetLanguageShortcut() },
                { "l", Use<IDataCenter>().PlayerModel.Level.ToString() }
            };
        }

        private void Post(Dictionary<string, string> fields, Action<string> onSuccess, Action onError)
        {
            // Every request posts to the same offer_url. The action field tells requests apart,
            // and the loader is tagged with it too.
            HTTPRequest request = new HTTPRequest(Use<IConfig>().OffersUrl, fields, Container);
            JSONLoader loader = new JSONLoader(Use<IConfig>().Factory);
            // The raw response text goes to onSuccess unparsed, and each caller deserializes its
            // own shape.
            loader.OnComplete += l => onSuccess(l.RawData);
            loader.OnError += l =>
            {
                DebugLogs.D.Log("CrossPromo", "request failed: " + fields["action"]);
                if (onError != null)
                {
                    onError();
                }
            };
            loader.Load(request.ToWebRequest(), fields["action"]);
        }
    }
}
