/*
 * Holds a GameObject on a chosen layer every frame and puts back the layer it had before, either
 * when the component is destroyed or through RemoveLayer. The flags let SaveLayer and LoadLayer
 * each act only once per component. Repeated SetLayer calls therefore keep the first saved layer,
 * and the restore happens at most once. The static SetLayer adds the component when it is missing.
 */
using UnityEngine;

class LayerObserver : MonoBehaviour
{
    [SerializeField]
    private int mSavedLayer = 0;
    [SerializeField]
    private int mLayer = 0;

    private bool mIsNotSaved = true;
    private bool mIsNotLoaded = true;

    private void Awake()
    {
        SaveLayer();
    }

    public void Update()
    {
        if (gameObject.layer != mLayer)
        {
            gameObject.layer = mLayer;
        }
    }

    private void OnDestroy()
    {
        LoadLayer();
    }

    private void SaveLayer()
    {
        if (mIsNotSaved)
        {
            mSavedLayer = gameObject.layer;
        }

        mIsNotSaved = false;
    }

    private void LoadLayer()
    {
        if (mIsNotLoaded)
        {
            gameObject.layer = mSavedLayer;
        }

        mIsNotLoaded = false;
    }

    public void SetLayer(int _layer)
    {
        SaveLayer();
        mLayer = _layer;
        gameObject.layer = mLayer;
    }

    public static LayerObserver SetLayer(GameObject _go, int _layer)
    {
        LayerObserver _lo = _go.GetComponent<LayerObserver>();
        if (_lo == null)
        {
            _lo = _go.AddComponent<LayerObserver>();
        }

        _lo.SetLayer(_layer);

        return _lo;
    }

    public static void RemoveLayer(LayerObserver _lo)
    {
        if (_lo == null)
        {
            return;
        }

        _lo.LoadLayer();
        // LoadLayer has already run, so the call from OnDestroy during destruction leaves the
        // layer alone.
        DestroyImmediate(_lo);
    }
}
