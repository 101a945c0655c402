/*
 * Keeps the player's picked battle dragons as an ordered id list plus a map from each id to its
 * wrapper, and rebuilds the bound team list in pick order after every change. RecreateDragons
 * seeds the picks from the saved team, Add/RemoveDragonFromList edit them, and AcceptTeam writes
 * the dragons back in the same order. The filtered list is separate and is recomputed from
 * FilterIndex only by UpdateFilterIndex.
 */
using System.Collections.Generic;
using System.Linq;
using Scripts.Common.Helpers;
using Scripts.Gui.Dialog.Wrappers;

namespace Assets.Scripts.GameData.ViewModels
{
    /// <summary>
    /// The battle team dialog: the player's battle dragons under the element filter, and the team
    /// being picked (up to dlf_common.max_battle_team_size, the first one leading) until it is
    /// accepted as the player's battle_team.
    /// </summary>
    public class DLFDialogSelectDragonsTeamViewModel : ViewModelBase
    {
        /// <summary>
        /// Pick order lives here; every id in it must have an entry in _teamDragons, which
        /// UpdateTeam and AcceptTeam index without checking.
        /// </summary>
        private readonly List<int> _selectedDragonIds = new List<int>();
        // The slots keep a dragon while the same object stays in the team.
        private readonly Dictionary<int, DragonModelData3> _teamDragons = new Dictionary<int, DragonModelData3>();

        public DLFDialogSelectDragonsTeamViewModel(Container container, IViewModelFactory factory)
            : base(container, factory)
        {
            // Both lists start empty so bindings never see null before RecreateDragons or
            // UpdateFilterIndex runs.
            DragonsViewModels = new List<DragonModelData3>();
            FilteredDragons = new IDragonElementData[0];
        }

        public DragonPreviewCamera RenderTextureCamera
        {
            get
            {
                return Use<IScreenMapServices>().DragonPreviewCamera;
            }
        }

        /// <summary>
        /// Element mask of the list; 0 shows every element.
        /// </summary>
        public int FilterIndex { get; set; }

        public IList<int> SelectedDragonIds
        {
            get { return _selectedDragonIds; }
        }

        public IList<DragonModelData3> DragonsViewModels { get; private set; }

        public IDragonElementData[] FilteredDragons { get; private set; }

        public bool IsApplyEnabled
        {
            get { return _selectedDragonIds.Count > 0; }
        }

        /// <summary>
        /// Starts from the player's current team.
        /// </summary>
        public void RecreateDragons()
        {
            _selectedDragonIds.Clear();
            _teamDragons.Clear();
            // Saved ids pass the same checks as manual picks, so duplicates, ids past the size
            // limit and ids without a dragon model are dropped.
            foreach (int id in Use<IDataCenter>().PlayerModel.BattleTeam)
                AddDragonToList(id);
            // Needed when the saved team is empty, since no add then raises the change
            // notifications.
            UpdateTeam();
        }

        public void UpdateFilterIndex()
        {
            // Set FilterIndex before calling; the battle filter takes the level requirement from
            // the common definitions.
            var filter = new BattleFilter(Use<IDataCenter>().Definitions.DLFCommonDefinition.DragonLevelForBattleRequire);
            FilteredDragons = Use<IDragonFiltrationHelper>().GetFilteredDragonDatasList(FilterIndex, true, filter).ToArray();
            PropertyChanged(() => FilteredDragons);
        }

        public void AddDragonToList(int dragonId)
        {
            // A full team ignores further adds silently: with a limit of 3 and 3 picked, a fourth
            // id changes nothing.
            if (_selectedDragonIds.Contains(dragonId) || _selectedDragonIds.Count >= Use<IDataCenter>().Definitions.DLFCommonDefinition.MaxBattleTeamSize)
                return;
            var dragon = Use<IDataCenter>().ModelsPool.GetObjectModel(dragonId) as DragonObjectModel;
            if (dragon == null)
                return;
            _selectedDragonIds.Add(dragonId);
            _teamDragons[dragonId] = new DragonModelData3(dragon);
            UpdateTeam();
        }

        public void RemoveDragonFromList(int dragonId)
        {
            // An id that was never picked returns here without raising notifications.
            if (!_selectedDragonIds.Remove(dragonId))
                return;
            _teamDragons.Remove(dragonId);
            UpdateTeam();
        }

        public void AcceptTeam()
        {
            // The saved team follows pick order.
            Use<IDataCenter>().PlayerModel.UpdateBattleTeam(_selectedDragonIds.Select(id => _teamDragons[id].Dragon).ToArray());
        }

        private void UpdateTeam()
        {
            // A new list replaces the property on each change.
            DragonsViewModels = _selectedDragonIds.Select(id => _teamDragons[id]).ToList();
            PropertyChanged(() => DragonsViewModels);
            PropertyChanged(() => IsApplyEnabled);
        }
    }
}
