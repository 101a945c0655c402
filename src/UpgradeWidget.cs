using UnityEngine;

/// <summary>
/// Upgrade widget, used in upgrade and resource list
/// </summary>
public class UpgradeWidget : MonoBehaviour
{
    [SerializeField]
    UILabel Label;
    /// <summary>
    /// Reads and writes the label's text directly.
    /// </summary>
    public string Text
    {
        get {
            return Label.text;
        }
        set {
            Label.text = value;
        }
    }
}
