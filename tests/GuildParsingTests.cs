/*
 * JSON values are parsed into guild models through IModelParser. Names are matched as serialized
 * names or by snake case, a MetaType field chooses the concrete message class, and a path of keys
 * points into a dictionary. Binders attached through IModelBindingService hear the resulting
 * ItemAdded and ItemRemoved events. The last test checks that NotificationCenter delivers by
 * notification name.
 */
using System.Collections.Generic;
using Guilds.Models;
using Guilds.Models.Messages;
using Guilds.Models.Messages.Chat;
using Guilds.Parsing;
using Xunit;

public class GuildParsingTests
{
	private static AJSValue Json(string text)
	{
		return new HaxeFactory().CreateValue(haxe.Json.parse(text));
	}

	private static Container NewContainer()
	{
		var container = new Container();
		container.RegisterType<IModelBindingService, ModelBindingService>();
		container.RegisterType<IModelParser, ModelParser>();
		return container;
	}

	[Fact]
	public void NamesGoToSnakeCaseAndBack()
	{
		// The conversion is "GuildRole" to "guild_role" and back again.
		Assert.Equal("guild_role", ModelParser.ToSnakeCase("GuildRole"));
		Assert.Equal("GuildRole", ModelParser.FromSnakeCase("guild_role"));
	}

	[Fact]
	public void UserInfoTakesItsSerializedAndSnakeCaseKeys()
	{
		var container = NewContainer();
		var user = new UserInfo();

		// "name" must reach UserName, and "guild_id" must reach GuildId (read through Value) by
		// snake case. The null argument is left as is.
		container.Use<IModelParser>().ParseModel(user, null, Json("{\"name\":\"Ann\",\"level\":12,\"guild_id\":\"g1\"}"));

		Assert.Equal("Ann", user.UserName);
		Assert.Equal(12, user.Level);
		Assert.Equal("g1", user.GuildId.Value);
	}

	[Fact]
	public void AMessageSetAtAPathIsBuiltAsItsMetaTypeAndAnnouncedToTheBoundDictionary()
	{
		var container = NewContainer();
		var chat = new SharedChat();
		var events = new List<DictionaryEvent>();
		Message received = null;
		var binder = new Binder(container.Use<IModelBindingService>());
		binder.BindDictionary(chat, c => c.Messages, (e, key, message) =>
		{
			events.Add(e);
			received = message;
		});

		// The path ["3"] names key 3 of Messages. MetaType builds a TextMessage, Sender becomes an
		// object with HybridId "h1", and the key becomes Id 3.
		container.Use<IModelParser>().ParseProperty(chat, c => c.Messages,
			Json("{\"MetaType\":\"TextMessage\",\"Sender\":\"h1\",\"Text\":\"hello\",\"Lifetime\":{\"CreationTime\":5}}"),
			new List<string> { "3" });

		Assert.Equal(new[] { DictionaryEvent.ItemAdded }, events);
		var text = Assert.IsType<TextMessage>(received);
		Assert.Equal("hello", text.Text);
		Assert.Equal("h1", text.Sender.HybridId);
		Assert.Equal(3, text.Id.Value);
		Assert.Equal(5, text.Lifetime.CreationTime);
		Assert.Same(text, chat.Messages[3]);

		// null at the same path removes the entry and ends the events with ItemRemoved.
		container.Use<IModelParser>().ParseProperty(chat, c => c.Messages, Json("null"), new List<string> { "3" });

		Assert.Equal(DictionaryEvent.ItemRemoved, events[events.Count - 1]);
		Assert.Empty(chat.Messages);
	}

	[Fact]
	public void AGuildStateMergedInPlaceAnnouncesItsNewAnnouncementAsAnItemOnly()
	{
		var container = NewContainer();
		var guild = new Guild(container);
		var events = new List<DictionaryEvent>();
		new Binder(container.Use<IModelBindingService>()).BindDictionary(guild.GuildHouse, h => h.Announcements, (e, key, item) => events.Add(e));

		// Only ItemAdded must reach the binder when GuildHouse is merged, and the key "1" becomes
		// int 1. "Autor" matches the field as it is named.
		container.Use<IModelParser>().ParseProperty(guild, g => g.GuildHouse, Json("{\"Announcements\":{\"1\":{\"Autor\":\"h1\",\"Text\":\"Meet at noon\"}}}"));

		Assert.Equal(new[] { DictionaryEvent.ItemAdded }, events);
		Assert.Equal("Meet at noon", guild.GuildHouse.Announcements[1].Text);
	}

	private class Listener : INotifiable
	{
		public int Count;

		/// <summary>
		/// Only counts the deliveries it gets.
		/// </summary>
		public void Notify(NotificationCenter.Notification notification)
		{
			Count++;
		}
	}

	[Fact]
	public void NotificationsReachOnlyTheObserversOfTheirName()
	{
		var listener = new Listener();
		var other = new Listener();
		// Notifications are named by a Type. The listener registered under typeof(string) must
		// never be counted.
		NotificationCenter.DefaultCenter.AddObserver(listener, typeof(ITimeRangedEventListener));
		NotificationCenter.DefaultCenter.AddObserver(other, typeof(string));

		NotificationCenter.DefaultCenter.PostNotification(new NotificationCenter.Notification(typeof(ITimeRangedEventListener), null));
		// After removal, the second post must not reach the listener, so its count stays 1.
		NotificationCenter.DefaultCenter.RemoveObserver(listener, typeof(ITimeRangedEventListener));
		NotificationCenter.DefaultCenter.PostNotification(new NotificationCenter.Notification(typeof(ITimeRangedEventListener), null));

		Assert.Equal(1, listener.Count);
		Assert.Equal(0, other.Count);
		// DefaultCenter is shared, so the remaining observer is removed before the test ends.
		NotificationCenter.DefaultCenter.RemoveObserver(other, typeof(string));
	}
}
