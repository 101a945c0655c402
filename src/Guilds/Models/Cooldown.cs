/*
 * Derives a cooldown from a start time and a duration against the current time from ITimeProvider,
 * so State and WaitTime change as time passes without any stored flag.
 */
using System;
using Guilds.Parsing;

namespace Guilds.Models {
  public class Cooldown : INotifyingEntity {
    IServiceContainer _container;

    public Cooldown (IServiceContainer container) {
      _container = container;
    }

    public CooldownState State {
      get {
        if (WaitTime > 0)
          return CooldownState.On;
        return CooldownState.Off;
      }
    }

    /// How much time should wait to get new request/help/something
    public double WaitTime {
      get {
        // E.g. start 100, duration 30, now 120 gives 10; at now 140 the result clamps to 0 and
        // State is Off.
        return Math.Max (0, TimeStart + Duration - _container.Use <ITimeProvider>().GetTime());
      }
    }

    ///Start waiting time;
    public double TimeStart {
      get;
      set;
    }

    //waiting duration
    public double Duration {
      get;
      set;
    }

  }
}
