using System.Collections.Generic;
using System.Linq;
using GuildChat;
using Guilds.Models;
using Guilds.Models.Messages;
using Guilds.Parsing;

/// <summary>
/// The guild chat screen: the chat tab lists the guild's chat messages, the incoming tab the
/// requests and notices addressed to the player, oldest first, less those the player can't see.
/// Shown messages count as read. Sending goes through the guild chat relay.
/// </summary>
public class ScreenGuildChatViewModel : ViewModelBase
{
	private bool _isIncomingTab;

	public ScreenGuildChatViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
	{
		Chat chat = Use<IDataCenter>().Guild.Chat;
		Binder.BindDictionary(chat, c => c.ChatMessages, (e, k, m) => MessagesChanged(false));
		Binder.BindDictionary(chat, c => c.IncomingMessages, (e, k, m) => MessagesChanged(true));
		Use<IGuildChatService>().ConnectionChanged += OnConnectionChanged;
		Use<IGuildChatService>().TryReconnect();
	}

	public bool IsIncomingTab
	{
		get { return _isIncomingTab; }
		set
		{
			_isIncomingTab = value;
			PropertyChanged(() => IsIncomingTab);
			PropertyChanged(() => Messages);
			MarkRead();
		}
	}

	public List<Message> Messages
	{
		get
		{
			Chat chat = Use<IDataCenter>().Guild.Chat;
			Dictionary<int, Message> source = _isIncomingTab ? chat.IncomingMessages : chat.ChatMessages;
			IChatCounterService counter = Use<IChatCounterService>();
			return source.Values.Where(counter.ICanSee).OrderBy(m => m).ToList();
		}
	}

	public bool IsConnected
	{
		get { return Use<IGuildChatService>().IsConnected; }
	}

	public bool CanSend
	{
		get { return !_isIncomingTab && IsConnected && Use<IDataCenter>().Guild.CurrentGuild != null; }
	}

	public void Send(string text)
	{
		if (!CanSend || string.IsNullOrEmpty(text) || text.Trim().Length == 0)
		{
			return;
		}
		Use<IGuildChatService>().SendPublicMessage(text.Trim());
	}

	public void MarkRead()
	{
		Use<IChatCounterService>().SetReadedMessage(Messages.Select(m => m.Id.Value).ToList());
	}

	private void MessagesChanged(bool incoming)
	{
		if (incoming != _isIncomingTab)
		{
			return;
		}
		PropertyChanged(() => Messages);
		MarkRead();
	}

	private void OnConnectionChanged(bool connected)
	{
		PropertyChanged(() => IsConnected);
		PropertyChanged(() => CanSend);
	}

	protected override void OnDispose()
	{
		Use<IGuildChatService>().ConnectionChanged -= OnConnectionChanged;
		base.OnDispose();
	}
}
