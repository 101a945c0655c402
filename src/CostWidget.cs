/*
 * Shows a resource cost as a label, either "available/required" or only the required amount,
 * coloured by whether the player has enough. Beside it is an icon that is either an NGUI atlas
 * sprite or a texture loaded asynchronously through ResourceStorage, with an optional throbber
 * shown while it loads. Whichever icon is set up last supplies the UIButton whose click passes
 * Data to onResourceClick. SetAtlasIcon reads the enough flag left by the latest cost call, so the
 * cost should be set first. OnDestroy marks the widget destroyed so a late texture callback is
 * ignored, and unhooks the stored button.
 */
using UnityEngine;

public class CostWidget : MonoBehaviour
{
    /// <summary>
    /// Sprite names for SetAtlasIcon; the dialog also uses GAME_BALANCE_ICON to tag its money
    /// entry.
    /// </summary>
    public const string GAME_BALANCE_ICON = "icon_money_mini";
    public const string REAL_BALANCE_ICON = "icon_donate_mini";

    private const int ICON_SIZE = 45;

    [SerializeField]
    private UILabel Label;

    [SerializeField]
    public UITexture Icon;

    [SerializeField]
    private UISprite AtlasIcon;

    [SerializeField]
    private UISprite Throbber;

    [SerializeField]
    private UISprite Background;

    /// <summary>
    /// Opaque payload that the widget never reads; it is handed unchanged to onResourceClick on
    /// each click.
    /// </summary>
    public object Data;

    public System.Action<object> onResourceClick;

    /// <summary>
    /// Checked by the texture-load callback in SetIcon, so a texture that arrives after destruction
    /// is not applied to destroyed components.
    /// </summary>
    private bool mIsDestroyed = false;

    /// <summary>
    /// Color32 is a struct with no null state, so these flags record whether a colour was assigned;
    /// until then the getters fall back to the static defaults.
    /// </summary>
    private bool isNotEnoughColorSet = false;
    private bool isEnoughColorSet = false;
    private Color32 mNotEnoughColor;
    private Color32 mEnoughColor;

    /// <summary>
    /// Result of the latest UpdateLabelColor; SetAtlasIcon disables the icon button when this is
    /// true.
    /// </summary>
    bool mEnoughResource;

    /// <summary>
    /// Replaced by every SetAtlasIcon or ApplyImage call; OnDestroy removes the click handler only
    /// from the button stored here last.
    /// </summary>
    UIButton mResourceButton;

    [SerializeField]
    public Color32 NotEnoughColor
    {
        get
        {
            // Until a value is assigned, every read copies the static default into the backing
            // field.
            if (!isNotEnoughColorSet)
            {
                mNotEnoughColor = NOT_ENOUGH_COLOR;
            }

            return mNotEnoughColor;
        }
        set
        {
            isNotEnoughColorSet = true;
            mNotEnoughColor = value;
        }
    }

    [SerializeField]
    public Color32 EnoughColor
    {
        get
        {
            if (!isEnoughColorSet)
            {
                mEnoughColor = ENOUGH_COLOR;
            }

            return mEnoughColor;
        }
        set
        {
            isEnoughColorSet = true;
            mEnoughColor = value;
        }
    }

    /// <summary>
    /// Passes straight through to the Background sprite, which must be assigned in the inspector.
    /// </summary>
    public int BackgroundWidth
    {
        get
        {
            return Background.width;
        }

        set
        {
            Background.width = value;
        }
    }

    static Color32 ENOUGH_COLOR = new Color32(0x1E, 0x4C, 0x0E, 0xFF);

    static Color32 NOT_ENOUGH_COLOR = new Color32(0x66, 0x0E, 0x01, 0xFF);

    void OnDestroy()
    {
        mIsDestroyed = true;

        if (mResourceButton != null)
        {
            EventDelegate.Remove(mResourceButton.onClick, ResourceClickHandler);
        }

        this.onResourceClick = null;
    }

    void UpdateLabelColor(bool enoughResource)
    {
        mEnoughResource = enoughResource;
        // Reads the properties, not the static fields, so colours assigned through the setters
        // take effect.
        Label.color = enoughResource ? EnoughColor : NotEnoughColor;
    }

