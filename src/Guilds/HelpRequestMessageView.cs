/*
 * Shows a guild help request as a card with the requester's panel, a resource icon, a
 * given-of-requested progress bar and a help button, and animates the card in and out. Bound
 * properties come from the view model, except the resource icon, which is requested by name from
 * the resource storage and shown in a callback. A help click first checks the view model's
 * availability result and then either opens an OK dialog or asks the view model to send help. The
 * isHide flag links the animations to Data, so a card left hidden is reset when it gets new data.
 */
using System;
using Garsatia.Core.Config;
using Garsatia.Gui;
using GuildChat;
using GuildChat.uGUI;
using GuildChat.uGUI.Notifications;
using Guilds.Models;
using Guilds.Models.Messages.Chat;
using Guilds.Models.Services;
using Holoville.HOTween;
using uGUI;
using uGUI.Carousel;
using UnityEngine;
using UnityEngine.UI;

namespace Guilds
{
    [PlatformSpecificView(RunPlatform.All, typeof (HelpRequestMessageView), "HelpRequestMessage"), MediatorUgui]
    public class HelpRequestMessageView : MessageBaseView<HelpRequestMessageViewModel, HelpRequestMessage>, IAnimatedMessage
    {
        private Color activeColor = new Color32(100, 200, 200, 255);
        private Color inactiveColor = new Color32(57, 121, 121, 255);
        protected float animationDuration = 2f;

        #region ViewModel altering properties

        /// <summary>
        /// The data lives in the view model, not in the view.
        /// </summary>
        public override IData Data
        {
            get { return ViewModel.Data; }
            set
            {
                ViewModel.Data = value;
                // A card reused after the hide animation would still be shrunk and faded, so new
                // data restores its scale and color.
                if (isHide)
                    ResetAnimation();
            }
        }

        private UserId userId;

        public UserId UserId {
            get { return userId; }
            set {
                userId = value;
                userPanel.ViewModel.UserId = value;
                // Every requester shown here is marked as a member in the user panel.
                userPanel.ViewModel.IsMember = true;
            }
        }

        private string recourceIconName;

        public string RecourceIconName {
            get { return recourceIconName; }
            set {
                recourceIconName = value;
                // The image stays hidden until OnIconLoaded receives a texture, so the previous
                // icon is not shown in the meantime.
                spriteResource.gameObject.SetActive(false);
                Use <IResourceStorage>().Get<Texture>(value, this, OnIconLoaded, false);
            }
        }

        public bool AvtiveHelpButton {
            get { return btnHelp.gameObject.activeSelf; }
            set {
                btnHelp.gameObject.SetActive(value);
            }
        }

        private int progress;

        public int Progress {
            get { return progress; }
            set {
                progress = value;
                // The 1f makes the division floating point. With 3 given of 5 requested, the label
                // reads 3/5 and the bar gets 0.6, where integer division would give 0.
                progressLabel.text = value + "/" + ViewModel.MaxProgress;
                progressBar.Progress = 1f * value / ViewModel.MaxProgress;
            }
        }

        public bool BlockButtons {
            get { return !btnHelp.interactable; }
            set {
                btnHelp.interactable = !value;
            }
        }

        #endregion

        #region Unity Template

        [SerializeField] private GuildChat.uGUI.UserPanelView userPanel;

        [SerializeField] private Text progressLabel;

        [SerializeField] private Button btnHelp;

        [SerializeField] private ProgressBarSimple progressBar;

        [SerializeField] private RawImage spriteResource;
        [SerializeField] private Image background;


        protected bool deletingAnimationInProcess;

        #endregion
        #region Unity Events

        public override void OnCreate()
        {
            base.OnCreate();
            // Clicks go to TryHelp in this view, which checks availability before it involves the
            // view model's command.
            btnHelp.onClick.AddListener(TryHelp);
        }

        #endregion

        #region Binding Views

        protected override void PrepareBindings()
        {
            base.PrepareBindings();
            Bind(() => UserId, vm => vm.UserId);
            Bind(() => Progress, vm => vm.Progress);
            Bind(() => AvtiveHelpButton, vm => vm.AvtiveHelpButton);
            Bind(() => RecourceIconName, vm => vm.RecourceIconName);
            Bind(() => BlockButtons, vm => vm.BlockButtons);
        }

        #endregion

        private bool isHide = false;

        public void ResetAnimation()
        {
            isHide = false;
            // Kills tweens targeting this view's transform and background before the transform and
            // color are reset, so a running tween can't overwrite the reset.
            HOTween.Kill(this.gameObject.transform);
            HOTween.Kill(background);
            background.color = activeColor;
            RectTransform rectTransform = this.gameObject.transform as RectTransform;
            // Only the scale is reset here, and the pivot set by the animations is left as it is.
            rectTransform.localScale = Vector3.one;
        }

        public void StartShowAnimation()
        {
            isHide = false;
            HOTween.Kill(this.gameObject.transform);
            HOTween.Kill(background);
            background.color = activeColor;
            RectTransform rectTransform = this.gameObject.transform as RectTransform;
            rectTransform.pivot = new Vector2(0.5f, 0.5f);
            rectTransform.localScale = Vector3.zero;
            // The card grows from zero to full size around its centre after a short delay.
            HOTween.To(rectTransform, animationDuration, new TweenParms().Prop("localScale", Vector3.one).Delay(0.05f));
        }

        public void StartHideAnimation()
        {
            isHide = true;
            HOTween.Kill(this.gameObject.transform);
            HOTween.Kill(background);
            RectTransform rectTransform = this.gameObject.transform as RectTransform;
            rectTransform.pivot = new Vector2(0.5f, 0.5f);
            // The card shrinks to zero around its centre while the background fades to the
            // inactive color over the same duration.
            HOTween.To(rectTransform, animationDuration, new TweenParms().Prop("localScale", Vector3.zero).Delay(0.15f).OnComplete(() => isHide = true));
            HOTween.To(background, animationDuration, new TweenParms().Prop("color", inactiveColor));
        }

        public void TryHelp()
        {
            var result = ViewModel.HelpAvailabilityResult;

            // Checked before IsOk so a resource shortage gets its own dialog. The help button
            // stays visible in that case, so a click can reach this branch.
            if (result == Models.Services.ErrorCode.NotEnoughResources)
            {
                ShowNotEnoughResources();
                return;
            }

            if (!result.IsOk())
            {
                ShowUnavailableHelp();
                return;
            }

            ViewModel.TryHelp();
        }

        #region Action handlers

        private void OnIconLoaded(Texture tex)
        {
            // A null texture leaves the image hidden.
            if (tex == null)
                return;
            spriteResource.gameObject.SetActive(true);
            spriteResource.texture = tex;
        }

        private void ShowNotEnoughResources()
        {
            var title = Use<ILocale>().GetString("not_enough_resources_for_help_title");
            var text = Use<ILocale>().GetString("not_enough_resources_for_help");
            // Both dialogs use the yes/no dialog with a single close button through InitOK.
            var yesNoMediator = Use<IGuiManager>().ShowDialog<DialogYesNoMediator>(null, null, ShowMethod.AddFront);
            yesNoMediator.InitOK(title, text, "close");
        }

        private void ShowUnavailableHelp()
        {
            var title = Use<ILocale>().GetString("help_request");
            var text = Use<ILocale>().GetString("unavailable_help");
            var yesNoMediator = Use<IGuiManager>().ShowDialog<DialogYesNoMediator>(null, null, ShowMethod.AddFront);
            yesNoMediator.InitOK(title, text, "close");
        }

        #endregion
    }
}
