/*
 * Drives a panel from a FreeResourcePanelViewModel by binding its active state to Visible and its
 * label text to TimeToWaitText.
 */
using UnityEngine;

public abstract class FreeResourcePanelView<T> : ViewBaseForViewModel<T> where T : FreeResourcePanelViewModel
{
    [SerializeField]
    private UILabel label;

    public override ViewType ViewType { get { return ViewType.ChildComponent; } }
    
    /// <summary>
    /// Reads the object's own active flag, and writes through NGUITools so NGUI widgets follow the
    /// change.
    /// </summary>
    bool Visible { get { return this.gameObject.activeSelf; }
        set { NGUITools.SetActive(this.gameObject, value); }
    }

    string TimeToWait
    {
        get { return label.text; }
        set { label.text = value; }
    }



    protected override void PrepareBindings()
    {
        Bind(() => Visible, vm => vm.Visible);
        Bind(() => TimeToWait, vm => vm.TimeToWaitText);
    }
}
