

/*
 * Supplies the localized texts for the essences help dialog, and picks the content text by whether
 * the map has a magic lab; item parsing is inherited from DialogHelperInfoViewModel.
 */
namespace Assets.Scripts.GameData.ViewModels
{
    public class DialogEssencesInfoViewModel : DialogHelperInfoViewModel
    {
        public string TitleText { get; set; }

        public string BlockText {
            get {
                return Locale.Instance.GetString ("helper_essences_block_description");
            }
        }

        public string ContentText {
            get {
                // The magic lab is checked on every read, so the text follows the map's current
                // state.
                if (Use<ISharedLogicQuery> ().Map.CheckHasMagicLab ()) {
                    return Locale.Instance.GetString ("helper_essences_have_magic");
                } else {
                    return Locale.Instance.GetString ("helper_essences_have_no_magic");
                }
            }
        }

        public DialogEssencesInfoViewModel (IServiceContainer container, IViewModelFactory factory) : base (container, factory)
        {

        }
    }
}
