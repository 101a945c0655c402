/*
 * Player guild settings; Clear sets RejectInvites back to false, its default.
 */
using Guilds.Parsing;

namespace Guilds.Models {
  public class Preferences : INotifyingEntity, IClearable {
    public Preferences() {
    }

    public bool RejectInvites { get; set; }

    public void Clear () {
      RejectInvites = false;
    }
  }
}
