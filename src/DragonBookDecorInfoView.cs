/*
 * Shows one decor token in the dragon book. The icon texture, state sprite and progress text are
 * bound from DragonBookDecorVm, and a click may start the decor scenario.
 */
using System.Linq.Expressions;
using Garsatia.Gui;

[PlatformSpecificView(Garsatia.Core.Config.RunPlatform.All, typeof (DragonBookDecorInfoView), "DragonBookDecorInfoElement")]
[Mediator3D]
public class DragonBookDecorInfoView : ViewBaseForViewModel<DragonBookDecorVm>
{
    [UnityEngine.SerializeField]
    private TextureLoader textureToken;
    [UnityEngine.SerializeField]
    private UISprite spriteStateToken;
    [UnityEngine.SerializeField]
    private UILabel mItemResultLabel;

    private string iconKey;

    public void OnClick()
    {
        // Only a token whose dragon exists and whose state is MapItemToken starts the scenario.
        // All dialogs close first, then the scenario gets a child model that carries the token
        // data and the dragon type.
        if (ViewModel.CanStartDecorScenario)
        {
            Use<IGuiManager>().Dialog.CloseAll();

            var vm = ViewModel.CreatScenarioVM();
            Use<IScenarioService>().StartScenario<TokenMarketDecorScenario>(vm);
        }
    }

    public override ViewType ViewType
    {
        get { return ViewType.ChildComponent; }
    }

    protected override void PrepareBindings()
    {
        base.PrepareBindings();
        Bind(() => ResultText, model => model.ResultText);
        Bind(() => TokenState, model => model.TokenState);
        Bind(() => IconKey, model => model.IconKey);
    }

    public string IconKey
    {
        get
        {
            return iconKey;
        }
        set
        {
            // Setting the key also loads the texture, so a new binding value swaps the icon at
            // once.
            iconKey = value;
            textureToken.SetTexture(value);
        }
    }

    public string TokenState
    {
        get
        {
            return spriteStateToken.spriteName;
        }
        set
        {
            spriteStateToken.spriteName = value;
        }
    }

    public string ResultText
    {
        get
        {
            return mItemResultLabel.text;
        }
        set
        {
            mItemResultLabel.text = value;
        }
    }
}
