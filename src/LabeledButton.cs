/*
 * Exposes read-only access to a label, a button and a disabled-state widget that are assigned in
 * the inspector.
 */
using UnityEngine;

public class LabeledButton : MonoBehaviour
{
    [SerializeField]
    private UILabel mLabel;

    public UILabel Label { get { return mLabel; } }

    [SerializeField]
    private UIButton mButton;

    public UIButton Button { get { return mButton; } }

    [SerializeField]
    private UIWidget mDisabledWidget;

    public UIWidget DisabledWidget { get { return mDisabledWidget; } }
}
