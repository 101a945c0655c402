/*
 * Spawns drop effect prefabs at a map object's effect point, optionally labelled with an amount
 * and an icon texture. ShowEffect either creates an effect at once (layer 0) or wraps it in an
 * EffectTask placed on a TaskQueue for that item and layer, and Update ticks the running tasks so
 * each completes once half a second has passed since its start. CreateEffect gets the position
 * through GetEffectPoint, then loads the prefab and, when the type id maps to a resource or
 * dragon, an icon texture, all through callbacks that check isDisposed and Unity's
 * destroyed-object test before touching the scene. Init must run before ShowEffect or Update can
 * do anything, since it creates the queue dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public class DropManager : ServiceBaseMonoBehaviour, System.IDisposable
{
    /// <summary>
    /// Set by Init, so the most recently initialised manager is the one exposed.
    /// </summary>
    public static DropManager Instance { get; private set; }
    
    private MapView        mMapView;

    /// <summary>
    /// Keyed by "itemId_layer", giving each item and layer pair its own queue; stays null until
    /// Init, which Update checks.
    /// </summary>
    private Dictionary<string, TaskQueue> mEffects;

    private IDataCenter mDataCenter;

    /// <summary>
    /// Last resolved world position per item id, reused when the map no longer returns an
    /// ObjectView for that item.
    /// </summary>
    private Dictionary<int, Vector3> mEffectPoints = new Dictionary<int, Vector3>();

    /// <summary>
    /// Dispose only raises this flag; the pending asynchronous callbacks test it and bail out.
    /// </summary>
    private bool isDisposed;
    
    public void Init(MapView _mapView, IDataCenter _dataCenter)
    {
        isDisposed = false;
        Instance = this;
        mMapView = _mapView;
        mDataCenter = _dataCenter;
        mEffects = new Dictionary<string, TaskQueue>();
    }

    /// <summary>
    /// A _goodsNumber of zero or less shows no amount text, and a null _typeId skips the icon
    /// lookup.
    /// </summary>
    public void ShowEffect(int _itemId, string _effectId, int _goodsNumber=-1, string _typeId=null, int _layer = 0)
    {
        if (_layer == 0)
        {
            CreateEffect(_itemId, _effectId, _goodsNumber, _typeId);
        }
        else
        {
            TaskQueue taskQueue = GetTaskQueue(_itemId, _layer);
            taskQueue.AddTask(new EffectTask(this, _itemId, _effectId, _goodsNumber, _typeId));
            // Start is called on every ShowEffect, whether or not the queue was already running.
            taskQueue.Start();
        }
    }

    private TaskQueue GetTaskQueue(int _itemId, int _layer)
    {
        // For example item 12 on layer 2 gives the key "12_2".
        var key = string.Format("{0}_{1}", _itemId, _layer);
        TaskQueue taskQueue;
        if (!mEffects.TryGetValue(key, out taskQueue))
        {
            var newTaskQueue = new TaskQueue();
            mEffects[key] = newTaskQueue;
            taskQueue = newTaskQueue;
        }
        return taskQueue;
    }

    private void Update()
    {
        if (mEffects != null)
        {
            foreach (var taskQueue in mEffects.Values)
            {
                // The cast holds because only EffectTask instances are ever added to these queues.
                foreach (EffectTask effectTask in taskQueue.GetRunningTasks())
                {
                    effectTask.Update();
                }
            }
        }
    }

    /// <summary>
    /// Resource definitions take precedence over dragons for the same type id; the dragon
    /// dictionary is rebuilt on every call, and ToDictionary throws if two dragons share a TypeId.
    /// </summary>
    private string GetIconId(string effectId, string typeId)
    {
        var resources = mDataCenter.Definitions.Resources.Resources;
        if(resources.ContainsKey(typeId))
            return resources[typeId].IconId;
        var dragons = mDataCenter.Definitions.Dragons.ToDictionary(x => x.TypeId);
        if (dragons.ContainsKey(typeId))
            return dragons[typeId].IconEggId;
        return null;
    }

    private void CreateEffect(int itemId, string effectId, int goodsNumber = -1, string typeId = null, int _dragon_id = 0)
    {
        GetEffectPoint(itemId, effectPoint =>
            {
                // The !this test uses Unity's overloaded equality to catch a destroyed manager,
                // which the flag alone does not cover.
                if(isDisposed || !this)
                    return;

                if (effectPoint == null)
                {
                    DebugLogs.D.LogWarning("No effect point for " + effectId);
                    return;
                }

                ResourceStorage.Instance.Get<Object>(effectId, this, resource =>
                    {
                        // A missing prefab throws even if the manager has been disposed meanwhile,
                        // because this check runs before the dispose test.
                        if (resource == null) throw new Exception("No prefab \"" + effectId + "\" in storage");
                        if(isDisposed || !this)
                            return;
                        // Shared continuation so the object is built the same way whether the icon
                        // texture is loaded or absent.
                        Action<Texture> onDone = (texture) =>
                        {
                            if(isDisposed || !this)
                                return;

                           
                            var effectObject = (GameObject) Instantiate(resource, effectPoint.Value, Quaternion.identity);
                            if (effectObject == null)
                                throw new Exception("No effect prefab \"" + effectId + "\" after Instantiate");


                            GuiMediatorBase _mediator = effectObject.GetComponent<GuiMediatorBase>();
                            if (_mediator != null)
                            {
                                Container.Use<IGuiManager>().CreateView<GuiMediatorBase>(null, effectObject);
                            }

                            var effectParams = effectObject.GetComponent<EffectParameters>();
                            if (effectParams != null)
                            {
                            
                                
                                // Add throws if the prefab's parameters already hold these keys.
                                effectParams.Values.Add("texture", (object)texture);
                                effectParams.Values.Add("item_id", (object)itemId);
                            }
                            if (goodsNumber > 0)
                            {
                                // With format n0 an amount of 1500 becomes "+ 1,500", separators
                                // following the current culture.
                                var text = string.Format("+ {0:n0}", goodsNumber);
                                var textMesh = effectObject.GetComponentInChildren<TextMesh>();
                                if (textMesh == null) throw new Exception("Lost TextMesh component in \"" + effectId + "\".prefab");
                                textMesh.text = text;
                            }

                            if (texture != null)
                            {
                                // The icon is set only when a texture was loaded and the prefab
                                // has a direct child named Icon.
                                Transform iconTransform = effectObject.transform.FindChild("Icon");
                                if (iconTransform != null)
                                {

                                    var iconMesh = iconTransform.GetComponentInChildren<MeshRenderer>();
                                    if (iconMesh == null) throw new Exception("Lost MeshRenderer component in " + effectId + ".prefab");
                                    // Reading material gives this renderer its own material
                                    // instance, so other objects sharing the prefab's material
                                    // keep their texture.
                                    iconMesh.material.mainTexture = texture;

                                }
                            }
                        };

                        // Without a type id, or one unknown to both tables, onDone runs
                        // immediately with a null texture.
                        var iconId = typeId == null ? null : GetIconId(effectId, typeId);
                        if (iconId == null)
                        {
                            onDone(null);
                        }
                        else
                        {
                            ResourceStorage.Instance.Get<Texture>(iconId, this, onDone);
                        }
                    });
            });
    }

    private void GetEffectPoint(int _itemId, Action<Vector3?> _done)
    {
        ObjectView objView = mMapView.GetView(_itemId) as ObjectView;

        // No view means the item may have left the map, so the cached position, if any, stands in.
        if (objView == null)
        {
            if (mEffectPoints.ContainsKey(_itemId))
                _done(mEffectPoints[_itemId]);
            else
                _done(null);
            return;
        }

        // The search waits until the view's model is ready, as GameView may not exist before then.
        objView.InitWithModel(() =>
            {
                Transform effectPoint = null;

                Vector3? result = null;

                if (objView.GameView != null)
                {
                    // Map object views look only for a direct child of GameView; other views walk
                    // up the parent chain until some ancestor has an EffectPoint child or the root
                    // is passed.
                    if (objView is MapObjectView)
                    {
                        effectPoint = objView.GameView.transform.Find("EffectPoint");
                    }
                    else
                    {
                        for (var parent = objView.GameView.transform;
                             effectPoint == null && parent != null;
                             parent = parent.parent)
                        {
                            effectPoint = parent.Find("EffectPoint");
                        }
                    }
                }



                if (effectPoint != null)
                {
                    // Cached so later effects for this item still have a position after its view
                    // is gone.
                    mEffectPoints[_itemId] = effectPoint.transform.position;
                    result = effectPoint.transform.position;
                }

                _done(result);
            });
    }

    private class EffectTask : AAsyncTask
    {
        /// <summary>
        /// Minimum time a queued effect occupies its queue before it reports completion.
        /// </summary>
        private const float EFFECT_DURATION = 0.50f; // Duration of effect

        public override int Priority
        {
            get
            {
                // Every effect task has the same priority.
                return 0;
            }
        }

        private float mLaunchTime;

        private readonly DropManager mDropManager;

        private readonly int mItemId;

        private readonly string mEffectId;

        private readonly int mGoodsNumber;

        private readonly string mTypeId;

        public EffectTask(DropManager _dropManager, int _itemId, string _effectId, int _goodsNumber, string _typeId)
        {
            mDropManager = _dropManager;
            mItemId = _itemId;
            mEffectId = _effectId;
            mGoodsNumber = _goodsNumber;
            mTypeId = _typeId;
        }

        public override void Start()
        {
            mLaunchTime = Time.time;
            // The effect is created asynchronously, so the timer starts before the object actually
            // appears.
            mDropManager.CreateEffect(mItemId, mEffectId, mGoodsNumber, mTypeId);
        }

        public override void Stop()
        {
        }

        public void Update()
        {
            // Launched at time 10.0, the task completes on the first Update at or after 10.5.
            if (Time.time >= mLaunchTime + EFFECT_DURATION)
            {
                CallComplete();
            }            
        }
    }

    public void Dispose()
    {
        // Objects already spawned are left in place.
        isDisposed = true;
    }
}
