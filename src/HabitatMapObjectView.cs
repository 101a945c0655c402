/*
 * Shows a habitat on the map and keeps its dragons in place when the game object is swapped.
 * SetGameInstance records each dragon's position as a fraction of the old habitat's area, then
 * reattaches the Dragons container to the new instance and rescales those positions. A tap opens
 * the habitat screen, and a pending quest hint also opens that dragon's screen. On friend maps the
 * view manages a money effect. On the local map a click may trigger a claw event that plays an
 * effect and moves the camera.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HabitatMapObjectView : DragonLocationView<HabitatMapObjectModel>
{
	private GameObject _tempDragons;

	/// <summary>
	/// Dragon positions normalized to the habitat's size, keyed by creature; this is refilled on
	/// each extraction.
	/// </summary>
	private Dictionary<Creature, Vector2> _relativePos = new Dictionary<Creature, Vector2>();

	private bool _canHelpFriend;

	public Habitat Habitat { get; private set; }

	public HabitatMapObjectView(HabitatMapObjectModel model, IServiceContainer container)
		: base(model, container)
	{
	}

	/// <summary>
	/// GetScripts runs on the current object first, so Habitat is the old habitat while positions
	/// are normalized. It runs again on the new object, so SetDragons scales by the new habitat's
	/// size.
	/// </summary>
	protected override void SetGameInstance(GameObject gameObject)
	{
		GetScripts(_gameObject);
		ExtractDragons();
		_tempGameObject = _gameObject;
		_gameObject = gameObject;
		GetScripts(_gameObject);
		SetDragons();
	}

	public override void ShowScreen()
	{
		// On the local map the screen is also withheld while StateId is 1 or 4; on other maps only
		// initialization is checked.
		if (SocialManager.Instance.MapState == MapSocialState.LOCAL_MAP)
		{
			if (!Initialized || Model.StateId == 1 || Model.StateId == 4)
			{
				return;
			}
		}
		else if (!Initialized)
		{
			return;
		}
		ScreenHabitatMediator screenHabitatMediator = GuiManager.I.ShowScreen<ScreenHabitatMediator>();
		screenHabitatMediator.Init(this);
		// The quest hint is consumed after one showing.
		if (Model.NeedQuestHint)
		{
			OnShowFromQuest();
			Model.NeedQuestHint = false;
		}
	}

	/// <summary>
	/// Throws when the quest parameters lack dragonId, and does nothing when that dragon is not in
	/// this habitat. Otherwise it opens the dragon screen now if the dragon has an instance, or
	/// once its game view is set.
	/// </summary>
	private void OnShowFromQuest()
	{
		Dictionary<string, object> questServiceParams = Model.QuestServiceParams;
		object value;
		if (!questServiceParams.TryGetValue("dragonId", out value))
		{
			throw new Exception("No breedId for BreedCaveDragonType");
		}
		int dragonId = (int)value;
		HabitatMapObjectModel model = Model;
		if (!model.DragonsId.Contains(dragonId))
		{
			return;
		}
		DragonObjectView dragonObjectView = Use<IMapView>().GetView(dragonId) as DragonObjectView;
		if (dragonObjectView == null)
		{
			throw new Exception("Habitat error: dragon view is null viewId " + dragonId);
		}
		if (dragonObjectView.GameInstance != null)
		{
			GuiManager.I.ShowScreen<ScreenDragonMediator>().Init(dragonId);
		}
		else
		{
			dragonObjectView.OnSetGameView += DragonOnSetViewShowDragonDialog;
		}
	}

	/// <summary>
	/// Unsubscribes itself, so the screen opens only once.
	/// </summary>
	private void DragonOnSetViewShowDragonDialog(IObjectView view)
	{
		GuiManager.I.ShowScreen<ScreenDragonMediator>().Init(view.ViewId);
		(view as DragonObjectView).OnSetGameView -= DragonOnSetViewShowDragonDialog;
	}

	/// <summary>
	/// Setting true adds the effect; setting false does not remove it, which HelpFriend does
	/// explicitly.
	/// </summary>
	public bool CanHelpFriend
	{
		get
		{
			return _canHelpFriend;
		}
		set
		{
			_canHelpFriend = value;
			if (_canHelpFriend)
			{
				AddFriendEffect();
			}
		}
	}

	public bool HasFriendEffect
	{
		get
		{
			return _viewEffects.ContainsKey("FriendMoneyEffect");
		}
	}

	/// <summary>
	/// On a friend map a habitat with no dragons returns before base.CreateGameViewEffects, so it
	/// gets no effects at all.
	/// </summary>
	protected override void CreateGameViewEffects()
	{
		if (SocialManager.Instance.MapState == MapSocialState.FRIEND_MAP)
		{
			HabitatMapObjectModel model = Model;
			if (model == null)
			{
				throw new Exception("CreateGameViewEffects: HabitatModel is null");
			}
			if (model.DragonsId == null || model.DragonsId.Count == 0)
			{
				return;
			}
			if (CanHelpFriend)
			{
				AddFriendEffect();
			}
		}
		base.CreateGameViewEffects();
	}

	protected void AddFriendEffect()
	{
		// Deferred until the instance exists; the key check prevents a duplicate when both the
		// setter and CreateGameViewEffects add the effect.
		WhenInstantiated(delegate
		{
			if (!_viewEffects.ContainsKey("FriendMoneyEffect"))
			{
				GameObject effectObject = CreateEffect("FriendMoneyEffect");
				_viewEffects.Add("FriendMoneyEffect", effectObject.GetComponent<ViewStateEffectManager>());
			}
		});
	}

	protected void RemoveFriendEffect()
	{
		if (_viewEffects.ContainsKey("FriendMoneyEffect"))
		{
			UnityEngine.Object.Destroy(_viewEffects["FriendMoneyEffect"].gameObject);
			_viewEffects.Remove("FriendMoneyEffect");
		}
	}

	public void HelpFriend()
	{
		CanHelpFriend = false;
		RemoveFriendEffect();
	}

	private void ExtractDragons()
	{
		if (GameInstance == null)
		{
			return;
		}
		if (GameInstance.transform.Find("Dragons") != null)
		{
			_tempDragons = GameInstance.transform.Find("Dragons").gameObject;
		}
		_relativePos = new Dictionary<Creature, Vector2>();
		if (_tempDragons != null)
		{
			int childCount = _tempDragons.transform.childCount;
			for (int i = 0; i < childCount; i++)
			{
				Creature creature = _tempDragons.transform.GetChild(i).GetComponent<Creature>();
				if (creature != null)
				{
					Transform transform = creature.transform;
					// Example: localPosition.x 5 with mSize x 0 and width 10 stores 0.5; the z
					// axis maps onto the rect's y and height.
					_relativePos.Add(creature, new Vector2((transform.localPosition.x - Habitat.mSize.x) / Habitat.mSize.width, (transform.localPosition.z - Habitat.mSize.y) / Habitat.mSize.height));
					creature.ShouldSaveAnimation(true);
				}
			}
		}
	}

	private void SetDragons()
	{
		if (GameInstance == null)
		{
			return;
		}
		if (_tempDragons != null)
		{
			// The container is moved onto the new instance at its origin before its creatures are
			// repositioned.
			_tempDragons.transform.parent = GameInstance.transform;
			_tempDragons.transform.localPosition = Vector3.zero;
			foreach (KeyValuePair<Creature, Vector2> item in _relativePos)
			{
				Creature creature = item.Key;
				if (creature != null)
				{
					Transform transform = creature.transform;
					Vector2 value = item.Value;
					// Reverses the normalization: with stored 0.5, new mSize x 2 and width 20, the
					// creature's x becomes 12, and y is kept.
					transform.localPosition = new Vector3(Habitat.mSize.x + value.x * Habitat.mSize.width, transform.localPosition.y, Habitat.mSize.y + value.y * Habitat.mSize.height);
					DragonLocationTools.SetDragonRelative(Habitat, creature);
				}
			}
		}
		_tempDragons = null;
		// Dragons of this habitat that have their own initialized views are placed as well.
		Model.ActiveDragons.ForEach(delegate(DragonObjectModel x)
		{
			if (Use<IMapView>().HasView(x.ItemId))
			{
				DragonObjectView dragonObjectView = Use<IMapView>().GetView(x.ItemId) as DragonObjectView;
				if (dragonObjectView != null && dragonObjectView.Initialized)
				{
					SetDragon(dragonObjectView);
				}
			}
		});
	}

	public override void SetDragon(DragonObjectView dragon)
	{
		WhenInstantiated(delegate
		{
			DragonLocationTools.SetDragon(Habitat, dragon);
		});
	}

	protected override void GetScripts(GameObject obj)
	{
		base.GetScripts(obj);
		if (!(obj == null))
		{
			Habitat = obj.GetComponentInChildren<Habitat>();
		}
	}

	protected override void ClickHandler(GameInput.InputEvent _event)
	{
		HabitatMapObjectModel model = Model;
		// Tries a claw only on the local map in StateId 3 with active hidden events and no claw
		// model, active or inactive.
		if (model.StateId == 3 && SocialManager.Instance.MapState == MapSocialState.LOCAL_MAP)
		{
			IActiveEventsHolder activeEventsHolder = Use<IActiveEventsHolder>();
			ClawEventModel[] clawModels = activeEventsHolder.ActiveHiddenModels.OfType<ClawEventModel>().ToArray();
			ClawEventModel activeClawModel = clawModels.FirstOrDefault();
			clawModels = activeEventsHolder.InactiveHiddenModels.OfType<ClawEventModel>().ToArray();
			ClawEventModel inactiveClawModel = clawModels.FirstOrDefault();
			if (Use<IActiveEventsHolder>().ActiveHiddenEvents.Count > 0 && activeClawModel == null && inactiveClawModel == null)
			{
				CheckClaw();
			}
		}
		base.ClickHandler(_event);
	}

	private void CheckClaw()
	{
		// Takes the first claw definition with a non-empty ClawKind; the stored claw preference's
		// Click decides whether this click triggers it.
		ClawEventDefinition clawEventDefinition = Use<IActiveEventsHolder>().ActiveHiddenEvents.OfType<ClawEventDefinition>().FirstOrDefault((ClawEventDefinition x) => !string.IsNullOrEmpty(x.ClawKind));
		if (clawEventDefinition != null && PlayerPreferences.GetClawPreference(Use<ISocialUser>()).Click(clawEventDefinition.TypeId, Use<IActiveEventsHolder>()))
		{
			SharedLogicCommands.CreateClaw();
			CreateEffect("FX_Kogot");
			FxSoundManager.Instance.SoundManager.Play("claw");
			IGameCamera gameCamera = Use<IGameCamera>();
			Vector3 horizontalForward = gameCamera.Camera.transform.forward;
			horizontalForward.y = 0f;
			// Pitch is the angle between the camera's view and its horizontal projection, computed
			// before normalizing, which does not affect the angle.
			float pitch = Vector3.Angle(gameCamera.Camera.transform.forward, horizontalForward);
			horizontalForward.Normalize();
			float tanPitch = (float)Math.Tan(pitch * Math.PI / 180.0);
			// The target is offset along the horizontal view by (height + 2) / tan(pitch); at 45
			// degrees and effect height 0 that offset is 2 units.
			gameCamera.MoveTo(EffectPoint.transform.position + horizontalForward * (EffectPoint.transform.position.y + 2f) / tanPitch, 2f);
		}
	}
}
