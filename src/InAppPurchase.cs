/*
 * Base for platform in-app purchase services, kept as one live instance through the static
 * Instance property. Awake registers the instance and OnDispose clears it. Subclasses implement
 * loading, pricing and buying, and they report results through CallComplete, CallSucceed and
 * CallLoaded, which raise the public events only when there are subscribers.
 */
using System;
using UnityEngine;

[CreateMonoObject("InAppPurchase", true)]
public abstract class InAppPurchase : ServiceBaseMonoBehaviour, IInAppPurchase, IDisposable
{
    public const string USD_CURRENCY = "USD";
    public const string RUSSIAN_CURRENCY = "RUB";

    public event Action mOnOperationComplete;
    public event Action<string, string, string, string> mOnOperationSucceed;
    public event Action OnIapInfoLoaded;

    protected string mLastProductId;

    protected override void OnDispose()
    {
        Instance = null;
        base.OnDispose();
    }


    private static InAppPurchase _instance;

    public static InAppPurchase Instance
    {
        get
        {
            return _instance;
        }
        // Assigning a non-null value while an instance exists throws, but null is always accepted,
        // so clearing on dispose lets a later object register.
        protected set
        {
            if (value != null && _instance != null)
            {
                throw new Exception("singletone must be single");
            }
            _instance = value;
        }
    }

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// OnIapInfoLoaded subscribers are kept; only the operation callbacks are cleared.
    /// </summary>
    public void UnsubscribeCallbacks()
    {
        mOnOperationSucceed = null;
        mOnOperationComplete = null;
    }

    protected void CallComplete()
    {
        if (mOnOperationComplete != null)
            mOnOperationComplete();
    }

    protected void CallSucceed(string message, string transactionId, string productId, string additionalData)
    {
        if (mOnOperationSucceed != null)
            mOnOperationSucceed(message, transactionId, productId, additionalData);
    }

    protected void CallLoaded()
    {
        if (OnIapInfoLoaded != null)
        {
            OnIapInfoLoaded();
        }
    }

    /// <summary>
    /// Falls back to "N/A" unless a subclass overrides it.
    /// </summary>
    public virtual string GetIAPPricepointPrice(string _productId, PricepointVO _pricepoint)
    {
        return "N/A";
    }

    public abstract void Init(global::ProductsTableDefinition products, PacksDefinition packs = null);
    public abstract void Buy(string productId, PricepointVO pricepoint = null);
    public abstract bool HasPrice(string productId);
    public abstract string GetIAPPrice(string productId, bool calcDiscounts = true);
    public abstract void PurchaseCallback(string data);

    /// <summary>
    /// The explicit interface member forwards IDisposable callers to the type's own Dispose method.
    /// </summary>
    void IDisposable.Dispose()
    {
        Dispose();
    }
}
