/*
 * Shows progress as the fill amount of a sprite and, when grade display is on, a label reading the
 * filled part of the capacity over that capacity. Every Progress assignment updates both sprite
 * and label, so capacity or display changes take effect by reassigning the current fill.
 */
using UnityEngine;

public class FilledProgressBar : AProgressBar
{
    [SerializeField]
    private UISprite mProgress;
    [SerializeField]
    private UILabel mLabel;
    [SerializeField]
    private int mCapacity;
    [SerializeField]
    private bool mIsShowGrade;

    /// <param name="_isShowGrade">Если true, то во время изменения 
    /// прогресса будет меняться текст дочернего лэйбла, куда она записывается
    /// с учётом ёмкости 'mCapacity'</param>
    public bool IsShowGrade
    {
        get
        {
            return mIsShowGrade;
        }
        set
        {
            mIsShowGrade = value;

            if(value)
            {
                // Reassigning the current value rewrites the label in the grade format.
                Progress = Progress; // refresh
            }
            else
            {
                SetText(string.Empty);
            }
        }
    }

    public void Hide()
    {
        if (mLabel != null)
        {
            mLabel.enabled = false;
        }

        mProgress.enabled = false;
    }

    /// <value>Процент заполнения</value>
    public override float Progress
    {
        get
        {
            return mProgress.fillAmount;
        }

        set
        {
            mProgress.fillAmount = value;

            if (mIsShowGrade)
            {
                // Example: fill 0.5 with capacity 7 shows "3/7", since GetFilledCapacity truncates
                // 3.5.
                SetText(GetFilledCapacity() + "/" + mCapacity);
            }
            else
            {
                SetText(string.Empty);
            }
        }
    }

    public void SetProgress(int _numerator, int _denominator)
    {
        // The denominator becomes the new capacity, so later SetProgress(int) calls reuse it.
        mCapacity = _denominator;
        // The cast comes before the division, so 3 of 4 gives a fill of 0.75 rather than 0.
        Progress = (float)_numerator / _denominator; 
    }

    public void SetProgress(int _numerator)
    {
        SetProgress(_numerator, mCapacity);
    }

    public void SetProgress(float _progress)
    {
        Progress = _progress;
    }

    public void SetText(string text)
    {
        if (mLabel != null)
        {
            mLabel.text = text;
        }
    }

    public void SetImage(string _imageName)
    {
        mProgress.spriteName = _imageName;
    }

    public void SetCapacity(int _capacity)
    {
        mCapacity = _capacity;
        // Reapplies the current fill so the label shows the new capacity.
        SetProgress(mProgress.fillAmount);
    }

    public int Capacity()
    {
        return mCapacity;
    }
    
    public int GetFilledCapacity()
    {
        var filled = mProgress.fillAmount * mCapacity;
        // Truncates toward zero: a fill of 0.99 with capacity 10 reads as 9.
        return (int)filled;
    }
}
