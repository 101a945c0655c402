/// <summary>
/// Opens the smeltery screen bound to this view once the view is initialized; before that,
/// ShowScreen does nothing.
/// </summary>
public class SmelteryMapObjectView : MapObjectView<MapObjectModel>
{
    public SmelteryMapObjectView(SmelteryMapObjectModel model, IServiceContainer container) : base(model, container)
    {
    }

    public override void ShowScreen()
    {
        if (!Initialized)
        {
            return;
        }

        Use<IGuiManager>().ShowScreen<ScreenSmelteryMediator>(false).Init(this);
    }
}
