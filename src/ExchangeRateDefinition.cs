using UnityEngine;

/// <summary>
/// Definition of exchange between game and real balance.
/// </summary>
public class ExchangeRateDefinition : BaseDefinition
{
    private const string REAL_BALANCE_RATE_PROPERTY_NAME = "real_balance_rate";
    private const string GAME_BALANCE_PROPERTY_NAME = "game_balance";

    /// <summary>
    /// Starts empty so the field is never null when the config lacks the rate property.
    /// </summary>
    private ExchangeRate[] _realBalanceExchangeTable = new ExchangeRate[0];

    public ExchangeRateDefinition(string typeId, AJSValue hash, IDefGenerator generator) : base(typeId, hash, generator)
    {
        Parse(hash);
    }

    private void Parse(AJSValue hash)
    {
        // A missing property keeps the empty table; lookups on an empty table then fail.
        _realBalanceExchangeTable = GetExchangeTable(hash, REAL_BALANCE_RATE_PROPERTY_NAME) ?? _realBalanceExchangeTable;
    }

    private ExchangeRate[] GetExchangeTable(AJSValue hash, string propertyName)
    {
        if (!hash.HasProperty(propertyName))
        {
            return null;
        }

        var rateHash = hash[propertyName];
        var table = new System.Collections.Generic.List<ExchangeRate>();
        foreach (var rateEl in rateHash.ToList())
        {
            // game_balance defaults to 1 when absent, which also keeps the later division from
            // being by zero for that entry.
            var gameExchangeRate = rateEl.HasProperty(GAME_BALANCE_PROPERTY_NAME) ? rateEl[GAME_BALANCE_PROPERTY_NAME].AsInt : 1;
            table.Add(new ExchangeRate(gameExchangeRate));
        }

        return table.ToArray();
    }

    public ExchangeRate GetRealBalanceExchangeRate(int level)
    {
        return GetExchangeRateFromTable(_realBalanceExchangeTable, level);
    }

    private ExchangeRate GetExchangeRateFromTable(ExchangeRate[] table, int level)
    {
        // Levels above the table length reuse the last entry. Level 0 or below gives a negative
        // index and throws, as does an empty table.
        return table[Mathf.Min(level, table.Length) - 1];
    }

    /// <summary>
    /// Get exchanged value for real money for game balance.
    /// </summary>
    /// <param name="gameBalance">Game balance.</param>
    /// <param name="level">Player level.</param>
    /// <returns>Exchanged value for real money for game balance.</returns>
    public int GetRealBalanceExchangeResult(long gameBalance, int level)
    {
        var rate = GetRealBalanceExchangeRate(level);
        // Rounds up, so any remainder costs a whole real unit. Example: a balance of 250 at rate
        // 100 gives 3. A rate of 0 from the config gives infinity.
        return Mathf.CeilToInt((float)gameBalance / rate.GameBalance);
    }

    /// <summary>
    /// Describes the number of game units to exchange per real money asset.
    /// </summary>
    public struct ExchangeRate
    {
        public ExchangeRate(int gameBalance) : this()
        {
            GameBalance = gameBalance;
        }

        public int GameBalance { get; private set; }
    }
}
