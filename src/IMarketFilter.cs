/// <summary>
/// Maps a definition to a DisableCode for market filtering.
/// </summary>
public interface IMarketFilter
{
	DisableCode Filter(BaseDefinition definition);
}
