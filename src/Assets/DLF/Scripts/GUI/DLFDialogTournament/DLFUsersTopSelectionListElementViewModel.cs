/*
 * View model for one row of the tournament top list. It exposes user, place, points, guild and
 * avatar state as properties that a bound view reads. SetItem swaps in a new row's data, and then
 * work proceeds in stages: when the user record reports Loaded, the name and guild fields are
 * re-published and the avatar fetch starts; when the avatar reports Loaded, the texture and
 * throbber fields are re-published. Bindings go through Binder, so each SetItem drops the
 * callbacks left over from the previous row.
 */
using Garsatia.Gui;
using Guilds.Parsing;
using Guilds.Models;
using Guilds.Models.Services;
using Assets.DLF.Scripts.GUI.DLFDialogTournament;
using System.Runtime.CompilerServices;

namespace Assets.DLF.Scripts.GUI.DLFDialogTournament
{
	public class DLFUsersTopSelectionListElementViewModel : ViewModelBase
	{
		/// <summary>
		/// Set only by SetItem. Most getters dereference it, or its User, without checks, so they
		/// are valid only after SetItem has run.
		/// </summary>
		private DLFUsersTopSelectionListElementMediator.Data _data;
		/// <summary>
		/// Null until the user record has loaded. While it is null, ThrobberActive reports true and
		/// NoIconTextureAvailable reports false.
		/// </summary>
		private DelayedLoadable<UserInfo, UnityEngine.Texture> _avatar;

		public DLFUsersTopSelectionListElementViewModel(IServiceContainer container, IViewModelFactory factory)
			: base(container, factory)
		{
		}

		internal string SocialSpriteName
		{ 
			get { return SocialAvailable ? _data.User.SocialNetwork.SocialImage : string.Empty; }
		}

		internal string Name
		{ 
			get { return _data.User.UserName; }
		}

		internal int Level
		{ 
			get { return _data.User.Level; }
		}

		internal string BattlePoints
		{ 
			get { return ToolHelper.StringifyValue(_data.BattlePoints); }
		}

		internal string PlaceInTop
		{ 
			get { return ToolHelper.StringifyValue(_data.PlaceInTop); }
		}

		internal bool Cup1Available
		{
			// The four placement flags split by place: 1, 2 and 3 each turn on one cup, and
			// anything above 3 (for example place 5) turns on the numeric label instead. A place
			// of 0 or less turns on none of them.
			get { return _data.PlaceInTop == 1; }
		}

		internal bool Cup2Available
		{
			get { return _data.PlaceInTop == 2; }
		}

		internal bool Cup3Available
		{
			get { return _data.PlaceInTop == 3; }
		}

		internal bool ShowPlace
		{ 
			get { return _data.PlaceInTop > 3;}
		}		

		internal bool ThrobberActive
		{ 
			get { return _avatar == null || !_avatar.Loaded; }
		}

		internal bool NoIconTextureAvailable
		{ 
			// True only once loading has finished with no texture, so the placeholder icon
			// replaces the throbber rather than appearing next to it.
			get { return !ThrobberActive && _avatar != null && _avatar.Item == null; }
		}

		internal UnityEngine.Texture UserTexture
		{ 
			get { return UserTextureAvailable ? _avatar.Item : null; }
		}

		internal bool UserTextureAvailable
		{ 
			get { return _avatar != null && _avatar.Loaded && _avatar.Item != null; }
		}

		internal bool SocialAvailable
		{ 
			get { return _data.User != null && _data.User.SocialNetwork != null && _data.User.SocialNetwork.SocialImage != null; }
		}

		internal bool HasGuild
		{
			// A guild counts as present only when its id value is non-null, not merely when
			// GuildInfo exists.
			get { return _data.User != null && _data.User.GuildInfo != null && _data.User.GuildInfo.GuildId.Value != null; }
		}

		internal string GuildName
		{
			get { return HasGuild ? _data.User.GuildInfo.Name : string.Empty; }
		}

