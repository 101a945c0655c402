/*
 * Drives one league island view, either the local player's or a tournament enemy's, from a single
 * set of bindable properties. One of the two Init overloads picks the mode; both start a user and
 * avatar load through GetUserInfo and then raise change notifications for every property. When the
 * load completes, UserLoadedChanged and AvatarLoadedChanged copy data into the enemy and notify
 * the properties that depend on it. The enemy's defeat event is subscribed so IsDefeated updates
 * live, and it is unsubscribed on re-init and dispose.
 */
using System.Linq.Expressions;
using Assets.Scripts.GameData.Models;
using Guilds.Models;
using UnityEngine;
using Guilds.Models.Services;
using Guilds.Parsing;

namespace Assets.Scripts.GameData.ViewModels
{
	public class DLFLeagueIslandViewModel : ViewModelBase
	{
	    /// <summary>
	    /// Current user-and-avatar load. It is replaced on every GetUserInfo call, and its old
	    /// bindings are released first.
	    /// </summary>
	    private DelayedLoadableUserWithTexture _delayedUser;

	    public DLFLeagueIslandViewModel(Container container, IViewModelFactory factory) : base(container, factory)
        {
	    }

        public IPlayerModel Player { get; private set; }

        public DLFEnemyModel Enemy { get; private set; }

        public bool IsPlayerIsland { get; set; }

		public int UserLevel
		{
			get
			{
				// The player's level comes from the data center. An enemy island uses the enemy's
				// level, or 0 before Init.
				if (IsPlayerIsland)
					return Use<IDataCenter>().PlayerModel.Level;

			    return Enemy == null ? 0 : Enemy.Level;
			}
		}

		public Texture UserAvatar
		{
			get
			{
			    // On the player's island, when AuthenticatedInFacebook is false, the social user's
			    // own image is shown. Otherwise the downloaded avatar texture is used, which is
			    // null until it exists.
			    if (IsPlayerIsland && !_container.Use<ISocialUser>().AuthenticatedInFacebook)
                    return _container.Use<ISocialUser>().image;

			    return _delayedUser == null ? null : _delayedUser.Texture;
			}
		}

		public bool HasAvatar
		{
			get { return UserAvatar != null; }
		}

		public bool NoIconAvailable
		{
			get
			{
				// True only once loading has finished without an avatar, so the placeholder icon
				// is not shown during a download.
				return !IsLoading && !HasAvatar;
			}
		}

		public bool IsLoading
		{
		    get { return _delayedUser != null && !_delayedUser.Loaded; }
		}

		public Emblem GuildEmblem
		{
			get
			{
				if (IsPlayerIsland)
					return Use<IDataCenter>().Guild.CurrentGuild == null 
                        ? null: Use<IDataCenter>().Guild.CurrentGuild.Emblem;

			    // For an enemy, the emblem is null until the loaded user and its guild info are
			    // both present.
			    return _delayedUser == null || _delayedUser.User == null || _delayedUser.User.GuildInfo == null 
                    ? null : _delayedUser.User.GuildInfo.Emblem;
			}
		}

		public bool IsDefeated
		{
		    get
            {
                return Enemy != null && Enemy.Status == DLFEnemyModel.DLFEnemyStatus.DEFEATED;
            }
		}

	    public string SocialSpriteName
	    {
	        get
	        {
	            if (IsPlayerIsland)
	            {
	                SocialNetwork network = Use<ISocialUser>().SocialCode;
                    return network == null ? null : network.SocialImage;
	            }

	            if (_delayedUser == null || _delayedUser.User == null || _delayedUser.User.SocialNetwork == null)
	                return null;

	            return _delayedUser.User.SocialNetwork.SocialImage;
	        }
	    }

	    public void Init(DLFEnemyModel enemy)
	    {
	        Enemy = enemy;
	        // Removing first keeps the handler from being attached twice when Init is called again
	        // with the same enemy.
	        enemy.OnDefeate -= OnEnemyDefeat;
	        enemy.OnDefeate += OnEnemyDefeat;
	        IsPlayerIsland = false;

	        GetUserInfo(enemy.PlayerID);

            NotifyAllPropertiesChanged();
	    }

