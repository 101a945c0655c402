using System.Collections.Generic;
using Guilds.Parsing;

namespace Guilds.Models {
  /// <summary>
  /// Cooldown kept per resource key in GuildLocal.ResourceCooldowns.
  /// </summary>
  public class ResourceCooldown : Cooldown {
    public ResourceCooldown (IServiceContainer container) : base (container) {
      Excluded = new List <string> ();
    }

    ///<summary>
    /// chain of exclude resource keys for not retrieving WaitTime if key was changed.
    ///</summary>
    public List <string> Excluded {
      get;
      set;
    }

  }
}
