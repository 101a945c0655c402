/*
 * Guild member records. BaseGuildMember holds the user id, guild id, role and help count.
 * GuildMember adds help request data for the full guild, and GuildMemberInfo adds nothing.
 */
using System.Collections.Generic;
using Guilds.Parsing;

namespace Guilds.Models {
  public abstract class BaseGuildMember : IBaseGuildMember {
    protected BaseGuildMember() {
    }

    [Attributes.StateId]
    public UserId UserId {
      get;
      set;
    }

    public SId<Guild> GuildId {
      get;
      set;
    }

    public GuildRole GuildRole {
      get;
      set;
    }

    public int HelpsCount {
      get;
      set;
    }
  }

  public class GuildMember : BaseGuildMember, INotifyingEntity {
    public GuildMember() {
    }

    //Request for every helping received
    public int HelpRequestId {
      get;
      set;
    }

    /// <summary>
    /// Not created by the constructor, so it stays null until assigned.
    /// </summary>
    public Dictionary<int, Help> UnassignedHelp {
      get;
      set;
    }

    public bool AllowWriteEvents {
      get {
        return GuildRole == GuildRole.Head || GuildRole == GuildRole.Elder;
      }
    }
  }

  public class GuildMemberInfo : BaseGuildMember, INotifyingEntity {
    public GuildMemberInfo() {
    }
  }
}
