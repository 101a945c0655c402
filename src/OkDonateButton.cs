/*
 * Button showing either a free "ok" action or a priced donate action. Setting the price or either
 * locale key schedules UpdateView through UpdateNextFrame. UpdateView then picks the text, color,
 * label layout and icon visibility from the price.
 */
using UnityEngine;

[ExecuteInEditMode]
public class OkDonateButton : ColoredButton
{
    #region ConstVariables

    private const string BUY_LOCALE = "rerandom_reward_text_2";
    private const string CREATE_LOCALE = "create";
    private const int BORDERS = 12;

    #endregion

    [SerializeField]
    public UISprite mIcon;

    private int mPrice;
    private string mDonateLocaleKey = BUY_LOCALE;
    private string mOkLocaleKey = CREATE_LOCALE;

    public int Price
    {
        get { return mPrice; }
        set
        {
            mPrice = value;
            UpdateNextFrame();
        }
    }

    public void SeDonateLocaleKey(string _key)
    {
        mDonateLocaleKey = _key;
        UpdateNextFrame();
    }

    public void SetOkLocaleKey(string _key)
    {
        mOkLocaleKey = _key;
        UpdateNextFrame();
    }

    protected override void UpdateView()
    {
        Vector3 temp = mLabel.transform.localPosition;
        // A zero or negative price shows the ok text in green, centred at x 0 and spanning the
        // background width minus BORDERS, with the icon hidden.
        if (mPrice <= 0)
        {
            mLabel.text = Locale.Instance.GetString(mOkLocaleKey);
            mLabel.width = mBackground.width - BORDERS;
            CurrentColor = ButtonColors.GREEN;
            temp.x = 0;
            DisableIcon(false);
        }
        else
        {
            mLabel.text = Locale.Instance.GetString(mDonateLocaleKey) + " " + mPrice;
            if (mLabel == null)
            {
                DebugLogs.D.LogError("Common", "mLabel");
            }
            if (mBackground == null)
            {
                DebugLogs.D.LogError("Common", "mBackground");
            }
            if (mIcon == null)
            {
                DebugLogs.D.LogError("Common", "mIcon");
            }

            // The priced layout leaves room for the icon: a 200-wide background with a 40-wide
            // icon gives a 136-wide label, shifted right by 6.
            mLabel.width = mBackground.width - mIcon.width - 24;
            CurrentColor = ButtonColors.BLUE;
            temp.x = 6;
            DisableIcon(true);
        }

        mLabel.transform.localPosition = temp;
        base.UpdateView();
    }

    private void DisableIcon(bool _active)
    {
        Disabler.SetActive(mIcon, _active);
    }
}
