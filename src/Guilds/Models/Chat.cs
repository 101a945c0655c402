/*
 * Builds the player's message views from bound data sources. IncomingMessages collects private
 * messages from the local guild state plus the current guild's incoming-type messages, while
 * ChatMessages takes only chat-type messages from the guild chat. Bindings set up in the
 * constructor react when the current guild or the local state changes. When the current guild
 * becomes null, only guild messages are removed, and Clear empties both views.
 */
using System.Collections.Generic;
using Guilds.Attributes;
using Guilds.Models.Messages;
using Guilds.Parsing;

namespace Guilds.Models {
  public class Chat : DataCenterModel {
    public Chat (GuildModel guildModel, GuildLocal guildLocal, IServiceContainer container)
      : base (container) {
      ChatMessages = new Dictionary <int, Message> ();
      IncomingMessages = new Dictionary <int, Message> ();

      Binder.BindProperty (guildModel, p => p.CurrentGuild, GuildChanged);
      // Private messages stream into IncomingMessages with no filter, whatever guild the player is
      // in; a guild_local set as a whole replaces the model's Local, whose messages stream then.
      Binder.StreamDictionary (guildLocal, p => p.PrivateMessages, this, p => p.IncomingMessages, null);
      Binder.BindProperty (guildModel, p => p.Local, LocalChanged);
    }

    /// <summary>
    /// A null replacement is skipped; otherwise the new object's private messages stream into
    /// IncomingMessages, as in the constructor.
    /// </summary>
    void LocalChanged (GuildLocal oldValue, GuildLocal newValue) {
      if (newValue != null)
        Binder.StreamDictionary (newValue, p => p.PrivateMessages, this, p => p.IncomingMessages, null);
    }

    public Dictionary <int, Message> ChatMessages {
      get;
      set;
    }

    public Dictionary <int, Message> IncomingMessages {
      get;
      private set;
    }

    /// <summary>
    /// The guild's shared chat is streamed twice, split by predicate into the two views, and is
    /// read through IDataCenter rather than from newValue; a null guild removes only guild
    /// messages, so private ones stay.
    /// </summary>
    void GuildChanged (Guild oldValue, Guild newValue) {
      if (newValue != null) {
        Binder.StreamDictionary (Use <IDataCenter> ().Guild.CurrentGuild.Chat, p => p.Messages, this, p => p.IncomingMessages, p => p.IsIncomingMessage);
        Binder.StreamDictionary (Use <IDataCenter> ().Guild.CurrentGuild.Chat, p => p.Messages, this, p => p.ChatMessages, p => p.IsChatMessage);
      }
      else
        ClearGuildMessages ();
    }

    void ClearMessages () {
      Use <IModelParser> ().ClearDictionary (this, p => p.ChatMessages);
      Use <IModelParser> ().ClearDictionary (this , p => p.IncomingMessages);
    }

    void ClearGuildMessages () {
      Use <IModelParser> ().RemoveAll (this, p => p.ChatMessages, p => p.Value.IsGuildMessage);
      Use <IModelParser> ().RemoveAll (this, p => p.IncomingMessages, p => p.Value.IsGuildMessage);
    }

    public override void Clear () {
      ClearMessages ();
    }
  }
}
