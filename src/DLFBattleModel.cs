/*
 * Mirrors one battle from the shared logic state and keeps it current. Parse applies a full
 * snapshot and gives each dragon its own event setup. It then registers this model with the
 * context event dispatcher under the battle's prefix. From then on HandleContextEvent applies
 * changes to single fields, and Clear removes the registration. AddLogRecords hands out each log
 * record once, using a count of records already seen.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// One battle as the shared logic stores it under "player.battles.&lt;battleLeague|battleTournament&gt;":
/// its dragons (keyed "&lt;player id&gt;$&lt;dragon id&gt;"), the dragons in front, the status and the log.
/// Log records not yet handed out wait in the queue; once the battle player listens, new records
/// go to OnBattleLogChanged instead.
/// </summary>
public class DLFBattleModel : AContextEventHandler
{
    public string BattleType;
    public string mCurPlayerDragon;
    public string mCurEnemyDragon;
    public int TurnsCounter;
    public BattleStatus BattleStatus;
    public Dictionary<string, DLFBattleDragonModel> Dragons = new Dictionary<string, DLFBattleDragonModel>();
    /// <summary>
    /// Keyed by the skill id as text. A new key is parsed into the skill's int id, so a key that is
    /// not a number throws FormatException.
    /// </summary>
    public Dictionary<string, DLFBattleDragonModel.SelectedBattleSkill> super_skills_cooldown = new Dictionary<string, DLFBattleDragonModel.SelectedBattleSkill>();

    public event Action<Pair<string, AJSValue>> OnBattleLogChanged;

    private readonly Queue<Pair<string, AJSValue>> _battleLog = new Queue<Pair<string, AJSValue>>();
    /// <summary>
    /// How many records of the current log have already been handed out. It is reset to 0 by Parse
    /// and by a null log, and AddLogRecords also resets it when the log gets shorter.
    /// </summary>
    private int _logRecordsCount;
    /// <summary>
    /// Null until Parse; Clear uses it to tell whether anything was registered.
    /// </summary>
    private string _storageName;

    public DLFBattleModel(IServiceContainer container) : base(container)
    {
    }

    /// <summary>
    /// Example: a custom_battle gives "player.battles.battleLeague".
    /// </summary>
    private string Prefix { get { return "player.battles." + _storageName; } }

    public void Parse(AJSValue value)
    {
        BattleType = value["battle_type"].AsString;
        // The same split as the shared logic's storage name of a battle type.
        _storageName = BattleType == "custom_battle" || BattleType == "fake_battle" ? "battleLeague" : "battleTournament";
        mCurPlayerDragon = StringOf(value, "cur_player_dragon_id");
        mCurEnemyDragon = StringOf(value, "cur_enemy_dragon_id");
        TurnsCounter = value.HasProperty("turns_counter") ? value["turns_counter"].AsInt : 0;
        // A snapshot without a status is taken as Active.
        BattleStatus = value.HasProperty("status") ? (BattleStatus)value["status"].AsInt : BattleStatus.Active;

        Dragons.Clear();
        if (value.HasProperty("dragons"))
        {
            AJSValue dragons = value["dragons"];
            foreach (string id in dragons.GetPropertyNames())
            {
                DLFBattleDragonModel dragon = DLFBattleDragonModel.Parse(id, dragons[id]);
                dragon.id = id;
                // Each dragon registers handlers for its own part of the state, and Clear undoes
                // them with UnSetupEvents.
                dragon.SetupEvents(id, _storageName, Container);
                Dragons[id] = dragon;
            }
        }

        ParseSuperSkills(value.HasProperty("super_skills_cooldown") ? value["super_skills_cooldown"] : null);

        // The count is reset so the whole log of a fresh snapshot counts as new. Records already
        // waiting in the queue are kept.
        _logRecordsCount = 0;
        if (value.HasProperty("log"))
            AddLogRecords(value["log"]);

        // Registers after the snapshot is applied; later changes under Prefix arrive through
        // HandleContextEvent.
        Use<IContextEventDispatcher>().AddHandler(Prefix, this, true);
    }

    public Dictionary<string, DLFBattleDragonModel> GetAllDragonsInTeam(string dragonId)
    {
        // A team is every dragon whose key has the same player id part. Example: "a$b$7" and
        // "a$b$9" are one team, while "c$1" belongs to another.
        string playerId = PlayerIdOf(dragonId);
        var team = new Dictionary<string, DLFBattleDragonModel>();
        foreach (var pair in Dragons)
        {
            if (PlayerIdOf(pair.Key) == playerId)
                team.Add(pair.Key, pair.Value);
        }
        return team;
    }

    public Queue<Pair<string, AJSValue>> GetBattleLogQueue()
    {
        // Returns the live queue, so dequeuing from it removes records from the model itself.
        return _battleLog;
    }

    public void Clear()
    {
        // Nothing was registered before Parse, so there is nothing to undo.
        if (_storageName == null)
            return;
        Use<IContextEventDispatcher>().RemoveHandler(Prefix, this);
        foreach (DLFBattleDragonModel dragon in Dragons.Values)
            dragon.UnSetupEvents(_storageName);
        OnBattleLogChanged = null;
        _battleLog.Clear();
    }

    public override void HandleContextEvent(string[] splitPropertyName, AJSValue propertyValue)
    {
        // player.battles.<battle>.<field>[.<key>]; the dragons' own fields reach their models.
        if (splitPropertyName.Length < 4 || propertyValue == null)
            return;
        string field = splitPropertyName[3];
        if (splitPropertyName.Length == 4)
        {
            switch (field)
            {
                case "log":
                    AddLogRecords(propertyValue);
                    break;
                case "cur_player_dragon_id":
                    mCurPlayerDragon = propertyValue.IsNull ? null : propertyValue.AsString;
                    break;
                case "cur_enemy_dragon_id":
                    mCurEnemyDragon = propertyValue.IsNull ? null : propertyValue.AsString;
                    break;
                case "status":
                    BattleStatus = (BattleStatus)propertyValue.AsInt;
                    break;
                case "turns_counter":
                    TurnsCounter = propertyValue.AsInt;
                    break;
                case "super_skills_cooldown":
                    // The whole map is rebuilt from the new value.
                    ParseSuperSkills(propertyValue);
                    break;
            }
        }
        else if (splitPropertyName.Length == 5 && field == "super_skills_cooldown")
        {
            // A null value for one skill sets its cooldown to 0; the skill is not removed.
            SetSuperSkillCooldown(splitPropertyName[4], propertyValue.IsNull ? 0 : propertyValue.AsInt);
        }
    }

    /// <summary>
    /// The log is written whole each time; records past the ones already seen are new.
    /// </summary>
    private void AddLogRecords(AJSValue log)
    {
        if (log == null || log.IsNull)
        {
            _logRecordsCount = 0;
            return;
        }
        List<AJSValue> records = log.ToList();
        // A log shorter than the count seen means it was restarted, so every record in it counts
        // as new.
        if (records.Count < _logRecordsCount)
            _logRecordsCount = 0;
        // Example: with 3 records seen and 5 arriving, records 3 and 4 are handed on and the count
        // becomes 5.
        for (int i = _logRecordsCount; i < records.Count; i++)
        {
            AJSValue record = records[i];
            // A record with no data, or with null data, carries null as its value.
            var entry = new Pair<string, AJSValue>(record["type"].AsString, record.HasProperty("data") && !record["data"].IsNull ? record["data"] : null);
            // A subscribed listener gets the record at once; with no listener it waits in the
            // queue.
            if (OnBattleLogChanged != null)
                OnBattleLogChanged(entry);
            else
                _battleLog.Enqueue(entry);
        }
        _logRecordsCount = records.Count;
    }

    private void ParseSuperSkills(AJSValue cooldowns)
    {
        super_skills_cooldown.Clear();
        if (cooldowns == null || cooldowns.IsNull)
            return;
        foreach (string skillId in cooldowns.GetPropertyNames())
            SetSuperSkillCooldown(skillId, cooldowns[skillId].AsInt);
    }

    private void SetSuperSkillCooldown(string skillId, int coolDown)
    {
        DLFBattleDragonModel.SelectedBattleSkill skill;
        if (super_skills_cooldown.TryGetValue(skillId, out skill))
            skill.coolDown = coolDown;
        else
            super_skills_cooldown[skillId] = new DLFBattleDragonModel.SelectedBattleSkill(int.Parse(skillId), coolDown);
    }

    private static string StringOf(AJSValue value, string name)
    {
        return value.HasProperty(name) && !value[name].IsNull ? value[name].AsString : null;
    }

    /// <summary>
    /// "a$b$7" belongs to player "a$b": the dragon id follows the last '$'.
    /// </summary>
    private static string PlayerIdOf(string battleDragonId)
    {
        if (battleDragonId == null)
            return null;
        int index = battleDragonId.LastIndexOf('$');
        // A key without '$' gives an empty player id, so all such keys form one team.
        return index < 0 ? string.Empty : battleDragonId.Substring(0, index);
    }
}
