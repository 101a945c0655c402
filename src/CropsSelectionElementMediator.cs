/*
 * A selectable crop entry in a list, driven by a CropsSelectionElementViewModel. PrepareBindings
 * links the view model's crop time, food amount, price, name and icon to setter-only properties
 * that push each value straight into its widget. A click arrives through the select button's
 * onClick (hooked in Start) or through the OnClick message, and both end in OnSelectChanged. That
 * method hands the view model's ValueObject to the OnItemSelected callback. Awake must run before
 * OnPress, because it creates the gray press tint that OnPress forwards to.
 */
using System;
using System.Linq.Expressions;
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;


[PlatformSpecificView(RunPlatform.All, typeof (CropsSelectionElementMediator), "CropSelectionElement")]
public class CropsSelectionElementMediator : ViewBaseForViewModel<CropsSelectionElementViewModel> {
    #region Fields

    /// <summary>
    /// Created in Awake with Color.gray; OnPress checks it for null in case a press arrives before
    /// Awake.
    /// </summary>
    private ColorEffectHelper _colorEffect;

    [SerializeField] private UILabel mCropFoodAmount;
    [SerializeField] private TextureLoaderMediator mCropIcon;
    [SerializeField] private UILabel mCropName;
    [SerializeField] private TimeElementMediator mCropTime;
    [SerializeField] private NGuiRewardLabel mPrice;
    [SerializeField] private UIButton mSelectButton;

    #endregion

    #region Properties

    public UIButton SelectButton {
        get { return mSelectButton; }
    }

    #endregion

    #region Public Functions

    public void Awake() {
        _colorEffect = new ColorEffectHelper(gameObject, Color.gray);
    }

    /// <summary>
    /// Loads the icon from the value object directly, separately from the CropIcon binding, so
    /// ViewModel must already be set.
    /// </summary>
    public void Init() {
        mCropIcon.LoadTexture(ViewModel.ValueObject.Icon);
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Each Bind pairs a view property with a view-model member; the view-property setters below
    /// write into the widgets.
    /// </summary>
    protected override void PrepareBindings() {
        Bind(() => CropTime, x => x.CropTime);
        Bind(() => CropFoodAmount, x => x.FoodAmountStr);
        Bind(() => Price, x => x.Price);
        Bind(() => CropName, x => x.CropName);
        Bind(() => CropIcon, x => x.CropIcon);
    }

    #endregion

    #region Binded Properties

    public string CropIcon {
        get { return null; }
        set { mCropIcon.LoadTexture(value); }
    }

    public string CropName {
        get { return mCropName.text; }
        set { mCropName.text = value; }
    }

    public RewardData Price {
        get { return default(RewardData); }
        set { mPrice.RewardData = value; }
    }

    private string CropFoodAmount {
        get { return mCropFoodAmount.text; }
        set { mCropFoodAmount.text = value; }
    }

    /// <summary>
    /// The Int64 value is passed unchanged to TimeElementMediator.Init.
    /// </summary>
    private Int64 CropTime {
        get { return 0; }
        set { mCropTime.Init(value); }
    }

    #endregion

    #region Behaviours

    /// <summary>
    /// The button may be left unassigned, in which case only the OnClick message triggers
    /// selection.
    /// </summary>
    public void Start() {
        if (mSelectButton != null) {
            mSelectButton.onClick.Add(new EventDelegate(OnSelectChanged));
        }
    }

    public void OnClick() {
        OnSelectChanged();
    }
    private void OnPress(bool touchdown) {
        if (_colorEffect != null)
            _colorEffect.Press(touchdown);
    }

    /// <summary>
    /// OnItemSelected is invoked without a null check, so a handler has to be assigned before the
    /// element can be clicked.
    /// </summary>
    private void OnSelectChanged() {
        this.OnItemSelected(ViewModel.ValueObject);
    }

    #endregion

    #region Events

    public Action<ICropElementData> OnItemSelected;

    #endregion

    #region Motor

    public override ViewType ViewType {
        get { return ViewType.ChildComponent; }
    }

    protected override void OnDispose() {
        base.OnDispose();
        mSelectButton.onClick.Clear();
    }

    #endregion

    public void HightLight(bool val) {
        NGUIHelper.Highlight(gameObject);
    }
}
