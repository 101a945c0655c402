/*
 * Shows the right-hand page for one dragon: its token counter, whether the dragon exists, the buy
 * button, level-requirement texts and the token list, all bound from a
 * DragonTokensScrollViewModel. PrepareBindings pairs each view property with a view-model
 * property. Most setters write straight into a label or toggle a game object, and their getters
 * read that widget state back. The token list and button text are also cached in fields. A click
 * on the buy button is handed to the view model's OnBuyProcess.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;

[Garsatia.Gui.PlatformSpecificView(RunPlatform.All, typeof(DragonBookInfoRightPageView), "DragonBookInfoRightPage")]
[Mediator3D]
public class DragonBookInfoRightPageView : ViewBaseForViewModel<DragonTokensScrollViewModel>
{
    [SerializeField] private UILabel labelTokensCount;
    [SerializeField] private TokenItemCarouselMediator gridTokens;
    [SerializeField] private UIWidget tokenContainer;
    [SerializeField] private UIWidget hasNoTokenContainer;
    [SerializeField] private IconLabelWidget labelBuyForReal;
    [SerializeField] private UIButton buttonBuyForReal;
    [SerializeField] private UILabel labelHasNoLabel;
    [SerializeField] private UILabel labelNeedLevel;

    private List<TokenItemData> _tokens;
    private string _buttonLabelText;

    /// <summary>
    /// Each Bind pairs a view setter on the left with the view-model property it follows on the
    /// right.
    /// </summary>
    protected override void PrepareBindings()
    {
        this.Bind(() => TokenCounerText, ViewModel => ViewModel.TokenCounterText);
        this.Bind(() => ExistDragon, ViewModel => ViewModel.ExistDragon);
        this.Bind(() => ButtonVisible, ViewModel => ViewModel.ButtonVisible);
        this.Bind(() => DragonNeedLevel, ViewModel => ViewModel.DragonNeedLevel);
        this.Bind(() => LabelText, ViewModel => ViewModel.LabelText);
        this.Bind(() => ButtonLableText, ViewModel => ViewModel.ButtonLabelText);
        this.Bind(() => NeedLevelText, ViewModel => ViewModel.NeedLevelText);
        this.Bind(() => Tokens, viewModel => viewModel.Tokens);
    }

    public List<TokenItemData> Tokens
    {
        get { return _tokens; }
        set
        {
            // The list is cached so the getter can return it. The carousel mediator receives the
            // same list and does the rendering.
            _tokens = value;
            gridTokens.UpdateItems(value);
        }
    }

    public string NeedLevelText
    {
        get { return labelNeedLevel.text; }
        set { labelNeedLevel.text = value; }
    }

    public string ButtonLableText
    {
        get { return _buttonLabelText; }
        set
        {
            // The IconLabelWidget exposes Text rather than text, so the value is cached here for
            // the getter.
            _buttonLabelText = value;
            labelBuyForReal.Text = value;
        }
    }

    public string LabelText
    {
        get { return labelHasNoLabel.text; }
        set { labelHasNoLabel.text = value; }
    }

    /// <summary>
    /// True shows the level-requirement label and false hides it. The getter reports the label's
    /// own active flag.
    /// </summary>
    public bool DragonNeedLevel
    {
        get { return labelNeedLevel.gameObject.activeSelf; }
        set { labelNeedLevel.gameObject.SetActive(value); }
    }

    public bool ButtonVisible
    {
        get { return buttonBuyForReal.gameObject.activeSelf; }
        set { buttonBuyForReal.gameObject.SetActive(value); }
    }

    /// <summary>
    /// Keeps the two containers mutually exclusive: true shows the token container and hides the
    /// no-token one. The getter reads only the token container.
    /// </summary>
    public bool ExistDragon
    {
        get { return tokenContainer.gameObject.activeSelf; }
        set
        {
            hasNoTokenContainer.gameObject.SetActive(!value);
            tokenContainer.gameObject.SetActive(value);
        }
    }

    public string TokenCounerText
    {
        get { return labelTokensCount.text; }
        set { labelTokensCount.text = value; }
    }

    /// <summary>
    /// Meant as the buy button's click target; the purchase itself runs in the view model.
    /// </summary>
    public void OnButtonBuyClickHandler()
    {
        ViewModel.OnBuyProcess();
    }

    public override ViewType ViewType
    {
        get { return ViewType.ChildComponent; }
    }
}
