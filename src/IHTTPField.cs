/// <summary>
/// A named HTTP field that renders its content as a string.
/// </summary>
public interface IHTTPField
{
	string Name { get; }

	string ContentToString();
}
