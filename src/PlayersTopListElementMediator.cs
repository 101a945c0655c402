/*
 * One leaderboard row showing the place, with a cup for places up to 3, the name, the level, an
 * optional guild, and the points for the row's filter. SetItem stores the Data the carousel gives
 * it and redraws everything from it, leaving the avatar area to SetAvatar. Clicking anywhere on
 * the row opens a guild drop-down scenario for that user, built by the row's view model.
 */
using System;
using Garsatia.Gui;
using UnityEngine;

[PlatformSpecificView(Garsatia.Core.Config.RunPlatform.All, typeof(PlayersTopListElementMediator), "PlayersTopListElement")]
internal class PlayersTopListElementMediator : ViewBaseForViewModel<PlayersTopListElementViewModel>, IAvatarCarouselItem, ICarouselItem<PlayersTopListElementMediator.Data>
{
	/// <summary>
	/// Fixed row payload built by the dialog: the user, the filter active when the list was built,
	/// and the 1-based place in the full leaderboard.
	/// </summary>
	public class Data
	{
		public UserInfo User
		{
			get;
			private set;
		}

		public UserFilter UserFilter
		{
			get;
			private set;
		}

		public int PlaceInTop
		{
			get;
			private set;
		}

		public Data(int placeInTop, UserInfo user, UserFilter filter)
		{
			User = user;
			UserFilter = filter;
			PlaceInTop = placeInTop;
		}
	}

	private const string ExpIconName = "icon_exp_0";

	private const string TocensIconName = "dynamic_tokens";

	private const string FriendsIconName = "icon_friends_big";

	private const string IconCupPrefix = "icon_cup_";

	[SerializeField]
	private UISprite _filterIcon;

	[SerializeField]
	private GameObject _pointsBlock;

	[SerializeField]
	private UILabel _pointsLabel;

	[SerializeField]
	private UILabel _userNameLabel;

	[SerializeField]
	private UITexture _userAvatarTexture;

	[SerializeField]
	private ThrobberMediator _avatarThrobber;

	[SerializeField]
	private UISprite _userDefaultAvatar;

	[SerializeField]
	private UILabel _userLevelLabel;

	[SerializeField]
	private UISprite _cupIcon;

	[SerializeField]
	private UILabel _placeInTopLabel;

	[SerializeField]
	private UISprite _placeInTopBackground;

	[SerializeField]
	private UIWidget _parentWidgetForDropDown;

	[SerializeField]
	private GameObject _guildInfoPanel;

	[SerializeField]
	private GuildEmblemSpriteMediator _guildEmblem;

	[SerializeField]
	private UILabel _guildName;

	public UserInfo UserInfo
	{
		get
		{
			return PlayerData.User;
		}
	}

	public Data PlayerData
	{
		get;
		private set;
	}

	public override ViewType ViewType
	{
		get
		{
			return ViewType.ChildComponent;
		}
	}

	public event Action<PlayersTopListElementMediator> OnVisitClick;

	public event Action<PlayersTopListElementMediator> OnSelect;

	private void Awake()
	{
		// The handler is attached to the whole row object, so any click on the row opens the
		// drop-down.
		UIEventListener.Get(base.gameObject).onClick += CreateDropDownDialog;
	}

	/// <summary>
	/// The throbber is always hidden. The texture shows only when a user is set, tex is non-null
	/// and forceUninit is false, and otherwise the default avatar shows. Each part is checked for
	/// null, so a row missing one still works.
	/// </summary>
	public void SetAvatar(Texture tex, bool forceUninit = false)
	{
		if (_avatarThrobber)
		{
			NGUITools.SetActive(_avatarThrobber.gameObject, false);
		}
		bool showAvatar = UserInfo != null && !forceUninit && tex != null;
		if (_userAvatarTexture)
		{
			NGUITools.SetActive(_userAvatarTexture.gameObject, showAvatar);
			if (showAvatar)
			{
				_userAvatarTexture.mainTexture = tex;
			}
		}
		if (_userDefaultAvatar)
		{
			NGUITools.SetActive(_userDefaultAvatar.gameObject, !showAvatar);
		}
	}

	public void CreateDropDownDialog(GameObject sender)
	{
		DropDownGuildsScenario scenario = this.Use<IGuiManager>().CreateView<DropDownGuildsScenario>(null, null, ViewModel.CreateDropDownVM(UserInfo.UserId, UserInfo.UserName));
		scenario.Initialize(_parentWidgetForDropDown, null, GetInstanceID());
		this.Use<IScenarioService>().StartScenario(scenario);
	}

