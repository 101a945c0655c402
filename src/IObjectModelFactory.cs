/// <summary>
/// Creates an object model from a definition and its AJSValue data.
/// </summary>
public interface IObjectModelFactory : IServiceBase, IModelService
{
	IObjectModel Create(ObjectDefinition def, AJSValue value);
}
