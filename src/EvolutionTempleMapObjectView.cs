/*
 * Shows the evolution temple and opens its screen once initialised. GetScripts keeps the loaded
 * object's Habitat component. SetDragon waits for the game object, then passes that habitat and
 * the dragon to DragonLocationTools. Without a Habitat, the dragon is not placed.
 */
using UnityEngine;

public class EvolutionTempleMapObjectView : DragonLocationView<EvolutionTempleMapObjectModel>
{
    private Habitat _habitat;

    public EvolutionTempleMapObjectView(EvolutionTempleMapObjectModel model, IServiceContainer container) : base(model, container)
    {

    }

    #region Public Methods

    public override void ShowScreen()
    {
        if (!Initialized)
            return;
        GuiManager.I.ShowScreen<ScreenEvolutionTempleMediator>(false)
                  .Init(this);
    }

    #endregion Public Methods

    public override void SetDragon(DragonObjectView dragon) {
        WhenInstantiated(() =>
        {
            if (_habitat != null)
            {
                DragonLocationTools.SetDragon(_habitat, dragon);
            }
        });
    }

    #region Override Methods

    protected override void GetScripts(GameObject obj)
    {
        base.GetScripts(obj);
        if (obj == null)
            return;
        _habitat = obj.GetComponent<Habitat>();
    }
    #endregion Override Methods

}
