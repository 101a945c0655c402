/*
 * Switches between two tabs. Each tab has a button with an active and a passive graphic, plus a
 * panel, and mActiveState decides which set is shown. Start maps both clicks and applies the
 * initial state. Each click handler changes the state and refreshes the display only when its own
 * tab is not already active.
 */
using UnityEngine;

public class DLFDragonInfoTitleButton : ViewBase
{
    enum eTitleButtonsState
    {
        active_first,
        active_second
    }

    [SerializeField]
    private UIButton mButton_1;

    [SerializeField]
    private GameObject mActiveButton_1;

    [SerializeField]
    private GameObject mPassiveButton_1;

    [SerializeField]
    private UIButton mButton_2;

    [SerializeField]
    private GameObject mActiveButton_2;

    [SerializeField]
    private GameObject mPassiveButton_2;

    [SerializeField]
    private GameObject mPanel_1;

    [SerializeField]
    private GameObject mPanel_2;

    /// <summary>
    /// This is serialized so the inspector can choose the starting tab. The default opens the
    /// second tab.
    /// </summary>
    [SerializeField]
    private eTitleButtonsState mActiveState = eTitleButtonsState.active_second;

    // Use this for initialization
    void Start()
    {
        Events.Map(mButton_1.onClick, OnActiveButton1Click);
        Events.Map(mButton_2.onClick, OnActiveButton2Click);
        // Without this call, every graphic and panel would keep its scene state until the first
        // real tab switch.
        UpdateActive();
    }

    private void UpdateActive()
    {
        // The enum has only two values, so exactly one panel is visible, and each button shows
        // either its active or its passive graphic, never both.
        mActiveButton_2.gameObject.SetActive((mActiveState == eTitleButtonsState.active_second));
        mPassiveButton_2.gameObject.SetActive(mActiveState != eTitleButtonsState.active_second);
        mPanel_2.SetActive((mActiveState == eTitleButtonsState.active_second));

        mActiveButton_1.gameObject.SetActive(mActiveState == eTitleButtonsState.active_first);
        mPassiveButton_1.gameObject.SetActive(mActiveState != eTitleButtonsState.active_first);
        mPanel_1.SetActive((mActiveState == eTitleButtonsState.active_first));
    }

    public void OnActiveButton1Click()
    {
        // Clicking the tab that is already active returns early and changes nothing.
        if (mActiveState == eTitleButtonsState.active_first) return;
        mActiveState = eTitleButtonsState.active_first;
        UpdateActive();
    }

    private void OnActiveButton2Click()
    {
        if (mActiveState == eTitleButtonsState.active_second) return;
        mActiveState = eTitleButtonsState.active_second;
        UpdateActive();
    }

    public override ViewType ViewType
    {
        get { return ViewType.Dialog; }
    }
}
