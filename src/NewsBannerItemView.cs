/*
 * Shows one news banner, a localized label placed at a configured offset plus a texture, driven by
 * a view model that wraps a NewsBannerDefinition. Assigning Def raises change notifications for
 * Text and TextPos, the view's bindings push them into the label, and LoadImage fetches the
 * texture separately.
 */
using UnityEngine;
using Garsatia.Core.Config;
using Garsatia.Gui;

[PlatformSpecificView(RunPlatform.All, typeof(NewsBannerItemView), "NewsBannerItem")]
public class NewsBannerItemView : ViewBaseForViewModel<NewsBannerItemViewModel>
{
    [SerializeField]
    ComplexLocalizedLabel label;

    [SerializeField]
    TextureLoaderMediator textureLoader;

    string text;

    /// <summary>
    /// Setting Text also re-initializes the label.
    /// </summary>
    protected string Text { get { return text; } set { text = value; label.Init(value); } }
    protected Vector3 TextPos { get { return label.transform.localPosition; } set { label.transform.localPosition = value; } }

    public override ViewType ViewType
    {
        get { return ViewType.ChildComponent; }
    }

    protected override void PrepareBindings()
    {
        base.PrepareBindings();

        // These bindings are how Def changes in the view model reach the label.
        this.Bind(() => Text, vm => vm.Text);
        this.Bind(() => TextPos, vm => vm.TextPos);
    }

    public void LoadImage()
    {
        var textureId = ViewModel.BannerId;
        // Skips reloading when the loader already holds this banner's texture.
        if (textureLoader.mTextureId == textureId)
            return;
        textureLoader.LoadTexture(textureId, false);
    }
}

public class NewsBannerItemViewModel : ViewModelBase
{
    public NewsBannerItemViewModel( IServiceContainer container, IViewModelFactory factory )
        : base( container, factory )
    {
    }

    NewsBannerDefinition def;

    public NewsBannerDefinition Def
    {
        get
        {
            return def;
        }
        set
        {
            // Text and TextPos are computed from def, so both are notified; Def must be set before
            // either is read.
            def = value;
            PropertyChanged( () => Text );
            PropertyChanged( () => TextPos );
        }
    }

    public string Text
    {
        get
        {
            return Use<ILocale>().Get(def.LocaleId);
        }
    }

    public Vector3 TextPos
    {
        get
        {
            // Z is 0.
            return new Vector3(def.TextX, def.TextY);
        }
    }

    public string BannerId
    {
        get { return def.BannerId; }
    }
}
