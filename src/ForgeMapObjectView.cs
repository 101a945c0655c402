/// <summary>
/// Shows a forge map object and, once initialised, opens the forge screen through the IGuiManager
/// service.
/// </summary>
public class ForgeMapObjectView : MapObjectView<ForgeMapObjectModel>
{
    #region Constructors

    public ForgeMapObjectView(ForgeMapObjectModel model, IServiceContainer container) : base(model, container)
    {
    }

    #endregion Constructors

    #region Public Methods

    public override void ShowScreen()
    {
        if (!Initialized)
            return;
        Use<IGuiManager>().ShowScreen<ScreenForgeMediator>(false)
                  .Init(this);
    }
    #endregion Public Methods
}
