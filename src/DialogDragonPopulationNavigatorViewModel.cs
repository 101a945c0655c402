/*
 * Builds the dragon list for the population navigator and moves the game to a chosen dragon.
 * Setting DragonDef rebuilds DragonList from every dragon model in the pool with that TypeId,
 * wrapped as element data and sorted by the shared population sort. GotoDragon then prepares the
 * camera or screen and selects the dragon's current location.
 */
using System.Collections.Generic;
using System.Linq;
using Scripts.Gui.Dialog.Wrappers;

public class DialogDragonPopulationNavigatorViewModel : ViewModelBase
{
        private DragonDefinition _dragonDef;

        public DialogDragonPopulationNavigatorViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
        {
        }

        public DragonDefinition DragonDef
        {
            get
            {
                return _dragonDef;
            }

            set
            {
                _dragonDef = value;
                UpdateDragonList();
            }
        }

        public List<IDragonElementData> DragonList { get; private set; }

        private void UpdateDragonList()
        {
            DragonList = Use<IDataCenter>().ModelsPool.Dragons
                .Where(dragon => dragon.TypeId == DragonDef.TypeId)
                .Select(p => new DragonElementFromModel(p, null, null))
                .Cast<IDragonElementData>()
                .ToList();

            DragonList.Sort(DragonElementSortingHelper.DragonPopulationSort);
        }

        public void GotoDragon(IDragonElementData dragon)
        {
            // A dragon at its home location gets a quest hint keyed by its id, and camera
            // collision is disabled before selection. Otherwise an open dragon screen is closed
            // first.
            if (IsDragonInHabitat(dragon))
            {
                var questHintAction = Use<IQuestHintAction>();
                questHintAction.Params = new Dictionary<string, object>();
                questHintAction.Params["dragonId"] = dragon.Id;
                questHintAction.NeedQuestHint = true;
                Use<IGameCamera>().CameraCollisionDisabler.Disable();
            }
            else if (Use<GuiManager>().Screen.Current is ScreenDragonMediator)
            {
                Use<GuiManager>().Screen.Current.Close();
            }

            Use<INavigationService>().SelectObject( dragon.CurrentLocationId, string.Empty);
        }

    private bool IsDragonInHabitat(IDragonElementData dragon)
    {
        // Equal home and current location ids count as the dragon being in its habitat.
        return dragon.LocationId == dragon.CurrentLocationId;
    }
}
