/*
 * Adapts a UIToggle into a tab. Init stores the id, icon, name and group; Resize applies them to
 * the widgets and hooks OnToggleChange; Uninit unhooks it. A user selection raises OnTabSelected,
 * while Select from code is silenced by a one-shot flag.
 */
using System;
using UnityEngine;

/// <summary>
/// Инкапсулирует грани взаимодействия UIToggle с внешним миром
/// </summary>
public class TabMediator : MonoBehaviour
{
    [SerializeField]
    protected UILabel mLabel;
    [SerializeField]
    protected UISprite mIcon;
    [SerializeField]
    private UIToggle mToggle;
    [SerializeField]
    private UISprite mBackground;
    [SerializeField]
    private UISprite mCheckMark;
    [SerializeField]
    private bool CenterizeLabelAndIcon = true;
    [SerializeField]
    private bool Autosize = true;
    [SerializeField]
    private bool IconPixelPerfect;
    [SerializeField]
    private int tabLabelWidthPadding = 20;

    private string mIconId;
    private string mId;
    private string mName;
    private int mGroup;
    private Vector3 mLabelDefaultPosition;
    private bool mShouldShowLabel;

    private bool _ignoreNextEvent;

    /// <summary>
    /// Only stores values and returns this for chaining; nothing changes on screen until Resize.
    /// </summary>
    public TabMediator Init(string _id, string _iconId = null, string _name = null, int _group = 0, bool _shouldShowLabel = true)
    {
        mIconId = _iconId;
        mName = _name;
        mId = _id;
        mGroup = _group;
        mShouldShowLabel = _shouldShowLabel;

        return this;
    }

    public event Action<TabMediator> OnTabSelected;

    public string TabId
    {
        get { return mId; }
    }

    public void Resize(int width)
    {
        // The change handler is attached here, so a tab that is never resized never raises
        // OnTabSelected.
        EventDelegate.Add(mToggle.onChange, OnToggleChange);

        NGUITools.SetActive(mIcon.gameObject, mIconId != null);
        // The label shows only when a name is given and labels are allowed; otherwise its text is
        // emptied.
        NGUITools.SetActive(mLabel.gameObject, mName != null && mShouldShowLabel);

        if (mName != null && mShouldShowLabel)
        {
            mLabel.text = Locale.Instance.GetString(mName);
        }
        else
        {
            mLabel.text = string.Empty;
        }

        if (mIconId != null)
        {
            mIcon.spriteName = mIconId;
            if (IconPixelPerfect)
                mIcon.MakePixelPerfect();

            // Shifts the label left by half the icon width, for example by 20 for a 40-wide icon.
            if (CenterizeLabelAndIcon)
                mLabel.transform.localPosition = new Vector2(-mIcon.width / 2, mLabel.transform.localPosition.y);
        }


        // Background and check mark take the full width, and the label takes the width minus
        // tabLabelWidthPadding; with the default of 20, a width of 95 gives a 75-wide label.
        if (Autosize)
        {
            mBackground.SetDimensions(width, mBackground.height);
            mLabel.width = width - tabLabelWidthPadding;
            mCheckMark.SetDimensions(width, mCheckMark.height);
        }

        mToggle.group = mGroup;

        // The collider added here is the BoxCollider that TabGroupMediator resizes right after
        // this call.
        NGUITools.AddWidgetCollider(gameObject);
    }

    public Vector2 GetSize()
    {
        return new Vector2(mBackground.width, mBackground.height);
    }

    /// <summary>
    /// Raises a flag meant to skip the next change event, so selecting the tab from code does not
    /// raise OnTabSelected. The flag is raised before the value is set, so the change event it
    /// fires (at once, or at the toggle's Start) is the one skipped.
    /// </summary>
    public void Select()
    {
        _ignoreNextEvent = true;
        mToggle.value = true;
    }

    protected void OnToggleChange()
    {
        // The flag swallows exactly one change event, whatever the toggle's value.
        if (_ignoreNextEvent)
        {
            _ignoreNextEvent = false;
            return;
        }

        // Only a change to on raises OnTabSelected; turning the tab off is silent.
        if (mToggle.value)
        {
            if (OnTabSelected != null)
            {
                OnTabSelected(this);
            }
        }
    }

    public void Uninit()
    {
        // Drops all subscribers as well as the toggle handler, so a reused tab needs Resize again
        // and new subscribers.
        OnTabSelected = null;
        EventDelegate.Remove(mToggle.onChange, OnToggleChange);
    }
}
