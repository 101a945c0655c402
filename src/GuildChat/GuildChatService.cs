using System;
using System.Collections.Generic;
using Assets.Scripts.GameData.Models;
using Guilds.Models;
using Guilds.Models.Messages;
using Guilds.Models.Messages.Chat;
using Guilds.Parsing;

namespace GuildChat
{
	/// <summary>
	/// Guild chat over the server's HTTP relay (config key guildChat: host, port): a message is
	/// posted to guild_chat/send (room, uid, m), and while connected guild_chat/messages is polled
	/// for the room's messages after the last one seen. Each relay record {id, uid, m, t} becomes a
	/// TextMessage, queued in Messages, announced by MessageArrived and put into the guild's
	/// ChatMessages so the chat list shows it. The room is the chat token the shared logic gives
	/// (globals.guild.token), or the guild id when there is none.
	/// </summary>
	public class GuildChatService : ServiceBase, IGuildChatService
	{
		/// <summary>Poll period, in the time provider's milliseconds.</summary>
		private const double PollInterval = 3000;

		/// <summary>
		/// Relay ids are added to this in ChatMessages, so they never meet the shared logic's own
		/// (small, positive) guild message ids.
		/// </summary>
		private const int RelayIdBase = 1000000;

		private readonly Queue<Message> _messages = new Queue<Message>();
		private bool _isConnected;
		private string _room;
		private int _lastId;
		private bool _polling;

		public event Action<Message> MessageArrived;

		public event Action<bool> ConnectionChanged;

		public bool IsConnected
		{
			get { return _isConnected; }
		}

		public Queue<Message> Messages
		{
			get { return _messages; }
		}

		public void TryReconnect()
		{
			if (_isConnected && _room == Room())
			{
				return;
			}
			Disconnect();
			Connect();
		}

		public void Connect()
		{
			string room = Room();
			if (string.IsNullOrEmpty(room) || Config().GuildChat == null)
			{
				return;
			}
			if (_room != room)
			{
				_messages.Clear();
				_lastId = 0;
			}
			_room = room;
			SetConnected(true);
			Use<IModelTimersService>().Subscribe(PollInterval, Poll, false);
			Poll();
		}

		public void Disconnect()
		{
			Use<IModelTimersService>().TryRelease(Poll);
			SetConnected(false);
		}

		public void SendPublicMessage(string text)
		{
			if (!_isConnected || string.IsNullOrEmpty(text))
			{
				return;
			}
			var fields = new Dictionary<string, string>
			{
				{ "room", _room },
				{ "uid", Config().UserHybridId },
				{ "m", text }
			};
			Request("guild_chat/send", fields, loader => Poll(), loader => SetConnected(false));
		}

		private void Poll()
		{
			if (!_isConnected || _polling)
			{
				return;
			}
			// A reconnect into another guild's room follows a change of guild.
			if (_room != Room())
			{
				TryReconnect();
				return;
			}
			_polling = true;
			var fields = new Dictionary<string, string>
			{
				{ "room", _room },
				{ "since", _lastId.ToString() }
			};
			Request("guild_chat/messages", fields, OnMessages, loader =>
			{
				_polling = false;
				SetConnected(false);
			});
		}

		private void OnMessages(RequestLoader loader)
		{
			_polling = false;
			AJSValue data = ((JSONLoader)loader).Data;
			if (data == null || data.IsNull || !data.HasProperty("messages"))
			{
				return;
			}
			foreach (AJSValue record in data["messages"].ToList())
			{
				int id = record["id"].AsInt;
				if (id <= _lastId)
				{
					continue;
				}
				_lastId = id;
				Receive(new TextMessage
				{
					Id = new Id<Message>(RelayIdBase + id),
					Sender = new UserId(record["uid"].AsString),
					Text = record["m"].AsString,
					Lifetime = new Lifetime { CreationTime = record["t"].AsNumber }
				});
			}
		}

		private void Receive(Message message)
		{
			_messages.Enqueue(message);
			Chat chat = Use<IDataCenter>().Guild.Chat;
			bool had = chat.ChatMessages.ContainsKey(message.Id.Value);
			chat.ChatMessages[message.Id.Value] = message;
			Use<IModelBindingService>().OnDictionaryChanged(chat, "ChatMessages",
				had ? DictionaryEvent.ItemUpdated : DictionaryEvent.ItemAdded, message.Id.Value, message);
			if (MessageArrived != null)
			{
				MessageArrived(message);
			}
		}

		private void Request(string route, Dictionary<string, string> fields, Action<RequestLoader> onSuccess,
			Action<RequestLoader> onError)
		{
			Garsatia.Core.Config.JsonConfig.GuildChat chat = Config().GuildChat;
			string url = "http://" + chat.host + ":" + chat.port + "/" + route;
			var request = new HTTPRequest(url, fields, Container);
			var loader = new JSONLoader(Config().Factory);
			loader.OnComplete += onSuccess;
			loader.OnError += onError;
			loader.Load(request.ToWebRequest(), route);
		}

		private string Room()
		{
			IDataCenter dataCenter = Use<IDataCenter>();
			Guild guild = dataCenter.Guild.CurrentGuild;
			if (guild == null)
			{
				return null;
			}
			string token = dataCenter.GlobalGuild.ChatRoomToken;
			return string.IsNullOrEmpty(token) ? guild.GuildId.Value : token;
		}

		private IConfig Config()
		{
			return Use<IConfig>();
		}

		private void SetConnected(bool connected)
		{
			if (_isConnected == connected)
			{
				return;
			}
			_isConnected = connected;
			if (ConnectionChanged != null)
			{
				ConnectionChanged(connected);
			}
		}
	}
}
