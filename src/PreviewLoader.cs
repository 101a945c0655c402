/*
 * Shows a 3D preview of a loaded prefab inside a UI texture. Load requests the prefab by URL, and
 * LoadComplete instantiates it. InitTarget runs only once both Start and the load have happened,
 * in either order. It then places the model at the DragonPreview pivot using settings keyed by the
 * definition and renders it with a camera clone onto a render texture. The camera's culling mask
 * limits it to one layer taken from a static stack. Each loader pops one layer and pushes it back
 * when its camera is disposed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PreviewLoader : ViewBase
{
    [SerializeField]
    UITexture PreviewTexture;
    [SerializeField]
    private ThrobberMediator mPreviewThrobber;

    private DragonPreview mPreview;

    private string mUrl;
    private Action<GameObject> mInitAction;
    private ObjectDefinition mDef;
    private GameObject mTarget;
    private float mAdditionalSize = 1;
    private Camera mCamera;
    private int mLayer = -1;
    private Vector3 mAdditionalOffset;
    private bool mShouldUnload;
    private bool mStarted;

    private bool mDisablePreviewBackground;
    private DragonPreview.QuadType? mQuadType;
    private Color? mBackgroundColor;

    /// <summary>
    /// Shared by every loader, filled lazily with the layer numbers of the four named layers; the
    /// last pushed name is handed out first.
    /// </summary>
    private static Stack<int> _previewLayers;
    public Stack<int> PreviewLayers
    {
        get
        {
            if (_previewLayers == null)
            {
                _previewLayers = new Stack<int>();
                RefillPreviewLayersStack();
            }
            return _previewLayers;
        }
    }

    private static readonly string[] PreviewLayersNames = new[] { "preview1", "preview2", "preview3", "preview4" };

    /// <summary>
    /// Goes through the getter, which is safe because the field is assigned before this runs from
    /// inside it.
    /// </summary>
    private void RefillPreviewLayersStack()
    {
        foreach (var layerName in PreviewLayersNames)
        {
            PreviewLayers.Push(LayerMask.NameToLayer(layerName));
        }
    }

    private void Start()
    {
        // Reuses a DragonPreview already in the scene, otherwise instantiates one from the
        // "ObjectPreviewSettings" resource.
        mPreview = FindObjectOfType(typeof (DragonPreview)) as DragonPreview;

        if (mPreview == null)
        {
            GameObject go = this.Use<IResourceStorage>()
                .Get<GameObject>("ObjectPreviewSettings");

            GameObject resourceGo =
                        this.Use<Instantiator>().InstantiateAtRoot(go);
            mPreview = resourceGo.GetComponent<DragonPreview>();
        }

        // Load may have run before Start, while mPreview was still null, so the stored quad type
        // is applied here.
        if (mQuadType != null && mPreview != null)
        {
            mPreview.CurrentQueadType = mQuadType.Value;
        }

        // The background quad stays hidden until InitTarget shows it.
        if (mPreview.mQuad != null)
        {
            NGUITools.SetActive(mPreview.mQuad.gameObject, false);
        }

        mStarted = true;
        InitTarget();
    }

    /// <summary>
    /// Stores everything InitTarget needs, shows the throbber and starts the prefab request;
    /// LoadComplete is the callback.
    /// </summary>
    public void Load(string _url, ObjectDefinition _def, bool _shouldUnload = false, Action<GameObject> _initAction = null, bool _disablePreviewBackground = false, DragonPreview.QuadType _quadType = DragonPreview.QuadType.OTHER, bool isRandomEgg = false, Color? backgroundColor = null)
    {
        mUrl = _url;
        mDef = _def;
        mInitAction = _initAction;
        mShouldUnload = _shouldUnload;
        mQuadType = _quadType;
        _isRandomEgg = isRandomEgg;

        mPreviewThrobber.SetVisibility(true);
        mDisablePreviewBackground = _disablePreviewBackground;
        mBackgroundColor = backgroundColor;

        this.Use<IResourceStorage>().Get<GameObject>(mUrl, this, LoadComplete, false, true);

        if (mPreview != null)
        {
            mPreview.CurrentQueadType = _quadType;
        }
    }

    private bool _isRandomEgg;

    public void SetAdditionalOffsetAndSize(Vector3 offset, float size)
    {
        mAdditionalOffset = offset;
        mAdditionalSize = size;
    }

    /// <summary>
    /// Ignores a null prefab. After disposal it only unloads the prefab when asked to. It keeps
    /// only a prefab whose name equals the latest URL, so a slow answer to an earlier Load is
    /// dropped.
    /// </summary>
    private void LoadComplete(GameObject _prefab)
    {
        if (_prefab == null)
        {
            return;
        }

        if (IsDisposed)
        {
            if (mShouldUnload)
            {
                this.Use<IResourceStorage>().Unload(_prefab.name);
            }

            return;
        }

        if (_prefab.name != mUrl)
        {
            return;
        }

        if (mTarget != null)
        {
            Destroy(mTarget);
        }

        mTarget = this.Use<Instantiator>().InstantiateAtRoot(_prefab);

        // Listeners get the fresh instance before InitTarget sets its layer, position and scale.
        if (OnLoadComplete != null)
        {
            OnLoadComplete(mTarget);
        }

        InitTarget();
    }

    public event Action<GameObject> OnLoadComplete;

    /// <summary>
    /// Returns quietly until there is a target, Start has run and the view is live, so both Start
    /// and LoadComplete can call it.
    /// </summary>
    private void InitTarget()
    {
        if (mTarget == null || !mStarted || IsDisposed)
        {
            return;
        }

        if (mInitAction != null)
        {
            mInitAction.Invoke(mTarget);
        }

        if (mDef == null)
            throw new Exception("====> mDef is null!");

        if (mPreview == null)
            throw new Exception("====> mPreview is null!");

        float rotation;
        Vector3 groundOffsets;

        // Dragons pick settings by type id plus a suffix, e.g. "fire_big", falling back to
        // "default_big" when the preview holds no entry for that key.
        if (mDef is DragonDefinition)
        {
            var creature = mTarget.GetComponent<Creature>();

            if (mQuadType == null)
                throw new Exception("====> mQuadType is null!");

            if (mQuadType == DragonPreview.QuadType.ARMORED_DRAGON && mQuadType != null)
            {
                var armoredType = mDef.TypeId + "_" + "armored";

                if (mPreview[armoredType] == null)
                    armoredType = "default" + "_" + "armored";

                groundOffsets = mPreview.ApplySettings(armoredType, armoredType, 1.0f);
                rotation = mPreview.GetObjectRotation(armoredType);
            }
            else if (_isRandomEgg)
            {
                var eggType = mDef.TypeId + "_" + "egg";

                if (mPreview[eggType] == null)
                    eggType = "default" + "_" + "egg";

                mPreview.ApplySettings(eggType);
                groundOffsets = mPreview.GetObjectOffset(eggType);
                rotation = mPreview.GetObjectRotation(eggType);
            }
            else
            {
                if (creature == null)
                    throw new Exception ("====> creature is null!");

                var bigType = mDef.TypeId + "_" + "big";

                if (mPreview[bigType] == null)
                    bigType = "default" + "_" + "big";

                var smallType = mDef.TypeId + "_" + "small";

                if (mPreview[smallType] == null)
                    smallType = "default" + "_" + "small";

                // Big and small settings are both passed with the creature's Grow value; the call
                // returns the ground offset.
                groundOffsets = mPreview.ApplySettings(bigType, smallType, creature.Grow);
                rotation = mPreview.GetObjectRotation(bigType);
            }
        }
        else
        {
            // Other objects use their PreviewId, or "default" when no such entry exists.
            var type = mDef.PreviewId;

            if (mPreview[type] == null)
                type = "default";

            mPreview.ApplySettings(type);
            rotation = mPreview.GetObjectRotation(type);
            groundOffsets = mPreview.GetObjectOffset(type);
        }

        // Returns any layer and camera from an earlier init first, so re-initialising does not
        // hold two layers.
        DisposeCamera();

        if (PreviewLayers == null)
            throw new Exception ("====> PreviewLayers is null!");

        // When all four layers are taken, the stack is refilled with all four so the pop below
        // cannot fail on an empty stack.
        if (PreviewLayers.Count == 0)
        {
            DebugLogs.D.LogError("View", "Нет свободного слоя для отображения объекта");
            DebugLogs.D.LogUi();
            DebugLogs.D.LogUiPath(gameObject);

            RefillPreviewLayersStack();
        }

        mLayer = PreviewLayers.Pop();

        if (mPreview.PreviewCamera == null)
            throw new Exception ("====> mPreview.PreviewCamera is null!");

        mCamera = this.Use<Instantiator>().InstantiateAtRoot(mPreview.PreviewCamera.gameObject).GetComponent<Camera>();

        if (mCamera == null)
            throw new Exception ("====> mCamera is null!");

        mCamera.enabled = true;

        if (mCamera.targetTexture == null)
        {
            mCamera.targetTexture = this.Use<IGuiManager>().CreateRenderTexture();
        }

        // Limits the camera to the one popped layer, e.g. layer 9 gives mask 512.
        mCamera.cullingMask = 1 << mLayer;

        mTarget.layer = mLayer;

        // Includes inactive children, so parts enabled later still render on the preview layer.
        var childTransforms =
            mTarget.GetComponentsInChildren<Transform>(true);

        foreach (var trans in childTransforms)
        {
            trans.gameObject.layer = mLayer;
        }

        if (PreviewTexture == null)
            throw new Exception ("====> PreviewTexture is null!");

        PreviewTexture.mainTexture = mCamera.targetTexture;

        if (mPreview.ModelPivot == null)
            throw new Exception ("====> mPreview.ModelPivot is null!");

        // Final position is the pivot plus the settings' ground offset plus the caller's extra
        // offset; rotation is a yaw only.
        mTarget.transform.position = mPreview.ModelPivot.position + groundOffsets + mAdditionalOffset;
        mTarget.transform.rotation = Quaternion.Euler(0, rotation, 0);

        mPreviewThrobber.SetVisibility(false);

        if (mPreviewThrobber == null)
            throw new Exception ("====> mPreviewThrobber is null!");

        // The background quad is shown unless disabled, and an optional colour is set as the
        // camera's background.
        if (!mDisablePreviewBackground)
        {
            if (mPreview.mQuad == null)
                throw new Exception ("====> mPreview.mQuad is null!");

            if (mBackgroundColor != null)
            {
                mCamera.backgroundColor = (Color)mBackgroundColor;
            }
            NGUITools.SetActive(mPreview.mQuad.gameObject, true);
        }

        // All three components are overwritten, so this component's own transform gets a uniform
        // scale of mAdditionalSize.
        var scale = mTarget.transform.localScale;
        scale.x = mAdditionalSize;
        scale.y = mAdditionalSize;
        scale.z = mAdditionalSize;
        transform.localScale = scale;
    }

    public void Uninit()
    {
        ClearCurrentPreview();
    }

    /// <summary>
    /// Pushes the held layer back and destroys the camera with its render texture; mLayer -1 means
    /// no layer is held.
    /// </summary>
    private void DisposeCamera()
    {
        if (mLayer != -1)
        {
            PreviewLayers.Push(mLayer);
            mLayer = -1;
        }
        if (mCamera != null)
        {
            Destroy(mCamera.targetTexture);
            Destroy(mCamera.gameObject);
            mCamera = null;
        }
    }

    public override ViewType ViewType
    {
        get { return ViewType.ChildComponent; }
    }

    protected override void OnDispose()
    {
        ClearCurrentPreview();
        base.OnDispose();
    }

    /// <summary>
    /// Shared by Uninit and disposal: unloads by URL if flagged, destroys the model at once, clears
    /// the texture, shows the quad and frees the camera and layer.
    /// </summary>
    private void ClearCurrentPreview()
    {
        if (mShouldUnload)
        {
            ResourceStorage.Instance.Unload(mUrl);
        }

        if (mTarget != null)
        {
            DestroyImmediate(mTarget);
        }

        PreviewTexture.mainTexture = null;
        PreviewTexture.MarkAsChanged();

        if (mPreview != null)
        {
            NGUITools.SetActive(mPreview.mQuad.gameObject, true);
        }

        DisposeCamera();

        // Drops pending storage callbacks, so a load still in flight cannot reach LoadComplete
        // afterwards.
        this.Use<IResourceStorage>().RemoveCallBacks(mUrl, this);
        mInitAction = null;
    }
}
