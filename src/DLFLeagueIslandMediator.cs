/*
 * Binds a league island view to its DLFLeagueIslandViewModel: the loading spinner, the avatar or
 * its placeholder, the level, the defeated marker, the social icon and the guild emblem. Most
 * bound setters only toggle or fill a widget. IsDefeated goes through UpdateStatus, which ignores
 * the player's own island and notifies OnMediatorRefresh. Clicking the defeated sprite's button is
 * forwarded as a click on this object, and OnDispose unbinds the hint and drops references.
 */
using System;
using Assets.Scripts.GameData.ViewModels;
using Garsatia.Core.Config;
using Garsatia.Gui;
using Guilds.Models;
using UnityEngine;

[PlatformSpecificView(RunPlatform.All, typeof(DLFLeagueIslandMediator), "DLFLeagueIsland")]
public class DLFLeagueIslandMediator : ViewBaseForViewModel<DLFLeagueIslandViewModel>
{
	[SerializeField] UILabel mLevelLabel;
	[SerializeField] UISprite mDefeated;
	[SerializeField] UISprite mNoIcon;
	[SerializeField] UITexture mUserIcon;
	[SerializeField] UISprite mLoadLable;
	[SerializeField] GameObject mPlayerInfo;
	[SerializeField] public UISprite SocialIcon;
	[SerializeField] GuildEmblemSpriteMediator _emblem;
	public Action<DLFLeagueIslandMediator> OnMediatorRefresh;
	Vector3 rotTmp;
	int userLevel;
	string socialSpriteName;
	Guilds.Models.Emblem guildEmblem;

	public UISprite NoIcon {
		get { return mNoIcon; }
	}

	public UITexture UserIcon {
		get { return mUserIcon; }
	}

	public UISprite LoadLable {
		get { return mLoadLable; }
	}

	public UISprite Defeated {
		get { return mDefeated; }
	}

	public bool IsLoading {
		get { return NGUITools.GetActive(LoadLable.gameObject); }
		set {
			NGUITools.SetActive(LoadLable.gameObject, value);
		}
	}

	public int UserLevel {
		get { return userLevel; }
		set {
			userLevel = value;
			mLevelLabel.text = value.ToString("D");
		}
	}

	public Texture UserTexture {
		get { return UserIcon.mainTexture; }
		set {
			UserIcon.mainTexture = value;
		}
	}

	public bool UserTextureAvailable {
		get { return NGUITools.GetActive(UserIcon.gameObject); }
		set {
			NGUITools.SetActive(UserIcon.gameObject, value);
		}
	}

	public bool NoIconAvailable {
		get { return NGUITools.GetActive(NoIcon.gameObject); }
		set {
			NGUITools.SetActive(NoIcon.gameObject, value);
		}
	}

	public bool IsDefeated {
		get { return NGUITools.GetActive(mDefeated.gameObject); }
		set {
			UpdateStatus(value);
		}
	}

	public bool IsPlayerIsland {
		get { return ViewModel.IsPlayerIsland; }
		// Only a false assignment does anything: it attaches the defeated hint. The getter reads
		// the view model rather than the assigned value, and this property is not in
		// PrepareBindings.
		set {
			if (!value && mDefeated != null) {
				HintManager.Instance.BindHint(mDefeated, Locale.Instance.GetString(@"player_is_defeated_hint"), TextHintData.Align.Auto);
			}
		}
	}

	public string SocialSpriteName {
		get { return socialSpriteName; }
		set {
			socialSpriteName = value;
			// A null name hides the icon and leaves its old sprite in place, while any other value
			// shows the icon with that sprite.
			NGUITools.SetActive(this.SocialIcon.gameObject, value != null);
			if (value != null) {
				this.SocialIcon.spriteName = value;
			}
		}
	}
	
	public Guilds.Models.Emblem GuildEmblem {
		get { return guildEmblem; }
		set {
			guildEmblem = value;
			NGUITools.SetActive(this._emblem.gameObject, value != null);
			if (value != null) {
				// Only a non-null emblem is pushed into the emblem view model, while null only
				// hides the emblem.
				this._emblem.ViewModel.Emblem = value;
			}
		}
	}

	protected override void PrepareBindings() {
		Bind(() => IsLoading, vm => vm.IsLoading);
		Bind(() => UserTexture, vm => vm.UserAvatar);
		Bind(() => UserLevel, vm => vm.UserLevel);
		Bind(() => UserTextureAvailable, vm => vm.HasAvatar);
		Bind(() => NoIconAvailable, vm => vm.NoIconAvailable);
		Bind(() => IsDefeated, vm => vm.IsDefeated);
		Bind(() => SocialSpriteName, vm => vm.SocialSpriteName);
		Bind(() => GuildEmblem, vm => vm.GuildEmblem);
	}

	void Awake() {
		// The forwarded click calls this object's listener onClick, so tapping the defeated sprite
		// acts like tapping the island.
		if (mDefeated.gameObject.GetComponent<UIButton>() != null) {
			Events.Map(mDefeated.gameObject.GetComponent<UIButton>().onClick,
				() => {
				UIEventListener.Get(gameObject).onClick(gameObject);
			}
			);
		}
	}

	/// <summary>
	/// The parameter is inverted: the default true hides the player info, and Activate(false) shows
	/// it.
	/// </summary>
	public void Activate (bool _disactivate = true) {
		NGUITools.SetActive (mPlayerInfo.gameObject, !_disactivate);
	}

	public override ViewType ViewType {
		get { return ViewType.ChildComponent; }
	}

	public override void Update() {
		base.Update();
		if (NGUITools.GetActive(this.mLoadLable.gameObject)) {
			rotTmp = mLoadLable.transform.localRotation.eulerAngles;
			// The spinner turns in 30-degree steps ten times a second; at 1.34 s the rounded count
			// is 13, so z is -390 degrees.
			rotTmp.z = -30 * Mathf.RoundToInt(Time.time * 10f);
			mLoadLable.transform.localRotation = Quaternion.Euler (rotTmp);
		}
	}

	void UpdateStatus(bool isDefeated) {
		// The player's own island never shows the defeated mark or raises OnMediatorRefresh.
		if (ViewModel.IsPlayerIsland)
			return;

		try {
			NGUITools.SetActive(mDefeated.gameObject, isDefeated);
			if (OnMediatorRefresh != null)
				OnMediatorRefresh(this);
		} catch (Exception e) {
			UserEventLog.LogEvent(UserEventType.custom_evt, e.StackTrace, null, "DLFLeagueIslandMediator");
		}
	}

	protected override void OnDispose ()
	{
		base.OnDispose ();
		if (mDefeated != null) {
			HintManager.Instance.UnbindHint(mDefeated);
		}
		// Clearing the listeners and the avatar texture drops the references this view held.
		OnMediatorRefresh = null;
		mUserIcon.mainTexture = null;
	}
}
