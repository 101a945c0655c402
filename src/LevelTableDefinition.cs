/*
 * Parses a JSON array of level entries into a list where index 0 is level 1. Each entry holds xp,
 * a level-up icon, and an optional message and sharing post. The indexer clamps levels outside the
 * list to its first or last entry, and MaxLevel reports one more than the entry count.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelTableDefinition : BaseDefinition
{
    private List<LevelTableInfo> _levelTable;

    public LevelTableDefinition(string typeId, AJSValue hash, IDefGenerator generator)
        : base(typeId, null, generator)
    {
        Parse(hash);
    }

    private void Parse(AJSValue hash)
    {
        _levelTable = new List<LevelTableInfo>();

        var levelTableHash = hash.ToList();
        foreach (var levelHash in levelTableHash)
        {
            // A missing message becomes an empty string, and a missing sharing block leaves
            // StreamOptions null.
            var message = string.Empty;
            if (levelHash.HasProperty("message"))
            {
                message = levelHash["message"].AsString;
            }

            StreamPost options = null;
            if (levelHash.HasProperty("sharing"))
            {
                options = _defGenerator.GenerateDefinition<StreamPost>(string.Empty, levelHash["sharing"]);
            }

            _levelTable.Add(new LevelTableInfo(levelHash["xp"].AsInt, levelHash["level_up_icon"].AsString, message, options));
        }
    }

    /// <summary>
    /// Gets the level table info. Level starts with 1.
    /// </summary>
    public LevelTableInfo this[int level]
    {
        get
        {
            // Example with 10 entries: level 0 returns entry 0 (level 1), level 15 returns entry 9
            // (level 10), and level 4 returns entry 3.
            if (level < 1 || level > _levelTable.Count)
            {
                return _levelTable[Mathf.Clamp(level, 1, _levelTable.Count) - 1];
            }
            return _levelTable[level - 1];
        }
    }

    /// <summary>
    /// Return maximum level of player.
    /// </summary>
    public int MaxLevel
    {
        // With 10 entries MaxLevel is 11. It is 0 only while the list is unassigned.
        get { return _levelTable != null ? _levelTable.Count + 1 : 0; }
    }

    /// <summary>
    /// Read-only data for one level, set once from the config.
    /// </summary>
    public class LevelTableInfo
    {
        public LevelTableInfo(int xp, string iconId, string message, StreamPost streamOptions)
        {
            Experience = xp;
            LevelUpIconId = iconId;
            LevelUpMessage = message;
            StreamOptions = streamOptions;
        }

        public int Experience { get; private set; }

        public string LevelUpIconId { get; private set; }

        public string LevelUpMessage { get; private set; }

        public StreamPost StreamOptions { get; private set; }
    }
}
