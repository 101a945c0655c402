/*
 * Shows one opponent row in the tournament enemy selection list. PrepareBindings ties write-only
 * properties to the view model, so each new value is pushed into a label, texture, sprite or
 * active flag. OnCreate maps the attack and force-attack buttons to handlers that raise public
 * events carrying the row's enemy model, and OnDispose drops those subscribers. Update spins a
 * loading sprite while it is active.
 */
using System;
using Garsatia.Core.Config;
using Garsatia.Gui;
using Guilds.Models;
using Guilds.Parsing;
using UnityEngine;

[PlatformSpecificView(RunPlatform.All, typeof(DLFEnemyesSelectionListElementMediator), "DLFTournamentEnemyesSelectionListElement")]
public class
	DLFEnemyesSelectionListElementMediator : ViewBaseForViewModel<DLFEnemyesSelectionListElementViewModel>
{
	#region UI

	[SerializeField] private UIButton mAttack;
	[SerializeField] private UITexture mAvatar;
	[SerializeField] private UILabel mBattlePoints;
	[SerializeField] private UIButton mForceAttack;
	[SerializeField] private UILabel mForceAttackCost;
	[SerializeField] private UILabel mLevel;
	[SerializeField] private UISprite mLoadLable;
	[SerializeField] private UILabel mName;
	[SerializeField] private UISprite mNoIcon;
	[SerializeField] private UILabel mPlaceInTop;
	[SerializeField] private GuildEmblemSpriteMediator _guildEmblem;
	[SerializeField] private UILabel _guildNameLabel;
	[SerializeField] private UISprite _socialIcon;
	/// <summary>
	/// Reused each frame by Update to hold the loader sprite's Euler angles.
	/// </summary>
	private Vector3 _rotTemp;
	/// <summary>
	/// Name label y when the guild emblem and guild name are shown. The companion field below is
	/// never assigned, so it stays 0, and that is the y used without a guild.
	/// </summary>
	private readonly float _nameWithGuildPositionY = 18f;
	private readonly float _nameWithoutGuildPositionY;

	#endregion

	#region Actions

	public event Action<DLFTournamentEnemyModel> OnPressAttackEvent;
	public event Action<DLFTournamentEnemyModel> OnPressForceAttackEvent;

	#endregion

	#region Bindings

	/// <summary>
	/// Binding targets: each getter returns a fixed value that the code shown never reads. Only the
	/// setter does work, writing to its widget.
	/// </summary>
	private string Name
	{
		get { return null; }
		set { mName.text = value; }
	}

	private int Level
	{
		get { return 0; }
		set { mLevel.text = value.ToString("D"); }
	}

	private string BattlePoints
	{
		get { return null; }
		set { mBattlePoints.text = value; }
	}

	private string PlaceInTop
	{
		get { return null; }
		set { mPlaceInTop.text = value; }
	}

	private string ForceAttackCost
	{
		get { return null; }
		set { mForceAttackCost.text = value; }
	}

	private Texture UserTexture
	{
		get { return null; }
		set { mAvatar.mainTexture = value; }
	}

	private bool UserTextureAvailable
	{
		get { return false; }
		set
		{
			// The avatar and the placeholder icon are kept exclusive, so exactly one of them is
			// active.
			NGUITools.SetActive(mAvatar.gameObject, value);
			NGUITools.SetActive(mNoIcon.gameObject, !value);
		}
	}

	private bool SocialAvailable
	{
		get { return false; }
		set { NGUITools.SetActive(_socialIcon.gameObject, value); }
	}

	private string SocialSpriteName
	{
		get { return null; }
		// A null name leaves the current sprite in place. Visibility is handled separately through
		// SocialAvailable.
		set { if (value != null) _socialIcon.spriteName = value; }
	}

	private bool HasGuild
	{
		get { return false; }
		set
		{
			NGUITools.SetActive(_guildEmblem.gameObject, value);
			NGUITools.SetActive(_guildNameLabel.gameObject, value);
			// Only y is chosen here. x is kept, and z becomes 0 through the two-argument Vector3
			// constructor.
			mName.transform.localPosition = new Vector3(mName.transform.localPosition.x, value ? _nameWithGuildPositionY : _nameWithoutGuildPositionY);
		}
	}

	private string GuildName
	{
		get { return null; }
		set { _guildNameLabel.text = value; }
	}

	private Emblem GuildEmblem
	{
		get { return null; }
		set { _guildEmblem.ViewModel.Emblem = value; }
	}

	#endregion

	protected override void PrepareBindings()
	{
		Bind(() => SocialSpriteName, vm => vm.SocialSpriteName);
		Bind(() => Name, vm => vm.Name);
		Bind(() => Level, vm => vm.Level);
		Bind(() => BattlePoints, vm => vm.BattlePoints);
		Bind(() => PlaceInTop, vm => vm.PlaceInTop);
		Bind(() => ForceAttackCost, vm => vm.ForceAttackCost);
		Bind(() => UserTexture, vm => vm.UserTexture);
		Bind(() => UserTextureAvailable, vm => vm.UserTextureAvailable);
		Bind(() => SocialAvailable, vm => vm.SocialAvailable);
		Bind(() => HasGuild, vm => vm.HasGuild);
		Bind(() => GuildName, vm => vm.GuildName);
		Bind(() => GuildEmblem, vm => vm.GuildEmblem);
	}

	public override void OnCreate()
	{
		Events.Map(mAttack.onClick, OnPressAttack);
		Events.Map(mForceAttack.onClick, OnPressForceAttack);
	}

	public override ViewType ViewType
	{
		get { return ViewType.ChildComponent; }
	}

	public override void Update()
	{
		base.Update();

		if (NGUITools.GetActive(mLoadLable.gameObject))
		{
			_rotTemp = mLoadLable.transform.localRotation.eulerAngles;
			// Rotates in 30-degree steps ten times a second rather than smoothly. At Time.time
			// 1.23 the rounded 12 gives z = -360, and at 1.27 the rounded 13 gives -390.
			_rotTemp.z = -30 * Mathf.RoundToInt(Time.time * 10);
			mLoadLable.transform.localRotation = Quaternion.Euler(_rotTemp);
		}
	}


	private void OnPressAttack()
	{
		// Raises the event only when something has subscribed, passing the enemy model stored by
		// the view model's Setup.
		if (OnPressAttackEvent != null) OnPressAttackEvent(ViewModel.EnemyModel);
	}

	private void OnPressForceAttack()
	{
		if (OnPressForceAttackEvent != null) OnPressForceAttackEvent(ViewModel.EnemyModel);
	}

	protected override void OnDispose()
	{
		base.OnDispose();
		// Clearing both events stops a disposed row from calling, or keeping references to,
		// whatever subscribed.
		OnPressAttackEvent = null;
		OnPressForceAttackEvent = null;
	}
}
