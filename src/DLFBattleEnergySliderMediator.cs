/*
 * Shows the player's energy as a slider and a label, keeps the buy button enabled only while
 * energy is below the maximum, and floats a "+N" or "-N" label when energy changes. Energy-change
 * events from the energy model, Refresh and progress clicks all stop any running coroutine and
 * start UpdateEnergyProgress. That coroutine draws the bar, shows the energy count for ten
 * seconds, then shows the regeneration countdown once a second, and repeats while the object is
 * active. Increases reach this view through the binding from the view model's EnergyIncreased. The
 * subscription to EnergyValueUpdated is added in OnCreate, re-set by IsUseable and removed in
 * OnDispose.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System;
using System.Collections.Generic;
using System.Linq;

///<summary>
/// This class generates handles and generates interactions with progress bar and its
/// label
///</summary>
///<lastReview>
///  06.09.2014
///</lastReview>
public class DLFBattleEnergySliderMediator : ViewBaseForViewModel<DLFBattleEnergySliderViewModel>
{
    #region Serialized API
    [SerializeField]
    private UISlider mProgressbar;
    [SerializeField]
    private UILabel mLabel;
    [SerializeField]
    private UIButton mButton;
    [SerializeField]
    private UIButton mProgress;
    [SerializeField]
    private UILabel mEnergyChangingLabel;
    #endregion

    #region Private Members
    private GameObject _gameObject;
    private bool _isEnergyAnimated = false;
    /// <summary>
    /// Holds the label's local position from the first AnimateEnergy call. Later calls reset the
    /// label to this point, so a tween that ended 50 units lower does not shift the next one.
    /// </summary>
    private Vector3? _energyLabelStartPosition;
    /// <summary>
    /// Flipped on each progress click and passed as startShowingWithTime. On alternate clicks the
    /// coroutine skips the ten-second count display and goes straight to the countdown.
    /// </summary>
    private bool _ccurrentEnergyShow;
    #endregion

    #region Properties
    public bool IsUseable
    {
        get
        {
            return NGUITools.GetActive(gameObject); 
        }
        set
        {
            NGUITools.SetActive(gameObject, value);
            // Removing the handler before the conditional add means that repeated true
            // assignments, or a set after OnCreate's add, still leave exactly one handler
            // attached.
            EnergyModel.EnergyValueUpdated -= OnEnergyUpdated;

            if (value)
            {
                EnergyModel.EnergyValueUpdated += OnEnergyUpdated;
            }
        }
    }

    public bool IsEnergyAnimated
    {
        get
        {
            return _isEnergyAnimated;
        }
    }

    public UILabel EnergyChangingLabel
    {
        get
        {
            return mEnergyChangingLabel;
        }
    }
    
    private DLFEnergyModel EnergyModel
    {
        get
        {
            return Locator.Player.EnergyModel;
        }
    }
    #endregion

    /// <summary>
    /// This is the target of the binding in PrepareBindings. The getter always returns 0, and the
    /// setter reacts only to positive values: it plays an increase animation whose completion
    /// callback is HideAnimateEnergy.
    /// </summary>
    public int EnergyIncreased
    {
        get
        {
            return 0;
        }
        set
        {
            if (value > 0)
            {
               AnimateEnergy(HideAnimateEnergy, value, true);
            }
        }
    }

    #region From ViewBase
    /// <summary>
    /// This method will be called when GUI view object has completely created
    /// </summary>
    public override void OnCreate()
    {
        base.OnCreate();
        // Cached so that Refresh, the event handler and the coroutine can test it. OnDispose sets
        // it to null, and after that no new progress coroutine is started.
        _gameObject = this.gameObject;

        Events.Map(mButton.onClick, OnBuyEnergyPress);
        Events.Map(mProgress.onClick, OnEnergyProgressClick);
        EnergyModel.EnergyValueUpdated += OnEnergyUpdated;
    }

    protected override void PrepareBindings()
    {
        Bind(() => EnergyIncreased, model => model.EnergyIncreased);
    }
    ///<summary>
    /// This property defines where in GUI manager view has to be located
    ///</summary>
    // <lastReview> // 14.07.2014</lastReview>
    public     override ViewType ViewType
    {
        get { return ViewType.ChildComponent; }
    }

    protected override void OnDispose()
    {
        _gameObject = null;
        EnergyModel.EnergyValueUpdated -= OnEnergyUpdated;
        base.OnDispose();
    }
    #endregion

    #region Public API
    public void Refresh()
    {
        bool fullEnergy = EnergyModel.Energy >= EnergyModel.MaxEnergy;
        mButton.isEnabled = !fullEnergy;
        mLabel.text = EnergyModel.Energy.ToString();

        // Stops any running progress loop, so only one coroutine writes to mLabel at a time.
        StopAllCoroutines();

        if (_gameObject != null && 
            _gameObject.activeSelf)
        {
            StartCoroutine(UpdateEnergyProgress(false));
        }
    }
    #endregion

    #region Private members
    private void OnEnergyUpdated(int newEnergyValue)
    {
        // The event can still fire after disposal. In that case the handler detaches itself and
        // touches no widgets.
        if (IsDisposed)
        {
            EnergyModel.EnergyValueUpdated -= OnEnergyUpdated;
            return;
        }

        mButton.isEnabled = EnergyModel.Energy < EnergyModel.MaxEnergy;
        StopAllCoroutines();

        if (_gameObject != null && _gameObject.activeSelf)
        {
            StartCoroutine(UpdateEnergyProgress(false));
        }
    }

    private IEnumerator UpdateEnergyProgress(bool startShowingWithTime = false)
    {
        // Clamped to 1 when energy exceeds the maximum. For example, 12 of 10 gives 1.2, which is
        // shown as 1.
        mProgressbar.value = Math.Min(1f, ((float)EnergyModel.Energy / (float)EnergyModel.MaxEnergy));

        if (!startShowingWithTime)
        {
            mLabel.text = EnergyModel.Energy.ToString();

            yield return new WaitForSeconds(10f);
        }

        // Runs up to ten countdown ticks. When energy is full, the iterations do not yield, so the
        // loop finishes at once and moves to the restart below.
        for (var i = 0; i < 10; i++)
        {
            double timeLeft = EnergyModel.TimeLeftForPartRegeneration;

            // When the time left is negative, a fresh cycle runs nested and this one waits for it
            // to finish before continuing.
            if (timeLeft < 0 && _gameObject != null && _gameObject.activeSelf)
            {
                yield return StartCoroutine(UpdateEnergyProgress(false));
            }

            if (EnergyModel.Energy < EnergyModel.MaxEnergy)
            {
                mLabel.text = ToolHelper.StringifyTime(timeLeft, ToolHelper.SHORT_TIME_SCHEMA, 2);
                yield return new WaitForSeconds(1);
            }
        }
        // Starting the next cycle and waiting on it keeps the count and countdown alternating for
        // as long as the object stays active.
        if (_gameObject != null && _gameObject.activeSelf)
        {
            yield return StartCoroutine(UpdateEnergyProgress(false));
        }
    }

    private void OnBuyEnergyPress()
    {
        this.Use<IGuiManager>().CreateView<DialogRestoreEnergyView>(null, null, null);
    }

    /// <summary>
    /// Refresh already stops the coroutines and may start one. This method stops them again and
    /// restarts with the toggled flag, so the click decides which display comes first.
    /// </summary>
    public void OnEnergyProgressClick()
    {
        Refresh();
        StopAllCoroutines();
        _ccurrentEnergyShow = !_ccurrentEnergyShow;
        if (_gameObject != null && _gameObject.activeSelf)
        {
            StartCoroutine(UpdateEnergyProgress(_ccurrentEnergyShow));
        }
    }

    private void OnBuyConfirm(bool answer)
    {
        if (answer)
        {
            GuiManager.I.ShowDialog<DialogMarketMediatorBase>(null, null, ShowMethod.AddFront, null)
                .Init(MarketCategories.Treasures, MarketCategoriesFilters.Reals, null, false, false, null);
        }
    }

    /// <summary>
    /// When the change is a decrease, the bar and label show the value after subtracting
    /// floatingCost, and screen input is switched off. For example, energy 8 of 10 with a cost of 3
    /// shows a bar of 0.5 and the label "5". The floating label then moves 50 units down over one
    /// second.
    /// </summary>
    public void AnimateEnergy(TweenDelegate.TweenCallback onComplete, int floatingCost, bool increase = false)
    {
        NGUITools.AdjustDepth(mEnergyChangingLabel.gameObject, 1000);
        Refresh();
        if (!increase)
        {
            mProgressbar.value = Math.Min(1f, ((float)(EnergyModel.Energy - floatingCost) / (float)EnergyModel.MaxEnergy));
            mLabel.text = (EnergyModel.Energy - floatingCost).ToString();
            this.Use<IGuiManager>().AnyScreenInput = false;
        }
        TweenParms param = new TweenParms();
        param.OnComplete(onComplete);

        NGUITools.SetActive(mEnergyChangingLabel.gameObject, true);

        if (!_energyLabelStartPosition.HasValue)
        {
            _energyLabelStartPosition = mEnergyChangingLabel.transform.localPosition;
        }
        mEnergyChangingLabel.transform.localPosition = _energyLabelStartPosition.Value;
        Vector3 pos = _energyLabelStartPosition.Value;

        pos.y -= 50;
        param.Prop("localPosition", new Vector3(pos.x, pos.y, pos.z));
        mEnergyChangingLabel.text = (increase ? "+" : "-") + floatingCost;

        HOTween.To(mEnergyChangingLabel.transform, 1, param);
        HOTween.Play();
        _isEnergyAnimated = true;
    }

    /// <summary>
    /// Runs as the tween completion callback. It hides the floating label and clears
    /// IsEnergyAnimated, and it throws with the current scene in the message if the label reference
    /// is missing.
    /// </summary>
    public void HideAnimateEnergy()
    {
        if (mEnergyChangingLabel == null)
        {
            throw new Exception("refs #120731 " + Locator.Updater.CurrentScene);
        }
        NGUITools.SetActive(mEnergyChangingLabel.gameObject, false);
        _isEnergyAnimated = false;
    }
    #endregion
}
