/*
 * Models a guild in two forms that share BaseGuild. Guild is the fully loaded guild, with members,
 * chat and house data. GuildInfo is a lighter summary, held in search results, whose member count
 * and list are set directly. Both expose the same fields through IGuildInfo and IDelayedLoadable
 * by explicit members that forward to the public properties. Friends is computed on each read, and
 * size limits come from the guild options in the data center.
 */
using System.Collections.Generic;
using System.Linq;
using Guilds.Parsing;
using Guilds.Attributes;

namespace Guilds.Models {
  public abstract class BaseGuild : ActiveModel {
    public BaseGuild(IServiceContainer container) : base(container) {
      Emblem = new Emblem();
      // Loaded starts true for every instance; IDelayedLoadable exposes a setter so other code can
      // change it.
      Loaded = true;
    }

    public GuildStatus GuildStatus {
      get;
      set;
    }

    [StateId (Serialize = true)]
    public SId <Guild> GuildId {
      get;
      set;
    }

    public int Level {
      get;
      set;
    }

    public string Name {
      get;
      set;
    }

    public string Description {
      get;
      set;
    }

    public Emblem Emblem {
      get;
      set;
    }

    public GuildType GuildType {
      get;
      set;
    }

    public int MinimumEntryLevel {
      get;
      set;
    }

    public int TokensCount {
      get;
      set;
    }

    public int HelpsCount {
      get;
      set;
    }

    public bool Loaded {
      get;
      set;
    }

    public abstract List<UserId> Members { get; set; }

    public List<UserId> Friends {
      get {
          // Recomputed on each read: friend entries with an empty UserId are dropped, then
          // Intersect keeps the members who are friends, in member order and without duplicates;
          // e.g. members A,B,C and friends C,A give A,C.
          var friendIds = Use<ISocialUser>().Friends.Values.Where(p => !p.UserId.IsEmpty).Select(p => p.UserId).ToList();
          var result = Members.Intersect(friendIds).ToList();
          return result;
      }
    }
  }


  /// <summary>
  /// Full guild state; the member-derived values are computed from GuildMembers on each read.
  /// </summary>
  public class Guild : BaseGuild, IDelayedLoadable, IGuildInfo, INotifyingEntity {
    public Guild (IServiceContainer container) : base (container) {
      Chat = new SharedChat();
      GuildHouse = new SharedGuildHouse();
      GuildMembers = new Dictionary<UserId, GuildMember>();
    }

    /// <summary>
    /// MembersCount, IsFull and IsReady have no setters and derive from GuildMembers, so the
    /// attribute names them as dependents of this property.
    /// </summary>
    [AlsoNotify ("MembersCount", "IsFull", "IsReady")]
    public Dictionary<UserId, GuildMember> GuildMembers {
      get;
      set;
    }

    public SharedChat Chat {
      get;
      set;
    }

    public SharedGuildHouse GuildHouse {
      get;
      set;
    }

    public UserId Creator {
      get;
      set;
    }

    public string Password {
      get;
      set;
    }

    public int LastItemId {
      get;
      set;
    }

    public int MembersCount {
      get {
        return GuildMembers.Count;
      }
    }

    public override List <UserId> Members {
      get {
        // Builds a new key list on each read, so changes made to the list don't reach
        // GuildMembers; the setter discards its value.
        return GuildMembers.Keys.ToList <UserId>();
      }
      set {
        //no reason to set data;
      }
    }

    public bool IsReady {
      get {
        return MembersCount > 0 && GuildStatus == GuildStatus.Active;
      }
    }

    public bool IsFull {
      get {
        // Uses >=, so a guild with exactly MaxMembers members counts as full; e.g. max 20 and 20
        // members gives true.
        return MembersCount >= Use <IDataCenter>().Definitions.GuildOptions.MaxMembers;
      }
    }

    public bool HasPlaceFor(GuildRole guildRole) {
      // Counts the members holding this role and compares that with the role's cap; e.g. a cap of
      // 2 with 2 holders gives false.
      return (GuildMembers.Count(a => a.Value.GuildRole == guildRole)) < Use<IDataCenter>().Definitions.GuildOptions.MaxUsers[guildRole];
    }


    #region IGuildInfo

