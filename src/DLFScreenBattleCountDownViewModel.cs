/// <summary>
/// Supplies the countdown screen's data. The label is visible only when the last battle type is
/// "tournament_battle_forced", and the text is then the tournament power-attack modifier expressed
/// as a percent above 1.
/// </summary>
public class DLFScreenBattleCountDownViewModel : ViewModelBase
{
    public DLFScreenBattleCountDownViewModel(IServiceContainer container, IViewModelFactory factory) :base(container, factory)
    {
    }
    
    public bool IsLabelVisible
    {
        get
        {
            var gmService = Use<IGameStateService>();
            return gmService.LastBattleType == "tournament_battle_forced";
        }
    }

    public string Text
    {
        get
        {
            if (IsLabelVisible)
            {
                CustomLogger.LogDebug("Awake COUNTDOWN",string.Empty);
                // A modifier of 1.25 gives 0.25, which becomes "25". The invariant culture keeps a
                // "." separator for any fractional result.
                var value = Use<IDataCenter>().PlayerModel.Tournament.Config.PowerAttackModificator - 1f;
                return (value * 100).ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            // An empty string is returned whenever the label is hidden.
            return string.Empty;
        }
    }
}
