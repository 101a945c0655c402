// Stand-in for Amazon GameCircle (plugin not available): the service is ready at once, the local test user is
// signed in, and scores and achievement progress are accepted and logged.
using System;
using UnityEngine;

public class AGSRequestResponse
{
    public string error { get; internal set; }

    public bool IsError()
    {
        return !string.IsNullOrEmpty(error);
    }
}

public class AGSSubmitScoreResponse : AGSRequestResponse
{
    public string leaderboardId { get; internal set; }
    public long scoreValue { get; internal set; }

    public override string ToString()
    {
        return string.Format("AGSSubmitScoreResponse leaderboardId: {0}, score: {1}, error: {2}", leaderboardId, scoreValue, error);
    }
}

public class AGSUpdateAchievementResponse : AGSRequestResponse
{
    public string achievementId { get; internal set; }

    public override string ToString()
    {
        return string.Format("AGSUpdateAchievementResponse achievementId: {0}, error: {1}", achievementId, error);
    }
}

public static class GameCircleManager
{
    internal static bool Instantiated { get; private set; }

    /// <summary>Sets up the receiver of GameCircle callbacks; AGSClient.Init needs it.</summary>
    public static void Instantiate()
    {
        Instantiated = true;
    }
}

public static class AGSClient
{
    static bool ready;

    public static event Action ServiceReadyEvent;
    public static event Action<string> ServiceNotReadyEvent;

    public static void Init(bool supportsLeaderboards, bool supportsAchievements, bool supportsWhispersync)
    {
        if (!GameCircleManager.Instantiated)
        {
            if (ServiceNotReadyEvent != null) ServiceNotReadyEvent("GameCircleManager.Instantiate() has not been called");
            return;
        }
        // The service is ready at once and ServiceReadyEvent fires inside Init, whereas GameCircle
        // answers later; the leaderboard, achievement and Whispersync flags are ignored.
        ready = true;
        Debug.Log("GameCircle: ready (local stand-in), player " + com.amazon.device.iap.cpt.TestUser.Id);
        if (ServiceReadyEvent != null) ServiceReadyEvent();
    }

    public static bool IsServiceReady()
    {
        return ready;
    }

    /// <summary>
    /// Does nothing in this stub.
    /// </summary>
    public static void SetPopUpEnabled(bool enabled)
    {
    }

    public static void ShowGameCircleOverlay()
    {
        Debug.Log("GameCircle: no overlay in the local stand-in");
    }
}

public static class AGSPlayerClient
{
    public static bool IsSignedIn()
    {
        return AGSClient.IsServiceReady();
    }
}

public static class AGSLeaderboardsClient
{
    public static event Action<AGSSubmitScoreResponse> SubmitScoreCompleted;

    /// <summary>
    /// Scores are only logged and not stored anywhere, and the response arrives before SubmitScore
    /// returns.
    /// </summary>
    public static void SubmitScore(string leaderboardId, long score)
    {
        var response = new AGSSubmitScoreResponse { leaderboardId = leaderboardId, scoreValue = score };
        if (!AGSPlayerClient.IsSignedIn())
        {
            response.error = "Not signed in";
        }
        else
        {
            Debug.Log("GameCircle: score " + score + " submitted to leaderboard " + leaderboardId);
        }
        if (SubmitScoreCompleted != null) SubmitScoreCompleted(response);
    }
}

public static class AGSAchievementsClient
{
    public static event Action<AGSUpdateAchievementResponse> UpdateAchievementCompleted;

    public static void UpdateAchievementProgress(string achievementId, float progress)
    {
        var response = new AGSUpdateAchievementResponse { achievementId = achievementId };
        if (!AGSPlayerClient.IsSignedIn())
        {
            response.error = "Not signed in";
        }
        else
        {
            Debug.Log("GameCircle: achievement " + achievementId + " progress " + progress);
        }
        if (UpdateAchievementCompleted != null) UpdateAchievementCompleted(response);
    }
}
