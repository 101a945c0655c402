using UnityEngine;
using Garsatia.Gui;
using Guilds.Models;
using Guilds.Models.Services;
using System;
using Assets.DLF.Scripts.GUI.DLFDialogTournament;
using Assets.Scripts.Rewards;

#if(DLF_NOGUILDS)
using Guilds.Parsing;
#endif

[PlatformSpecificView (Garsatia.Core.Config.RunPlatform.All, typeof (DLFUsersTopSelectionListElementMediator), "DLFTournamentUserTopSelectionListElement")]
public class DLFUsersTopSelectionListElementMediator : ViewBaseForViewModel<DLFUsersTopSelectionListElementViewModel>, IDropDownButtonScenarioAcceptor, ICarouselItem<DLFUsersTopSelectionListElementMediator.Data>
{
	[SerializeField]
	private UITexture mAvatar;
	
	[SerializeField]
	private UILabel mName;

	[SerializeField]
	private UILabel mLevel;
	
	[SerializeField]
	private UILabel mBattlePoints;

	[SerializeField]
	private UILabel mPlaceInTop;

	[SerializeField]
	private UISprite mBackground;

	[SerializeField]
	private Color mNoSelectColor;

	[SerializeField]
	private Color mMyColor;

	[SerializeField]
	private UISprite mNoIcon;

	[SerializeField]
	private UISprite mLoadLable;

	[SerializeField]
	private GameObject m1PlaceGO;

	[SerializeField]
	private GameObject m2PlaceGO;

	[SerializeField]
	private GameObject m3PlaceGO;

	[SerializeField]
	private GameObject mPlaceInTopGO;

	[SerializeField]
	private GameObject mDotObjects;

	[SerializeField]
	private GameObject mUserInfoObjects;

	[SerializeField]
	private UISprite _socialIcon;

	[SerializeField]
	private GuildEmblemSpriteMediator _guildEmblem;

	[SerializeField]
	private UILabel _guildNameLabel;

	[SerializeField]
	private ThrobberMediator _throbber;

	private float _nameWithGuildPositionY = 18.9f;
	private float _nameWithoutGuildPositionY;

	public Action<string> OnPressSelectButtonEvent;

	private string Name 
	{ 
		get { return mName.text; } 
		set { mName.text = value; }
	}

	private int Level 
	{ 
		get { int level; return int.TryParse(mLevel.text, out level) ? level : 0; } 
		set { mLevel.text = value.ToString("D"); } 
	}

	private string BattlePoints 
	{ 
		get { return mBattlePoints.text; } 
		set { mBattlePoints.text = value; } 
	}

	private bool Cup1Available
	{
		get { return NGUITools.GetActive(m1PlaceGO); }
		set { NGUITools.SetActive(m1PlaceGO, value); }
	}

	private bool Cup2Available
	{
		get { return NGUITools.GetActive(m2PlaceGO); }
		set { NGUITools.SetActive(m2PlaceGO, value); }
	}

	private bool Cup3Available
	{
		get { return NGUITools.GetActive(m3PlaceGO); }
		set { NGUITools.SetActive(m3PlaceGO, value); }
	}

	private string PlaceInTop 
	{ 
		get { return mPlaceInTop.text; } 
		set { mPlaceInTop.text = value; } 
	}

	private bool ShowPlace
	{ 
		get { return NGUITools.GetActive(mPlaceInTopGO);} 
		set { NGUITools.SetActive(mPlaceInTopGO, value);} 
	}

	private Texture UserTexture
	{ 
		get { return mAvatar.mainTexture; }
		set { mAvatar.mainTexture = value; }
	}

	private bool UserTextureAvailable
	{
		get { return NGUITools.GetActive(mAvatar.gameObject); }
		set { NGUITools.SetActive(mAvatar.gameObject, value); } 
	}

	private bool NoIconTextureAvailable
	{ 
		get { return NGUITools.GetActive(mNoIcon.gameObject); }
		set { NGUITools.SetActive(mNoIcon.gameObject, value); }
	}

	private bool ThrobberActive
	{
		get { return NGUITools.GetActive(_throbber.gameObject); }
		set { NGUITools.SetActive(_throbber.gameObject, value); }
	}

	private bool SocialAvailable
	{
		get { return NGUITools.GetActive(_socialIcon.gameObject); }
		set { NGUITools.SetActive(_socialIcon.gameObject, value); }
	}

	private string SocialSpriteName
	{
		get { return _socialIcon.spriteName; }
		set 
		{ 
			if (value != null)
			{
				_socialIcon.spriteName = value;
			} 
		}
	}

