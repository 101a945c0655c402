/*
 * A map object model that is never blocked, whatever the base class reports.
 */
using Tools;

public class AmplifierMapObjectModel : MapObjectModel
{
	public AmplifierMapObjectModel(MapObjectDefinition _definition, IServiceContainer container, AJSValue _hash)
		: base(_definition, container, _hash)
	{
	}

	public override bool IsBlocked
	{
		get { return false; }
	}
}
