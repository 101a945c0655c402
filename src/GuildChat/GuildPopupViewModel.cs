/*
 * Supplies the count, icon and text of a guild help popup from a Help record and the helper's user
 * info. Setting Help announces Count and SpriteName, then fetches the helper by HelperId and
 * watches its Loaded flag, so Text is re-announced once the user info is available. Hide raises
 * HideAction for the view, and disposal reports to Parent.
 */
using Guilds;
using Guilds.Models;
using Guilds.Parsing;

namespace GuildChat
{
    public class GuildPopupViewModel:ViewModelBase
    {
        public GuildPopupViewModel(IServiceContainer container, IViewModelFactory factory)
            : base(container, factory)
        {
        }
        public IPopupOwner Parent { get; set; }
        private Guilds.Models.Help _help;

        public Guilds.Models.Help Help
        {
            get
            {
                return _help;
            }
            set
            {
                // Releasing first stops a late load of a previous helper from raising Text; a null
                // value leaves the old Help but unwatched.
                Binder.Release();
                if (value == null)
                    return;
                _help = value;
                PropertyChanged(() => Count);
                PropertyChanged(() => SpriteName);
                _user = this.Use<IInfoLoadingService>().GetUserFromCacheOrDownload(new SId<UserInfo>(_help.HelperId));
                Binder.BindProperty(_user, u => u.Loaded, OnUserInfoLoadedChanged);
                // Called by hand because a cached user may already be loaded, so no change event
                // would come.
                OnUserInfoLoadedChanged(_user.Loaded, _user.Loaded);
            }
        }
        private UserInfo _user;
        public string Count {
            get
            {
                // Help must be set before this is read, since _help is used without a check.
                return ToolHelper.StringifyValue(_help.ResourceCount, null);
            }
        }


        public string Text
        {
            get
            {
                // Before the user loads, UserName is empty, so this text may carry a blank until
                // it is raised again.
                return this.Use<ILocale>().Get("you_take_help", new object[] {Rank, UserName});
            }
        }

        public string SpriteName
        {
            get
            {
                return resDef.IconId;
            }
        }
        private string UserName
        {
            get
            {
                return _user==null||!_user.Loaded
                    ? string.Empty
                    : _user.UserName;
            }
        }
        private string Rank
        {
            get
            {
                return _user != null && _user.GuildMemberInfo != null
                    ? this.Use<ILocale>().Get(MessageAttribute.GetMessageByEnum(_user.GuildMemberInfo.GuildRole), new object[0])
                    : string.Empty;
            }
        }

        private bool _hideAction;
        public bool HideAction
        {
            get
            {
                return _hideAction;
            }
            set
            {
                _hideAction = value;
                PropertyChanged(() => HideAction);
            }
        }
        public void Hide()
        {
          HideAction = true;
        }
        private IObjectDefinitionDescription resDef
        {
            get
            {
                return this.Use<IDataCenter>().Definitions.GetDefinition(Help.ResourceId) as IObjectDefinitionDescription;
            }
        }
        public int Id { get; set; }

        private void OnUserInfoLoadedChanged(bool oldVal, bool newVal)
        {
            if (!newVal)
                return;
            PropertyChanged(() => Text);
        }
		
		protected override void OnDispose()
        {
            base.OnDispose();
            // Parent must be assigned before disposal; it is called without a null check.
            Parent.NotifyPopupDestroyed(this);
        }
    }
}
