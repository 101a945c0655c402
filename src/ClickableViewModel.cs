/// <summary>
/// Gives a clickable view the current archipelago's tile size and ground texture name, read again
/// from the navigation service and data-center definitions on every property access, plus whether
/// the social map state is the local map.
/// </summary>
public class ClickableViewModel : ViewModelBase
{
	private ArchipelagoDefinition ArchipelagoDefinition
	{
		get
		{
			string currentArchipelago = this.Use<INavigationService>().CurrentArchipelago;
			ArchipelagoDefinition archipelagoDefinition = this.Use<IDataCenter>().Definitions.Archipelagos[currentArchipelago];
			return archipelagoDefinition;
		}
	}

	public float TileSize
	{
		get
		{
			return ArchipelagoDefinition.TileSize;
		}
	}

	public string GroundTextureName
	{
		get
		{
			return ArchipelagoDefinition.GroundTextureName;
		}
	}

	public bool IsLocalMap
	{
		get
		{
			return this.Use<ISocialManager>().MapState == MapSocialState.LOCAL_MAP;
		}
	}

	public ClickableViewModel(IServiceContainer container, IViewModelFactory factory)
		: base(container, factory)
	{
	}
}
