/*
 * Shows one item that a player can ask guild members for, binding its name, texture, count, wait
 * progress and availability labels to a HelpRequestItemViewModel and sending button clicks back to
 * it. The request button calls the view model's TryRequestItem. The view model then drives the
 * local dialogs through bound actions: a removal warning whose confirmation leads to the
 * resource-cost check, and the cost check itself, which asks for confirmation, requests directly,
 * or reports missing resources or a full storage. The speed-up button opens a spend confirmation
 * through SpeedUpHelper. Several paths close the enclosing HelpRequestMediator, which this item
 * must sit beneath.
 */
using System.Collections.Generic;
using Garsatia.Core.Config;
using Garsatia.Gui;
using Guilds.Models.Services;
using DorraLin.GarsaTia.Guild.HelpRequest;
using UnityEngine;
using HelpRequestItemViewModel = DorraLin.GarsaTia.Guild.HelpRequest.HelpRequestItemViewModel;

namespace DorraLin.GarsaTia.Guild.HelpRequest
{
    [PlatformSpecificView(RunPlatform.Develop | RunPlatform.Android | RunPlatform.iOS | RunPlatform.Amazon | RunPlatform.Wp, typeof(HelpRequestItemMediator), "DialogHelpRequestItem")]
    class HelpRequestItemMediator : ViewBaseForViewModel<HelpRequestItemViewModel>
    {
        /// <summary>
        /// Localized pattern for the level-required label, fetched by GenerateLevelRequiredPattern
        /// on first use and reused while it is non-null.
        /// </summary>
        private string _levelRequiredPattern;
        private string _speedUpLabelDefaultText;

        /// <summary>
        /// Localization keys looked up through ILocale: the first two fill the removal dialog, the
        /// third gives the level label pattern, and the fourth is passed to SpeedUpHelper.
        /// </summary>
        private const string RequestRemovalDialogTitle = "help_request_removal_dialog_title";
        private const string RequestRemovalDialogMessage = "help_request_removal_dialog_message";
        private const string LevelRequiredLocalizationKey = "help_request_item_level_not_enough";
        private const string SpeedUpWarningLocalizationKey = "help_request_item_speed_up_warning";


        #region Serialized Fields
        [SerializeField] private TextureLoaderMediator _itemTextureLoader;
        [SerializeField] private UILabel _itemName;

        [SerializeField] private UISprite _waitingProgressBar;
        [SerializeField] private GameObject _waitingProgressObject;

        [SerializeField] private GameObject _foregroundGrayPlane;
        [SerializeField] private UILabel _waitingLablel;
        [SerializeField] private UILabel _levelRequiredLabel;
        [SerializeField] private UILabel _maximumStorageLabel;
        [SerializeField] private UILabel _reachedMaximimLabel;
        [SerializeField] private UILabel _countLabel;

        [SerializeField] private UILabel _speedUpLabel;
        [SerializeField] private UIButton _speedupButton;

        [SerializeField] private UIButton _requestButton;
        [SerializeField] private UILabel _requestButtonLabel;

        [SerializeField] private TextureLoaderMediator _requestByResourceImageTexture;

        #endregion Serialized Fields

        public override ViewType ViewType { get { return ViewType.ChildComponent; } }


        #region Binded Properties

        /// <summary>
        /// The setter ignores the bound value and reads both the fill fraction and the label text
        /// from the view model, so one WaitTime change refreshes the bar and the text together.
        /// </summary>
        private double WaitTime
        {
            get { return ViewModel.WaitTime; }
            set
            {
                _waitingProgressBar.fillAmount = ViewModel.WaitedTimePercent;
                _waitingLablel.text = ViewModel.WaitTimeAsText;
            }
        }

        private string RequestButtonText
        {
            get { return ViewModel.RequestButtonText; }
            set { _requestButtonLabel.text = value; }
        }

        private string ResourcePaidByTextureName
        {
            get { return ViewModel.ResourcePaidByTextureName;}
            set { _requestByResourceImageTexture.LoadTexture(value, false); }
        }


        private bool ShowPayedByResourceIcon
        {
            get { return ViewModel.ShowPayedByResourceIcon; }
            set { _requestByResourceImageTexture.gameObject.SetActive(value); }
        }

        /// <summary>
        /// The request button and the gray overlay are never active at the same time: true shows
        /// the button and hides the overlay, and false does the reverse.
        /// </summary>
        private bool IsAvailable
        {
            get { return ViewModel.IsAvailable; }
            set
            {
                _requestButton.gameObject.SetActive(value);
                _foregroundGrayPlane.gameObject.SetActive(!value);
            }
        }

