/*
 * Displays the hints announced by HintManager.Instance. Init subscribes to its created and removed
 * events and builds the factory, and one view per hint data type is created on first use and then
 * reused. A created hint becomes the single current hint: it is activated, filled, placed at the
 * mouse and faded in. Removing that same data fades it out and deactivates it when the fade ends.
 * Update keeps hints whose platform is not Devices following the mouse each frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HintsView : MonoBehaviour {

    private IDataCenter mDataCenter;

    private IHintView mCurrentHintView;
    private HintData mCurrentHintData;
    private HintViewFactory mFactory;
    private Dictionary<Type, IHintView> mViewDict;
    private IHintManager mHintManager;

    /// <summary>
    /// Set by the most recent Init to this object's UIPanel.
    /// </summary>
    public static UIPanel panel;

    private GameObject mCurrentHintGO;
    private TweenAlpha mTweener;
    float DURATION_TWEEN_ALPHA = 0.25f;
    float DELAY_TWEEN_ALPHA_TEXT_HINT = 0.1f;
    float DELAY_TWEEN_ALPHA = 0.3f;

    public void Init(IDataCenter _dataCenter) {
        mDataCenter = _dataCenter;

        mHintManager = HintManager.Instance;
        if (mHintManager != null)
        {
            mHintManager.OnHintCreated += OnHintCreated;
            mHintManager.OnHintRemoved += OnHintRemoved;
            mFactory = new HintViewFactory(mDataCenter.ModelsPool);
            mViewDict = new Dictionary<Type, IHintView>();
        }

        panel = gameObject.GetComponent<UIPanel>();
    }

    public void Update() {
        if (mCurrentHintView != null)
        {
            // to keep hint aligned to mouse
            if (mCurrentHintData.Platform != HintPlatform.Devices)
            {
                UpdatePos();
            }
            mCurrentHintView.Update();
        }
    }

    public void OnSwitchRoom() {
        // hide hints at login so we don't need to control if this view is active from the outside and don't subscribe to hint manager in every game
        if (mCurrentHintView != null)
        {
            RemoveCurrentHint();
        }
    }

    void OnHintRemoved(HintData _data) {
        // A removal for data that isn't current is ignored, so an old removal cannot hide a newer
        // hint.
        if (_data == mCurrentHintData)
        {
            HideCurrentHint();
        }
    }

    void HideCurrentHint() {
        GameObject go = mCurrentHintView.Content;
        mCurrentHintGO = go;
        // The fade length scales with the current alpha: a hint at alpha 0.4 fades out in 0.25 ×
        // 0.4 = 0.1 seconds.
        float alpha = mCurrentHintGO.GetComponent<UIRect>().alpha;
        if (mTweener != null)
        {
            // Any running tween is disabled first, so an unfinished fade-in does not compete with
            // the fade-out.
            mTweener.enabled = false;
        }
        mTweener = TweenAlpha.Begin(mCurrentHintGO, DURATION_TWEEN_ALPHA * alpha, 0);

        // When the fade-out ends, RemoveCurrentHint deactivates the hint and unregisters itself.
        EventDelegate.Add(mTweener.onFinished, RemoveCurrentHint);
    }

    void RemoveCurrentHint() {
        EventDelegate.Remove(mTweener.onFinished, RemoveCurrentHint);
        // mCurrentHintGO is set only by a fade-out, so when a hint is dropped while still shown,
        // the view's content is deactivated instead.
        Disabler.SetActive(mCurrentHintGO != null ? mCurrentHintGO : mCurrentHintView.Content, false);
        mCurrentHintGO = null;
        mCurrentHintView = null;
        mCurrentHintData = null;
        mTweener = null;
    }

    void OnHintCreated(HintData hintData, Component component) {
        Type hintType = hintData.GetType();
        IHintView view;
        
        // Views are cached by the exact runtime type of the data, so each data class gets its own
        // view.
        if (mViewDict.ContainsKey(hintType))
        {
            view = mViewDict[hintType];
        }
        else
        {
            view = mFactory.CreateHintView(hintData, gameObject);
            mViewDict[hintType] = view;
        }

        // The current hint, shown or still fading out, is dropped at once before the new one is shown.
        if (mCurrentHintGO != null || mCurrentHintView != null)
        {
            RemoveCurrentHint();
        }
        
        mCurrentHintData = hintData;
        mCurrentHintView = view;
        Disabler.SetActive(mCurrentHintView.Content, true);
        view.SetData(hintData, component);
        UpdatePos();
        // Text hints fade in after 0.1 seconds, and other hints after 0.3 seconds.
        float delay = DELAY_TWEEN_ALPHA;
        if (mCurrentHintView is TextHintView)
        {
            delay = DELAY_TWEEN_ALPHA_TEXT_HINT;
        }

        mTweener = NGUIHelper.BeginTweenAlpha(mCurrentHintView.Content, DURATION_TWEEN_ALPHA, 0, 1, delay);
        // This keeps the end of the fade-in from removing the hint.
        EventDelegate.Remove(mTweener.onFinished, RemoveCurrentHint);
    }

    void OnTweenCompleted(Tween tween) {
        RemoveCurrentHint();
    }

    void UpdatePos() {
        if(mCurrentHintView != null)
        {
            // Mouse pixels are converted to screen-centred coordinates: on 1920x1080, the mouse at
            // (960, 540) becomes (0, 0).
            Vector3 mousePos = Input.mousePosition;
            mousePos.x -= Screen.width/2f;
            mousePos.y -= Screen.height/2f;
            mCurrentHintView.SetPosition(mousePos);
        }
    }

    void OnDestroy() {
        if (mHintManager != null)
        {
            mHintManager.OnHintCreated -= OnHintCreated;
            mHintManager.OnHintRemoved -= OnHintRemoved;
        }
        if (mCurrentHintView != null)
        {
            RemoveCurrentHint();
        }
        mViewDict.Clear();
    }
}
