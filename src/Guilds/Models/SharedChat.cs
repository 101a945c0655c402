/*
 * Guild-wide messages keyed by int id; the dictionary starts empty and Clear empties it in place.
 */
using System.Collections.Generic;
using Guilds.Attributes;
using Guilds.Models.Messages;
using Guilds.Parsing;

namespace Guilds.Models {
  public class SharedChat : INotifyingEntity, IClearable {
    public SharedChat () {
      Messages = new Dictionary <int, Message> ();
    }

    public Dictionary <int, Message> Messages {
      get;
      set;
    }

    public void Clear () {
      Messages.Clear ();
    }
  }
}
