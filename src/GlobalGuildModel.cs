/*
 * Keeps the guild chat room token, updated from context events whose second part is guild; it
 * stays empty until one arrives.
 */
using Tools;

public class GlobalGuildModel : AContextEventHandler
{
	public GlobalGuildModel(IServiceContainer container) : base(container)
	{
		ChatRoomToken = string.Empty;
	}

	public string ChatRoomToken { get; private set; }

	public void Parse(AJSValue propertyValue)
	{
		if (propertyValue.HasProperty("token"))
			ChatRoomToken =  propertyValue["token"].AsString;
	}

	public override void HandleContextEvent(string[] splitPropertyName, AJSValue propertyValue)
	{
		if(!splitPropertyName[1].Equals("guild"))
			return;
		Parse(propertyValue);
	}
}