	/// <summary>
	/// Resets the avatar area for a reused row: the old texture is cleared, and the final
	/// SetAvatar(null) leaves the default avatar visible and the throbber hidden.
	/// </summary>
	public void SetItem(Data item, bool isOptimizationCall = false)
	{
		PlayerData = item;
		_placeInTopLabel.text = PlayerData.PlaceInTop.ToString();
		RedrawUserFilterIcon();
		RedrawUserData();
		RedrawPlaceInTopIcon(PlayerData.PlaceInTop);
		_userAvatarTexture.mainTexture = null;
		NGUITools.SetActive(_pointsBlock, true);
		NGUITools.SetActive(_userAvatarTexture.gameObject, false);
		NGUITools.SetActive(_userDefaultAvatar.gameObject, false);
		NGUITools.SetActive(_avatarThrobber.gameObject, true);
		SetAvatar(null, false);
	}

	private void RedrawUserData()
	{
		UserInfo user = PlayerData.User;
		string userName = user.UserName;
		// Empty names fall back to the localized player string, and other names go through
		// RemoveSurrogateSymbols before display.
		_userNameLabel.text = ((!string.IsNullOrEmpty(userName)) ? SocialFriendNameValidator.RemoveSurrogateSymbols(userName) : Locale.Instance.GetString("player"));
		_userLevelLabel.text = user.Level.ToString();
		Guilds.Models.GuildInfo guildInfo = user.GuildInfo;
		_guildInfoPanel.SetActive(guildInfo != null);
		if (guildInfo != null)
		{
			_guildEmblem.ViewModel.Emblem = guildInfo.Emblem;
			_guildName.text = guildInfo.Name;
		}
		// Guild, or any filter other than EXP and TOKENS, has no points value and shows N/A.
		if (PlayerData.UserFilter == UserFilter.EXP)
		{
			_pointsLabel.text = ToolHelper.StringifyValue(user.Experience);
		}
		else if (PlayerData.UserFilter == UserFilter.TOKENS)
		{
			_pointsLabel.text = ToolHelper.StringifyValue(user.TokenCount);
		}
		else
		{
			_pointsLabel.text = "N/A";
		}
	}

	/// <summary>
	/// Filters other than EXP and TOKENS use the friends icon at width 38 instead of 50.
	/// </summary>
	private void RedrawUserFilterIcon()
	{
		if (PlayerData.UserFilter == UserFilter.EXP)
		{
			_filterIcon.spriteName = "icon_exp_0";
			_filterIcon.width = 50;
		}
		else if (PlayerData.UserFilter == UserFilter.TOKENS)
		{
			_filterIcon.spriteName = "dynamic_tokens";
			_filterIcon.width = 50;
		}
		else
		{
			_filterIcon.spriteName = "icon_friends_big";
			_filterIcon.width = 38;
		}
	}

	private void RedrawPlaceInTopIcon(int placeInTop)
	{
		// Any place up to 3 takes the cup branch: place 2 gives sprite icon_cup_2 and hides the
		// number, while place 4 clears the cup sprite name and shows the number label and its
		// background.
		bool hasCup = placeInTop <= 3;
		_cupIcon.spriteName = (hasCup ? ("icon_cup_" + placeInTop) : null);
		NGUITools.SetActive(_placeInTopLabel.gameObject, !hasCup);
		NGUITools.SetActive(_placeInTopBackground.gameObject, !hasCup);
		if (!hasCup)
		{
			_placeInTopLabel.text = placeInTop.ToString();
		}
	}

	private void OnVisitButtonClick()
	{
		// Raises OnVisitClick only when the row is another user, compared against the configured
		// own UserId, and only when someone is subscribed.
		if (PlayerData.User.UserId != this.Use<IConfig>().UserId && this.OnVisitClick != null)
		{
			this.OnVisitClick(this);
		}
	}

	public void Clear()
	{
	}

	public bool IsVisible(Bounds inBounds, Transform relativeTo)
	{
		// Reports visible for any bounds.
		return true;
	}

	protected override void OnDispose()
	{
		base.OnDispose();
		Clear();
	}

	public void UpdateUserInfo()
	{
	}
}
