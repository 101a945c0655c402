/*
 * Binds a friends tab toggle to its content and an enabled flag. A disabled tab has its toggle
 * switched off, its change handler removed and its label greyed.
 */
using UnityEngine;

[RequireComponent(typeof(UIToggle))]
public class FriendsTabButton : CountButton
{
    [SerializeField]
    MonoBehaviour Data;

    public ITabContent Content { get { return Data as ITabContent; } }

    [SerializeField]
    GameObject EnabledState;
    public bool IsEnabled
    {
        // A tab with no EnabledState object assigned always counts as enabled.
        get { return EnabledState == null || EnabledState.activeSelf; }
        set
        {
            if (EnabledState != null)
                EnabledState.SetActive(value);
            UpdateToggle();
        }
    }

    static readonly Color DISABLED_COLOR = new Color32(191, 191, 191, 255);

    void Start()
    {
        UpdateToggle();
    }

    UIToggle mToggle;
    void UpdateToggle()
    {
        if (mToggle == null)
        {
            mToggle = GetComponent<UIToggle>();
        }

        if (IsEnabled == true)
        {
            EventDelegate.Add(mToggle.onChange, OnTabChange);
            mToggle.enabled = true;
        }
        else
        {
            EventDelegate.Remove(mToggle.onChange, OnTabChange);
            mToggle.enabled = false;
        }

        // Runs directly so a tab disabled at start gets its grey label without waiting for a
        // toggle change.
        OnTabChange();
    }

    void OnTabChange()
    {
        if (IsEnabled == false)
        {
            Label.color = DISABLED_COLOR;
        }        
    }

    /// <summary>
    /// Removes the handler so a disabled component does not react to toggle changes.
    /// </summary>
    void OnDisable()
    {
        if(mToggle != null)
        {
            EventDelegate.Remove(mToggle.onChange, OnTabChange);
        }
    }
}
