/*
 * Draws a guild emblem as three stacked RawImages bound to the view model's Emblem. Setting Emblem
 * updates every part at once. A missing part or an empty icon name hides its image. Otherwise the
 * tint is applied and the texture is requested from IResourceStorage, whose callback shows or
 * hides the image depending on whether loading worked.
 */
namespace GuildChat
{
    using Guilds.Models;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// uGUI guild emblem: background, shield and symbol textures, each tinted with its colour.
    /// </summary>
    [MediatorUgui]
    public class GuildIconView : ViewBaseForViewModel<GuildIconViewModel>
    {
        /// <summary>
        /// Any of the three may be left unassigned, and Show then skips that part.
        /// </summary>
        [SerializeField] private RawImage background;
        [SerializeField] private RawImage shield;
        [SerializeField] private RawImage symbol;

        private Emblem emblem;

        public override ViewType ViewType
        {
            get { return global::ViewType.ChildComponent; }
        }

        public Emblem Emblem
        {
            get { return emblem; }
            set
            {
                emblem = value;
                // A null emblem hides all three parts.
                Show(background, value != null ? value.Background : null);
                Show(shield, value != null ? value.Shield : null);
                Show(symbol, value != null ? value.Symbol : null);
            }
        }

        private void Show(RawImage image, Emblem.ColoredIcon icon)
        {
            if (image == null)
            {
                return;
            }
            if (icon == null || string.IsNullOrEmpty(icon.Icon))
            {
                image.gameObject.SetActive(false);
                return;
            }
            // The tint is set before the load, so while loading, the image keeps its previous
            // texture and active state with the new colour.
            image.color = icon.Color;
            Use<IResourceStorage>().Get<Texture>(icon.Icon, this, tex =>
            {
                // A failed load leaves the part hidden.
                image.gameObject.SetActive(tex != null);
                image.texture = tex;
            }, false);
        }

        protected override void PrepareBindings()
        {
            base.PrepareBindings();
            // Keeps Emblem in step with the view model's Emblem.
            Bind(() => Emblem, vm => vm.Emblem);
        }
    }
}
