/*
 * Shared guild data holding announcements keyed by int; the dictionary starts empty.
 */
using System.Collections.Generic;
using Guilds.Parsing;
namespace Guilds.Models {
  public class SharedGuildHouse : INotifyingEntity {
    public SharedGuildHouse () {
      Announcements = new Dictionary<int, Announcement>();
    }

    public Dictionary<int, Announcement> Announcements {
      get;
      set;
    }
  }
}
