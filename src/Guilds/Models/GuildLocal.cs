/*
 * Keeps the player's own guild-related state: private messages, black list, friends, cooldowns for
 * help, entry requests and resources, the pending entry request, and preferences. Both cooldowns
 * get the constructor's service container so they can read the current time. Clear resets only
 * messages, the local item id, the black list and friendship; cooldowns, resource cooldowns, the
 * entry request and preferences keep their values.
 */
using System.Collections.Generic;
using Guilds.Models.Messages;
using Guilds.Models.Requests;
using Guilds.Parsing;

namespace Guilds.Models {
  public class GuildLocal : INotifyingEntity, IClearable {
    public GuildLocal(IServiceContainer container) {
      _container = container;

      PrivateMessages = new Dictionary <int, Message> ();
      BlackList = new BlackList ();
      Friendship = new Friendship ();
      EntryRequestCooldown = new Cooldown(_container);
      HelpCooldown = new Cooldown(_container);
      ResourceCooldowns = new Dictionary<string, ResourceCooldown>();
      Preferences = new Preferences();
    }

    readonly IServiceContainer _container;

    public Dictionary <int, Message> PrivateMessages {
      get;
      set;
    }

    public BlackList BlackList {
      get;
      set;
    }

    public Friendship Friendship {
      get;
      set;
    }

    //Local item id's for Announcements/HelpCooldown etc
    public int LastItemId {
      get;
      set;
    }

    public Cooldown HelpCooldown {
      get;
      set;
    }

    public Dictionary <string, ResourceCooldown> ResourceCooldowns {
      get;
      set;
    }

    public EntryRequest EntryRequest {
      get;
      set;
    }

    public Cooldown EntryRequestCooldown {
      get;
      set;
    }

    public Preferences Preferences {
      get;
      set;
    }

    public void Clear () {
      PrivateMessages.Clear ();
      // After a clear, local item ids restart from 0.
      LastItemId = 0;
      BlackList.Clear ();
      Friendship.Clear ();
    }
  }
}
