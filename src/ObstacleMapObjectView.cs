/*
 * Opens the obstacle screen for this view once it is initialized and not yet in its last state.
 */
using UnityEngine;

public class ObstacleMapObjectView : MapObjectView<ObstacleMapObjectModel>
{
    public ObstacleMapObjectView(ObstacleMapObjectModel model, IServiceContainer container) : base(model, container)
    {
    }

    public override void ShowScreen()
    {   
        // E.g. with three states, StateId 2 is the last and opens nothing.
        if (!Initialized || Model.StateId == (Model.Definition.States.Count - 1))
        {
            return;
        }

        Use<IGuiManager>().ShowScreen<ScreenObstacleMediator>(false).Init(this);
    }
}
