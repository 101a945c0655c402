/*
 * Binds the options dialog to the settings it edits: sound volumes on the FxSoundManager
 * singleton, player preferences, guild preferences and the current language. Reads and writes pass
 * straight through, with integer preferences exposed as booleans. Guild preference edits stay on
 * the local guild model while the dialog is open and are sent through the guild shared logic
 * commands when the view model is disposed. The remaining methods open other dialogs, copy the
 * user id to the clipboard, or hand off to social services for the support, FAQ, forum and
 * more-games pages.
 */
using Garsatia.SocialManagement;
using Guilds.Models;
using Guilds.Models.Services;
using Guilds.Parsing;
using Guilds.SharedLogic;

namespace Assets.Scripts.GameData.ViewModels
{
    public class DialogAppOptionsViewModel : ViewModelBase
    {
        public DialogAppOptionsViewModel(Container container, IViewModelFactory factory)
            : base(container, factory)
        {
        }

        public float MusicVolume
        {
            get { return FxSoundManager.Instance.MusicManager.Volume; }
            set { FxSoundManager.Instance.MusicManager.Volume = value; }
        }

        public float SoundVolume
        {
            get { return FxSoundManager.Instance.SoundManager.Volume; }
            set { FxSoundManager.Instance.SoundManager.Volume = value; }
        }

        public bool NeedShowNews
        {
            // Any nonzero stored value reads as true; the setter writes only 1 or 0.
            get { return !(PlayerPreferences.PushNews == 0); }
            set { PlayerPreferences.PushNews = value ? 1 : 0; }
        }

        public bool NeedShowNotifications
        {
            get { return !(PlayerPreferences.PushNotifications == 0); }
            // Uses the same mapping as NeedShowNews, with nonzero read as true.
            set { PlayerPreferences.PushNotifications = value ? 1 : 0; }
        }

        public bool EnableReceivingGuildInvites
        {
            get { return !GuildPreferences.RejectInvites; }
            // The option is the inverse of RejectInvites and is written through the model parser
            // rather than set directly.
            set { Use<IModelParser>().SetProperty(GuildPreferences, p => p.RejectInvites, !value); }
        }

        public Preferences GuildPreferences
        {
            // Read from the data center on each access, so edits and OnDispose both reach the
            // local preferences object held there.
            get { return Use<IDataCenter>().Guild.Local.Preferences; }
        }

        public bool BuyConfirmation
        {
            get { return PlayerPreferences.BuyConfirmation; }
            set { PlayerPreferences.BuyConfirmation = value; }
        }

        public bool UseHeadTracking
        {
            get { return PlayerPreferences.UseHeadTracking; }
            set { PlayerPreferences.UseHeadTracking = value; }
        }

        public string NativeLanguageName
        {
            get { return Locale.Instance.CurrentLanguage.Native; }
        }

        public string UserHybridId
        {
            get { return Use<IConfig>().UserId.HybridId; }
        }

        public bool ShowArmor
        {
            get { return PlayerPreferences.ShowArmor; }
            set { PlayerPreferences.ShowArmor = value; }
        }

        public void SelectLanguage()
        {
            GuiManager.I.ShowDialog<DialogLanguageSelectionMediator>();
        }

        public void CopyUserIdentifier()
        {
            Use<IHardwareInfo>().CopyToClipboard(Use<IConfig>().UserHybridId);
        }

        public void SendSupportLetter()
        {
            _container.Use<ISocialReportManager>().SendSupportLetter();
        }

        public void OpenFAQPage()
        {
            _container.Use<ISocialUser>().OpenFAQUrl();
        }

        public void OpenForumPage()
        {
            _container.Use<ISocialUser>().OpenForumUrl();
        }

        public void OpenMoreGamesPage()
        {
            _container.Use<ISocialUser>().OpenMoreGamesUrl();
        }

        protected override void OnDispose()
        {
            // The guild preferences are sent once, on disposal, whether or not they were changed.
            Use<IGuildSharedLogicCommands>().UpdatePreferences(new UpdatePreferencesArguments { Preferences = GuildPreferences });

            base.OnDispose();
        }
    }
}
