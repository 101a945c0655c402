/*
 * Button with a progress display. Setting ProgressValue or ProgressText updates a bar or the
 * label, then UpdateProgressSprites chooses between the with-progress and without-progress
 * backgrounds and shows or hides the bars to match.
 */
using UnityEngine;

public class ProgressButton : TexturedButton
{
    [SerializeField] private ClippedProgressbar mClippedProgressBar;
    [SerializeField] private FilledProgressBar mFilledProgressBar;
    [SerializeField] private UILabel mProgressLabel;
    [SerializeField] private UISprite mBGWithProgress;
    [SerializeField] private UISprite mBGWithoutProgress;

    public float ProgressValue
    {
        get
        {
            // Needs at least one of the two bars assigned; the clipped bar wins when both are.
            return mClippedProgressBar!=null?mClippedProgressBar.Progress:mFilledProgressBar.Progress;
        }
        set
        {
            if (mClippedProgressBar != null)
            {
                mClippedProgressBar.Progress = value;
            }
            else
            {
                mFilledProgressBar.Progress = value;
            }
            UpdateProgressSprites();
        }
    }

    public ClippedProgressbar GetClippedProgressbar()
    {
        return mClippedProgressBar;
    }

    public string ProgressText
    {
        get { return mProgressLabel == null ? null : mProgressLabel.text; }
        set
        {
            if (mProgressLabel != null)
            {
                mProgressLabel.text = value;
            }
            UpdateProgressSprites();
        }
    }

    /// <summary>
    /// Only deactivates the bars and leaves the backgrounds as they are. The next ProgressValue or
    /// ProgressText assignment recomputes visibility and can turn the bars back on.
    /// </summary>
    public void HideProgress()
    {
        if (mClippedProgressBar)
        {
            NGUITools.SetActive(mClippedProgressBar.gameObject, false);
        }
        if (mFilledProgressBar)
        {
            NGUITools.SetActive(mFilledProgressBar.gameObject, false);
        }
    }

    public void UpdateProgressSprites()
    {
        // Progress counts as shown while the value is below 1 or the label has text. For example,
        // value 1 with empty text shows the plain background and hides the bars, while value 0.4
        // shows them.
        var hasProgress = ProgressValue < 1 || !string.IsNullOrEmpty(ProgressText);

        if (mBGWithProgress != null)
        {
            NGUITools.SetActive(mBGWithProgress.gameObject, hasProgress);
        }

        if (mBGWithoutProgress != null)
        {
            NGUITools.SetActive(mBGWithoutProgress.gameObject, !hasProgress);
        }

        if (mClippedProgressBar != null)
        {
            NGUITools.SetActive(mClippedProgressBar.gameObject, hasProgress);
        }

        if (mFilledProgressBar != null)
        {
            NGUITools.SetActive(mFilledProgressBar.gameObject, hasProgress);
        }
    }
}
