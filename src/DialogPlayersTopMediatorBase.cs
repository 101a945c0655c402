/*
 * Leaderboard dialog that lets the user pick a global or friends player set and an experience,
 * token or guild ranking, then shows the matching list. Tab and button handlers all go through
 * SetUsersList, which stores the pair in _currentUserSet and _currentUserFilter and calls Redraw
 * only when the pair changes. Redraw recolors the buttons and shows the throbber. For guilds it
 * moves straight on to OnLeaderboardsLoaded; otherwise it asks SocialManager for leaderboards,
 * with OnLeaderboardsLoaded as the callback. That callback shows either an invite block or the
 * list through ShowLeaders. ShowLeaders fills a vertical carousel whose rows this class builds as
 * its ICarouselItemFactory, or shows a child guild list view, and subclasses fill in the empty
 * virtual hooks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garsatia.Gui;
using UnityEngine;

internal class DialogPlayersTopMediatorBase : ViewBaseForViewModel<DorraLin.GarsaTia.Top.TopViewModel>, ICarouselItemFactory<PlayersTopListElementMediator.Data>
{
	[SerializeField]
	private UILabel mCaptionLabel;

	[SerializeField]
	protected UIButton mCloseButton;

	[SerializeField]
	protected UIButton mInfoButton;

	[SerializeField]
	private UIGrid mGrid;

	[SerializeField]
	protected UIScrollView mDraggablePanel;

	[SerializeField]
	protected GameObject mInviteFriendsBlock;

	[SerializeField]
	protected UILabel mInviteFriendsMessageLabel;

	[SerializeField]
	private UIButton mInviteFriendsButton;

	[SerializeField]
	private UILabel mInviteFriendsButtonLabel;

	[SerializeField]
	private ThrobberMediator mContentThrobber;

	[SerializeField]
	private UIToggle mGlobalTab;

	[SerializeField]
	private UILabel mGlobalButtonLabel;

	[SerializeField]
	private UISprite mGlobalButtonBackground;

	[SerializeField]
	private UIToggle mFriendsTab;

	[SerializeField]
	private UILabel mFriendsButtonLabel;

	[SerializeField]
	private UISprite mFriendsButtonBackground;

	[SerializeField]
	private UISprite mLowerStripe;

	[SerializeField]
	private UIButton mExpButton;

	[SerializeField]
	private UILabel mExpButtonLabel;

	[SerializeField]
	private UISprite mExpButtonBackground;

	[SerializeField]
	private UISprite mExpButtonReflection;

	[SerializeField]
	private UIButton mDragonsButton;

	[SerializeField]
	private UILabel mDragonsButtonLabel;

	[SerializeField]
	private UISprite mDragonsButtonBackground;

	[SerializeField]
	private UISprite mDragonsButtonReflection;

	[SerializeField]
	protected SocialConnectionButton mConnectButtonView;

	[SerializeField]
	protected UIButton mConnectButton;

	[SerializeField]
	protected SearchWidget mSearchWidget;

	[SerializeField]
	private UIButton _guildsButton;

	[SerializeField]
	private UISprite _guildsButtonReflection;

	[SerializeField]
	private UISprite _guildsButtonBackground;

	/// <summary>
	/// Clip region handed to the guild list view so that it uses the same area as the player scroll
	/// view; the four values are passed unchanged to SetScrollViewPanelClipRegion.
	/// </summary>
	private readonly Vector4 _scrollRectDimentions = new Vector4(0f, -83f, 600f, 387f);

	/// <summary>
	/// Together with _currentUserFilter, this is the selection that RedrawButtons,
	/// SelectLeaderboard and the row data read; change it only through SetUsersList so that the
	/// list gets redrawn.
	/// </summary>
	protected UserSet _currentUserSet;

	protected UserFilter _currentUserFilter;

	/// <summary>
	/// Every row mediator made by CreateElementMediator is appended here, and nothing in this class
	/// removes entries.
	/// </summary>
	private List<PlayersTopListElementMediator> _listElements;

	private PlayersTopListElementMediator _selectedElement;

	protected CarouselHandler<PlayersTopListElementMediator.Data> _carouselHandler;

	protected CarouselAvatarController _avatarController;

	/// <summary>
	/// Number of rows handed to the carousel by the last non-guild ShowLeaders, counted after
	/// search filtering.
	/// </summary>
	protected int _leadersCount;

	/// <summary>
	/// Created the first time the guild filter is shown and only toggled active after that, so its
	/// view model is built once per dialog.
	/// </summary>
	private GuildsListMediator _guildsTopView;

	/// <summary>
	/// Local positions of the experience and token buttons for each tab; the friends tab hides the
	/// guilds button, so the other two buttons move to fixed spots.
	/// </summary>
	private Dictionary<UIButton, Vector3> _friendsTabButtonsPositions = new Dictionary<UIButton, Vector3>();

	private Dictionary<UIButton, Vector3> _globalTabButtonsPositions = new Dictionary<UIButton, Vector3>();

	private void Awake()
	{
		// Friends positions are hard-coded, while global positions are read from the layout as
		// placed; this must run before any tab switch, because the switch handlers index these
		// dictionaries by button.
		_friendsTabButtonsPositions[mExpButton] = new Vector3(59f, 0f, 0f);
		_friendsTabButtonsPositions[mDragonsButton] = new Vector3(323f, 0f, 0f);
		_globalTabButtonsPositions[mExpButton] = mExpButton.transform.localPosition;
		_globalTabButtonsPositions[mDragonsButton] = mDragonsButton.transform.localPosition;
	}

	public override ViewType ViewType
	{
		get
		{
			return ViewType.Dialog;
		}
	}

	public override void OnCreate()
	{
		// The handler calls back into CreateElementMediator to build rows, and its direction,
		// scroll type and alignment are set before the Redraw below first fills it.
		_carouselHandler = new CarouselHandler<PlayersTopListElementMediator.Data>(mDraggablePanel, mGrid, this, true, true);

        _carouselHandler.ReverseDirection = true;
		_carouselHandler.ScrollType = ScrollType.Vertical;
		_carouselHandler.AlignIfFits = CarouselAlign.START;
		_avatarController = new CarouselAvatarController();
		_listElements = new List<PlayersTopListElementMediator>();
		Events.Map(mCloseButton.onClick, Close);
		Events.Map(mInfoButton.onClick, OnInfoButtonClick);
		Events.Map(mExpButton.onClick, OnExpClick);
		Events.Map(_guildsButton.onClick, OnGuildsButtonClick);
		Events.Map(mDragonsButton.onClick, OnDragonsClick);
		Events.Map(mInviteFriendsButton.onClick, OnInviteFriendsClick);
		mCaptionLabel.text = Locale.Instance.GetString("leaderboards_title");
		mGlobalButtonLabel.text = Locale.Instance.GetString("leaderboards_global");
		mFriendsButtonLabel.text = Locale.Instance.GetString("leaderboards_friends");
		mExpButtonLabel.text = Locale.Instance.GetString("experience");
		mDragonsButtonLabel.text = Locale.Instance.GetString("tokens");
		mInviteFriendsButtonLabel.text = Locale.Instance.GetString("go_to");
		NGUITools.SetActive(mInviteFriendsBlock, false);
		// The starting selection is global tokens, set before Redraw so that the first request and
		// the button colors match it.
		_currentUserFilter = UserFilter.TOKENS;
		_currentUserSet = UserSet.GLOBAL;
		WebPrepareScrollBar();
		Redraw();
		PrepareSocialButton();
	}

	protected virtual void PrepareSocialButton()
	{
	}

	protected virtual void WebPrepareScrollBar()
	{
	}

	protected virtual void OnInfoButtonClick()
	{
	}

	/// <summary>
	/// On RunPlatform.Amazon only the token board page opens, whatever the filter. Elsewhere the
	/// page follows the current filter, and the Guild filter opens nothing. An unauthenticated user
	/// gets ConnectPrimaryPlatform instead in both branches.
	/// </summary>
	protected void LookButtonClickHandler()
	{
		if (_container.Use<IConfig>().PlatformId == Garsatia.Core.Config.RunPlatform.Amazon)
		{
			if (!_container.Use<ISocialUser>().AuthenticatedInGameCenter)
			{
				ConnectPrimaryPlatform();
			}
			else
			{
				_container.Use<Garsatia.SocialManagement.ISocialReportManager>().OpenDragonLeaderBoardsPage();
			}
			return;
		}
		if (_container.Use<ISocialUser>().AuthenticatedInGameCenter)
		{
			if (_currentUserFilter == UserFilter.EXP)
			{
				_container.Use<Garsatia.SocialManagement.ISocialReportManager>().OpenExpLeaderBoardsPage();
			}
			else if (_currentUserFilter == UserFilter.TOKENS)
			{
				_container.Use<Garsatia.SocialManagement.ISocialReportManager>().OpenDragonLeaderBoardsPage();
			}
		}
		else
		{
			ConnectPrimaryPlatform();
		}
	}

	private void ConnectPrimaryPlatform()
	{
		// On successful authentication, and only when Locator.Updater exists, the whole app is
		// reloaded with the GCConnectedFromAchievements reason.
		_container.Use<ISocialUser>().AuthenticateInGameCenter(delegate(bool _b)
		{
			if (_b && Locator.Updater != null)
			{
				Locator.Updater.ReloadApp(ReloadResaon.GCConnectedFromAchievements, true);
			}
		});
	}

	protected virtual void OnInviteFriendsClick()
	{
	}

	/// <summary>
	/// Called from the global toggle; it acts only when the toggle is now on and the set really
	/// changes, so an off event is ignored. The current filter is kept, Guild included, and the
	/// guilds button is shown again.
	/// </summary>
	public void OnGlobalTabSwitch()
	{
		if (mGlobalTab.value && _currentUserSet != UserSet.GLOBAL)
		{
			SetUsersList(UserSet.GLOBAL, _currentUserFilter);
			mExpButton.transform.localPosition = _globalTabButtonsPositions[mExpButton];
			mDragonsButton.transform.localPosition = _globalTabButtonsPositions[mDragonsButton];
			_guildsButton.gameObject.SetActive(true);
		}
	}

	public void OnFriendsTabSwitch()
	{
		if (mFriendsTab.value && _currentUserSet != UserSet.FRIENDS)
		{
			// Guild rankings are offered only for the global set, so a Guild filter falls back to
			// TOKENS here, and the guilds button is hidden below.
			SetUsersList(UserSet.FRIENDS, (_currentUserFilter == UserFilter.Guild) ? UserFilter.TOKENS : _currentUserFilter);
			mExpButton.transform.localPosition = _friendsTabButtonsPositions[mExpButton];
			mDragonsButton.transform.localPosition = _friendsTabButtonsPositions[mDragonsButton];
			_guildsButton.gameObject.SetActive(false);
		}
	}

	private void OnGuildsButtonClick()
	{
		SetUsersList(_currentUserSet, UserFilter.Guild);
	}

	public virtual void OnExpClick()
	{
		SetUsersList(_currentUserSet, UserFilter.EXP);
	}

	public virtual void OnDragonsClick()
	{
		SetUsersList(_currentUserSet, UserFilter.TOKENS);
	}

	/// <summary>
	/// Single place where the selection changes; repeating the current pair, such as clicking the
	/// already highlighted button, does nothing and so starts no new leaderboard request.
	/// </summary>
	private void SetUsersList(UserSet userSet, UserFilter filter)
	{
		if (_currentUserFilter != filter || _currentUserSet != userSet)
		{
			_currentUserFilter = filter;
			_currentUserSet = userSet;
			Redraw();
		}
	}

	/// <summary>
	/// Loading state is shown and any search text cleared before data arrives. For Guild nothing is
	/// requested here: OnLeaderboardsLoaded runs at once and ShowLeaders then refreshes guilds
	/// through the view model.
	/// </summary>
	public void Redraw()
	{
		RedrawButtons();
		SetLoading(true);
		if (mSearchWidget != null)
		{
			mSearchWidget.CleanupSearch();
		}
		if (_currentUserFilter == UserFilter.Guild)
		{
			OnLeaderboardsLoaded();
		}
		else
		{
			SocialManager.Instance.GetLeaderboards(OnLeaderboardsLoaded, false);
		}
	}

	/// <summary>
	/// Passing true shows only the throbber, and false shows the scroll view and the search widget;
	/// the invite block is hidden either way, and OnLeaderboardsLoaded may show it again
	/// afterwards.
	/// </summary>
	private void SetLoading(bool a)
	{
		SetActive(mDraggablePanel.gameObject, !a);
		SetActive(mContentThrobber.gameObject, a);
		SetActive(mInviteFriendsBlock.gameObject, false);
		if (mSearchWidget != null)
		{
			SetActive(mSearchWidget.gameObject, !a);
		}
	}

	/// <summary>
	/// NGUITools.SetActive is called only on a real change, so objects already in the wanted state
	/// are left alone.
	/// </summary>
	private void SetActive(GameObject go, bool a)
	{
		if (go.activeSelf != a)
		{
			NGUITools.SetActive(go, a);
		}
	}

	private void RedrawButtons()
	{
		// The selected set's tab gets inset_1 and the other tab inset_0; each filter button turns
		// orange when its filter is current and green otherwise.
		bool isGlobal = _currentUserSet == UserSet.GLOBAL;
		mGlobalButtonBackground.spriteName = (isGlobal ? "inset_1" : "inset_0");
		mFriendsButtonBackground.spriteName = ((!isGlobal) ? "inset_1" : "inset_0");
		UpdateButtonColor(mExpButtonBackground, mExpButtonReflection, mExpButton, UserFilter.EXP);
		UpdateButtonColor(mDragonsButtonBackground, mDragonsButtonReflection, mDragonsButton, UserFilter.TOKENS);
		UpdateButtonColor(_guildsButtonBackground, _guildsButtonReflection, _guildsButton, UserFilter.Guild);
	}

	protected virtual void UpdateButtonColor(UISprite btnBackground, UISprite btnReflect, UIButton button, UserFilter filterToHighlight)
	{
		bool isHighlighted = _currentUserFilter == filterToHighlight;
		string spriteName = (!isHighlighted) ? "button_green" : "button_orange";
		ChangeButtonSprite(button, btnBackground, spriteName);
		// The reflection sprite is optional and skipped when null, but the background sprite is
		// always changed.
		if (btnReflect != null)
		{
			btnReflect.spriteName = ((!isHighlighted) ? "button_reflection_green" : "button_reflection_orange");
		}
	}

	private void ChangeButtonSprite(UIButton button, UISprite sprite, string spriteName)
	{
		sprite.spriteName = spriteName;
		// Setting normalSprite as well keeps the new color after the button's hover or press
		// states return to normal.
		button.normalSprite = spriteName;
	}

	protected virtual void OnLeaderboardsLoaded()
	{
		// The disposed check guards the loaded callback arriving after the dialog was closed. For
		// the friends set, a user with neither social login gets the connect prompt, and if no
		// friend is playing the PrepareInviteFriendsBlock hook runs; in both cases no list is
		// shown.
		if (!base.IsDisposed)
		{
			SetLoading(false);
			if (_currentUserSet != UserSet.GLOBAL)
			{
				if (!_container.Use<ISocialUser>().AuthenticatedInGameCenter && !_container.Use<ISocialUser>().AuthenticatedInFacebook)
				{
					ShowInviteFriendsBlock("connect_to_social_networks");
					return;
				}
				if (!_container.Use<ISocialUser>().Friends.Values.Any((UserInfo friend) => friend.IsPlayingGame))
				{
					PrepareInviteFriendsBlock();
					return;
				}
			}
			ShowLeaders();
		}
	}

	/// <summary>
	/// Guild filter: refreshes guild data through the view model, creates or reactivates the guild
	/// list view and hides the player scroll view; on creation it brings the connect button's
	/// parent forward so that block stays above the new view. Other filters: hides the guild view,
	/// copies the chosen leaderboard, passes the copy to UpdateLeaderboard with the filter's
	/// compare type, builds row data with searchText, and scrolls to the first row when any remain.
	/// </summary>
	protected virtual void ShowLeaders(string searchText = "")
	{
		if (_currentUserFilter == UserFilter.Guild)
		{
			base.ViewModel.RefreshGuilds();
			if (_guildsTopView == null)
			{
				_guildsTopView = this.Use<IGuiManager>().CreateView<GuildsListMediator>(base.gameObject, null, base.ViewModel.CreateGuildsListViewmodel());
				_guildsTopView.SetScrollViewPanelClipRegion(_scrollRectDimentions);
				this.Use<IGuiManager>().Dialog.BringForward(mConnectButton.transform.parent.gameObject);
			}
			else
			{
				_guildsTopView.gameObject.SetActive(true);
			}
			mDraggablePanel.gameObject.SetActive(false);
		}
		else
		{
			mDraggablePanel.gameObject.SetActive(true);
			if (_guildsTopView != null)
			{
				_guildsTopView.gameObject.SetActive(false);
			}
			List<UserInfo> list = new List<UserInfo>(SelectLeaderboard());
			SocialManager.Instance.UpdateLeaderboard(list, (_currentUserFilter == UserFilter.EXP) ? LeadersCompareType.EXPERIENCE : LeadersCompareType.TOKEN_COUNT);
			List<PlayersTopListElementMediator.Data> leadersData = GetLeadersData(list, searchText);
			_leadersCount = leadersData.Count;
			_carouselHandler.SetItems(leadersData.ToArray());
			if (_leadersCount > 0)
			{
				_carouselHandler.GotoElement(0);
			}
		}
	}

	protected virtual void PrepareInviteFriendsBlock()
	{
	}

	/// <summary>
	/// Hides both list views and shows the invite block; message is a locale key, not display text.
	/// </summary>
	protected void ShowInviteFriendsBlock(string message)
	{
		SetActive(mDraggablePanel.gameObject, false);
		if (_guildsTopView != null)
		{
			_guildsTopView.gameObject.SetActive(false);
		}
		SetActive(mInviteFriendsBlock.gameObject, true);
		mInviteFriendsMessageLabel.text = Locale.Instance.GetString(message);
	}

	private List<UserInfo> SelectLeaderboard()
	{
		Leaderboards leaderboards = SocialManager.Instance.Leaderboards;
		List<UserInfo> result;
		if (_currentUserSet == UserSet.GLOBAL)
		{
			// Any filter other than EXP, Guild included, picks a dragons leaderboard; ShowLeaders
			// never calls this for Guild.
			result = ((_currentUserFilter != UserFilter.EXP) ? leaderboards.GlobalDragonsLeaderboard : leaderboards.GlobalExpLeaderboard);
		}
		else
		{
			result = ((_currentUserFilter != UserFilter.EXP) ? leaderboards.FriendsDragonsLeaderboard : leaderboards.FriendsExpLeaderboard);
		}
		return result;
	}

	/// <summary>
	/// Rows keep the leaderboard order and take their place as i + 1 in the full list, so a search
	/// does not renumber them: a match at index 4 still shows place 5. Matching is a
	/// case-insensitive substring test on UserName, and a null or empty searchText keeps every
	/// leader.
	/// </summary>
	private List<PlayersTopListElementMediator.Data> GetLeadersData(List<UserInfo> leaders, string searchText = "")
	{
		Func<UserInfo, int> getIndex = delegate(UserInfo info)
		{
			string userName = info.UserName.ToLower();
			string value = searchText.ToLower();
			return userName.IndexOf(value);
		};
		List<UserInfo> searchedLeaders = new List<UserInfo>();
		if (!string.IsNullOrEmpty(searchText))
		{
			// Keeps users whose lower-cased name contains the lower-cased search text at any
			// position.
			searchedLeaders = leaders.FindAll((UserInfo info) => getIndex(info) > -1);
			searchedLeaders.Sort(delegate(UserInfo info1, UserInfo info2)
			{
				int index1 = getIndex(info1);
				int index2 = getIndex(info2);
				if (index1 == index2)
				{
					return 0;
				}
				return (index1 >= index2) ? 1 : (-1);
			});
		}
		List<PlayersTopListElementMediator.Data> list = new List<PlayersTopListElementMediator.Data>();
		for (int i = 0; i < leaders.Count; i++)
		{
			UserInfo leader = leaders[i];
			// A leader is kept when the search matched a user with the same UserId; the row order
			// comes from this loop over leaders.
			if (string.IsNullOrEmpty(searchText) || searchedLeaders.Find((UserInfo x) => x.UserId.Equals(leader.UserId)) != null)
			{
				list.Add(new PlayersTopListElementMediator.Data(i + 1, leader, _currentUserFilter));
			}
		}
		return list;
	}

	/// <summary>
	/// Creates the row view under parent and gives it this dialog's container; item and pref are
	/// not read here. Each created row is remembered in _listElements.
	/// </summary>
	public ICarouselItem<PlayersTopListElementMediator.Data> CreateElementMediator(GameObject parent, PlayersTopListElementMediator.Data item, GameObject pref = null)
	{
		PlayersTopListElementMediator playersTopListElementMediator = this.Use<IGuiManager>().CreateView<PlayersTopListElementMediator>(parent, null);
		PlayersTopListElementMediator element = playersTopListElementMediator.GetComponent<PlayersTopListElementMediator>();
		element.SetContainer(_container);
		_listElements.Add(element);
		return element;
	}

	/// <summary>
	/// Unbinds the hints on the two buttons and disposes the avatar controller and the carousel
	/// before the base disposal; the null checks cover a dispose that happens before OnCreate ran.
	/// </summary>
	protected override void OnDispose()
	{
		HintManager.Instance.UnbindHint(mCloseButton);
		HintManager.Instance.UnbindHint(mInfoButton);
		if (_avatarController != null)
		{
			_avatarController.Dispose();
		}
		if (_carouselHandler != null)
		{
			_carouselHandler.Dispose();
		}
		base.OnDispose();
	}
}