        /// <summary>
        /// The progress bar and the speed-up button appear and disappear together.
        /// </summary>
        private bool IsSpeedUpAvailable
        {
            get { return ViewModel.IsSpeedUpAvailable; }
            set
            {
                _waitingProgressObject.SetActive(value);
                _speedupButton.gameObject.SetActive(value);
            }
        }

        /// <summary>
        /// The three IsAvailableDue setters are inverted, so each warning label shows only when its
        /// condition is false; for example, IsAvailableDueLevel false shows the level-required
        /// label.
        /// </summary>
        private bool IsAvailableDueLevel
        {
            get { return ViewModel.IsAvailableDueLevel; }
            set { _levelRequiredLabel.gameObject.SetActive(!value); }
        }

        private bool IsAvailableDueMaximumStorage
        {
            get { return ViewModel.IsAvailableDueMaximumStorage; }
            set
            {
                _maximumStorageLabel.gameObject.SetActive(!value);
                
            }
        }

        private bool IsAvailableDueMaximumAmount
        {
            get { return ViewModel.IsAvailableDueMaximumAmount; }
            set
            {
                _reachedMaximimLabel.gameObject.SetActive(!value);
            }
        }

        /// <summary>
        /// Formats the level into the localized pattern, loading the pattern on first use; if the
        /// pattern holds {0}, a value of 12 is written in that place.
        /// </summary>
        private int LevelRequired
        { 
            get { return ViewModel.LevelRequired; }
            set
            {
                _levelRequiredLabel.text = string.Format(_levelRequiredPattern ?? GenerateLevelRequiredPattern(),value);
            }
        }

        private string ItemName
        {
            get { return ViewModel.ItemName; }
            set { _itemName.text = value; }
        }

        private string SpriteName
        {
            get { return ViewModel.SpriteName; }
            set { _itemTextureLoader.LoadTexture(value, false); }
        }

        /// <summary>
        /// The "D" format writes a plain decimal integer, e.g. 5 as "5" and -3 as "-3".
        /// </summary>
        private int Count
        {
            get { return ViewModel.Count; }
            set { _countLabel.text = value.ToString("D"); }
        }

        private bool CountVisibility
        {
            get { return ViewModel.CountVisibility; }
            set { _countLabel.gameObject.SetActive(value); }
        }

        private string SpeedUpLabelText
        {
            get { return ViewModel.SpeedUpLabelText; }
            set { _speedUpLabel.text = value; }
        }


        /// <summary>
        /// Only true acts, closing the surrounding help request dialog; false leaves the view
        /// unchanged.
        /// </summary>
        private bool ItemRequested
        {
            get { return ViewModel.ItemRequested; }
            set
            {
               if(value)CloseParentDialog();
            }
        }
        #endregion

       

        /// <summary>
        /// The speed-up click does not need the view model, so it is wired here, while the request
        /// click is mapped in PrepareBindings, where ViewModel must already be set.
        /// </summary>
        public override void OnCreate()
        {
            Events.Map(_speedupButton.onClick, OnSpeedUpClicked);
        }

        protected override void PrepareBindings()
        {

            Events.Map(_requestButton.onClick, ViewModel.TryRequestItem);

            this.Bind(() => WaitTime, vm => vm.WaitTime);
            this.Bind(() => IsSpeedUpAvailable, vm => vm.IsSpeedUpAvailable);
            this.Bind(() => SpeedUpLabelText, vm => vm.SpeedUpLabelText);
            this.Bind(() => ItemName, vm => vm.ItemName);
            this.Bind(() => SpriteName, vm => vm.SpriteName);
            this.Bind(() => IsAvailableDueLevel, vm => vm.IsAvailableDueLevel);
            this.Bind(() => IsAvailableDueMaximumStorage, vm => vm.IsAvailableDueMaximumStorage);
            this.Bind(() => IsAvailable, vm => vm.IsAvailable);
            this.Bind(() => Count, vm => vm.Count);
            this.Bind(() => CountVisibility, vm => vm.CountVisibility);
            this.Bind(() => LevelRequired, vm => vm.LevelRequired);
            this.Bind(() => ItemRequested, vm => vm.ItemRequested);
            this.Bind(() => IsAvailableDueMaximumAmount, vm => vm.IsAvailableDueMaximumAmount);

            this.Bind(() => RequestButtonText, vm => vm.RequestButtonText);
            this.Bind(() => ResourcePaidByTextureName, vm => vm.ResourcePaidByTextureName);
            this.Bind(() => ShowPayedByResourceIcon, vm=>vm.ShowPayedByResourceIcon);

            // These actions let the view model open dialogs owned by this view: its
            // CreatePreviousRequestRemovalWarning and CreateResourceCostWarning map to the local
            // methods of the same name, and SwitchToMarket closes the parent dialog.
            BindAction(CreatePreviousRequestRemovalWarning, ViewModel.CreatePreviousRequestRemovalWarning);
            BindAction(CloseParentDialog, ViewModel.SwitchToMarket);
            BindAction(CreateResourceCostWarning, ViewModel.CreateResourceCostWarning);
        }


