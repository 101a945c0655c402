/*
 * Holds a list of friend ids. IsFriend matches by HybridId and returns false for null or empty
 * ids. Clear empties the same list in place.
 */
using System.Collections.Generic;
using System.Linq;
using Guilds.Parsing;

namespace Guilds.Models {
  public class Friendship : INotifyingEntity, IClearable {
    public Friendship () {
      Friends = new List<UserId>();
    }

    public List <UserId> Friends {
      get;
      set;
    }

    public bool IsFriend(string hybridId) {
      return !string.IsNullOrEmpty(hybridId) && Friends.Any(p => p.HybridId == hybridId);
    }

    public void Clear () {
      Friends.Clear ();
    }
  }
}
