/// <summary>
/// Supplies hint text through a property named GetString.
/// </summary>
public interface IHintDataProvider
{
	string GetString { get; }
}