        /// <summary>
        /// Only confirmation continues, by calling the view model's CreateResourceCostWarning,
        /// which PrepareBindings maps back to the local method of that name; declining has no
        /// handler, so nothing more happens.
        /// </summary>
        private void CreatePreviousRequestRemovalWarning()
        {
            var removalWarning = Use<IGuiManager>().CreateView<DialogYesNoMediator>(null);
            removalWarning.InitYesNo(Use<ILocale>().GetString(RequestRemovalDialogTitle), Use<ILocale>().GetString(RequestRemovalDialogMessage), "yes", "no");
            removalWarning.OnConfirm +=
                (e) =>
                {
                    this.ViewModel.CreateResourceCostWarning();
                };
        }

        /// <summary>
        /// Asks the view model whether help can be requested and branches on the error code; any
        /// code other than the three handled here shows nothing.
        /// </summary>
        private void CreateResourceCostWarning()
        {
            var canRequestHelpQueryData = ViewModel.CanRequestHelp();
            // The cost holds a single entry, the paying resource id mapped to the Real amount from
            // the query; an amount of 40 gives one entry with value 40.
            var cost = new GameCurrency(new Dictionary<string, long> { { ViewModel.ResourcePaidByResourceId, canRequestHelpQueryData.Real } });
            if (canRequestHelpQueryData.Error.ErrorCode == ErrorCode.NotEnoughResources)
            {
                // CloseToShop is passed as the callback, so the currency dialog can close the help
                // dialog.
                Use<IMarketController>().ShowNotEnoughCurrencyDialog(cost, CloseToShop, true);
            }else if (canRequestHelpQueryData.Error.ErrorCode == ErrorCode.Ok)
            {
                // With confirmation switched on, the request waits for the dialog's OnConfirm to
                // call RequestItem; otherwise RequestItem is called at once with false.
                if (ViewModel.AskForRealSpendConfirmation)
                {

                    var yesNoWarning = Use<IGuiManager>().CreateView<DialogYesNoMediator>(null);
                    yesNoWarning.InitYesNo(Use<ILocale>().GetString("request_payed_by_resource_warning_title"), ViewModel.ResourcePaidByResourceWarningText,
                            Use<ILocale>().Get("request_with_amount", string.Empty), cost,
                            Use<ILocale>().Get("confirmation_ask_description"),
                            true, "yes", "no");
                    yesNoWarning.OnConfirm += ViewModel.RequestItem;
                }
                else
                {
                    ViewModel.RequestItem(false);
                }
            }
            else if (canRequestHelpQueryData.Error.ErrorCode == ErrorCode.StorageFull)
            {
                // A full storage only shows an OK dialog; no request is made.
                var storageWarning = this.Use<IGuiManager>().CreateView<DialogYesNoMediator>();
                storageWarning.InitOK(Use<ILocale>().GetString("error_storage_full_title"), Use<ILocale>().GetString("error_storage_full_text"), "ok_button");                

            }
        }

        private void CloseToShop()
        {
            CloseParentDialog();
        }

        /// <summary>
        /// Closes the nearest HelpRequestMediator on this object or its parents; the item must sit
        /// under one, because GetComponentInParent returns null otherwise.
        /// </summary>
        private void CloseParentDialog()
        {
            GetComponentInParent<HelpRequestMediator>().Close();
        }

        private void OnSpeedUpClicked()
        {
            CreateRealSpendWarningDialog();
        }

        /// <summary>
        /// Reads the wait time as milliseconds, so 90000 becomes a 90-second TimeSpan, then passes
        /// the spend data to SpeedUpHelper with ConfirmSpeedUp as the confirm callback and
        /// CloseToShop for the market.
        /// </summary>
        private void CreateRealSpendWarningDialog()
        {
            var spendable = new SimplySpeedUpCompatible
                                {
                                    Cost = ViewModel.SpeedUpPrice,
                                    WaitTime = System.TimeSpan.FromMilliseconds(ViewModel.WaitTime)
                                };
            var closeAction = new System.Action(CloseToShop);
            SpeedUpHelper.Start(SpeedUpWarningLocalizationKey, spendable,
                                ViewModel.GetPlayerModel(), ViewModel.ConfirmSpeedUp, this,
                                onShowMarket: closeAction);
        }

        /// <summary>
        /// Caches the pattern so that later LevelRequired updates skip the lookup.
        /// </summary>
        private string GenerateLevelRequiredPattern()
        {
            _levelRequiredPattern = Use<ILocale>().GetString(LevelRequiredLocalizationKey);
            return _levelRequiredPattern;
        }
    }
}