        public void Init(IPlayerModel player)
	    {
	        Player = player;
	        if (Enemy != null)
	            Enemy.OnDefeate -= OnEnemyDefeat;
	        Enemy = null;
	        IsPlayerIsland = true;

	        // The player's island loads the player's own user info by the hybrid id from config.
	        GetUserInfo(new SId<UserInfo>(Use<IConfig>().UserHybridId));

            NotifyAllPropertiesChanged();
	    }

	    /// <summary>
	    /// Needs a prior Init. In enemy mode Enemy is dereferenced and in player mode Player is, so
	    /// calling it earlier would throw.
	    /// </summary>
	    public BattlePlayerInfo GetPlayerInfo()
	    {
	        UserId userId = IsPlayerIsland ? _container.Use<IConfig>().UserId : Enemy.PlayerID;
	        string userName = IsPlayerIsland ? Player.Name : Enemy.Name;
	        return new BattlePlayerInfo(userId, userName, UserAvatar);
	    }

	    public void GetUserInfo(SId<UserInfo> user)
	    {
	        if (_delayedUser != null)
	        {
	            // The old load object and its user are released before replacement so their loaded
	            // callbacks stop reaching this view model.
	            Binder.Release(_delayedUser);
	            if(_delayedUser.User != null)
                    Binder.Release(_delayedUser.User);
	        }

	        _delayedUser = Use<IInfoLoadingService>().GetUserWithAvatarFromCacheOrDownload(user);

	        // Both flags are bound, so user data and avatar notifications fire separately as each
	        // part finishes.
	        Binder.BindProperty(_delayedUser.User, u => u.Loaded, UserLoadedChanged);
            Binder.BindProperty(_delayedUser, du => du.Loaded, AvatarLoadedChanged);

	        //для случаев, когда запрос на получение данных только начат(например, препарации), но некоторые данные уже могут быть получены и здесь
            UserLoadedChanged(_delayedUser.User.Loaded, _delayedUser.User.Loaded);
            // Passing the current value as both old and new does nothing when not loaded, because
            // both handlers return on false.
            AvatarLoadedChanged(_delayedUser.Loaded, _delayedUser.Loaded);
	    }

	    /// <summary>
	    /// Raised after every Init because the mode switch can change the value of every listed
	    /// property at once.
	    /// </summary>
	    private void NotifyAllPropertiesChanged()
	    {
	        PropertyChanged(() => IsPlayerIsland);
	        PropertyChanged(() => UserLevel);
	        PropertyChanged(() => UserAvatar);
	        PropertyChanged(() => HasAvatar);
	        PropertyChanged(() => NoIconAvailable);
	        PropertyChanged(() => IsLoading);
	        PropertyChanged(() => GuildEmblem);
	        PropertyChanged(() => IsDefeated);
	        PropertyChanged(() => SocialSpriteName);
	    }

	    private void UserLoadedChanged(bool oldValue, bool newValue)
	    {
	        // Only the change to loaded matters; unloading is ignored.
	        if (!newValue)
	            return;

            if (Enemy != null)
            {
                Enemy.Guild = _delayedUser.User.GuildInfo;
                // An empty or missing user name falls back to the localized "player" string.
                Enemy.Name = string.IsNullOrEmpty(_delayedUser.User.UserName) ? 
                    Use<ILocale>().Get("player") : _delayedUser.User.UserName;
                // Read here while Enemy is set, which only happens in enemy mode, so the user's
                // social network image is copied.
                Enemy.SocialSpriteName = SocialSpriteName;
            }
            PropertyChanged(() => GuildEmblem);
            PropertyChanged(() => SocialSpriteName);
        }

        private void AvatarLoadedChanged(bool oldVal, bool newVal)
        {
            if (!newVal)
                return;

            PropertyChanged(() => UserAvatar);
            PropertyChanged(() => HasAvatar);
            PropertyChanged(() => NoIconAvailable);
            PropertyChanged(() => IsLoading);
        }

        private void OnEnemyDefeat()
	    {
	        PropertyChanged(() => IsDefeated);
	    }

	    /// <summary>
	    /// Drops the defeat subscription so the enemy model no longer holds this view model.
	    /// </summary>
	    protected override void OnDispose()
	    {
            if(Enemy != null)
                Enemy.OnDefeate -= OnEnemyDefeat;

	        base.OnDispose();
	    }
	}
}
