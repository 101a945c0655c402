namespace Guilds.SharedLogic
{
    /// <summary>
    /// The guild debug panel: draws its test buttons through IIMGuiDrawingService.
    /// </summary>
    public interface IGuildDebugService : IGuiDrawer, IServiceBase, IModelService
    {
    }
}
