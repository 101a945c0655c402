/*
 * Keeps several NGUI labels showing the same text and writes them only when the text changes. The
 * width property measures the widget bounds under this transform.
 */
using System.Collections.Generic;
using UnityEngine;

public class TwinsLabels : MonoBehaviour
{
    [SerializeField]
    List<UILabel> Labels;

    string mText = string.Empty;
    public string text
    {
        get { return mText; }
        set
        {
            // Unchanged text returns early, so the labels are not rewritten on each assignment.
            if (mText == value)
                return;
            mText = value;
            foreach(UILabel label in Labels)
            {
                label.text = mText;
            }
        }
    }

    public int width
    {
        get
        {
            return (int)NGUIMath.CalculateRelativeWidgetBounds(transform).size.x;
        }
    }
}
