/*
 * Shows a value on an NGUI slider and picks one of three foreground sprites by comparing that
 * value with two serialized thresholds. SetText writes a "current/max" label and binds a localized
 * hover hint to that label through HintManager. Dispose unbinds the label's hint.
 */
using System;
using UnityEngine;

public class DLFCompositeColorSlider : MonoBehaviour, IDisposable
{
    [SerializeField]
    private UISlider mSlider;

    [SerializeField]
    private UILabel mSliderLabel;

    [SerializeField]
    private UISprite mForegroundSprite;

    [SerializeField]
    private string mSpriteForegroundHigh = "progress_bar_green_for_fight";
    [SerializeField]
    private string mSpriteForegroundMedium = "progress_bar_orange_for_fight";
    [SerializeField]
    private string mSpriteForegroundLow = "progress_bar_red_for_fight";

    [SerializeField]
    private float mHighSliderValue = 0.51f;
    [SerializeField]
    private float mLowSliderValue = 0.3f;

    public void SetValue(float _value)
    {
        mSlider.value = _value;

        // With the defaults, 0.6 selects the high sprite, 0.4 the medium one and 0.2 the low one.
        // A value of exactly 0.51 counts as high, and exactly 0.3 counts as medium.
        if (_value >= mHighSliderValue)
        {
            mForegroundSprite.spriteName = mSpriteForegroundHigh;
        }
        else if (_value < mHighSliderValue && _value >= mLowSliderValue)
        {
            mForegroundSprite.spriteName = mSpriteForegroundMedium;
        }
        else
        {
            mForegroundSprite.spriteName = mSpriteForegroundLow;
        }

        // At zero or below, the low sprite is still chosen but then hidden, so an empty bar shows
        // no foreground.
        mForegroundSprite.alpha = _value > 0 ? 1 : 0;
    }

    public void SetText(int _currHP, int _maxHP)
    {
        HintManager.Instance.UnbindHint(this);
        mSliderLabel.text = _currHP.ToString() + "/" + _maxHP.ToString();
        HintManager.Instance.BindHint(mSliderLabel, Locale.Instance.GetString("dlf_hp_value_hint", _currHP, _maxHP));
    }

    #region IDisposable implementation

    public virtual void Dispose()
    {
        HintManager.Instance.UnbindHint(mSliderLabel);
    }

    #endregion
}
