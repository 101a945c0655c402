using System.Collections.Generic;

public class GameAction
{
    // params needed for client logic
    public string Hash; // short hash
    public string LongHash; // for commands results
    public string Name; // name for executor
    public bool ImmediateCommand; // then need execute immediately
    public bool SharedCommand; // need execute in guild roster
    public Dictionary<string, object> Params; // params for executor

    /// <summary>
    /// Builds one dictionary per action with "name", "params" and "hash" keys; a null sequence
    /// gives an empty list rather than null. Params is referenced as is, not copied.
    /// </summary>
    public static List<Dictionary<string, object>> CreateBatchObject(IEnumerable<GameAction> actions,
        bool useShortHash)
    {
        var result = new List<Dictionary<string, object>>();
        if (actions == null)
            return result;
        foreach (var o in actions)
        {
            var dic = new Dictionary<string, object>
            {
                {"name", o.Name},
                {"params", o.Params},
                {"hash", useShortHash ? o.Hash : o.LongHash}
            };
            result.Add(dic);
        }
        return result;
    }
}
