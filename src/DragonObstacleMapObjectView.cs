/*
 * Shows an obstacle map object that holds dragons in child slots under a Locations transform.
 * After init and on state changes, it loads the model's bought dragons as substitute creatures in
 * states 1 and 2, once per cycle, and state 0 resets that cycle. SetDragon places a live dragon
 * view's creature through the same slot logic. A slot is the first empty one, else the one already
 * named for that creature and info, which is emptied first. Creation in state 0 enables a
 * QuestIslandMover at the model position, and a DestroyEffect child is active only in state 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

public class DragonObstacleMapObjectView : DragonLocationView<DragonObstacleMapObjectModel>
{
    /// <summary>
    /// Creatures instantiated from bought-dragon prefabs by AddSubstitution.
    /// </summary>
    private List<Creature> mSubstitutionCreatures = new List<Creature>();
    /// <summary>
    /// Set once loads are requested for a state cycle; cleared when the state returns to 0 so the
    /// next cycle loads them again.
    /// </summary>
    private bool mSubstitutionsInitialized;
 

    public DragonObstacleMapObjectView(DragonObstacleMapObjectModel model, IServiceContainer container)
        : base(model, container)
    {
    }

    #region Override Methods

    protected override void InitDone()
    {
        base.InitDone();

        SetSubstitutionDragons();
    }

    #endregion Override Methods

    #region Public Methods

    public override void ShowScreen()
    {
        // No screen before init or in the final state, the last index of Definition.States.
        if (!Initialized || Model.StateId == Model.Definition.States.Count - 1)
            return;
        GuiManager.I.ShowScreen<ScreenObstacleMediator>(false)
                  .Init(this);
    }
    private void SetDestroyEffectPoint()
    {
        var destroyEffectTransform = GameInstance.transform.Find("DestroyEffect");
        if (destroyEffectTransform != null)
        {
            // The effect child and the DragonObstacle flag are both on only in state 1.
            destroyEffectTransform.gameObject.SetActive(Model.StateId == 1);
            var dragonObstacle = GameInstance.GetComponent<DragonObstacle>();
            if (dragonObstacle != null)
            {
                dragonObstacle.IsDestroyEffectRunnning = Model.StateId == 1;
            }
        }
        else if(!Model.Definition.IsRuin)
        {
            DebugLogs.D.LogError("Common", string.Format("'{0}' should has DestroyEffect", GameInstance.name));
        }
    }
    protected override void CreateGameView(Action done)
    {
        base.CreateGameView(() =>
        {
            if (Model.StateId == 0)
            {
                var questIslandMover = GameInstance.GetComponent<QuestIslandMover>();
                if (questIslandMover != null)
                {
                    // The mover is set up before done runs; SetDestroyEffectPoint runs after done.
                    questIslandMover.Port = Model.Position;
                    questIslandMover.enabled = true;
                }
            }
            done();
            SetDestroyEffectPoint();
        });
    }

    protected override void StateIdChangedHandler(ObjectModelEvent _event)
    {
        base.StateIdChangedHandler(_event);
        if (Model.StateId == 0)
        {
            mSubstitutionsInitialized = false;
        }
        // Deferred until the game object exists, since substitutes attach under GameInstance.
        WhenInstantiated(SetSubstitutionDragons);
    }

    #endregion Public Methods

    #region Static Methods

    #region Substitutios

    private void AddSubstitution(string _prefabId, string info)
    {
        if (GameInstance == null)
        {
            return;
        }
        // Remembers which game instance asked for the load. If the instance was removed or
        // replaced before the asynchronous callback runs, the loaded prefab is dropped.
        int initialId = GameInstance.GetInstanceID();
        // Loads the grown variant of the prefab when one exists.
        ResourceStorage.Instance.Get<UnityEngine.Object>(DragonObjectView.GetGrownPrefabName(_prefabId), GameInstance,
            (UnityEngine.Object _prefab) =>
            {
                if (GameInstance == null || GameInstance.GetInstanceID() != initialId)
                {
                    return;
                }

                var clone = UnityEngine.Object.Instantiate(_prefab) as UnityEngine.GameObject;
                if (clone == null)
                    return;
                var creature = clone.GetComponent<Creature>();
                
                // Grow 0 is the value DragonObjectView.LevelToGrow gives for level 5 and above.
                creature.Grow = 0;
                mSubstitutionCreatures.Add(creature);

                SetCreature(creature ,"sub prefabId:" + _prefabId + " "+ info);
            }
            , false, true
        );
    
    }

    
    public void SetSubstitutionDragons()
    {
        // Only states 1 and 2 carry substitutes; each BoughtDragons entry is used as a prefab id.
        if (Model.StateId > 0 && Model.StateId < 3)
        {
            if (!mSubstitutionsInitialized)
            {
                var dragonDefinitions = Model.BoughtDragons;

                foreach (var _dragonDef in dragonDefinitions)
                {
                    AddSubstitution(_dragonDef, "bought");
                }


                // Set when the loads are requested, not when they finish, so a second call in the
                // same state does nothing even while loads are pending.
                mSubstitutionsInitialized = true;
            }
        }
    }

    #endregion Substitutios

    public override void SetDragon(DragonObjectView dragon)
    {
        WhenInstantiated(() =>
        {
            var itemId = dragon.Model.ItemId;

            if (dragon.GameInstance != null)
            {
                // Also reactivates the dragon's game object, which DragonObjectView.CreateGameView
                // may have deactivated.
                SetCreature(dragon.Creature, "id:" + itemId);
                dragon.GameInstance.SetActive(true);
            }
        });
    }

    private void SetCreature(Creature creature, string info)
    {
        var locationsRoot = GameInstance.transform.FindChild("Locations");
        if (locationsRoot == null)
        {
            DebugLogs.D.LogError("View", string.Format("Can't find locations root in '{0}' while place dragon '{1}'", GameInstance, creature));
            return;
        }

        var suitableLocation = GetSuitableLocation(locationsRoot, creature, info);
        if (suitableLocation == null)
        {
            return;
        }


        // Renaming the slot to creature name plus info lets GetSuitableLocation find this slot
        // again by name when no slot is empty.
        suitableLocation.name = GetLocationName(creature, info);
        AssignCreature(creature, suitableLocation);

        var anim = locationsRoot.GetComponent<UnityEngine.Animation>();
        if (anim == null)
        {
            DebugLogs.D.LogError("Common", string.Format("'{0}' has no attached animation", GameInstance.name));
            return;
        }
        // Play is called only when the Locations animation is already playing.
        if (anim.isPlaying)
        {
            anim.Play();
        }
    }

    private static void AssignCreature(Creature creature, UnityEngine.Transform suitableLocation)
    {
        // Parents the creature at the slot's origin with no rotation, then removes its zone and
        // sets it to walk.
        creature.transform.parent = suitableLocation;
        creature.transform.localPosition = UnityEngine.Vector3.zero;
        creature.transform.localRotation = UnityEngine.Quaternion.identity;
        creature.RemoveZone();
        creature.SetState(Creature.MoveState.WALK);
    }

    private UnityEngine.Transform GetSuitableLocation(UnityEngine.Transform locationsRoot, Creature creature, string info)
    {
        var locations = locationsRoot.OfType<UnityEngine.Transform>()
                                     .ToList();

        if (locations.Count == 0)
        {
            DebugLogs.D.LogError("View", string.Format("Can't find any location in '{0}' while place dragon '{1}'  into", GameInstance, creature));
            return null;
        }

        string suitableLocationName = GetLocationName(creature, info);
        var creatures = locationsRoot.GetComponentsInChildren<Creature>();
        // A creature already under Locations keeps its slot; that parent is returned, and
        // SetCreature renames and reassigns it.
        if (creatures.Contains(creature))
        {
            DebugLogs.D.LogWarning("View", string.Format("Creature {0} has been added already", creature));
            return creature.transform.parent;
        }

        // Preference order: first a slot with no children, then a slot named for this creature and
        // info, which is emptied. If neither exists, the slot contents are logged and null is
        // returned.
        var suitableLocation = locations.FirstOrDefault(l => l.childCount == 0);
        if (suitableLocation != null)
        {
            return suitableLocation;
        }
        suitableLocation = locations.FirstOrDefault(l => l.name == suitableLocationName);
        if (suitableLocation != null)
        {
            CleanLocation(suitableLocation);
            return suitableLocation;
        }
        LogLocationNotFoundError(creature, info, locations);

        return null;
    }

    private void LogLocationNotFoundError(Creature creature, string info, List<UnityEngine.Transform> locations)
    {
        var sb = new StringBuilder();
        sb.AppendLine("Locations:");
        int n = 1;
        foreach (var location in locations)
        {
            sb.AppendLine(location.name + " " + n++);
            sb.AppendLine("{");
            foreach (UnityEngine.Transform child in location)
            {
                sb.AppendFormat("\t{0}\n", child.name);

                foreach (var component in child.GetComponents<UnityEngine.Component>())
                {
                    sb.AppendFormat("\t\t{0}\n", component.GetType().Name);
                }
            }
            sb.AppendLine("}");
        }
        DebugLogs.D.LogError("View", string.Format("Can't find empty location in '{0}' to place dragon '{1}' with info '{2}' into {3}", GameInstance, creature, info, sb));
    }

    private static void CleanLocation(UnityEngine.Transform suitableLocation)
    {
        // Collects every direct child of the slot, including a creature placed there earlier; the
        // warning lists their names.
        var nonEmptyLocationChildren = suitableLocation.Cast<UnityEngine.Transform>()
                                                        .Select(p => p.gameObject)
                                                        .ToList();
        if (nonEmptyLocationChildren.Count > 0)
        {
            DebugLogs.D.LogWarning("View", string.Format("Cleaning up {0} location\n{1}",
                suitableLocation.name, "{\n" + string.Join("\n", nonEmptyLocationChildren.Select(p => p.name).ToArray()) + "\n}"));
        }

        // Unity's Object.Destroy takes effect at the end of the frame, so these children still
        // exist while the new creature is parented.
        nonEmptyLocationChildren.ForEach(child => UnityEngine.Object.Destroy(child));
    }

    private static string GetLocationName(Creature creature, string info)
    {
        // For example, a creature named Red placed with info id:7 gives Red:id:7.
        return creature.name + ":" + info;
    }


    #endregion Static Methods
}
