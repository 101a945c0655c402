/*
 * Holds two locale keys set by Init and resolves them to header and description text on every
 * read, so Init must run before either property is read.
 */
namespace Assets.Scripts.GameData.ViewModels
{
	public class DialogHelpViewModel : ViewModelBase
	{
		private string _headerKey;
		private string _descriptionKey;


		public DialogHelpViewModel (Container container, IViewModelFactory factory) : base (container, factory)
		{
		}

		public void Init (string headerKey, string descriptionKey)
		{
			_headerKey = headerKey;
			_descriptionKey = descriptionKey;
		}

		public string Header
		{
			get { return Locale.Instance.GetString (_headerKey); }
		}

		public string Description
		{
			get { return Locale.Instance.GetString (_descriptionKey); }
		}
	}
}
