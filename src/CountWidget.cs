/*
 * Shows a count on a label unless a non-empty text override is set, in which case the text wins;
 * setting either property redraws the label, and Visible toggles the whole object.
 */
using UnityEngine;

public class CountWidget : MonoBehaviour, ICountWidget
{
    [SerializeField] private UILabel Label;

    private string _text;
    private int _value;

    public int Value
    {
        get { return _value; }
        set
        {
            _value = value;
            UpdateLabel();
        }
    }
    
    private void UpdateLabel()
    {
        // A null or empty Text falls back to the number, so Value 5 with Text "" shows "5".
        if (string.IsNullOrEmpty(_text))
        {
            Label.text = _value.ToString();
        }
        else
        {
            Label.text = _text;
        }
    }

    public string Text
    {
        get { return _text; }
        set
        {
            _text = value;
            UpdateLabel();
        }
    }

    public bool Visible
    {
        get { return gameObject.activeSelf; }
        set { gameObject.SetActive(value); }
    }
}
