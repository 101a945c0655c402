
/// <summary>
/// Quest variant of the obstacle view. It creates no preview, and in state 2 it opens the
/// quest-complete dialog for the dragon quest model instead of the obstacle screen. An
/// uninitialised view or one in the final state opens nothing.
/// </summary>
public class DragonQuestObstacleMapObjectView : DragonObstacleMapObjectView {

    public DragonQuestObstacleMapObjectView(DragonQuestObstacleMapObjectModel model, IServiceContainer container) : base(model, container) {
        // The handler is subscribed here and removed in Destroy.
        model.OnStateIdChanged += StateIdChangeHandler;
        StateIdChangeHandler(null);
    }

    #region Override Methods
    public override void ShowScreen()
    {
        if (!Initialized || Model.StateId == Model.Definition.States.Count - 1)
            return;
        if (Model.StateId == 2)
        {
            GuiManager.I.ShowDialog<DialogQuestCompleteMediator>().InitDragonQuest(Model as DragonQuestObstacleMapObjectModel);
        }
        else
        {
            GuiManager.I.ShowScreen<ScreenObstacleMediator>(false).Init(this);
        }
        
    }

    protected override void CreatePreview()
    {
    }
    #endregion Override Methods

    #region Public Methods

    public override void Destroy()
    {
        base.Destroy();
        Model.OnStateIdChanged -= StateIdChangeHandler;
    }
    #endregion Public Methods

    private void StateIdChangeHandler(ObjectModelEvent obj) {
    }
}
