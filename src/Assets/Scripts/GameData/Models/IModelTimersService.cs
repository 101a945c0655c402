/*
 * Model-side timer contract: subscribe an action at an interval, optionally once, and release it
 * by target or by action.
 */
using System;

namespace Assets.Scripts.GameData.Models
{
    internal interface IModelTimersService : IServiceBase, IModelService
    {
        void Subscribe(double interval, Action method, bool once);
        void TryRelease(object target);
        void TryRelease(Action method);
    }
}
