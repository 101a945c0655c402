/*
 * Shows a nursery building whose dragon eggs sit in slots under a child named "Targets", and keeps
 * an egg effect and a growth effect in step with its dragons' states. When the game object is
 * swapped, eggs move from the old slots to the same slot indexes of the new object. SetDragon
 * places one dragon into the first empty slot, and RestoreDragons repeats that for the model's
 * eggs. Effect changes and dragon placement are deferred through WhenInstantiated, and timer
 * visibility is forwarded to the dragons' views.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Игровой объект определенного типа
public class NurseryMapObjectView : DragonLocationView<NurseryMapObjectModel>
{
    /// <summary>
    /// Holds the old object's "Targets" transform between ExtractEggs and SetEggs during a swap,
    /// and is null otherwise.
    /// </summary>
    private Transform _tempTargets;

    // Флаги загрузки эффектов яйца и роста
    private bool _eggEffectLoading;
    /// <summary>
    /// Each flag is set by an enable call and cleared by a disable call, so a deferred enable
    /// callback that runs after a later disable sees false and adds nothing.
    /// </summary>
    private bool _growthEffectLoading;

    public NurseryMapObjectView(NurseryMapObjectModel model, IServiceContainer container) : base(model, container)
    {
    }

    public override void ShowScreen()
    {
        // No screen opens before the view is initialized or while the model is in state 0 or 1.
        if (!Initialized || Model.StateId == 0 || Model.StateId == 1)
        {
            return;
        }

        var screen = GuiManager.I.ShowScreen<ScreenNurseryMediator>(false);
        screen.Init(this);

        if (Model.NeedQuestHint)
        {
            Dictionary<string, object> serviceParams = Model.QuestServiceParams;
            object speedupDragonObj;
            // Quest hints need a "speedup_dragon" entry holding a string type id; a missing entry
            // throws and leaves the flag below set.
            if (!serviceParams.TryGetValue("speedup_dragon", out speedupDragonObj))
            {
                throw new Exception("Can't parse speedup_dragon");
            }

            string speedupDragon = (string) speedupDragonObj;
            // Highlights every egg button whose dragon's definition TypeId matches that id
            // exactly.
            screen.Highlight<EggButtonMediator>(b => b.Dragon.Definition.TypeId == speedupDragon);
            Model.NeedQuestHint = false;
        }
    }

    public bool CanPlaceEgg { get { return Model.CanPlaceEgg; } }

    protected override void SetGameInstance(GameObject gameObject)
    {
        // Order matters: GetScripts runs on the old object and its egg slots are captured before
        // _gameObject is replaced, then GetScripts runs on the new object and the eggs are moved
        // into it.
        GetScripts(_gameObject);
        ExtractEggs();
        _tempGameObject = _gameObject;

        _gameObject = gameObject;
        GetScripts(_gameObject);
        SetEggs();
    }

    protected override void CreateGameViewEffects()
    {
        base.CreateGameViewEffects();

        var dragonsId = Model.DragonsId;

        // Both effects are recomputed on each call and passed as true or false, so an effect whose
        // dragons have moved on is removed. E.g. one dragon in DRAGON_EGG_STATE and none in
        // DRAGON_EGG_COMPLETE_STATE turns the egg effect on and the growth effect off; ids with no
        // model in the pool are skipped.
        bool anyInShelter = false;
        bool anyInIncubator = false;

        foreach (var dragonId in dragonsId)
        {
            var dragonModel = Use<IDataCenter>().ModelsPool.GetObjectModel(dragonId);
            if (dragonModel != null)
            {
                anyInShelter |= dragonModel.StateId == DragonObjectModel.DRAGON_EGG_STATE;
                anyInIncubator |= dragonModel.StateId == DragonObjectModel.DRAGON_EGG_COMPLETE_STATE;
            }
        }

        SetEggEffect(anyInShelter);
        SetGrowthEffect(anyInIncubator);
    }

    public void SetEggEffect(bool enable)
    {
        // Effects change only on the local map; elsewhere the call is ignored and the loading flag
        // is left as it was.
        if (SocialManager.Instance.MapState != MapSocialState.LOCAL_MAP)
        {
            return;
        }

        if (enable)
        {
            _eggEffectLoading = true;
            WhenInstantiated(() => 
            {
                if (!_eggEffectLoading) return;
                // The effect is kept in _viewEffects under "EggEffect", so a second enable while
                // one exists creates nothing.
                if (_viewEffects.ContainsKey("EggEffect")) return;
                
                UnityEngine.Object effect = ResourceStorage.Instance.Get<UnityEngine.Object>("EggEffect");
                if (effect == null)
                {
                    throw new Exception("No prefab \"" + "EggEffect" + "\" in storage");
                }
                GameObject prefabGameObject = Use<Instantiator>().InstantiateAtParent(EffectPoint, effect);

                ViewStateEffectManager egg = prefabGameObject.GetComponent<ViewStateEffectManager>();
                if (!_viewEffects.ContainsKey("EggEffect"))
                {
                    _viewEffects.Add("EggEffect", egg);
                }
            });
        }
        else
        {
            _eggEffectLoading = false;
            WhenInstantiated(() => 
            { 
                if (!_viewEffects.ContainsKey("EggEffect")) return;
                UnityEngine.Object.Destroy(_viewEffects["EggEffect"].gameObject);
                _viewEffects.Remove("EggEffect");
            });
        }
    }

    public override void SetTimerVisible(bool visible)
    {
        base.SetTimerVisible(visible);

        NurseryMapObjectModel model = Model;
        if (model != null)
        {
            List<int> dragons = model.DragonsId;
            foreach (int item in dragons)
            {
                IObjectView view = Use<IMapView>().GetView(item);
                if (view != null)
                {
                    view.SetTimerVisible(visible);
                }
            }
        }
    }

    public void SetGrowthEffect(bool enable)
    {
        if (SocialManager.Instance.MapState != MapSocialState.LOCAL_MAP)
        {
            return;
        }

        if (enable)
        {
            _growthEffectLoading = true;
            WhenInstantiated(() =>
            {
                // The growth effect is not stored in _viewEffects; its presence is detected by a
                // child named "NurseryEggEffect(Clone)" under EffectPoint.
                if (!_growthEffectLoading || EffectPoint == null) return;

                Transform growthEffect = EffectPoint.FindChild("NurseryEggEffect(Clone)");
                if (growthEffect != null) return;

                UnityEngine.Object effect = ResourceStorage.Instance.Get<UnityEngine.Object>("NurseryEggEffect");
                if (effect == null)
                {
                    throw new Exception("No prefab \"" + "NurseryEggEffect" + "\" in storage");
                }

                Use<Instantiator>().InstantiateAtParent(EffectPoint, effect);
            });
        }
        else
        {
            _growthEffectLoading = false;
            WhenInstantiated(() =>
            {
                if (EffectPoint == null) return;

                Transform growthEffect = EffectPoint.FindChild("NurseryEggEffect(Clone)");
                if (growthEffect == null) return;

                UnityEngine.Object.Destroy(growthEffect.gameObject);
            });
        }
    }

	// Поиск игровых объектов
    private void ExtractEggs()
    {
        if (GameInstance == null) return;
        // This must run before the game object is swapped so it captures the old object's slots.
        _tempTargets = GameInstance.transform.FindChild("Targets");
    }

    private void SetEggs()
    {
        if (GameInstance == null) return;

        Transform targets = GameInstance.transform.FindChild("Targets");

        if (_tempTargets != null && targets != null)
        {
            // i is the old slot count and j walks the old slots; the first child of each old slot
            // moves to the new slot with the same index, at local zero. E.g. eggs in old slots 0
            // and 2 land in new slots 0 and 2, and slot 1 is skipped.
            for (int i = _tempTargets.childCount, j = 0; j < i; j++)
            {
                Transform currentTarget = _tempTargets.GetChild(j);

                if (currentTarget.childCount == 0) continue;

                Transform egg = currentTarget.GetChild(0);
                egg.transform.parent = targets.GetChild(j);
                egg.transform.localPosition = Vector3.zero;
            }
        }

        _tempTargets = null;
    }

    public override void SetDragon(DragonObjectView dragon)
    {
        WhenInstantiated(() =>
        {
            var model = Model;
            if (model == null)
            {
                // A null model throws, while a missing instance or dragon below only returns.
                throw new Exception("Setting dragon on nursery object");
            }

            if (GameInstance == null || dragon == null)
            {
                return;
            }

            if (dragon.GameInstance == null)
            {
                DebugLogs.D.LogWarning("Common", String.Format("dragon view '{0}' created, but GameInstance still not set", dragon.StatePrefabId));
                return;
            }

            dragon.GameInstance.SetActive(true);
            
            Transform target = null;

            Transform targets = GameInstance.transform.Find("Targets");
            if (targets != null)
            {
                // The first slot with no children wins; if every slot is taken, the dragon is
                // shown but not moved or parented.
                for (int i = 0; i < targets.childCount; i++)
                {
                    Transform t = targets.GetChild(i);
                    if (t.childCount < 1)
                    {
                        target = t;
                        break;
                    }
                }
            }

            if (target != null)
            {
                GameObject instance = dragon.GameInstance ?? dragon.PreviewInstance;
                if (instance == null)
                {
                    return;
                }

                instance.transform.position = target.transform.position;
                instance.transform.parent = target;
            }
        });  
    }

	// Поиск драконов в вместилище 
    public override void RestoreDragons()
    {
        IMapView mapView = Use<IMapView>();
        
        foreach (DragonObjectModel eggModel in Model.Eggs)
        {
            IObjectView view = mapView.GetView(eggModel.ItemId);
            DragonObjectView egg = view as DragonObjectView;

            // Reward dragons, and eggs whose view is missing or is not a DragonObjectView, are not
            // placed.
            if (egg != null && !eggModel.IsRewardDragon)
            {
                SetDragon(egg);
            }
        }
    }
}
