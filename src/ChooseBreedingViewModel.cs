/*
 * Exposes progress and state for two breeding caves. The first is the model with type id
 * breeding_cave. The desert one is either a breeding place or, if none exists, an obstacle ruin
 * whose map item type is breed. While a cave still has time left, the constructor subscribes a
 * 500-interval timer. Each tick raises a property change for that cave's progress and releases the
 * timer once no time remains.
 */
using System;
using Assets.Scripts.GameData.ViewModels;
using Assets.Scripts.Gui.CrossPromo; 
using System.Linq;
using UnityEngine;

public class ChooseBreedingViewModel : ViewModelBase {
    public ChooseBreedingViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory) {
        var maun = FirstBredingCaveModel;
        var desert = DesertBredingCaveModel;
        
        // No timer is started when a cave has 1 ms or less left, so an idle cave never ticks.
        if(maun.TimeToNextState.TotalMilliseconds > 1)
            Use<ITimersService>().Subscribe(500, UpdateFirstTimer);

        // The desert cave may be missing, so its timer is only considered when a model is found.
        if (desert != null) {
            if (desert.TimeToNextState.TotalMilliseconds > 1)
                Use<ITimersService>().Subscribe(500, UpdateSecondTimer);
        }
    }

    private void UpdateSecondTimer() {
        var model = DesertBredingCaveModel;
        
        // Once remaining time falls below this tiny positive threshold, meaning zero or negative,
        // the timer releases itself. The property change below is still raised on that last tick.
        if (model.TimeToNextState.TotalMilliseconds < 2.2250738585072014E-308)
            Use<ITimersService>().TryRelease(this, UpdateSecondTimer);

        PropertyChanged(() => DesertCaveProgress);
    }

    private void UpdateFirstTimer() {
        var model = FirstBredingCaveModel;
        
        if (model.TimeToNextState.TotalMilliseconds < 2.2250738585072014E-308)
            Use<ITimersService>().TryRelease(this, UpdateFirstTimer);

        PropertyChanged(() => FirstCaveProgress);
    }

    private BreedingPlaceMapObjectModel FirstBredingCaveModel {
        get { 
            var model = Use<IDataCenter>().ModelsPool.GetObjects<BreedingPlaceMapObjectModel>().FirstOrDefault(a => a.TypeId == "breeding_cave");
            return model;
        }
    }

    /// <summary>
    /// The fallback ruin lets callers tell an uncleared desert cave apart from a missing one;
    /// DesertState relies on which model type comes back.
    /// </summary>
    private IMapObjectModel DesertBredingCaveModel {
        get {
            IMapObjectModel model = Use<IDataCenter>().ModelsPool.GetObjects<BreedingPlaceMapObjectModel>().FirstOrDefault(a=>a.TypeId == "breeding_cave_desert");
            if (model == null) {
                IMapObjectModel ruin = Use<IDataCenter>().ModelsPool.GetObjects<DragonObstacleMapObjectModel>().FirstOrDefault(a=>a.Definition.IsRuin && a.Definition.MapItemType == "breed");
                model = ruin;
            }
            return model;
        }
    }

    public ProgressBarData FirstCaveProgress {
        get {
            return CalculateProgressData(FirstBredingCaveModel);
        }
    }

    public ProgressBarData DesertCaveProgress {
        get {
            var model = DesertBredingCaveModel;

            if (model == null) {
                return null;
            }
            
            return CalculateProgressData(model);
        }
    }

    /// <summary>
    /// Returns null when no time remains, so a finished cave shows no bar. Otherwise progress is
    /// elapsed time over the whole state span. Example: start 100, expiry 400, now 250 gives total
    /// 300, spent 150 and progress 0.5. The label is the remaining time in milliseconds, converted
    /// by ToolHelper.
    /// </summary>
    private ProgressBarData CalculateProgressData(IMapObjectModel model) {
        var delta = model.TimeToNextState;

        if (delta.TotalMilliseconds < 2.2250738585072014E-308) {
            return null;
        }

        var cur = Use<ITimeProvider>().GetTime();
        var total = model.StateExpiresDate - model.StateStartDate;
        var spent = cur - model.StateStartDate;
        
        var data = new ProgressBarData {
            LabelText = ToolHelper.StringifyTime(Convert.ToInt64(model.TimeToNextState.TotalMilliseconds)),
            Progress = (float)spent / total

        };

        return data;
    }

    /// <summary>
    /// Busy and ReadyToGo give null because an existing cave needs no explanatory text. Any other
    /// state throws.
    /// </summary>
    public string NoLabelText {
        get {
            switch (DesertState) {
                    case BreedingState.NoIsland : 
                        return "no_desert_island";
                    case BreedingState.NotCleaned :
                        return "desert_cave_not_build";
                    case BreedingState.Busy :
                        return null;
                    case BreedingState.ReadyToGo : 
                        return null;
                    default :
                        throw new ArgumentOutOfRangeException();
            }
        }
    }
    
    public BreedingState FisrstState {
        get {
            // State id 2 counts as ready, and every other id counts as busy.
            return FirstBredingCaveModel.StateId == 2 ? BreedingState.ReadyToGo : BreedingState.Busy;
        }
    }

    /// <summary>
    /// Maps the model to a state: null gives NoIsland, a breeding place gives ReadyToGo or Busy by
    /// state id, and a ruin obstacle gives NotCleaned. Any other model type throws.
    /// </summary>
    public BreedingState DesertState {
        get {
            var model = DesertBredingCaveModel;
            
            if (model == null) {
                return BreedingState.NoIsland;
            }

            if (model is BreedingPlaceMapObjectModel) {
                return DesertBredingCaveModel.StateId == 2 ? BreedingState.ReadyToGo : BreedingState.Busy;
            }

            if (model is DragonObstacleMapObjectModel) {
                return BreedingState.NotCleaned;
            }

            throw new ArgumentException("invalid desert cave");
        }
    }

    public int? FirstCaveId {
        get { 
            return FirstBredingCaveModel.ItemId;
        }
    }

    public string DesertIsleType {
        get {
            return "a2_island1";
        }
    }

    public int? DesertCaveID {
        get { 
            return DesertBredingCaveModel.ItemId;
        }
    }
}

public class ProgressBarData {
    public string LabelText { get; set; }
    public float Progress { get; set; }
}
