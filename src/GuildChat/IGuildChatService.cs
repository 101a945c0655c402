/*
 * Guild chat as a view service: connect, disconnect and reconnect calls, public message sending, a
 * message queue, and events for arriving messages and connection changes.
 */
using System;
using System.Collections.Generic;

using Guilds.Models.Messages;

namespace GuildChat
{
	public interface IGuildChatService : IViewService, IServiceBase
	{
		event Action<Message>			MessageArrived;
		event Action<bool>				ConnectionChanged;

		bool							IsConnected		{ get; }
		
		void							TryReconnect	();
		void							Connect			();
		void							Disconnect		();
		void							SendPublicMessage( string text );

		Queue<Message>					Messages		{ get; }
	}
}
