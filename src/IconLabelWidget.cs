/*
 * Sets a label's text and then repositions this object's Layout to fit it.
 */
using UnityEngine;

public class IconLabelWidget : MonoBehaviour
{
    [SerializeField]
    private UILabel Label;
    private Layout mButtonLayout;

    private Layout ButtonLayout
    {
        get
        {
            // Looked up on first use and cached afterward.
            return mButtonLayout ?? (mButtonLayout = gameObject.GetComponent<Layout>());
        }
    }

    public string Text
    {
        set
        {
            Label.text = value;
            ButtonLayout.Reposition();
        }

        get
        {
            return Label.text;
        }
    }
}