    public void SetAtlasIcon(string _atlasIcon)
    {
        // Hides the throbber, but unlike SetIcon it does not hide the texture Icon.
        AtlasIcon.spriteName = _atlasIcon;
        NGUITools.SetActive(AtlasIcon.gameObject, true);
        if (Throbber != null)
        {
            NGUITools.SetActive(Throbber.gameObject, false);
        }

        mResourceButton = AtlasIcon.gameObject.GetComponent<UIButton>();
        if (mResourceButton != null)
        {
            // An exact string match; only the game-balance sprite gets a white disabled colour.
            if (_atlasIcon == GAME_BALANCE_ICON)
            {
                mResourceButton.disabledColor = new Color(1.0f, 1.0f, 1.0f); // Do not paint game balance icon in grey
            }

            mResourceButton.isEnabled = !mEnoughResource; // Не позволяет кликать по валюте, если хватает ресурсов
            EventDelegate.Add(mResourceButton.onClick, ResourceClickHandler);
        }
    }

    void ApplyImage(Texture _texture)
    {
        Icon.mainTexture = _texture;
        NGUITools.SetActive(Icon.gameObject, true);
        if (Throbber != null)
        {
            NGUITools.SetActive(Throbber.gameObject, false);
        }
        // Prefers a UIButton on the widget's own object and falls back to one on the Icon;
        // isEnabled is left as it is here.
        this.mResourceButton = gameObject.GetComponent<UIButton>() ?? Icon.gameObject.GetComponent<UIButton>();
        if (this.mResourceButton != null)
        {
            EventDelegate.Add(mResourceButton.onClick, ResourceClickHandler);
        }
    }

    void ResourceClickHandler()
    {
        // Clicks are ignored when nobody subscribed.
        if (this.onResourceClick != null)
            onResourceClick(Data);
    }

    public void SetIcon(string _iconId)
    {
        // Both icons stay hidden and the throbber stays visible until the texture callback runs
        // ApplyImage.
        NGUITools.SetActive(AtlasIcon.gameObject, false);
        NGUITools.SetActive(Icon.gameObject, false);
        if (Throbber != null)
        {
            NGUITools.SetActive(Throbber.gameObject, true);
        }

        ResourceStorage.Instance.Get<Texture>(_iconId, this, _texture =>
        {
            if (!mIsDestroyed)
            {
                ApplyImage(_texture);
            }
        }, false, true);
    }

    /// <summary>
    /// Equal amounts count as enough. Example: available 1200, require 1500 gives "1200/1500" (as
    /// formatted by StringifyValue) in the not-enough colour.
    /// </summary>
    public void SetCost(long available, long require)
    {
        string availableValue = ToolHelper.StringifyValue(available, null);
        string requireValue = ToolHelper.StringifyValue(require, null);

        Label.text = availableValue + "/" + requireValue;

        UpdateLabelColor(available >= require);
    }

    /// <summary>
    /// Same colour rule as SetCost, but only the required amount is shown.
    /// </summary>
    public void SetSingleCost(long available, long require)
    {
        string requireValue = ToolHelper.StringifyValue(require, null);
        Label.text = requireValue;

        UpdateLabelColor(available >= require);
    }

    public void SetTextHint(string _test)
    {
        // Does nothing when no texture Icon is assigned; _test is a locale key looked up through
        // Locale.
        if (Icon == null) { return; }

        var TextHintComponent = Icon.GetComponent<TextHintRegistrar>();
        // Reuses an existing registrar; a newly added one has Awake called right after
        // AddComponent, before Text is assigned.
        if (TextHintComponent == null)
        {
            TextHintComponent = Icon.gameObject.AddComponent<TextHintRegistrar>();
            TextHintComponent.Awake();
        }

        TextHintComponent.Text = Locale.Instance.GetString(_test);
    }


    /// <summary>
    /// Overload where the caller decides sufficiency rather than comparing two amounts.
    /// </summary>
    public void SetCost(long require, bool hasResource)
    {
        Label.text = ToolHelper.StringifyValue(require, null);
        UpdateLabelColor(hasResource);
    }

    public bool Enabled
    {
        get
        {
            // activeSelf reports the object's own flag, so this can be true while an inactive
            // parent keeps the widget hidden.
            return this.gameObject.activeSelf;
        }

        set
        {
            NGUITools.SetActive(this.gameObject, value);
        }
    }
}