		internal Emblem GuildEmblem
		{
			get { return HasGuild ? _data.User.GuildInfo.Emblem : null; }
		}

		internal bool SelfUser
		{
			get { return this.Use<IConfig>().UserId == _data.User.UserId; }
		}

		internal void SetItem(DLFUsersTopSelectionListElementMediator.Data item)
		{
			// Drops the subscriptions to the previous item's user and avatar, so that late Loaded
			// events from the old row cannot overwrite a reused element.
			Binder.Release();
			_data = item;
			// Cleared before the notifications below so that the throbber shows and the previous
			// avatar disappears until the new one loads.
			_avatar = null;

			PropertyChanged(() => Name);
			PropertyChanged(() => Level);
			PropertyChanged(() => BattlePoints);
			PropertyChanged(() => PlaceInTop);
			PropertyChanged(() => UserTexture);
			PropertyChanged(() => UserTextureAvailable);
			PropertyChanged(() => HasGuild);
			PropertyChanged(() => GuildName);
			PropertyChanged(() => SocialAvailable);
			PropertyChanged(() => SocialSpriteName);
			PropertyChanged(() => GuildEmblem);
			PropertyChanged(() => Cup1Available);
			PropertyChanged(() => Cup2Available);
			PropertyChanged(() => Cup3Available);
			PropertyChanged(() => ShowPlace);
			PropertyChanged(() => SelfUser);
			PropertyChanged(() => ThrobberActive);
			PropertyChanged(() => NoIconTextureAvailable);
			
			Binder.BindProperty(item.User, u => u.Loaded, OnUserLoadedChanged);
			
			// Called at once with the current value, because the binding reports only later
			// changes and the user may already be loaded.
			OnUserLoadedChanged(item.User.Loaded, item.User.Loaded);
		}

		internal DropDownGuildScenarioViewModel CreateDropDownViewModel()
		{
			var ddlsvm = new DropDownGuildScenarioViewModel(Guilds.Models.Services.ScreenName.Tournament, _container, _viewModelFactory);
			ddlsvm.Initialize(null, null, DropDownSide.Right, ArrowAlign.Middle);
			ddlsvm.HybridId = _data.User.UserId;
			ddlsvm.UserName = Name;
			// The flags are combined with a bitwise OR, so the menu gets both the visit and the
			// guild invite buttons.
			ddlsvm.AddStandartButtons(DropDownGuildScenarioViewModel.StandartButton.Visit|
			                          DropDownGuildScenarioViewModel.StandartButton.InviteInGuild);
			return ddlsvm;
		}

		private void OnUserLoadedChanged(bool oldVal, bool newVal)
		{
			// A transition to not-loaded is ignored, so the fields keep their last published
			// values.
			if (!newVal)
			{
				return;
			}
			PropertyChanged(() => Name);
			PropertyChanged(() => Level);
			PropertyChanged(() => HasGuild);
			PropertyChanged(() => GuildName);
			PropertyChanged(() => SocialAvailable);
			PropertyChanged(() => SocialSpriteName);
			PropertyChanged(() => GuildEmblem);
			
			// The avatar is requested only after the user record is loaded, because the request
			// takes that record.
			_avatar = this.Use<IInfoLoadingService>().GetAvatarFromCacheOrDownload(_data.User);
			Binder.BindProperty(_avatar, a => a.Loaded, OnAvatarLoadedChanged);
			// Invoked directly for the case where the avatar came from cache and is already
			// loaded.
			OnAvatarLoadedChanged(_avatar.Loaded, _avatar.Loaded);
		}

		private void OnAvatarLoadedChanged(bool oldVal, bool newVal)
		{
			if (!newVal)
			{
				return;
			}
			PropertyChanged(() => UserTexture);
			PropertyChanged(() => UserTextureAvailable);
			PropertyChanged(() => NoIconTextureAvailable);
			PropertyChanged(() => ThrobberActive);
		}
	}
}
