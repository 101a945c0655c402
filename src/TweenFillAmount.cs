/*
 * Tweens a UISprite's fill amount between from and to. Values above 1 or below 0 wrap, so the fill
 * can cycle more than once. Begin starts from the current fill with an ease-in curve.
 */
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class TweenFillAmount : UITweener
{
    private float mToFilling;

    private UISprite mSprite;

    private float from = 1f;
    private float to = 1f;

    public float fillAmount
    {
        get
        {
            return mSprite.fillAmount;
        }
        set
        {
            mSprite.fillAmount = value;
        }
    }

    void Awake()
    {
        mSprite = GetComponent<UISprite>();
    }

    override protected void OnUpdate(float factor, bool isFinished)
    {
        float value = Mathf.Lerp(from, to, factor);
        // Example: 1.75 shows 0.75, and a whole value such as 2 shows a full sprite rather than an
        // empty one. -0.25 stays -0.25 here and becomes 0.75 after the wrap below.
        mToFilling = value % 1;
        if (mToFilling == 0 && value > 0) mToFilling = 1;
        fillAmount = mToFilling < 0 ? 1 + mToFilling : mToFilling;
    }

    static public TweenFillAmount Begin(GameObject go, float duration, float fillAmount)
    {
        TweenFillAmount comp = UITweener.Begin<TweenFillAmount>(go, duration);
        comp.method = Method.EaseIn;

        comp.from = comp.fillAmount;
        comp.to = fillAmount;

        return comp;
    }
}
