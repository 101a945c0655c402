/*
 * Default command behaviour: stores the service container, which is kept out of JSON, and reports
 * completion at once, so subclasses that call it finish synchronously.
 */
namespace DLFBattlePlayerCommands
{
    using Newtonsoft.Json;

    public class DLFCommandsBase
    {
        [JsonIgnore]
        public IServiceContainer Container;

        public virtual void PlayCommand(DLFBattlePlayer battlePlayer, DLFBattleManagerViewController battleView, System.Action onPlayCommandCompleteEvent, IServiceContainer container)
        {
            Container = container;
            if (onPlayCommandCompleteEvent != null)
                onPlayCommandCompleteEvent();
        }
    }
}
