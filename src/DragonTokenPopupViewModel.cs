/*
 * Holds two view models. DragonTokenPopupViewModel listens for tokens added to the token model and
 * shows a popup with the dragon's name and icon. It stays silent during the old tutorial, below
 * player level 4, or while the popup is already shown. The popup hides when the dragon book opens,
 * when DisablePopup is called, or when it is clicked; a click also publishes DragonPopupClicked
 * with the stored dragon type. DragonTokenScrollElementViewModel reports, for one DragonID, its
 * icon, whether the player owns such a dragon, its active token count and the number of tokens
 * defined for its groups.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Events;


public class DragonTokenPopupViewModel : ViewModelBase
{

    /// <summary>
    /// Kept so that OnDispose unsubscribes from the same model it subscribed to.
    /// </summary>
    private TokensModel _tokensModel;

    /// <summary>
    /// Players below this level get no popup: level 3 is skipped, level 4 is shown.
    /// </summary>
    private const int PlayerLowLevel = 4;

    public DragonTokenPopupViewModel(IServiceContainer services, IViewModelFactory factory) : base(services, factory)
    {
        _tokensModel = services.Use<IDataCenter>().Tokens;
        _tokensModel.OnTokensAdded += OnTokensAdded;
        PopupVisible = false;
        this.Use<IEventDispatcher>().Subscribe<DragonBookOpenedEvent>(this,OnDragonBookOpened);
    }

    private bool _popupVisible;

    public bool PopupVisible
    {
        get { return _popupVisible; }
        set { 
			_popupVisible = value;
			PropertyChanged (() => PopupVisible);
		}
    }

    private string _dragonName;

    public string DragonName
    {
        get { return _dragonName; }
        set { 
			_dragonName = value;
			PropertyChanged (() => DragonName);
		}
    }

    private string _dragonIcon;

    public string DragonIcon
    {
        get { return _dragonIcon; }
        set { 
			_dragonIcon = value;
			PropertyChanged (() => DragonIcon);
		}
    }

    private string _tokenDescription;
    public string DragonTypeID { get; private set; } 

    private void OnTokensAdded(string dragonId, List<string> newTokens)
    {
        // An empty token list is treated as a caller error and throws before any popup state
        // changes.
        if (newTokens.Count == 0)
        {
            throw new ArgumentException("New tokens list is empty!");
        }

        var playerIsLowLevel = Use<IDataCenter>().PlayerModel.Level < PlayerLowLevel;

        if (TutorialModel.InTutorialOld || playerIsLowLevel)
        {
            return;
        }

        // While the popup shows, later additions are ignored, so DragonTypeID keeps the first
        // dragon until the popup hides.
        if (PopupVisible)
        {
            return;
        }

		UpdatePopup(dragonId, newTokens);
        // Set after the popup is filled; PopupClicked and CreatDragonBookVM read it.
        DragonTypeID = dragonId;
    }

    private void UpdatePopup(string dragonId, List<string> newTokens)
    {
        var dragonDefinition = Use<IDataCenter>().Definitions.GetDragonDefinition(dragonId);
        PopupVisible = true;
        DragonName = dragonDefinition.Name;
        DragonIcon = dragonDefinition.IconNameId;
    }

    private void OnDragonBookOpened(DragonBookOpenedEvent evt)
    {
        DisablePopup();
    }

    public DialogDragonBookViewModel CreatDragonBookVM()
    {
        DialogDragonBookViewModel viewModel = CreateChildViewModel<DialogDragonBookViewModel>();
        viewModel.IsDragonInfo = false;
        // The book opens on the dragon from the last popup shown, or null if none was shown.
        viewModel.SelectedDragonId = DragonTypeID;
        return viewModel;
    }

    protected override void OnDispose()
    {
        _tokensModel.OnTokensAdded -= OnTokensAdded;

        base.OnDispose();
    }

    public void PopupClicked()
    {
        PopupVisible = false;
        this.Use<IEventDispatcher>().Publish(new DragonPopupClicked(DragonTypeID));
    }

    public void DisablePopup()
    {
        PopupVisible = false;
    }
}

public class DragonTokenScrollElementViewModel : ViewModelBase
{

    public DragonTokenScrollElementViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
    {
    }

    /// <summary>
    /// string - ID дракона
    /// </summary>
    public string DragonID { get; set; }

    /// <summary>
    /// Находит текстуру дракона по ID
    /// </summary>
    public string TextureID
    {
        get
        {
            // Uses the first dragon definition whose TypeId equals DragonID.
            return Use<IDataCenter>().Definitions.Dragons.Find(x => x.TypeId == DragonID).IconId;
        }
    }


	public bool ExistDragon {
		get {
			// Returns true at the first owned dragon model of this type.
			foreach (var dragon in Use<IDataCenter>().ModelsPool.Dragons) {
				if (dragon.TypeId == DragonID)
					return true;
			}
			return false;
		}
	}

    public int ActiveTokensCount
    {
        get
        {
            // Zero when the token model has no entry for this dragon.
            return Use<IDataCenter>().Tokens.Tokens.ContainsKey(DragonID)
                ? Use<IDataCenter>().Tokens.Tokens[DragonID].Count
                : 0;
        }
    }

    public int TokensCount
    {
        get { return GetTokensCount(DragonID); }
    }

    /// <summary>
    /// Each token definition is checked once, so a token counts once even when the dragon is in
    /// several groups. A dragon in groups A and B, with three tokens in A and one in B, gives 4.
    /// </summary>
    public int GetTokensCount(string id)
    {
        List<string> groups = new List<string>();
        var count = 0;
        foreach (var group in Use<IDataCenter>().Definitions.DragonGroups)
        {
            if (group.Value.dragonsID.Contains(id))
            {
                groups.Add(group.Key);
            }
        }
        foreach (var token in Use<IDataCenter>().Definitions.Tokens)
        {
            if (groups.Contains(token.Value.dragonGroupID))
            {
                count++;
            }
        }
        return count;
    }
}
