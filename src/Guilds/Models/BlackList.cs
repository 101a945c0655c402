/*
 * Keeps mute records keyed by user id, starting empty; Clear empties the same dictionary instead
 * of making a new one.
 */
using System.Collections.Generic;
using Guilds.Parsing;

namespace Guilds.Models {
  public class BlackList : INotifyingEntity, IClearable {
    public BlackList () {
      Muted = new Dictionary <UserId, MuteRecord> ();
    }

    public Dictionary <UserId, MuteRecord> Muted {
      get;
      set;
    }

    public void Clear () {
      Muted.Clear ();
    }
  }
}
