/*
 * Positions an island's game object on the ground plane and moves the game camera to the island's
 * center. Definition 2D coordinates map onto the world as (x, 0, y). Placement happens when the
 * view is created through CreateGameView and again in InitDone. Both camera methods share
 * GetViewCenter, which uses the definition's Center rather than its Position.
 */
using UnityEngine;


public class IslandObjectView : ObjectView<IslandObjectModel>, IGameCameraMover
{
    public IslandObjectView(IObjectModel model, IServiceContainer container) : base(model, container)
    {
    }

    public override bool Initialized
    {
        get { return _viewInitialized; }
    }

    public void MoveCamera(IGameCamera gameCamera)
    {
        var center = GetViewCenter();
        // The plane mover is reset before the move; RelocateCamera skips this reset and uses
        // LocateTo instead.
        Use<ICameraPlaneMover>().ResetState();
        gameCamera.MoveTo(center);
    }

    public void RelocateCamera(IGameCamera gameCamera)
    {
        var center = GetViewCenter();
        gameCamera.LocateTo(center);
    }

    protected override void CreateGameView(System.Action done)
    {
        base.CreateGameView(() =>
        {
            // If there is no instance or no IslandDefinition, nothing is positioned and done is
            // still called.
            if (GameInstance == null) { done(); return; }
            var def = _model.DefinitionBase as IslandDefinition;
            if (def == null) { done(); return; }
            GameInstance.transform.position = new Vector3(def.Position.x, 0.0f, def.Position.y);
            done();
        });
    }

    private Vector3 GetViewCenter()
    {
        var model = Model;
        var center = model.Definition.Center;
        return new Vector3(center.x, 0.0f, center.y);
    }

    protected override void InitDone()
    {
        _gameObject.transform.position = new Vector3(Model.Definition.Position.x, 0.0f, Model.Definition.Position.y);
        base.InitDone();
    }
}
