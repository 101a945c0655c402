/*
 * Spawns visual effect prefabs at the effect point of a map item. Layer 0 effects are created at
 * once. Other layers queue an EffectTask in a TaskQueue per item and layer, so effects with the
 * same item and layer start one after another. CreateEffect resolves the point asynchronously
 * through the map view and caches it per item. It then loads the prefab, plus an icon texture when
 * a type id maps to one, through IResourceStorage. InstantiateEffect places the object and fills
 * in its parameters, amount text and icon.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateMonoObject("Managers", true)]
public class EffectManager : ServiceBaseMonoBehaviour, IDisposable
{
    /// <summary>
    /// Used as the effect point for items with no cached point.
    /// </summary>
    private static readonly Vector3 FarAwayPosition = new Vector3(10000, 10000, 10000);
    /// <summary>
    /// Keyed as "itemId_layer"; item 42 on layer 1 gives "42_1".
    /// </summary>
    private readonly Dictionary<string, TaskQueue> mEffects = new Dictionary<string, TaskQueue>();
	/// <summary>
	/// Last point a view reported for each item id, reused when the item's model or view cannot be
	/// found.
	/// </summary>
	private readonly Dictionary<int, Vector3> mEffectPoints = new Dictionary<int, Vector3>();
	
    private IMapView mMapView
	{
		get { return Use<IMapView>(); }
	}
	
	private IDataCenter mDataCenter
	{
		get { return Use<IDataCenter>(); }
	}
	
    /// <summary>
    /// A goods number of -1 or any value up to 0 adds no amount text. Layer 0 bypasses the queues,
    /// so such effects may overlap freely.
    /// </summary>
    public void ShowEffect(int _itemId, string _effectId, int _goodsNumber = -1, string _typeId = null, int _layer = 0)
    {
        if (_layer == 0)
        {
            CreateEffect(_itemId, _effectId, _goodsNumber, _typeId);
        }
        else
        {
            var taskQueue = GetTaskQueue(_itemId, _layer);
            taskQueue.AddTask(new EffectTask(this, _itemId, _effectId, _goodsNumber, _typeId), false);
            taskQueue.Start();
        }
    }

    /// <summary>
    /// Drives the timers of the running tasks. Every task added by ShowEffect is an EffectTask, so
    /// the cast holds.
    /// </summary>
    private void Update()
    {
        if (mEffects != null)
            foreach (var effect in mEffects.Values)
                foreach (var effectTask in effect.GetRunningTasks())
                    (effectTask as EffectTask).Update();
    }

    private TaskQueue GetTaskQueue(int _itemId, int _layer)
    {
        var effectKey = string.Format("{0}_{1}", _itemId, _layer);

        TaskQueue result;
        if (!mEffects.TryGetValue(effectKey, out result))
        {
            var taskQueue = new TaskQueue();
            mEffects[effectKey] = taskQueue;
            result = taskQueue;
        }

        return result;
    }

    /// <summary>
    /// Completes 0.5 seconds after Start, which only delays the next effect in its queue. The
    /// effect object itself is not removed by this task.
    /// </summary>
    private class EffectTask : AAsyncTask
    {
        private const float EFFECT_DURATION = 0.5f;

        private readonly EffectManager mEffectManager;
        private readonly int mItemId;
        private readonly string mEffectId;
        private readonly int mGoodsNumber;
        private readonly string mTypeId;

        private float mLaunchTime;

        public EffectTask(EffectManager _effectManager, int _itemId, string _effectId, int _goodsNumber, string _typeId)
        {
            mEffectManager = _effectManager;
            mItemId = _itemId;
            mEffectId = _effectId;
            mGoodsNumber = _goodsNumber;
            mTypeId = _typeId;
        }

        public override int Priority { get { return 0; } }

        public override void Start()
        {
            base.Start();

            // The time is taken before the asynchronous loading, so loading time counts toward the
            // half second.
            mLaunchTime = Time.time;

            mEffectManager.CreateEffect(mItemId, mEffectId, mGoodsNumber, mTypeId);
        }

        public override void Stop()
        {

        }

        public void Update()
        {
            if (Time.time >= mLaunchTime + EFFECT_DURATION)
                CallComplete();
        }
    }

    /// <summary>
    /// A null point, which only the view callback can give, logs a warning and spawns nothing.
    /// </summary>
    private void CreateEffect(int itemId, string effectId, int goodsNumber = -1, string typeId = null)
    {
        GetEffectPoint(itemId, effectPoint =>
        {
            if (!effectPoint.HasValue)
            {
                DebugLogs.D.LogWarning("Common", "No effect point for " + effectId);
                return;
            }
            
            CreatEffectInPoint(itemId, effectId, goodsNumber, effectPoint.Value, typeId);
        });
    }
    
    private void CreatEffectInPoint(int itemId, string effectId, int goodsNumber, Vector3 effectPoint, string typeId = null)
    {
        // IsDisposed is checked here and again in InstantiateEffect, because the storage callbacks
        // can arrive after disposal.
        if(IsDisposed)
            return;
        Use<IResourceStorage>().Get<UnityEngine.Object>(effectId, this, resource =>
        {
		    // An icon is looked up only when a type id is given. Without an icon id the effect is
		    // built untextured; otherwise it waits for the texture as well.
		    string iconId = typeId == null ? null : GetIconId(effectId, typeId);
		    if (iconId == null)
		    {
		        InstantiateEffect(null, itemId, effectId, goodsNumber, resource, effectPoint);
		        return;
		    }
		    Use<IResourceStorage>().Get<Texture>(iconId, this, texture => { InstantiateEffect(texture, itemId, effectId, goodsNumber, resource, effectPoint); }, false, true);
		}, false, true);
    }

	private void InstantiateEffect(Texture texture, int itemId, string effectId, int goodsNumber, UnityEngine.Object resource, Vector3 effectPoint)
	{
        // Throwing here happens inside the storage callback, after the load has finished.
        if (resource == null)
	    {
	        throw new Exception("No prefab \"" + effectId + "\" in storage");
	    }
	    if (IsDisposed)
        {
            return;
        }

	    var effectObject = Use<Instantiator>().InstantiateAtRoot(resource, effectPoint, Quaternion.identity);

	    var effectParameters = effectObject.GetComponent<EffectParameters>();
	    if (effectParameters != null)
	    {
	        // The texture may be null here, for effects created without an icon.
	        effectParameters.Values.Add("texture", texture);
	        effectParameters.Values.Add("item_id", itemId);
	    }

	    if (goodsNumber > 0)
	    {
	        // The n0 format adds group separators and no decimals, so 1500 gives "+ 1,500" under a
	        // culture that groups with commas.
	        string numberText = string.Format("+ {0:n0}", goodsNumber);
	        var numberMesh = effectObject.GetComponentInChildren<TextMesh>();
	        if (numberMesh == null)
	        {
	            throw new Exception("Lost TextMesh component in \"" + effectId + "\".prefab");
	        }
	        numberMesh.text = numberText;
	    }

	    // A prefab without an "Icon" child is left as is, but an Icon child without a MeshRenderer
	    // throws. Reading .material gives that renderer its own material copy.
	    if (texture != null)
	    {
	        var iconNode = effectObject.transform.FindChild("Icon");
	        if (iconNode != null)
	        {
	            var frontIconMesh = iconNode.GetComponentInChildren<MeshRenderer>();
	            if (frontIconMesh == null)
	            {
	                throw new Exception("Lost MeshRenderer component in " + effectId + ".prefab");
	            }
	            frontIconMesh.material.mainTexture = texture;
	        }
	    }
	}

	/// <summary>
	/// Returns the cached point, or FarAwayPosition when the item was never resolved.
	/// </summary>
	Vector3 GetFakePosition(int itemid)
	{
		if (mEffectPoints.ContainsKey(itemid))
		    return mEffectPoints[itemid];
		
        return FarAwayPosition;
    }
	
	/// <summary>
    /// Получить точку эффекта
    /// </summary>
	private void GetEffectPoint(int _itemId, Action<Vector3?> _done)
    {
        // When the model or view is missing, _done runs at once with the fallback. Otherwise the
        // view answers later, and only non-null answers are cached.
        var model = Use<IDataCenter>().ModelsPool.GetObjectModel(_itemId);
		if (model == null)
		{
			_done(GetFakePosition(_itemId));
			return;
		}

        var view = Use<IMapView>().GetView(model.ItemId);
	    if (view == null)
	    {
	        _done(GetFakePosition(_itemId));
	        return;
        }
		
        view.GetEffectPoint(result =>
        {
            if (result.HasValue)
                mEffectPoints[_itemId] = result.Value;
            _done(result);
        });
    }
	
	/// <summary>
	/// Resource definitions are checked before dragons, and a dragon yields its egg icon. The
	/// dragon dictionary is rebuilt on each call, and ToDictionary throws if two dragons share a
	/// TypeId.
	/// </summary>
	private string GetIconId(string effectId, string typeId)
	{
	    var resourceDefinitions = mDataCenter.Definitions.Resources.Resources;
	    if (resourceDefinitions.ContainsKey(typeId))
	    {
	        return resourceDefinitions[typeId].IconId;
	    }

	    var dragonDefinitions = mDataCenter.Definitions.Dragons.ToDictionary(x => x.TypeId);
	    if (dragonDefinitions.ContainsKey(typeId))
	    {
	        return dragonDefinitions[typeId].IconEggId;
	    }
        
	    return null;
	}

    /// <summary>
    /// Forwards the IDisposable call to the class's own Dispose method.
    /// </summary>
    void IDisposable.Dispose()
    {
        Dispose();
    }
}
