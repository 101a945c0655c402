/*
 * Holds the state for one page of a dragon list: which side it sits on, the dragon ids it shows
 * and the items-per-page count. Setting the side or the ids raises a change notice. The active
 * token count is exposed as a number and as label text.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

public class DragonListPageConentViewModel : ViewModelBase
{
	private bool isLeftPage;
	private List<string> dragonsID;

	public DragonListPageConentViewModel(IServiceContainer services,IViewModelFactory factory)  : base(services, factory)
	{
	}
    
	public bool IsLeftPage
	{ 
		get { return isLeftPage; }
		set
		{
			isLeftPage = value;
			PropertyChanged(() => IsLeftPage);
		}
	}

	public int ItemsOnPage  { get; set; }

	public List<string> DragonsID
	{
		get { return dragonsID; }
		set
		{
			dragonsID = value;
			PropertyChanged(() => DragonsID);
		}
	}

	public int AllTokensCollection
	{
		get
		{
			return Use<IDataCenter>().Tokens.GetActiveTokensCount(true);
		}
	}

	public string TokensCountLabelText
	{
		get
		{
			// The count is read live on each access, and no change notice is raised when tokens
			// change.
			return AllTokensCollection.ToString();
		}
	}
}
