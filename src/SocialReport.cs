/*
 * Pushes the player's saved progress to the platform's social service. Start acts only when the
 * local user is signed in: it posts the profile score to one leaderboard, then checks score, games
 * played and enemies killed against fixed thresholds. Each threshold reached is reported as
 * complete. Reports are sent on every call without tracking what was already sent, and their
 * results are only logged.
 */
using UnityEngine;
using System;

public class SocialReport : ScriptableObject {
	
	private const string LEADER_BORAD_ID = "LEADERBOARD_ID_PLACEHOLDER";
    // cac achivements theo Distance
    private const string ACHIVEMENT_ID_D100 = "stickman.achivement.distance100";
    private const string ACHIVEMENT_ID_D300 = "stickman.achivement.distance300";
    private const string ACHIVEMENT_ID_D500 = "stickman.achivement.distance500";
    // cac achivements theo so lan choi
    private const string ACHIVEMENT_ID_P10 = "stickman.achivement.play10";
    private const string ACHIVEMENT_ID_P30 = "stickman.achivement.play30";
    private const string ACHIVEMENT_ID_P50 = "stickman.achivement.play50";
    private const string ACHIVEMENT_ID_P100 = "stickman.achivement.play100";
    // cac achivements theo so lan giet enemy
    private const string ACHIVEMENT_ID_K100 = "stickman.achivement.kill100";
    private const string ACHIVEMENT_ID_K300 = "stickman.achivement.kill300";
    private const string ACHIVEMENT_ID_K500 = "stickman.achivement.kill500";
    /// <summary>
    /// Progress value passed for every achievement; 100 marks it fully done.
    /// </summary>
    private double complete = 100;
    /// <summary>
    /// Reports the leaderboard score and the achievements; nothing is sent unless the local user is
    /// already signed in.
    /// </summary>
    public void Start() {
		if (Social.localUser.authenticated) {
            ReportToLeaderboard();
            ReportToAchivements();
        }
    }

	private void ReportToLeaderboard() {
        // Cast to long because the leaderboard call takes a long score.
        long score = (long)SaveManager.MyProfile.Score;
        ReportScore(score, LEADER_BORAD_ID);
    }

    private void ReportToAchivements() {
        ReportDistance();
        ReportCountGamePlay();
        ReportCountEnemyKilled();
    }

    private void ReportDistance() {
        // Thresholds are tested separately, so a score of 350 reports the 100 and 300 achievements
        // but not 500; the cast to int drops any fraction.
        int score = (int)SaveManager.MyProfile.Score;
        if (score >= 100) {
            ReportAchievement(ACHIVEMENT_ID_D100, complete);
        }
        if(score >= 300) {
            ReportAchievement(ACHIVEMENT_ID_D300, complete);
        }
        if(score >= 500) {
            ReportAchievement(ACHIVEMENT_ID_D500, complete);
        }
    }

    private void ReportCountGamePlay() {
        // The play count comes from GameManager, not from the saved profile.
        int count = GameManager.Instance.CountGamePlay;
        if (count >= 10) {
            ReportAchievement(ACHIVEMENT_ID_P10, complete);
        }
        if (count >= 30) {
            ReportAchievement(ACHIVEMENT_ID_P30, complete);
        }
        if (count >= 50) {
            ReportAchievement(ACHIVEMENT_ID_P50, complete);
        }
        if (count >= 100) {
            ReportAchievement(ACHIVEMENT_ID_P100, complete);
        }
    }

    private void ReportCountEnemyKilled() {
        // Kill thresholds work the same way: 500 kills reports all three.
        int count = (int)SaveManager.MyProfile.CountKilledEnemy;
        if (count >= 100) {
            ReportAchievement(ACHIVEMENT_ID_K100, complete);
        }
        if (count >= 300) {
            ReportAchievement(ACHIVEMENT_ID_K300, complete);
        }
        if (count >= 500) {
            ReportAchievement(ACHIVEMENT_ID_K500, complete);
        }
    }

    private void ReportScore(long score, string leaderboardID) {
        Debug.Log("Reporting score " + score + " on leaderboard " + leaderboardID);
        // The callback runs later, once the service replies; the success flag is only logged.
        Social.ReportScore(score, leaderboardID, success => {
            Debug.Log(success ? "Reported score successfully" : "Failed to report score");
        });
    }

    private void ReportAchievement(string achievementId, double progress) {
        // Same pattern as ReportScore: nothing waits on the result, and the achievement id is
        // logged whether it succeeds or fails.
        Social.ReportProgress(achievementId, progress, result =>
        {
            Debug.Log(result
                          ? string.Format("Successfully reported achievement {0}", achievementId)
                          : string.Format("Failed to report achievement {0}", achievementId));
        });
    }
}
