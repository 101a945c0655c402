using System;
using System.Collections.Generic;
using System.Linq;
using Guilds.Models;
using Guilds.Models.Messages;
using Guilds.Models.Messages.Chat;
using Guilds.Parsing;
using UnityEngine;

namespace GuildChat
{
	/// <summary>
	/// Counts the chat and incoming guild messages that the player has not read yet and can see
	/// (not expired, not from a muted member). Read message ids are kept in PlayerPrefs; the counters
	/// are announced again whenever either message list changes.
	/// </summary>
	public class ChatCounterService : ServiceBase, IChatCounterService
	{
		private const string ReadKey = "guild_chat_read_messages";

		private HashSet<int> _read;
		private Binder _binder;

		public event Action onCounterChaged;

		public int CountNewChatMessage
		{
			get { return CountNew(Chat.ChatMessages); }
		}

		public int CountNewIncomingMessage
		{
			get { return CountNew(Chat.IncomingMessages); }
		}

		public void SetReadedMessage(IEnumerable<int> list)
		{
			bool changed = false;
			foreach (int id in list)
			{
				changed |= Read.Add(id);
			}
			if (!changed)
			{
				return;
			}
			PlayerPrefs.SetString(ReadKey, string.Join(",", Read.Select(i => i.ToString()).ToArray()));
			PlayerPrefs.Save();
			Changed();
		}

		public bool IsLifetimeIsOver(Message t)
		{
			if (t.Lifetime == null || !t.Lifetime.CanExpire)
			{
				return false;
			}
			return t.Lifetime.CreationTime + t.Lifetime.Duration <= Use<ITimeProvider>().GetTime();
		}

		public bool ICanSee(Message t)
		{
			if (IsLifetimeIsOver(t))
			{
				return false;
			}
			TextMessage text = t as TextMessage;
			return text == null || !Use<IDataCenter>().Guild.Local.BlackList.Muted.ContainsKey(text.Sender);
		}

		private Chat Chat
		{
			get
			{
				Chat chat = Use<IDataCenter>().Guild.Chat;
				if (_binder == null)
				{
					// Bound on first use: the data center exists only once the game data is loaded.
					_binder = new Binder(Use<IModelBindingService>());
					_binder.BindDictionary(chat, c => c.ChatMessages, (e, k, m) => Changed());
					_binder.BindDictionary(chat, c => c.IncomingMessages, (e, k, m) => Changed());
				}
				return chat;
			}
		}

		private HashSet<int> Read
		{
			get
			{
				if (_read == null)
				{
					_read = new HashSet<int>();
					foreach (string part in PlayerPrefs.GetString(ReadKey, string.Empty).Split(','))
					{
						int id;
						if (int.TryParse(part, out id))
						{
							_read.Add(id);
						}
					}
				}
				return _read;
			}
		}

		private int CountNew(Dictionary<int, Message> messages)
		{
			if (messages == null)
			{
				return 0;
			}
			UserId player = Use<IDataCenter>().Guild.PlayerId;
			return messages.Count(p => !Read.Contains(p.Key) && ICanSee(p.Value) && !IsOwn(p.Value, player));
		}

		private static bool IsOwn(Message message, UserId player)
		{
			TextMessage text = message as TextMessage;
			return text != null && text.Sender == player;
		}

		private void Changed()
		{
			if (onCounterChaged != null)
			{
				onCounterChaged();
			}
		}
	}
}
