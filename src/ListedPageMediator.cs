/*
 * Animates a page flip. StartList fixes the direction, shows one page and snaps the rotation to
 * the start side. Update then advances progress by deltaTime/flipDuration each frame and lerps
 * local rotation along moveCurve. Once the look-ahead curve value passes half, the visible pages
 * swap. When the rotation reaches the target, the object deactivates and OnCompleteFlip reports
 * the direction. SetViewData should fill both pages beforehand.
 */
using UnityEngine;

public class ListedPageMediator : MonoBehaviour {

    /// <summary>
    /// Threshold on the curve's output, not on raw progress.
    /// </summary>
    private const float HALF_PROGRESS = 0.5f;

    [SerializeField]
    private PageMediator leftPage;

    [SerializeField]
    private PageMediator rightPage;

    [SerializeField]
    private float flipDuration;

    [SerializeField]
    private Transform rightState;

    [SerializeField]
    private Transform leftState;

    [SerializeField]
    private AnimationCurve moveCurve;

    private Quaternion endRotation;
    private Quaternion startRotation;
    private float currentProgress;

    private ListedPageViewModel ViewModel = new ListedPageViewModel();

    public event System.Action<bool> OnCompleteFlip;

    private bool ObserveTweenProgress { get; set; }
    private float LastTweenFactor { get; set; }

    private float CurrentTweenProgress 
    {
        get { return currentProgress; }
        // Clamping holds progress at 1 after overshoot, so the rotation settles exactly on
        // endRotation and the end check fires.
        set { currentProgress = Mathf.Clamp01 (value); }
    }

    public bool IsFlipping {
        get {
            return ViewModel.IsFlipping;
        }
    }

    public void SetViewData (BookSpreadViewModel spread) 
    {
        leftPage.SetContent(spread.leftContent);
        rightPage.SetContent(spread.rightContent);
    }

    public void StartList (bool listDirection)
    {
        ViewModel.IsFlipping = true;
        ViewModel.ListDirection = listDirection;
        
        LastTweenFactor = 0;
        CurrentTweenProgress = 0;

        NGUITools.SetActive (gameObject, true);
        // Direction true starts from rightState with the left page visible; HalfMoveComplete swaps
        // the pages midway.
        NGUITools.SetActive (leftPage.gameObject, listDirection);
        NGUITools.SetActive (rightPage.gameObject, !listDirection);

        startRotation = listDirection ? rightState.localRotation : leftState.localRotation;
        endRotation = listDirection ? leftState.localRotation : rightState.localRotation;
        // World rotation is snapped to the start side; Update then overwrites local rotation from
        // the lerp.
        transform.rotation = listDirection ? rightState.rotation : leftState.rotation;

        ObserveTweenProgress = true;
    }

    private void EndMove () 
    {
        ObserveTweenProgress = false;
        ViewModel.IsFlipping = false;
        NGUITools.SetActive (gameObject, false);
        
        if(OnCompleteFlip != null)
            OnCompleteFlip(ViewModel.ListDirection);
    }

    private void HalfMoveComplete () 
    {
        NGUITools.SetActive (leftPage.gameObject, !ViewModel.ListDirection);
        NGUITools.SetActive (rightPage.gameObject, ViewModel.ListDirection);
    }

	void Update () {
	    if (ViewModel.IsFlipping)
	    {
            LastTweenFactor = CurrentTweenProgress;
            // For example, flipDuration 0.5 at 60 fps adds about 0.033 per frame, finishing in
            // roughly 30 frames.
            CurrentTweenProgress += (1 / flipDuration) * Time.deltaTime;

            transform.localRotation = Quaternion.Lerp(startRotation, endRotation, moveCurve.Evaluate(CurrentTweenProgress));
            // Compares local rotation with the local target, so the parent's rotation does not
            // affect the end check.
            if(Quaternion.Angle (transform.localRotation, endRotation) < 0.001f)
            {
                EndMove ();
            }

            // Evaluates the curve one frame ahead (current progress plus the last step). For
            // example, moving from 0.45 to 0.48 samples the curve at 0.51, so the page swap
            // happens slightly early.
            float factorSpeed = moveCurve.Evaluate(CurrentTweenProgress + (CurrentTweenProgress - LastTweenFactor));
            if(ObserveTweenProgress && factorSpeed >= HALF_PROGRESS) 
            {
                ObserveTweenProgress = false;
                HalfMoveComplete();
            }
        }
	}

}

/// <summary>
/// Plain flag holder shared by StartList, Update and EndMove.
/// </summary>
public class ListedPageViewModel
{
    public bool IsFlipping { get; set; }
    public bool ListDirection { get; set; }
}
