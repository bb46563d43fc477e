using UnityEngine;

/// <summary>
/// The leaderboards, one per level, through Unity's Social API.
/// </summary>
public static class GameCenter {

    public static void ReportScore(int score, int level) {
        Social.ReportScore(score, "level" + level, success => {
            Debug.Log("Score " + score + " reported for level " + level + ": " + success);
        });
    }

    public static void ShowLeaderboardUI() {
        Social.ShowLeaderboardUI();
    }
}
