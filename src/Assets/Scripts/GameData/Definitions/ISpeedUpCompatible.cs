/*
 * Exposes a wait duration and an integer cost for definitions that support speeding up.
 */
using System;

namespace Assets.Scripts.GameData.Definitions {
    public interface ISpeedUpCompatible {
        TimeSpan WaitTime { get; }
        int Cost { get; }
    }
}
