/*
 * One mute entry: the muted user as its state id, plus a muting time.
 */
namespace Guilds.Models {
  public class MuteRecord {
    [Attributes.StateId]
    public UserId UserId {
      get;
      set;
    }

    public double MutingTime {
      get;
      set;
    }
  }
}