    /// <summary>
    /// These explicit IGuildInfo members forward to the public BaseGuild properties, so both views
    /// read and write the same state.
    /// </summary>
    SId<Guild> IGuildInfo.GuildId {
      get {
        return GuildId;
      }
      set {
        GuildId = value;
      }
    }

    GuildStatus IGuildInfo.GuildStatus {
      get {
        return GuildStatus;
      }
      set {
        GuildStatus = value;
      }
    }

    int IGuildInfo.Level {
      get {
        return Level;
      }
      set {
        Level = value;
      }
    }

    string IGuildInfo.Name {
      get {
        return Name;
      }
      set {
        Name = value;
      }
    }

    string IGuildInfo.Description {
      get {
        return Description;
      }
      set {
        Description = value;
      }
    }


    Emblem IGuildInfo.Emblem {
      get {
        return Emblem;
      }
      set {
        Emblem = value;
      }
    }

    GuildType IGuildInfo.GuildType {
      get {
        return GuildType;
      }
      set {
        GuildType = value;
      }
    }

    int IGuildInfo.MinimumEntryLevel {
      get {
        return MinimumEntryLevel;
      }
      set {
        MinimumEntryLevel = value;
      }
    }

    int IGuildInfo.TokensCount {
      get {
        return TokensCount;
      }
      set {
        TokensCount = value;
      }
    }

    int IGuildInfo.HelpsCount {
      get {
        return HelpsCount;
      }
      set {
        HelpsCount = value;
      }
    }

    List<UserId> IGuildInfo.Friends {
      get {
        return Friends;
      }
    }

    bool IDelayedLoadable.Loaded {
      get {
        return Loaded;
      }
      set {
        Loaded = value;
      }
    }

    #endregion
  }

  /// <summary>
  /// Lightweight guild summary; unlike Guild, MembersCount and Members are plain stored values
  /// rather than being derived from a member dictionary.
  /// </summary>
  public class GuildInfo : BaseGuild, IDelayedLoadable, IGuildInfo, INotifyingEntity {
    public GuildInfo(IServiceContainer container) : base(container) {

    }

    public int FriendsInGuildCount {
      get {
        return 0;
      }
    }

    public int MembersCount {
      get;
      set;
    }

    /// <summary>
    /// Null until assigned, and Friends calls Intersect on it, so it must be set before Friends is
    /// read.
    /// </summary>
    public override List<UserId> Members { get; set; }

    public bool IsFull {
      get {
        // Same test as in Guild, but against the stored MembersCount.
        return MembersCount >= Use<IDataCenter>().Definitions.GuildOptions.MaxMembers;
      }
    }

    #region IGuildInfo

    /// <summary>
    /// Same forwarding as Guild's explicit members.
    /// </summary>
    SId<Guild> IGuildInfo.GuildId {
      get {
        return GuildId;
      }
      set {
        GuildId = value;
      }
    }

    GuildStatus IGuildInfo.GuildStatus {
      get {
        return GuildStatus;
      }
      set {
        GuildStatus = value;
      }
    }

    int IGuildInfo.Level {
      get {
        return Level;
      }
      set {
        Level = value;
      }
    }

    string IGuildInfo.Name {
      get {
        return Name;
      }
      set {
        Name = value;
      }
    }

    string IGuildInfo.Description {
      get {
        return Description;
      }
      set {
        Description = value;
      }
    }


    Emblem IGuildInfo.Emblem {
      get {
        return Emblem;
      }
      set {
        Emblem = value;
      }
    }

    GuildType IGuildInfo.GuildType {
      get {
        return GuildType;
      }
      set {
        GuildType = value;
      }
    }

    int IGuildInfo.MinimumEntryLevel {
      get {
        return MinimumEntryLevel;
      }
      set {
        MinimumEntryLevel = value;
      }
    }

    int IGuildInfo.TokensCount {
      get {
        return TokensCount;
      }
      set {
        TokensCount = value;
      }
    }

    int IGuildInfo.HelpsCount {
      get {
        return HelpsCount;
      }
      set {
        HelpsCount = value;
      }
    }

    List<UserId> IGuildInfo.Friends {
      get {
        return Friends;
      }
    }

    bool IDelayedLoadable.Loaded {
      get {
        return Loaded;
      }
      set {
        Loaded = value;
      }
    }

    #endregion
  }
}
