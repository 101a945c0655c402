/*
 * Holds the static registry of senders and the per-process session values. LogEvent hands an event
 * to every registered sender whose IsMatchToType accepts the type, through CheckAndSendUserEvent.
 * LogGameCurrencyEvent splits a currency amount into up to two such events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using UnityEngine;

public static class UserEventLog
{
    private static string mSU = null;

    public static string SU
    {
        get
        {
            // Created once, on first read: the MD5 of a random double's text, cut to its first 8
            // hex characters.
            if (mSU == null)
            {
                using (MD5 md5 = MD5.Create())
                {
                    System.Random rand = new System.Random();
                    var currentTime = rand.NextDouble().ToString();
                    mSU = UserEventRequest.GetMd5Hash(md5, currentTime).Substring(0, 8);
                }
            }
            return mSU;
        }
    }

    static UserEventLog()
    {
        mSenders = new List<UserEventRequest>();

        // Masking keeps the low 31 bits, and Next(int.MaxValue) is below int.MaxValue, so the XOR
        // of two non-negative values is never negative.
        var ticksInt32 = (int)(DateTime.Now.Ticks & 0x7FFFFFFF);

        int randForId = new System.Random().Next(int.MaxValue);

        SessionId = randForId ^ ticksInt32;
    }
        
    private static readonly List<UserEventRequest> mSenders;

    public static DateTime StartupTime { get; private set; }

    public static IPlayerModel Player { get; set; }

    public static int SessionId { get; private set; }

    public static void SetStartupTime(DateTime _time)
    {
        StartupTime = _time;
    }

    public static void AddUserLogSender(UserEventRequest _sender)
    {
        mSenders.Add(_sender);
    }

    public static void LogEvent(UserEventType evtType, float? value = null, params object[] params_)
    {
        LogEvent(evtType, null, value, params_);
    }

    public static void LogEvent(UserEventType evtType, string _data, float? _value = null, params object[] _params)
    {
        IEnumerable<UserEventRequest> eventRequests = mSenders.Where(a => a.IsMatchToType(evtType));
        foreach (var i in eventRequests)
            i.CheckAndSendUserEvent(evtType, _data, _value, _params);
    }

    public static void LogGameCurrencyEvent(UserEventType _evtType, GameCurrency _value, params string[] _params)
    {
        long balance = GameCurrencyResources.GameCurrencyTools.GetRealBalane(_value);
        // A zero balance sends nothing. A non-zero balance sends the caller's params with
        // real_balance or game_balance appended as the last element.
        if (balance != 0)
            LogEvent(_evtType, balance, AddToArray(_params, SubEventType.real_balance.ToString()));

        balance = GameCurrencyResources.GameCurrencyTools.GetGameBalane(_value);
        if (balance != 0)
            LogEvent(_evtType, balance, AddToArray(_params, SubEventType.game_balance.ToString()));
    }

    /// <summary>
    /// The returned string[] reaches LogEvent's params object[] as the array itself, not wrapped in
    /// a new one-element array.
    /// </summary>
    private static T[] AddToArray<T>(T[] _source, params T[] _params)
    {
        T[] tmp = new T[_source.Length + _params.Length];
        _source.CopyTo(tmp,             0);
        _params.CopyTo(tmp, _source.Length);
        return tmp;
    }

    private enum SubEventType
    {
        real_balance,
        game_balance
    }
}
