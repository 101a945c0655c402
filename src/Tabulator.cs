/*
 * Tab label bound to a UIToggle: OnChange refreshes the label and raises OnSelectChange with this
 * tab.
 */
using System;

using UnityEngine;

public class Tabulator : MonoBehaviour
{
    [SerializeField]
    private UIToggle mToggle;
    [SerializeField]
    private UILabel mLabel;

    public event Action<Tabulator> OnSelectChange = a => {};

    private string mText;

    public void OnChange()
    {
        UpdateLabel();
        OnSelectChange(this);
    }

    private void UpdateLabel()
    {
        // Unselected tabs get an NGUI white color tag in front of the text; selected tabs show the
        // text as written.
        mLabel.text = mToggle.value ? mText : "[ffffff]" + mText;
    }

    public bool Selected
    {
        get { return mToggle.value; }
    }

    public string LabelText
    {
        get { return mText; }
        set
        {
            mText = value;
            UpdateLabel();
        }
    }

}
