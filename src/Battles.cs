/*
 * Holds the league and tournament battle models parsed from context values, plus the battle parsed
 * most recently. Parse builds a fresh DLFBattleModel for each non-null value and puts it in the
 * matching slot, while ClearCurrentBattle and Clear release models through DLFBattleModel.Clear.
 */
using Assets.Scripts.GameData.Definitions;

/// <summary>
/// Отображение battles из jsonValue в концепции DLFBattleModel
/// </summary>
public class Battles : IClearable
{
    public DLFBattleModel BattleLeague;
    public DLFBattleModel BattleTournament;
    public DLFBattleModel CurrentBattle;

    private readonly IServiceContainer _container;

    public Battles(IServiceContainer container)
    {
        _container = container;
    }

    public void Parse(string[] splitPropertyName, AJSValue propertyValue)
    {
        // The battle kind is the third path segment; kinds other than battleLeague and
        // battleTournament only ever end up in CurrentBattle.
        string battleType = splitPropertyName[2];
        if (propertyValue.IsNull)
        {
            // удаляем модели, если null
            if (battleType == "battleLeague")
                BattleLeague = null;
            else if (battleType == "battleTournament")
                BattleTournament = null;

            // A null value leaves CurrentBattle untouched, even when it is the model just dropped
            // from its slot.
            return;
        }

        var dlfBattleModel = new DLFBattleModel(_container);
        dlfBattleModel.Parse(propertyValue);

        if (battleType == "battleLeague")
            BattleLeague = dlfBattleModel;
        else if (battleType == "battleTournament")
            BattleTournament = dlfBattleModel;

        // The previous current battle is cleared unless it is still held in BattleLeague or
        // BattleTournament.
        if (CurrentBattle != BattleLeague && CurrentBattle != BattleTournament)
            ClearCurrentBattle();
        // Example: CurrentBattle is the old league model and a new league value arrives; the slot
        // now holds the new model, so the old one matches neither slot and is cleared before being
        // replaced.
        CurrentBattle = dlfBattleModel;
    }

    public void ClearCurrentBattle()
    {
        if (CurrentBattle != null)
            CurrentBattle.Clear();
        CurrentBattle = null;
    }

    public void Clear()
    {
        // League and tournament models are only dropped here, not cleared, unless one of them is
        // also CurrentBattle.
        BattleLeague = null;
        BattleTournament = null;
        ClearCurrentBattle();
    }
}
