
/// <summary>
/// Shows the guild house and opens its screen on every tap. It starts the guild tutorial scenario
/// when the model's state changes into 2.
/// </summary>
public class GuildHouseMapObjectView : MapObjectView<GuildHouseMapObjectModel>
{
    #region Constructors

    public GuildHouseMapObjectView(GuildHouseMapObjectModel model, IServiceContainer container) : base(model, container)
    {
        UnityEngine.Debug.LogError("Called GuildHouseMapObjectView()");
        model.OnStateIdChanged += TryExecuteGuildTutorial;
    }

    private void TryExecuteGuildTutorial(ObjectModelStateChangedEvent obj)
    {
        // Comparing with PreviousStateId means remaining in state 2 does not start the tutorial
        // again.
        if (obj.PreviousStateId != 2 && obj.Model.StateId == 2)
        {
            Use<IScenarioService>().StartScenario<GuildTutorialScenario>(null);
        }
    }

    #endregion Constructors

    #region Override Methods

    public override void ShowScreen()
    {
        GuiManager.I.ShowScreen<ScreenGuildHouseMediator>(false)
                  .Init(this);
    }
    #endregion Override Methods
}
