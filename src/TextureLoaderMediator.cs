using System;
using UnityEngine;

public class TextureLoaderMediatorModel : ViewModelBase
{
    public TextureLoaderMediatorModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
    { }
}

/// <summary>
/// This class is intented to simplify using textures in code.
/// You don't need to mind when texture is downloaded, you don't need to know how is it downloaded and you don't need to aggregate
/// downloading texture from different sources. Just call LoadTexture and give TextureId as parameter.
/// </summary>
public class TextureLoaderMediator : ViewBaseForViewModel<TextureLoaderMediatorModel>, IDataReceiver<Texture>
{
    private bool mUseTextureSize;

    /// <summary>
    /// Texture, where downloaded texture will appear.
    /// </summary>
    [SerializeField]
    public UITexture mIcon;

    /// <summary>
    /// Throbber view class.
    /// If it's set, it will be shown when texture loading, and hidden after texture successfully loaded.
    /// </summary>
    [SerializeField]
    public ThrobberMediator mLoadingElement;

    /// <summary>
    /// Should texture be pixelperfect or not.
    /// </summary>
    [SerializeField]
    private bool mSnap;

    /// <summary>
    /// Enables/disables creation throbber GO
    /// </summary>
    [SerializeField]
    private bool _showThrobber;

    private bool _isDisposed;

    /// <summary>
    /// Use it if you need to override automatic texture size at UITexture.
    /// x - width, y - height
    /// If some of this value are zero, appropriate size won't be overridden
    /// </summary>
    private Vector2 mTextureSize;

    /// <summary>
    /// Texture that have been downloaded.
    /// </summary>
    private Texture _texture;

    /// <summary>
    /// Texture url, downloaded from.
    /// </summary>
    private string _url;

    /// <summary>
    /// Is texture loading right now or not.
    /// </summary>
    private bool _isLoading;

    /// <summary>
    /// Shows if fadeing is enabled or not.
    /// </summary>
    private bool _isFadable;

    public event Action eventUpdateVisibility;

    public ThrobberMediator LoadingElement
    {
        get { return mLoadingElement; }
    }

    public UITexture Texture
    {
        get { return mIcon; }
    }

    /// <summary>
    /// Texture, loaded in this loader right now.
    /// </summary>
    public string mTextureId { get; private set; }

    public CachingLoader<Texture> TextureLoader { get; set; }

    public void Awake()
    {
        if (mIcon == null)
        {
            mIcon = GetComponent<UITexture>();
        }
    }

    protected virtual void Start()
    {
        if (mIcon.mainTexture == null)
        {
            UpdateVisibility(true);
        }
    }

    public void SetFixedTextureSize(int width, int height)
    {
        mTextureSize = Vector2.zero;
        mTextureSize.x = width;
        mTextureSize.y = height;
    }

    /// <summary>
    /// Loads texture and set it under LoaderMediator GameObject.
    /// </summary>
    /// <param name="textureId"></param>
    /// <param name="useTextureSize">Texture size will be setted from texture resolution if this fkag is true. 
    /// Do not use with fixed texture.</param>
    public void LoadTexture(string textureId, bool useTextureSize = false)
    {
        mUseTextureSize = useTextureSize;
        if (mIcon == null)
        {
            DebugLogs.D.LogError("Common", "Can not load texture. mTexture or mLoadignElement is null");
            return;
        }
        // Reloading the id already shown is a no-op, so repeated calls do not flash the throbber
        // or restart a load.
        if (mIcon.mainTexture != null && mIcon.mainTexture.name == textureId)
        {
            return;
        }
        // Drops the subscription for the previous id before mTextureId is overwritten; in the
        // other order the old id could never be unsubscribed.
        Unsubscribe();
        ReleaseTexture();
        if (mIcon != null)
        {
            mIcon.mainTexture = null;
        }
        mTextureId = textureId;
        UpdateVisibility(true);
        // In the editor with no CachingLoader the load is handed to a test helper, which receives
        // Load as the callback to run.
        if (Application.isEditor && TextureLoader == null)
        {
            DeferredTestComponent.InitTextureLoadingTest(this, Load);
        }
        else
        {
            Load();
        }
        // A fading icon starts fully transparent and Update raises alpha once loading ends, giving
        // a fade-in.
        if (_isFadable && mIcon!=null && mIcon.mainTexture==null)
            mIcon.alpha = 0;
    }

    public void LoadTextureFromUrl(string url)
    {
        // The url is recorded before the null check, so a failed call with the same url is not
        // retried later.
        if (_url == url)
        {
            return;
        }

        _url = url;

        if (mIcon == null)
        {
            DebugLogs.D.LogError("Common", "Can not load texture. mTexture or mLoadignElement is null");
            return;
        }

        if (mTextureId != null)
        {
            Unload();
            mTextureId = null;
            _texture = null;
        }

        AvatarLoader loader = AvatarLoader.CreateCustom(url);

        loader.onComplete += UrlLoadSucceed;
        loader.onFail += UrlLoadFailed;

        loader.LoadAvatar();

        UpdateVisibility(true);
    }

