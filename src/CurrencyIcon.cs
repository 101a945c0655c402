using UnityEngine;

/// <summary>
/// Class is responsible for displaying different icon depending on whether
/// or not it is for real balance or game balance.
/// </summary>
public class CurrencyIcon : MonoBehaviour
{
    public UISprite GameBalanceIcon;
    public UISprite RealBalanceIcon;

    private bool mIsRealBalance;

    /// <summary>
    /// Turns on icon recompose upon changing bool value.
    /// </summary>
    public bool IsRealBalance
    {
        get
        {
            return mIsRealBalance;
        }
        set
        {
            mIsRealBalance = value;
            UpdateView();
        }
    }

    /// <summary>
    /// Applies the default game-balance state on start, since the setter may never be called.
    /// </summary>
    private void Awake()
    {
        UpdateView();
    }

    /// <summary>
    /// Exactly one of the two icons is active at a time.
    /// </summary>
    private void UpdateView()
    {
        Disabler.SetActive(GameBalanceIcon, !mIsRealBalance);
        Disabler.SetActive(RealBalanceIcon, mIsRealBalance);
    }
}
