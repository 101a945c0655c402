/*
 * Sizes a square texture to the longer screen side and sets its UV rectangle so that a region,
 * given as a center and size in UI camera space, lines up according to the pivot. Awake sets the
 * texture side. Start records the parent as the container, reapplies any target set earlier,
 * resets scale and position, and applies the UVs. Before Start, SetTarget only stores its
 * arguments. After Start, it either scales the region size or recomputes the region from the
 * target's widget bounds. The component also runs in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TutorialBubbleElementMediator : MonoBehaviour
{
    #region Variables

    #region Inspector

    [SerializeField] private UITexture mUITexture;
    [SerializeField] private UIPanel mUIPanel;
    [SerializeField] private UIWidget.Pivot mPivot;
    [SerializeField] private Vector2 mCenter;
    [SerializeField] private float mSize;

    #endregion

    private Transform mContainer;
    private Transform mTarget;
    /// <summary>
    /// Multiplier applied to the region size taken from the target's bounds; the default is 1.
    /// </summary>
    private float mFactor = 1;
    /// <summary>
    /// Stays false until Start, because mContainer, which UpdateBounds needs, is assigned only
    /// there.
    /// </summary>
    private bool mWasStarted;

    #endregion

    #region Properties

    public UIPanel Panel
    {
        get
        {
            // Falls back to the first UIPanel among the children when none is assigned in the
            // inspector, and caches it.
            return mUIPanel == null ? mUIPanel = GetComponentInChildren<UIPanel>() : mUIPanel;
        }
    }

    public UITexture TextureWidget
    {
        get
        {
            return mUITexture == null ? mUITexture = GetComponentInChildren<UITexture>() : mUITexture;
        }
    }

    public int Size
    {
        get; private set;
    }

    #endregion

    #region Methods

    #region Unity3DMehods

    private void Awake()
    {
        UpdateTextureSize();
    }

    private void UpdateTextureSize()
    {
        // For a 1920 by 1080 screen and a YRate of 2, Size is 960.
        Size = Mathf.CeilToInt(Mathf.Max(Screen.width, Screen.height) / GuiManager.I.YRate);

        TextureWidget.SetDimensions(
            Size, Size);
    }

    private void Start()
    {
        // Set before the SetTarget call below so that the call takes the started branches.
        mWasStarted = true;

        mContainer = gameObject.transform.parent.transform;
        SetTarget(mTarget, mFactor);
        transform.localScale = Vector3.one;
        // Puts the bubble at the UI camera's position, or at the world origin when there is no
        // current camera.
        transform.position = UICamera.currentCamera == null ? Vector3.zero : UICamera.currentCamera.transform.position;

        UpdateUV();
    }

    private void Update()
    {
        if (mTarget == null)
            return;
    }

    #endregion

    #region Setters    

    /// <summary>
    /// Устанавливает области
    /// </summary>
    /// <param name="_center">Координаты нового центра в пространстве UI камеры</param>
    /// <param name="_size">Размер области в пространстве UI камеры</param>
    public void SetBounds(Vector2 _center, float _size)
    {
        mCenter = _center;
        mSize = _size;

        UpdateUV();
    }

    private void UpdateUV()
    {
        TextureWidget.uvRect = RecalculateUV(mCenter.x, mCenter.y, mSize);
    }

    private Rect RecalculateUV(float _x, float _y, float _size)
    {
        // The UV span is the texture side over the region size; with Size 960 and a region of 480,
        // the rect is 2 units wide and tall.
        float factor = Size / _size;
        Vector2 uv = new Vector2(.5f, .5f);

        if (mPivot == UIWidget.Pivot.Bottom ||
            mPivot == UIWidget.Pivot.BottomLeft ||
            mPivot == UIWidget.Pivot.BottomRight)
        {
            // Bottom pivots shift by half of the texture's extra height beyond the screen,
            // measured in region units.
            uv.y -= (_y + (Size - Screen.height) / 2f) / _size;
        }
        else if (mPivot == UIWidget.Pivot.Center ||
                 mPivot == UIWidget.Pivot.Left ||
                 mPivot == UIWidget.Pivot.Right)
        {
            // For Center, factor 2 and _y 0, uv.y becomes 0.5 minus 1, which is -0.5.
            uv.y -= factor / 2f + _y / _size;
        }
        else if (mPivot == UIWidget.Pivot.Top ||
                 mPivot == UIWidget.Pivot.TopLeft ||
                 mPivot == UIWidget.Pivot.TopRight)
        {
            uv.y -= factor + (_y - (Size - Screen.height) / 2f) / _size;
        }

        if (mPivot == UIWidget.Pivot.Bottom ||
            mPivot == UIWidget.Pivot.Center ||
            mPivot == UIWidget.Pivot.Top)
        {
            // Horizontal centering follows the vertical case: factor 2 and _x 0 give uv.x of -0.5.
            uv.x -= factor / 2f + _x / _size;
        }
        else if (mPivot == UIWidget.Pivot.BottomLeft ||
                 mPivot == UIWidget.Pivot.Left ||
                 mPivot == UIWidget.Pivot.TopLeft)
        {
            uv.x -= _x / _size;
        }
        else if (mPivot == UIWidget.Pivot.BottomRight ||
                 mPivot == UIWidget.Pivot.Right ||
                 mPivot == UIWidget.Pivot.TopRight)
        {
            // Right pivots shift by the full span.
            uv.x -= factor + _x / _size;
        }

        return new Rect(uv.x, uv.y, factor, factor);
    }

    public void SetTarget(Transform _target, float _sizeFactor = 1)
    {
        mFactor = _sizeFactor;
        
        if (!mWasStarted)
        {
            mTarget = _target;
            mFactor = _sizeFactor;
        }
        else if (mTarget.GetComponent<ViewBase>() != null)
        {
            // For targets with a ViewBase, only the current region size is scaled, and the bounds
            // are not recomputed.
            mSize *= _sizeFactor;
        }
        else
        {
            UpdateBounds();
        }


    }

    #endregion

    private void UpdateBounds()
    {
        // Bounds of the target's widgets are taken relative to the container; the region size is
        // the diagonal, so a 30 by 40 box with factor 1 gives 50.
        Bounds relativeSize = NGUIMath.CalculateRelativeWidgetBounds(mContainer, mTarget);

        SetBounds(new Vector2(relativeSize.center.x, relativeSize.center.y), relativeSize.size.magnitude * mFactor);
    }

    #endregion
}