    private void UrlLoadSucceed(AvatarLoader loader)
    {
        loader.onComplete -= UrlLoadSucceed;
        loader.onFail -= UrlLoadFailed;

        // The view may have been disposed while the download was running; the result is then
        // released instead of shown.
        if (_isDisposed)
        {
            Unload();
            return;
        }

        UpdateVisibility(false);
        OnDataReceive(loader.Avatar);
    }

    private void UrlLoadFailed(AvatarLoader loader)
    {
        loader.onComplete -= UrlLoadSucceed;
        loader.onFail -= UrlLoadFailed;

        if (_isDisposed)
        {
            Unload();
            return;
        }

        UpdateVisibility(false);
    }

    private void Unsubscribe()
    {
        if (TextureLoader != null)
        {
            TextureLoader.Unsubscribe(this, mTextureId);
        }
    }

    public void OnDataReceive(Texture texture)
    {
        UpdateVisibility(false);
        _texture = texture;
        if (texture == null)
        {
            return;
        }
        // Drops late results from an earlier id that arrive after LoadTexture has switched to a
        // new one.
        if (mTextureId != null && texture.name != mTextureId)
        {
            return;
        }
        if (mIcon != null)
        {
            if (mIcon.mainTexture != null
                && mIcon.mainTexture.name == texture.name)
            {
                return;
            }

            mIcon.mainTexture = texture;
            mIcon.MarkAsChanged();
            if (mSnap)
            {
                mIcon.MakePixelPerfect();
            }
            
            // Fixed size applies per axis; a zero width or height keeps the size the widget
            // already has.
            if (mTextureSize != Vector2.zero)
            {
                if (!Mathf.Approximately(mTextureSize.x, 0f))
                {
                    mIcon.width = (int)mTextureSize.x;
                }
                if (!Mathf.Approximately(mTextureSize.y, 0f))
                {
                    mIcon.height = (int)mTextureSize.y;
                }
            }

            // Runs after the fixed size, so texture resolution wins when both are set.
            if (mUseTextureSize)
            {
                mIcon.width = texture.width;
                mIcon.height = texture.height;                
            }
        }
    }

    private void Load()
    {
        if (TextureLoader == null)
        {
            // Without a CachingLoader the shared ResourceStorage is used, and ReleaseTexture
            // releases by the same key.
            ResourceStorage.Instance.Get<Texture>(mTextureId, this, OnDataReceive);
        }
        else
        {
            TextureLoader.LoadResource(mTextureId, this);
        }
    }

    protected virtual void UpdateVisibility(bool isLoading)
    {
        // The throbber is created lazily, only on the first loading state and only when enabled
        // and the icon has a parent.
        if (mLoadingElement == null
            && mIcon != null
            && mIcon.parent != null
            && isLoading
            && _showThrobber)
        {
            mLoadingElement =
                Use<IGuiManager>().CreateView<ThrobberMediator>(mIcon.parent.gameObject);

            mLoadingElement.transform.position = mIcon.transform.position;
        }

        if (mLoadingElement != null)
        {
            // Moves the throbber out from under the icon so that fading the icon's alpha does not
            // fade the throbber too.
            if (mIcon != null && mLoadingElement.transform.parent == mIcon.transform)
            {
                mLoadingElement.transform.parent = mIcon.transform.parent;
            }

            mLoadingElement.SetVisibility(isLoading);
        }

        _isFadable = false;

        if (mIcon != null )
        {
            var childIcons = mIcon.GetComponentsInChildren<UIWidget>(true);
            // Fading is allowed only when the icon is the single widget in its subtree; child
            // widgets would also inherit the alpha change.
            _isFadable = childIcons.Length <= 1;
            
            if(!isLoading)
                mIcon.gameObject.SetActive(true);
        }

        _isLoading = isLoading;

        if(eventUpdateVisibility!=null)
            eventUpdateVisibility();
    }

    public override void Update()
    {
        base.Update();

        // Alpha changes by Constants.FadeSpeed once per frame, so the fade length depends on frame
        // rate.
        if (_isFadable)
        {
            if (!_isLoading && mIcon.alpha < 1)
            {
                mIcon.alpha += Constants.FadeSpeed;
            }

            if (_isLoading && mIcon.alpha > 0)
            {
                mIcon.alpha -= Constants.FadeSpeed;
            }
        }
    }

    public void Unload()
    {
        Unsubscribe();
        ReleaseTexture();
    }

    private void ReleaseTexture()
    {
        // Storage entries are released only for ids loaded through ResourceStorage; CachingLoader
        // entries are handled by Unsubscribe.
        if (mTextureId != null && TextureLoader == null)
        {
            ResourceStorage.Instance.ReleaseResourceByKey(mTextureId);
        }
        // With no id the texture came from a url, so this view owns it and destroys it.
        if (mTextureId == null && _texture != null)
        {
            Destroy(_texture);
        }
    }

    public override ViewType ViewType {get {return global::ViewType.ChildComponent;}}

    protected override void OnDispose()
    {
        ReleaseTexture();
        // Set after release so that url callbacks arriving later will Unload instead of showing
        // the texture.
        _isDisposed = true;
        base.OnDispose();
    }
}
