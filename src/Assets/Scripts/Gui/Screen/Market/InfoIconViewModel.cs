/*
 * Holds an info icon's state: the description it opens, an enabled flag and a hint text. The
 * sprite key is not stored but computed from that state, the info dialog service and the data
 * center. Each setter raises change events only when the value really changes. Description and
 * IsEnabled also announce IconKey, because the key depends on both of them.
 */
using Assets.Scripts.Gui.Dialog;

namespace Assets.Scripts.Gui.Screen.Market
{
    internal class InfoIconViewModel : ViewModelBase
    {
        private const string RandomEggInfoIcon = "button_info_dragon";
        private const string GenericInfoIcon = "icon_info_1";

        private IObjectDefinitionDescription _description;
        private bool _isEnabled;
        private string _hint;

        public InfoIconViewModel(IServiceContainer container, IViewModelFactory factory)
            : base(container, factory)
        {

        }

        public IObjectDefinitionDescription Description
        {
            get { return _description; }
            set
            {
                if (_description != value)
                {
                    _description = value;
                    PropertyChanged(() => Description);
                    PropertyChanged(() => IconKey);
                }
            }
        }

        public string IconKey
        {
            get
            {
                // A null key means there is nothing to show. This happens when the icon is
                // disabled or when the dialog service cannot show this description.
                if (!_isEnabled || !Use<IInfoDialogService>().CanShowInfoDialog(_description))
                {
                    return null;
                }

                // InfoDefinition is checked for null before IsRandomEgg is called. Random-egg
                // definitions get the dragon sprite, and all other definitions get the generic
                // one.
                if (_description.InfoDefinition != null && Use<IDataCenter>().Definitions.IsRandomEgg(_description.InfoDefinition))
                {
                    return RandomEggInfoIcon;
                }

                return GenericInfoIcon;
            }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    PropertyChanged(() => IconKey);
                    PropertyChanged(() => IsEnabled);
                }
            }
        }

        public string Hint
        {
            get { return _hint; }
            set
            {
                if (_hint != value)
                {
                    _hint = value;
                    PropertyChanged(() => Hint);
                }
            }
        }
    }
}
