/*
 * Displays one amulet slot. With an amulet, it shows the icon and rarity; without one, it shows a
 * localized empty-slot label. Border objects mark the selected and active states. Init and the two
 * property setters only raise a redraw flag, and LateUpdate applies it with at most one Redraw per
 * frame. Awake caches the label from the empty-slot object.
 */
using UnityEngine;

public class SelectableAmuletSlotItemMediator : MonoBehaviour {

    [SerializeField]
    private TextureLoaderMediator mAmuletTextureLoader;

    [SerializeField]
    private RarityRatingElement mRatingObject;

    [SerializeField]
    private GameObject mEmptyObject;

    [SerializeField]
    private GameObject mSelectedBorder;
    
    [SerializeField]
    private GameObject mEffectBorder;

    public EventDelegate ExtractClickHandler;

    private AmuletDefinition  mAmuletDef;
    private bool mStarted = false;

    private bool mSelected;
    private bool mIsActiveSlot;
    private bool mRedraw;
    
    private UILabel mInfoLabel;

    private string EMPTY_SLOT = "amulet_insert";
    private string EMPTY_ACTIVE_SLOT = "amulet_insert_active_slot";
    
    public bool Selected {
        get { return mSelected; }
        set {
            mSelected = value;
            // Defers the visual change to LateUpdate, so several changes in one frame cost one
            // redraw.
            mRedraw = true;
        }
    }

    public bool IsActiveSlot {
        get { return mIsActiveSlot; }
        set {
            mIsActiveSlot = value;
            mRedraw = true;
        }
    }

    public int Slot {
        get;
        private set;
    }

    /// <summary>
    /// Nothing is drawn yet; the new amulet appears at the next LateUpdate. The selected state is
    /// left as it was.
    /// </summary>
    public void Init(AmuletDefinition def, int slot, bool isActiveSlot) {
        Slot = slot;
        mAmuletDef = def;
        mIsActiveSlot = isActiveSlot;
        mRedraw = true;
    }

    void Awake() {
        // The flag stops the setup from running a second time.
        if (mStarted) return;

        mStarted = true;

        // Stays null if the empty-slot object has no UILabel, which Redraw checks.
        mInfoLabel = mEmptyObject.GetComponent<UILabel>();

        mRedraw = true;
    }

    void LateUpdate() {
        if (mRedraw)
            Redraw();
        // The flag is cleared every frame, whether or not a redraw happened.
        mRedraw = false;
    }

    private void Redraw() {
        var haveAmulet = (mAmuletDef != null);
        UpdateVisibility(haveAmulet);
        if (mInfoLabel != null) {
            // The label text is set even when an amulet is present; in that case UpdateVisibility
            // has hidden it.
            mInfoLabel.text = Locale.Get(mIsActiveSlot ? EMPTY_ACTIVE_SLOT : EMPTY_SLOT);
        }
        // With no amulet, the texture and rating are left untouched, since they are already
        // hidden.
        if (!haveAmulet)
            return;
        mAmuletTextureLoader.LoadTexture(mAmuletDef.IconId, false);
        // Looked up after UpdateVisibility has activated the loader object, because
        // GetComponentInChildren skips inactive objects by default.
        var texture = GetComponentInChildren<UITexture>();
        if (texture != null) {
            mAmuletTextureLoader.SetFixedTextureSize(texture.width, texture.height);
        }
        mRatingObject.SetRarity(mAmuletDef.Rarity);
    }

    /// <summary>
    /// Each reference is null-checked, so slots built without a border or empty object still
    /// update.
    /// </summary>
    private void UpdateVisibility(bool haveAmulet) {
        if (mSelectedBorder != null) {
            NGUITools.SetActive(mSelectedBorder, mSelected);
        }
        if (mEffectBorder != null) {
            NGUITools.SetActive(mEffectBorder, mIsActiveSlot);
        }
        if (mAmuletTextureLoader != null) {
            NGUITools.SetActive(mAmuletTextureLoader.gameObject, haveAmulet);
        }
        if (mRatingObject != null) {
            NGUITools.SetActive(mRatingObject.gameObject, haveAmulet);
        }
        if (mEmptyObject != null) {
            mEmptyObject.SetActive(!haveAmulet);
        }
    }
}
