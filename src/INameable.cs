/// <summary>
/// Exposes a name and whether names need to be generated.
/// </summary>
public interface INameable
{
	bool NeedGenerateNames { get; }

	string Name { get; }
}
