/*
 * Debug immediate-mode GUI that lists cross-promo offers as buttons and opens promo dialogs for
 * the one clicked. OnGUI draws inside a fixed area. It first draws a "+" button for each received
 * offer, which opens the reward dialog in front with test reward data. It then draws a ">" button
 * for each available task, which queues the task-complete dialog. The cross-promo service is
 * resolved from the container on every access of CrossPromo.
 */
using System.Linq;

using UnityEngine;

using Assets.Scripts.Gui.CrossPromo;
using Assets.Scripts.Rewards;

namespace Assets.Scripts.Infrastracture.Services
{
    public class TestCrossPromoUi : ViewBase
    {
        /// <summary>
        /// Screen rectangle in pixels: offset 10,10 from the top-left, 300 wide and 600 tall.
        /// </summary>
        Rect _rect = new Rect(10, 10, 300, 600);

        public ICrossPromo CrossPromo { get { return _container.Use<ICrossPromo>(); } }

        public void OnGUI()
        {
            GUILayout.BeginArea(_rect);

            DrawOffers();
            DrawTasks();

            GUILayout.EndArea();
        }

        void DrawOffers()
        {
            foreach (var offer in CrossPromo.ReceivedOffers)
            {
                if (GUILayout.Button("+" + OfferToString(offer)))
                {
                    // The dialog is shown first and its view model is filled afterwards; the task
                    // dialog below instead fills its view model in the callback passed to
                    // ShowDialog.
                    var dialog = this.Use<IGuiManager>().ShowDialog<PromoRewardDialogMediator>(null, null, ShowMethod.AddFront, null);
                    dialog.ViewModel.Offer = offer;
                    dialog.ViewModel.RecievedRewardsData = RecievedRewardsData.GetTestReceivedRewardsData(_container.Use<IDataCenter>());
                }
            }
        }

        void DrawTasks()
        {
            foreach (var offer in CrossPromo.AvailableTasks)
            {
                if (GUILayout.Button(">" + OfferToString(offer)))
                {
                    this.Use<IGuiManager>().ShowDialog<PromoTaskCompleteDialogMediator>(null, null, ShowMethod.Queued, dialog =>
                    {
                        dialog.ViewModel.Offer = offer;
                    });
                }
            }
        }

        string OfferToString(Offer offer)
        {
            // Builds a label such as Gems-7:<status>|T:1,2 R:3 from the reward title, offer id,
            // status, task ids and reward ids; Tasks and Rewards must not be null, since Select
            // throws on a null source.
            return string.Format("{0}-{1}:{2}|T:{3} R:{4}", offer.RewardTitle, offer.ID, offer.Status,
                string.Join(",", offer.Tasks.Select(p => p.ID.ToString()).ToArray()),
                string.Join(",", offer.Rewards.Select(p => p.ID.ToString()).ToArray()));
        }

        public override ViewType ViewType
        {
            get { return global::ViewType.Dialog; }
        }
    }
}
