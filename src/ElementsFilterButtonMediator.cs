/*
 * Drives a filter toggle button. It swaps its own sprite between the enabled and disabled names
 * whenever the toggle value changes, and shows either an icon or a text label. Awake caches the
 * toggle and sprite and subscribes OnToggle. OnDestroy removes that handler.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.GameData.ViewModels;
using Assets.Scripts.Gui;
using UnityEngine;

[RequireComponent(typeof(UIToggle), typeof(UISprite))]
public class ElementsFilterButtonMediator : MonoBehaviour {
    [SerializeField] public string mEnabledSpriteName;
    [SerializeField] public string mDisabledSpriteName;
    [SerializeField] public UISprite mIconSprite;
    [SerializeField] public UILabel mTextLabel;

    private UISprite mToggledSprite;
    private UIToggle mToggle;

    public List<EventDelegate> onChange;

    private void Awake() {
        // A missing icon sprite fails fast here, because the depth and icon members dereference
        // it.
        if (mIconSprite == null)
            throw new Exception("Wrong prefab settings for ElementsFilterButtonMediator : " + this);

        mToggle = GetComponent<UIToggle>();
        mToggledSprite = GetComponent<UISprite>();
        EventDelegate.Add(mToggle.onChange, OnToggle);
        // onChange is the toggle's own list, so delegates added through it are invoked by the
        // toggle directly.
        onChange = mToggle.onChange;
    }

    public void OnToggle() {
        if (mToggle.value) {
            mToggledSprite.spriteName = mEnabledSpriteName;
        } else {
            mToggledSprite.spriteName = mDisabledSpriteName;
        }

        // MakePixelPerfect resizes the sprite to the newly chosen sprite's native size.
        mToggledSprite.MakePixelPerfect();
    }

    public void SetActiveInput(bool successInput) {
        // Disabling the UIToggle component stops user input from changing the value. The Selected
        // setter still writes the value directly.
        mToggle.enabled = successInput;
    }

    public void ShowLabel() {
        // Switches to text mode by hiding the icon, which assumes the label reference is set in
        // the prefab.
        NGUITools.SetActive(mIconSprite.gameObject, false);
        NGUITools.SetActive(mTextLabel.gameObject, true);
    }

    public string icon {
        get { return mIconSprite.spriteName; }
        set { mIconSprite.spriteName = value; }
    }

    public int depth {
        get { return mToggledSprite.depth; }
        set {
            mToggledSprite.depth = value;
            // The icon is always drawn one layer above the background. Depth 10 puts the icon at
            // 11.
            mIconSprite.depth = value + 1;
        }
    }

    public int group {
        get { return mToggle.group; }
        // NGUI toggles that share a nonzero group act as radio buttons.
        set { mToggle.group = value; }
    }

    public bool Selected {
        get { return mToggle.value; }
        set { mToggle.value = value; }
    }

    private void OnDestroy() {
        EventDelegate.Remove(mToggle.onChange, OnToggle);
    }
}
