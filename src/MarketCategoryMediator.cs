using System;

using UnityEngine;

/// <summary>
/// Use to set icon, name for each category and provides OnClicked event
/// </summary>
public class MarketCategoryMediator : MonoBehaviour
{
    [SerializeField]
    private UILabel mLabel;

    [SerializeField]
    private UIButton mButton;
    
    [SerializeField]
    private UISprite mIcon;

    [SerializeField] 
    private CounterWidget mCounter;

    /// <summary>
    /// Stays null until Init is called.
    /// </summary>
    private string mId;

    [SerializeField]
    public UIWidget gabariteWidget;

    /// <summary>
    /// Sub to onclick event to get what category was clicked
    /// </summary>
    public event Action<MarketCategoryMediator> OnClicked;

    public UIButton Button
    {
        get
        {
            return mButton;
        }
    }

    public string CategoryId
    {
        get
        {
            return mId;
        }
    }
    
    /// <summary>
    /// The click handler is wired once here, so Init can be called again without adding a second
    /// handler.
    /// </summary>
    private void Awake()
    {
        EventDelegate.Add(mButton.onClick, OnButtonClick);
    }

    /// <summary>
    /// Throws if nothing has subscribed to OnClicked, because the event is invoked without a null
    /// check.
    /// </summary>
    private void OnButtonClick()
    {
        OnClicked(this);
    }

    /// <summary>
    /// Use for setting up category label and icon
    /// </summary>
    /// <param name="_id"> id of category; used later to compare what category was clicked(like hatchery, artifacts, owned)</param>
    /// <param name="_name">display name of category</param>
    /// <param name="_iconId"> icon of category</param>
    public MarketCategoryMediator Init(string _id, string _name, string _iconId)
    {
        mId = _id;
        // _name is a localization key and is shown translated, not as given.
        mLabel.text = Locale.Instance.GetString(_name);
        mIcon.spriteName = _iconId;
        return this;
    }

    /// <summary>
    /// Method for setting counter widget up.
    /// </summary>
    /// <param name="text">counter text represented</param>
    /// <param name="value">actual counter value</param>
    public void SetupCounter(string text, int value)
    {
        // The displayed text and the numeric value are set separately, so they can differ.
        mCounter.Text = text;
        mCounter.Value = value;
    }
}
