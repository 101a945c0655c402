/*
 * A chat counter service with new chat and incoming message counts, a read-message setter taking
 * ids, lifetime and visibility checks, and a change event.
 */
using System;
using System.Collections.Generic;

using Guilds.Models.Messages;

namespace GuildChat
{
	public interface IChatCounterService : IServiceBase
	{
		event Action onCounterChaged;
		
		int			CountNewChatMessage		{ get; }
		int			CountNewIncomingMessage	{ get; }
		
		void		SetReadedMessage		( IEnumerable<int> list );
		bool		IsLifetimeIsOver		( Message t );
		bool		ICanSee					( Message t );
	}
}
