/*
 * Shows a popup with one league island's member, either the local player or an enemy, places it
 * above that island and opens a guild drop-down whose choice closes the popup and leads to fight,
 * visit or go-home. Both Refresh overloads fill the labels, social icon and guild row. Each then
 * makes the island current, which subscribes to its refresh event so RefreshIlands copies its
 * icons. Each ends by positioning the dialog and starting the drop-down scenario. mIlandMediator
 * and _dropDownParentIsland together decide whether a drop-down result hides the popup.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Assets.Scripts.GameData.Models;
using Assets.Scripts.GameData.ViewModels;
using Garsatia.Core.Config;
using Garsatia.Gui;
using Guilds.Models;
using UnityEngine;
using Debug = UnityEngine.Debug;

[PlatformSpecificView(RunPlatform.All, typeof(DLFMemberInfoMediator), "DLFMemberInfo")]
public class DLFMemberInfoMediator : ViewBaseForViewModel<DLFMemberInfoViewModel>, IDropDownButtonScenarioAcceptor
{
	[Serializable]
	public class Arrow
	{
		public EArrowDirection mDirection;

		public UISprite mSprite;
	}

	[Serializable]
	public enum EArrowDirection
	{
		TOP,
		BUTTOM,
		LEFT,
		RIGHT,
		NONE
	}

	private const int LOADER_ROTATION_ANGLE = -30;

	private const int LOADER_ROTATION_SPEED = 10;

	[SerializeField]
	private UIWidget _avatarSprite;

	[SerializeField]
	private UISprite _socialIcon;

	[SerializeField]
	private GuildEmblemSpriteMediator _guildEmblem;

	[SerializeField]
	private UILabel _guildNameLabel;

	[SerializeField]
	private UIPanel mMainPanel;

	[SerializeField]
	private UILabel mNameLable;

	[SerializeField]
	private UILabel mLevelLable;

	[SerializeField]
	private UISprite mNoIcon;

	[SerializeField]
	private UITexture UserTexture;

	[SerializeField]
	private UISprite mLoadLable;

	[SerializeField]
	private UISprite mBackground;

	[SerializeField]
	private UIEventListener mListenerBackgroundClick;

	[SerializeField]
	private List<Arrow> mArrows = new List<Arrow>();

	private DLFLeagueIslandMediator mIlandMediator;

	private AsyncOperation loadLevelAsync;

	/// <summary>
	/// Background heights for the popup with and without the guild row; RefreshGuildInfo picks one
	/// and SetDialogPosition uses it.
	/// </summary>
	private int _fullHeight = 275;

	private int _croppedHeight = 217;

	public Action<string, BattlePlayerInfo> OnFightSelected;

	private Vector3 rotTmp;

	private DLFLeagueIslandMediator _dropDownParentIsland;

	public DLFLeagueIslandMediator getIsland()
	{
		return this.mIlandMediator;
	}

	public override void OnCreate()
	{
	}

	public override ViewType ViewType
	{
		get
		{
			return ViewType.ChildComponent;
		}
	}

	public override void Update()
	{
		base.Update();
		// The loader turns only while visible. It steps in 30-degree jumps: at Time.time 1.23,
		// 12.3 rounds to 12, so z is -360.
		if (NGUITools.GetActive(this.mLoadLable.gameObject))
		{
			this.rotTmp = this.mLoadLable.transform.localRotation.eulerAngles;
			this.rotTmp.z = LOADER_ROTATION_ANGLE * Mathf.RoundToInt(Time.time * LOADER_ROTATION_SPEED);
			this.mLoadLable.transform.localRotation = Quaternion.Euler(this.rotTmp);
		}
	}

	public void Refresh(IPlayerModel playerModel, Transform dialogTransform, DLFLeagueIslandMediator island)
	{
		// Clearing first keeps data from the previously shown member from mixing with the new one.
		this.ViewModel.Clear();
		this.ViewModel.PlayerModel = playerModel;
		this.mMainPanel.depth = 10;
		this.mLevelLable.text = playerModel.Level.ToString();
		this.mNameLable.text = SocialFriendNameValidator.RemoveSurrogateSymbols(playerModel.Name);
		// This puts the local social user's image in, then OnLoadedUserIcon picks texture or
		// placeholder. RefreshIlands, called inside SetCurrentIsland, later overwrites the texture
		// and icon states from the island.
		this.UserTexture.mainTexture = this._container.Use<ISocialUser>().image;
		this.OnLoadedUserIcon();
		this.RefreshSocial(island.SocialIcon.spriteName);
		// Guild values are read from the view model, so PlayerModel must already be set.
		this.RefreshGuildInfo(this.ViewModel.GuildEmblem, this.ViewModel.GuildName);
		this.SetCurrentIsland(island);
		this.SetDialogPosition(dialogTransform);
		this.CreateDropDown(island);
	}

	private void CreateDropDown(DLFLeagueIslandMediator island)
	{
		DropDownGuildScenarioViewModel viewModel = this.ViewModel.CreateDropDownScenarioViewModel();
		// The drop-down is anchored on the avatar, reports back through AcceptDropDownResult and
		// is tied to the island's instance ID.
		DropDownGuildsScenario dropDownGuildsScenario = this.Use<IGuiManager>().CreateView<DropDownGuildsScenario>(null, null, viewModel);
		dropDownGuildsScenario.Initialize(this._avatarSprite, this, island.GetInstanceID());
		this.Use<IScenarioService>().StartScenario(dropDownGuildsScenario);
		// Remembers which island this drop-down belongs to, for the check in AcceptDropDownResult.
		this._dropDownParentIsland = island;
	}

	private void OnLoadedUserIcon()
	{
		NGUITools.SetActive(this.UserTexture.gameObject, this.UserTexture.mainTexture != null);
		NGUITools.SetActive(this.mNoIcon.gameObject, this.UserTexture.mainTexture == null);
	}

	private void SetCurrentIsland(DLFLeagueIslandMediator island)
	{
		// The previous island is dimmed and unsubscribed first, so only the current island stays
		// highlighted and pushes updates here. Precondition: island is not null.
		if (this.mIlandMediator != null)
		{
			this.mIlandMediator.Activate(false);
			this.mIlandMediator.OnMediatorRefresh -= this.RefreshIlands;
		}
		this.mIlandMediator = island;
		this.mIlandMediator.OnMediatorRefresh += this.RefreshIlands;
		this.RefreshIlands(island);
		this.mIlandMediator.Activate(true);
	}

	public void Refresh(DLFEnemyModel enemy, Transform dialogTransform, DLFLeagueIslandMediator island)
	{
		this.ViewModel.Clear();
		// The enemy path raises depth through AdjustDepth rather than setting the panel depth as
		// the player path does.
		NGUITools.AdjustDepth(base.gameObject, 10);
		this.ViewModel.EnemyModel = enemy;
		this.mLevelLable.text = enemy.Level.ToString();
		this.mNameLable.text = enemy.PlayerID.HybridId;
		this.SetCurrentIsland(island);
		this.RefreshSocial(enemy.SocialSpriteName);
		this.RefreshGuildInfo(enemy.GuildEmblem, (enemy.Guild != null) ? enemy.Guild.Name : null);
		this.SetDialogPosition(dialogTransform);
		this.CreateDropDown(island);
	}

	private void RefreshSocial(string social)
	{
		// Null or empty hides the icon; a null name leaves the old sprite name in place.
		NGUITools.SetActive(this._socialIcon.gameObject, !string.IsNullOrEmpty(social));
		if (social != null)
		{
			this._socialIcon.spriteName = social;
		}
	}

	private void RefreshGuildInfo(Emblem guildEmblem, string guildName)
	{
		NGUITools.SetActive(this._guildEmblem.gameObject, guildEmblem != null);
		NGUITools.SetActive(this._guildNameLabel.gameObject, guildEmblem != null);
		// Full height is used only when both emblem and name exist; shown widgets depend on the
		// emblem alone.
		if (guildEmblem == null || guildName == null)
		{
			this.mBackground.height = this._croppedHeight;
		}
		else
		{
			this.mBackground.height = this._fullHeight;
			this._guildEmblem.ViewModel.Emblem = guildEmblem;
			this._guildNameLabel.text = guildName;
		}
	}

	public void RefreshIlands(DLFLeagueIslandMediator islandMediator)
	{
		// Mirrors the island's current avatar texture and the active states of its icons, so a
		// late-loading icon also updates the popup through OnMediatorRefresh.
		this.UserTexture.mainTexture = islandMediator.UserIcon.mainTexture;
		if (!islandMediator.ViewModel.IsPlayerIsland)
		{
			this.ViewModel.EnemyModel = islandMediator.ViewModel.Enemy;
			// For enemy islands the name label is replaced by the enemy's Name.
			this.mNameLable.text = this.ViewModel.EnemyModel.Name;
		}
		else
		{
			this.ViewModel.PlayerModel = islandMediator.ViewModel.Player;
		}
		this._socialIcon.spriteName = islandMediator.SocialIcon.spriteName;
		NGUITools.SetActive(this._socialIcon.gameObject, NGUITools.GetActive(islandMediator.SocialIcon.gameObject));
		NGUITools.SetActive(this.UserTexture.gameObject, NGUITools.GetActive(islandMediator.UserIcon.gameObject));
		NGUITools.SetActive(this.mNoIcon.gameObject, NGUITools.GetActive(islandMediator.NoIcon.gameObject));
		NGUITools.SetActive(this.mLoadLable.gameObject, NGUITools.GetActive(islandMediator.LoadLable.gameObject));
	}

	private void SetDialogPosition(Transform trans)
	{
		Vector3 localPosition = trans.localPosition;
		// Scales the position by the grandparent's scale, then lifts it by half the background.
		// Example: y 40 at scale 1.5 gives 60, plus 108.5 for height 217 gives 168.5, which is
		// clamped to 120 and hides all arrows.
		localPosition.x *= trans.parent.transform.parent.localScale.x;
		localPosition.y *= trans.parent.transform.parent.localScale.y;
		localPosition.y += this.mBackground.height * 0.5f;
		if (localPosition.y > 120f)
		{
			localPosition.y = 120f;
			this.SetArrowDirection(EArrowDirection.NONE);
		}
		else
		{
			this.SetArrowDirection(EArrowDirection.BUTTOM);
		}
		base.transform.localPosition = localPosition;
	}

	private void SetArrowDirection(EArrowDirection _dir)
	{
		foreach (Arrow arrow in this.mArrows)
		{
			// Each arrow is shown only when its direction matches, so NONE hides every arrow
			// unless one is set to NONE.
			NGUITools.SetActive(arrow.mSprite.gameObject, arrow.mDirection == _dir);
		}
	}

	private void onFight()
	{
		UserEventLog.LogEvent(UserEventType.dlf, null, new object[]
		{
			"enemy_fight_button_clicked"
		});
		if (this.OnFightSelected != null)
		{
			// The battle info comes from the current island's view model, not from the member
			// stored here.
			this.OnFightSelected("custom_battle", this.mIlandMediator.ViewModel.GetPlayerInfo());
		}
	}

	protected override void OnDispose()
	{
		// Drops subscribers so they are not kept after disposal.
		this.OnFightSelected = null;
		base.OnDispose();
	}

	private void Deactivate(GameObject go)
	{
		NGUITools.SetActive(base.gameObject, false);
		this.mIlandMediator.Activate(false);
		this.ViewModel.Clear();
	}

	public void AcceptDropDownResult(DropDownValue result)
	{
		// Results arriving after disposal are ignored.
		if (this.IsDisposed)
		{
			return;
		}
		// The popup hides only when the drop-down was opened for the island still current.
		if (this.mIlandMediator == this._dropDownParentIsland)
		{
			NGUITools.AdjustDepth(base.gameObject, 0);
			this.Deactivate(base.gameObject);
		}
		// A null result means nothing was chosen, so the popup only closes.
		if (result == null)
		{
			return;
		}
		if (result.Type == typeof(DropDownGuildScenarioViewModel.StandartButton))
		{
			// A StandartButton with Id 64 triggers Visit, then execution still reaches the switch
			// below; any other type except Buttons stops here.
			if (result.Id == 64)
			{
				this.ViewModel.Visit();
			}
		}
		else if (result.Type != typeof(DLFMemberInfoViewModel.Buttons))
		{
			return;
		}
		switch ((DLFMemberInfoViewModel.Buttons)result.Id)
		{
		case DLFMemberInfoViewModel.Buttons.Fight:
			this.onFight();
			break;
		case DLFMemberInfoViewModel.Buttons.GoHome:
			this.ViewModel.GoHome();
			break;
		}
	}
}
