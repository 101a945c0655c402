/*
 * Draws one dragon tile: its icon texture, token counter, rarity, whether the player has the
 * dragon, a full-collection state and a selection punch effect. Each of these is driven by a
 * view-model binding. The ShowTokens and ChangeViewExistDragon setters both recompute the label
 * and icon colours. Both read ExistDragon and ShowAllTokensCollection from the view model, so the
 * result depends on both flags whichever binding fires. Clicks are raised through OnDragonClick
 * with the view model's current DragonId.
 */
using System;
using System.Linq.Expressions;
using Garsatia.Core.Config;
using Garsatia.Gui;
using Holoville.HOTween;
using UnityEngine;

[Garsatia.Gui.PlatformSpecificView(RunPlatform.All, typeof(DragonTokensScrollElement), "DragonTokenUIElement")]
[Mediator3D]
public class DragonTokensScrollElement : ViewBaseForViewModel<DragonTokensScrollViewModel>
{
    [SerializeField] private TextureLoader iconDragonLoader;
    [SerializeField] private UILabel labelTokensCount;
    [SerializeField] private Color colorNormalTokensCount;
    [SerializeField] private Color colorFullTokens;
    [SerializeField] private Color outlineColorFullTokens;
    [SerializeField] private Color colorNormalIconDragon;
    [SerializeField] private Color colorNotDragon;

    [SerializeField] private GameObject widgetNormalState;
    [SerializeField] private GameObject widgetFullTokensState;
    [SerializeField] private GameObject spriteExistToken;
    [SerializeField] private GameObject spriteMissingToken;
    /// <summary>
    /// Rotation the tile snaps to when selected, and how long the punch back toward zero lasts.
    /// </summary>
    [SerializeField] private Vector3 selectedValue;
    [SerializeField] private float selectedDuration;
    [SerializeField] private RarityRatingElement rarityWidget;

    private string _textureKey;
    private Rarity _rarity;
    private bool _isSelected;

    /// <summary>
    /// Uses the id at click time, so a reused tile reports the id it was most recently given.
    /// </summary>
    public void OnClick()
    {
        if (OnDragonClick != null) OnDragonClick.Invoke(ViewModel.DragonId);
    }

    protected override void PrepareBindings()
    {
        base.PrepareBindings();
        this.Bind(() => ShowTokens, model => model.ShowAllTokensCollection);
        this.Bind(() => TokenCounterText, model => model.TokenCounterText);
        this.Bind(() => ChangeViewExistDragon, model => model.ExistDragon);
        this.Bind(() => ShowSelectedEffect, model => model.IsSelectDragon);
        this.Bind(() => ChangeRarity, vm => vm.RarityDragon);
        this.Bind(() => LoadTexture, vm => vm.TextureKey);
    }

    public event Action<string> OnDragonClick;

    public string TokenCounterText
    {
        get { return labelTokensCount.text; }
        set { labelTokensCount.text = value; }
    }

    /// <summary>
    /// Caches the key for the getter and asks the loader to fetch that texture for the icon.
    /// </summary>
    private string LoadTexture
    {
        get { return _textureKey; }
        set
        {
            _textureKey = value;
            iconDragonLoader.SetTexture(value);
        }
    }

    private bool ShowTokens
    {
        get { return widgetFullTokensState.activeSelf; }
        // The normal and full-collection widgets are exclusive, and the label colours follow the
        // new state.
        set
        {
            NGUITools.SetActive(widgetNormalState, !value);
            NGUITools.SetActive(widgetFullTokensState, value);
            UpdateLabelTokensCountColor();
        }
    }

    private bool ChangeViewExistDragon
    {
        get { return spriteExistToken.activeSelf; }
        set
        {
            // Colours are recomputed before the sprites are switched. They come from the view
            // model's flags, not from the incoming value.
            UpdateLabelTokensCountColor();
            NGUITools.SetActive(spriteExistToken, value);
            NGUITools.SetActive(spriteMissingToken, !value);
        }
    }

    /// <summary>
    /// With a dragon and a full collection, the label uses colorFullTokens with an outline. With a
    /// dragon but no full collection, it uses the normal colour and no effect. Without a dragon,
    /// the icon and label both use colorNotDragon, and the label's effect is left as it was.
    /// </summary>
    private void UpdateLabelTokensCountColor()
    {
        if (ViewModel.ExistDragon)
        {
            labelTokensCount.color = ViewModel.ShowAllTokensCollection
                ? colorFullTokens
                : colorNormalTokensCount;

            labelTokensCount.effectStyle = ViewModel.ShowAllTokensCollection ?
                UILabel.Effect.Outline :
                UILabel.Effect.None;

            // The outline colour is set even when the effect is None, so it is ready whenever the
            // outline is switched on.
            labelTokensCount.effectColor = outlineColorFullTokens;
            iconDragonLoader.Image.color = colorNormalIconDragon;
        }
        else
        {
            iconDragonLoader.Image.color = colorNotDragon;
            labelTokensCount.color = colorNotDragon;
        }
    }

    private Rarity ChangeRarity
    {
        get { return _rarity; }
        set
        {
            _rarity = value;
            rarityWidget.SetRarity(value);
        }
    }

    private bool ShowSelectedEffect
    {
        get { return _isSelected; }
        set
        {
            _isSelected = value;
            // Only a true value starts the effect. False merely records the flag and leaves the
            // rotation where it is.
            if (!value) return;
            // The tile snaps to selectedValue, then localEulerAngles are punched toward zero over
            // selectedDuration.
            transform.localEulerAngles = selectedValue;
            var parms = new TweenParms().Prop("localEulerAngles", new Vector3(0, 0, 0));
            HOTween.Punch(transform, selectedDuration, parms, 0.5f, 0.1f);
        }
    }

    /// <summary>
    /// Declared a child component, matching the other two views.
    /// </summary>
    public override ViewType ViewType
    {
        get { return ViewType.ChildComponent; }
    }
}
