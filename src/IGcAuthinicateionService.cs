/// <summary>
/// Single call that starts authentication, with no arguments or result.
/// </summary>
public interface IGcAuthinicateionService : IServiceBase
{
	void Authinicate();
}