	private bool HasGuild
	{
		get { return NGUITools.GetActive(_guildEmblem.gameObject); }
		set 
		{ 
			NGUITools.SetActive(_guildEmblem.gameObject, value); 
			NGUITools.SetActive(_guildNameLabel.gameObject, value); 
			mName.transform.localPosition = new Vector3(mName.transform.localPosition.x, value ? _nameWithGuildPositionY : _nameWithoutGuildPositionY);
		}
	}

	private string GuildName
	{ 
		get { return _guildNameLabel.text; }
		set { _guildNameLabel.text = value; }
	}

	private Emblem GuildEmblem
	{ 
		get { return _guildEmblem.ViewModel.Emblem; }
		set { _guildEmblem.ViewModel.Emblem = value;}
	}

	private bool SelfUser
	{ 
		get { return mBackground.color == mMyColor; }
		set { mBackground.color = value ? mMyColor : mNoSelectColor; }
	}


	protected override void PrepareBindings()
	{
		this.Bind(() => SocialSpriteName, vm => vm.SocialSpriteName);
		this.Bind(() => Name, vm => vm.Name);
		this.Bind(() => Level, vm => vm.Level);
		this.Bind(() => BattlePoints, vm => vm.BattlePoints);
		this.Bind(() => PlaceInTop, vm => vm.PlaceInTop);
		this.Bind(() => UserTexture, vm => vm.UserTexture);
		this.Bind(() => UserTextureAvailable, vm => vm.UserTextureAvailable);
		this.Bind(() => SocialAvailable, vm => vm.SocialAvailable);
		this.Bind(() => HasGuild, vm => vm.HasGuild);
		this.Bind(() => GuildName, vm => vm.GuildName);
		this.Bind(() => GuildEmblem, vm => vm.GuildEmblem);
		this.Bind(() => Cup1Available, vm => vm.Cup1Available);
		this.Bind(() => Cup2Available, vm => vm.Cup2Available);
		this.Bind(() => Cup3Available, vm => vm.Cup3Available);
		this.Bind(() => ShowPlace, vm => vm.ShowPlace);
		this.Bind(() => SelfUser, vm => vm.SelfUser);
		this.Bind(() => ThrobberActive, vm => vm.ThrobberActive);
		this.Bind(() => NoIconTextureAvailable, vm => vm.NoIconTextureAvailable);
	}

	public class Data
	{
		public Data(int placeInTop, UserInfo user, int battlePoints)
		{
			User = user;
			PlaceInTop = placeInTop;
			BattlePoints = battlePoints;
		}

		public UserInfo User { get; private set; }
		public bool IsAvatarLoaded { get; private set; }
		public int PlaceInTop { get; private set; }
		public int BattlePoints { get; private set; }
	}

	public override void OnCreate()
	{
		UIEventListener.Get(gameObject).onClick += CreateDropDown;
	}

	private void CreateDropDown(GameObject go)
	{
		var viewModel = ViewModel.CreateDropDownViewModel();

		var dropDownView = this.Use<IGuiManager>().CreateView<DropDownGuildsScenario>(viewModel: viewModel);

		dropDownView.Initialize(mBackground.worldCenter, this, this.GetInstanceID());
	
		this.Use<IScenarioService>().StartScenario(dropDownView);
	}

	public override ViewType ViewType { get { return ViewType.ChildComponent; } }

	private Vector3 rotTmp;

	public override void Update()
	{
		base.Update();

		if (NGUITools.GetActive(mLoadLable.gameObject))
		{
			rotTmp = mLoadLable.transform.localRotation.eulerAngles;
			rotTmp.z = -30 * Mathf.RoundToInt(Time.time * 10f);
			mLoadLable.transform.localRotation = Quaternion.Euler(rotTmp);
		}
	}

	public void SetItem(DLFUsersTopSelectionListElementMediator.Data item, bool isOptimizationCall = false)
	{
		ViewModel.SetItem(item);
	}

	public bool IsVisible(Bounds inBounds, Transform relativeTo)
	{
		return true;
	}

	public void Clear()
	{
	}

	public void AcceptDropDownResult(DropDownValue result)
	{
		if (result == null)
		{
			return;
		}

		if (result.Type != typeof(DropDownGuildScenarioViewModel.StandartButton))
		{
			return;
		}
		
		if (result.Id == (int)DropDownGuildScenarioViewModel.StandartButton.Visit)
		{
			transform.root.GetComponentInChildren<DLFDialogTournamentMediator>(true).Close();
			this.Use<IScreenMapServices>().CloseMap();
		}
	}
}
