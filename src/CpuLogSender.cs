/*
 * Sends a snapshot of player statistics for the cpu_data_garsatia event to the "cpu/" endpoint.
 * Level, experience, balances and food come from UserEventLog.Player. Friend counts come from the
 * social user and the map token total from the data center. The rest come from the caller's
 * params. All of them are packed into one JSON object sent under data, next to the user and
 * session ids.
 */
using System;
using System.Linq;
using Garsatia.SocialManagement;
using Guilds.Models;
using UnityEngine;

public class CpuLogSender : UserEventRequest
{
    public CpuLogSender(IServiceContainer container)
        : base(container)
    {
        EndPoint = EndPoint + "cpu/";
    }

    protected override void SendUserEvent(UserEventType evtType, string data, float? value = null, params string[] @params)
    {
        // Only cpu_data_garsatia is sent, and only while the player is on the home map.
        if (evtType != UserEventType.cpu_data_garsatia)
            return;

        var state = _container.Use<ISocialManager>().MapState;
        if (state != MapSocialState.LOCAL_MAP)
            return;

        var userId = GetUserId();
        // Param positions: 0 habs, 1 dragons, 2 esnc, 4 islands, 5 armors, 6 amulets, 7 token, and
        // position 3 is sent apart as user_id. So fewer than eight params throws, and non-numeric
        // text at a parsed position throws from int.Parse. Player fields become 0 when no player
        // is set. Doubled braces print as literal braces in string.Format.
        var jdata =
                        string.Format(
                                "{{\"lvl\":{0},\"xp\":{1},\"coins\":{2},\"bucks\":{3},\"food\":{4},\"f\":{5},\"af\":{6},\"habs\":{7},\"dragons\":{8},\"esnc\":{9},\"islands\":{10},\"armors\":{11},\"amulets\":{12},\"token\":{13},\"decor_token\":{14}}}"
                            , UserEventLog.Player == null ? 0 : UserEventLog.Player.Level
                            , UserEventLog.Player == null ? 0 : UserEventLog.Player.TotalExp
                            , UserEventLog.Player == null ? 0 : UserEventLog.Player.GameBalance
                            , UserEventLog.Player == null ? 0 : UserEventLog.Player.RealBalance
                            , UserEventLog.Player == null ? 0 : UserEventLog.Player.Food
                            , _container.Use<ISocialUser>().Friends.Count
                            , _container.Use<ISocialUser>().Friends.Count(_kvp => _kvp.Value.IsPlayingGame)
                            , int.Parse(@params[0])
                            , int.Parse(@params[1])
                            , int.Parse(@params[2])
                            , @params[4]
                            , int.Parse(@params[5])
                            , int.Parse(@params[6])
                            , int.Parse(@params[7])
                            , _container.Use<IDataCenter>().Tokens.TotalMapTokens
                        );

        Parameters.Clear();
        Parameters.Add("s", userId);
        Parameters.Add("sid", UserEventLog.SessionId.ToString());
        Parameters.Add("user_id", @params[3]);
        Parameters.Add("data", jdata);

        SendRequest();
    }
}
