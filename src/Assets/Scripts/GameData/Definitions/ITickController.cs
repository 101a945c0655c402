/*
 * Contract for registering and unregistering time-ranged objects, reporting their state changes,
 * starting or stopping a scheduler, plus Init and the inherited Reset.
 */
using Core.Shared;

namespace Assets.Scripts.GameData.Definitions
{

    public interface ITickController : IResettable, IServiceBase, IModelService
    {
        void RegisterTimeRanged( params ITimeRanged[] timeRanged );
        void UnregisterTimeRanged( params ITimeRanged[] timeRanged );
        void NotifyStateChanged(ITimeRanged timeRanged);
        void StartScheduler();
        void StopScheduler();
        void Init();
    }
}
