/*
 * Holds the data for one enemy row. Setup stores the tournament enemy model and its user info,
 * publishes the fields known at once, and watches the user info's Loaded flag. When the user info
 * loads, it fills in the name, guild and social fields, then starts the avatar fetch and watches
 * that in turn, publishing the texture once it has loaded.
 */
using System;
using System.Linq.Expressions;
using Guilds.Models;
using Guilds.Parsing;
using UnityEngine;

public class DLFEnemyesSelectionListElementViewModel : ViewModelBase
{
	#region Fields

	DLFTournamentEnemyModel _enemyModel;
	DelayedLoadable<UserInfo, Texture> _avatar;
	UserInfo _enemyUserInfo;

	#endregion

	#region Constructors

	public DLFEnemyesSelectionListElementViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
	{
	}

	#endregion

	#region Properties for View

	internal DLFTournamentEnemyModel EnemyModel
	{
		get { return _enemyModel; }
	}

	internal String SocialSpriteName
	{
		// Returns an empty string rather than null when no social image is known.
		get { return SocialAvailable ? _enemyUserInfo.SocialNetwork.SocialImage : string.Empty; }
	}

	internal String Name
	{
		get { return _enemyModel.Name; }
	}

	internal Int32 Level
	{
		get { return _enemyModel.Level; }
	}

	internal String BattlePoints
	{
		get { return _enemyModel.BattlePoints.StringifyValue(null); }
	}

	internal String PlaceInTop
	{
		get { return _enemyModel.Rank.StringifyValue(null); }
	}

	internal String ForceAttackCost
	{
		get { return Use<IDataCenter>().PlayerModel.Tournament.Config.PowerAttackEnergyCost.ToString("D"); }
	}

	internal Texture UserTexture
	{
		get { return UserTextureAvailable ? _avatar.Item : null; }
	}

	internal Boolean UserTextureAvailable
	{
		get { return _avatar != null && _avatar.Loaded && _avatar.Item != null; }
	}

	internal Boolean SocialAvailable
	{
		get { return _enemyUserInfo != null && _enemyUserInfo.Loaded && _enemyUserInfo.SocialNetwork != null && _enemyUserInfo.SocialNetwork.SocialImage != null; }
	}

	internal Boolean HasGuild
	{
		// A guild counts only when loaded guild info carries a non-null id value. Otherwise
		// GuildName falls back to empty and GuildEmblem to null.
		get { return _enemyUserInfo != null && _enemyUserInfo.Loaded && _enemyUserInfo.GuildInfo != null && _enemyUserInfo.GuildInfo.GuildId.Value != null; }
	}

	internal String GuildName
	{
		get { return HasGuild ? _enemyUserInfo.GuildInfo.Name : string.Empty; }
	}

	internal Emblem GuildEmblem
	{
		get { return HasGuild ? _enemyUserInfo.GuildInfo.Emblem : null; }
	}

	#endregion

	#region Public methods

	internal void Setup(DLFTournamentEnemyModel enemyModel, UserInfo enemy)
	{
		// Drops the bindings from any earlier Setup call, so a reused view model stops reacting to
		// the previous enemy's user info or avatar.
		Binder.Release();

		_enemyModel = enemyModel;

		_enemyUserInfo = enemy;

		PropertyChanged(() => Name);
		PropertyChanged(() => Level);
		PropertyChanged(() => BattlePoints);
		PropertyChanged(() => PlaceInTop);
		PropertyChanged(() => ForceAttackCost);

		Binder.BindProperty<UserInfo, Boolean>(enemy, e => e.Loaded, OnEnemyLoaded);
		// Calling the handler directly handles user info that is already loaded when Setup runs.
		OnEnemyLoaded(enemy.Loaded, enemy.Loaded);
	}

	#endregion

	#region Event handlers

	private void OnEnemyLoaded(bool oldVal, bool newVal)
	{
		// Transitions to not-loaded are ignored, and the row keeps what it already shows.
		if (!newVal) return;

		// Writes the resolved name back into the shared enemy model. When the user name is null or
		// empty, it falls back to the localized "player" string.
		if (!(string.IsNullOrEmpty(_enemyUserInfo.UserName)))
		{
			_enemyModel.Name = _enemyUserInfo.UserName;
		}
		else
		{
			_enemyModel.Name = Locale.Instance.GetString("player");
		}

		PropertyChanged(() => Name);
		PropertyChanged(() => HasGuild);
		PropertyChanged(() => GuildName);
		PropertyChanged(() => SocialAvailable);
		PropertyChanged(() => SocialSpriteName);
		PropertyChanged(() => GuildEmblem);

		// The avatar is requested with the loaded user info, so the fetch can start only after
		// that info has arrived.
		_avatar = Use<IInfoLoadingService>().GetAvatarFromCacheOrDownload(_enemyUserInfo);

		Binder.BindProperty<DelayedLoadable<UserInfo, Texture>, Boolean>(_avatar, d => d.Loaded, OnAvatarLoadedChanged);
		// Same pattern as in Setup: the direct call covers an avatar that is already cached and
		// loaded.
		OnAvatarLoadedChanged(_avatar.Loaded, _avatar.Loaded);
	}

	private void OnAvatarLoadedChanged(Boolean oldVal, Boolean newVal)
	{
		if (!newVal) return;
		PropertyChanged(() => UserTextureAvailable);
		PropertyChanged(() => UserTexture);
	}

	#endregion
}
