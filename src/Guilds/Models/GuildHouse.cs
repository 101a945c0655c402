/*
 * Holds guild search results keyed by string, a finished flag with a private setter, and nested
 * search options. Clear empties the results but leaves GuildSearchFinished as it is.
 */
using System.Collections.Generic;
using Guilds.Parsing;

namespace Guilds.Models {
  public class GuildHouse : DataCenterModel {
    public GuildHouse (IServiceContainer container) : base (container) {
      GuildSearchResults = new Dictionary<string, GuildInfo>();
    }

    //For additional searches
    public Dictionary <string, GuildInfo> GuildSearchResults {
      get;
      private set;
    }

    public bool GuildSearchFinished {
      get;
      private set;
    }

    public override void Clear () {
      GuildSearchResults.Clear ();
    }

    public class GuildSearchOptions {
      public int MinMembersCount {
        get;
        set;
      }

      public int MaxMembersCount {
        get;
        set;
      }

      public int MinLevelToJoin {
        get;
        set;
      }

      public List <GuildType> GuildTypes {
        get;
        set;
      }

      public bool OnlyAccessible {
        get;
        set;
      }

      public static GuildSearchOptions Default {
        // Returns a new object on each read, so callers can change it without altering later
        // defaults: 1 to 20 members, entry level 7, by-request and open types, and access not
        // required.
        get {
          return new GuildSearchOptions {
                   MinMembersCount = 1,
                   MaxMembersCount = 20,
                   MinLevelToJoin = 7,
                   GuildTypes = new List <GuildType> { GuildType.ByRequest, GuildType.Open },
                   OnlyAccessible = false
                 };
        }
      }
    }
  }
}
