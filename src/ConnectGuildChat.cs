/*
 * Asks the guild chat service to reconnect when the task starts.
 */
using GuildChat;

public class ConnectGuildChat : ContainerTask
{
	public ConnectGuildChat()
	{
	}

	public override void Start()
	{
		base.Start();
		Container.Use<IGuildChatService>().TryReconnect();
	}
}
