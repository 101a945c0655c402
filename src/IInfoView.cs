/// <summary>
/// Initializes a view from an object definition description for info display.
/// </summary>
public interface IInfoView
{
	void InitForInfo(IObjectDefinitionDescription def);
}
