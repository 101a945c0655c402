using System;
using System.Collections.Generic;

/// <summary>
/// The player's league (player.league): its stage, start time and the opponents of the stage.
/// The shared logic writes the league field by field; time_stamp is written last on every update
/// (DLFUpdateLeague and the league_stage service), which raises OnLeagueUpdated.
/// </summary>
public class DLFLeagueModel : AContextEventHandler
{
    public event Action OnLeagueUpdated;
    public event Action<int, int> StageChanged;

    public DLFLeagueModel(IServiceContainer container) : base(container)
    {
        Enemies = new List<DLFEnemyModel>();
    }

    public int Stage { get; private set; }
    public int Status { get; private set; }
    public double StartTime { get; private set; }
    public double ExpiresDate { get; private set; }
    public List<DLFEnemyModel> Enemies { get; private set; }

    /// <summary>
    /// The team of an old league save (player_first_dragon_id, the leader at place 0); null when the
    /// team is the player's battle_team, as the shared logic now keeps it.
    /// </summary>
    public Dictionary<int, int> SelectedDragonsIds { get; private set; }

    public void Parse(AJSValue league)
    {
        if (league == null || league.IsNull)
            return;
        foreach (string field in league.GetPropertyNames())
            SetField(field, league[field]);
        if (OnLeagueUpdated != null)
            OnLeagueUpdated();
    }

    public List<DLFEnemyModel> GetDefeated()
    {
        return Enemies.FindAll(e => e.Status == DLFEnemyModel.DLFEnemyStatus.DEFEATED);
    }

    public override void HandleContextEvent(string[] splitPropertyName, AJSValue propertyValue)
    {
        // The whole league (two parts) is parsed by the player model.
        if (splitPropertyName.Length < 3 || propertyValue == null)
            return;
        string field = splitPropertyName[2];
        if (splitPropertyName.Length == 3)
        {
            SetField(field, propertyValue);
            if (field == "time_stamp" && OnLeagueUpdated != null)
                OnLeagueUpdated();
        }
        else if (field == "enemies")
        {
            // player.league.enemies.<id>[.status]
            string id = splitPropertyName[3];
            if (splitPropertyName.Length == 4)
                SetEnemy(id, propertyValue);
            else if (splitPropertyName.Length == 5 && splitPropertyName[4] == "status" && !propertyValue.IsNull)
            {
                DLFEnemyModel enemy = Enemies.Find(e => e.PlayerID.HybridId == id);
                if (enemy != null)
                    enemy.Status = (DLFEnemyModel.DLFEnemyStatus)propertyValue.AsInt;
            }
        }
    }

    private void SetField(string field, AJSValue value)
    {
        bool isNull = value.IsNull;
        switch (field)
        {
            case "stage":
                int oldStage = Stage;
                Stage = isNull ? 0 : value.AsInt;
                if (oldStage != Stage && StageChanged != null)
                    StageChanged(oldStage, Stage);
                break;
            case "status":
                Status = isNull ? 0 : value.AsInt;
                break;
            case "start_time":
                StartTime = isNull ? 0 : value.AsNumber;
                break;
            case "expires_date":
                ExpiresDate = isNull ? 0 : value.AsNumber;
                break;
            case "enemies":
                Enemies = new List<DLFEnemyModel>();
                if (!isNull)
                {
                    foreach (string id in value.GetPropertyNames())
                        Enemies.Add(DLFEnemyModel.Parse(id, value[id]));
                }
                break;
            case "player_first_dragon_id":
                SelectedDragonsIds = isNull ? null : new Dictionary<int, int> { { 0, value.IsString ? int.Parse(value.AsString) : value.AsInt } };
                break;
        }
    }

    private void SetEnemy(string id, AJSValue value)
    {
        Enemies.RemoveAll(e => e.PlayerID.HybridId == id);
        if (!value.IsNull)
            Enemies.Add(DLFEnemyModel.Parse(id, value));
    }
}
