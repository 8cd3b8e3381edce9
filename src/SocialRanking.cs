/*
 * Shows the platform leaderboard, first trying to sign in when needed; loaded scores are only
 * written to the log.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms.Impl;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class SocialRanking : MonoBehaviour {
	
	// replace below leaderboard ID with the one that you specified in iTunes connect
	const string LEADER_BORAD_ID = "LEADERBOARD_ID_PLACEHOLDER";
	public void ShowRanking()
	{
		// This only opens the dialog and does not stop the flow.
		if (!SaveManager.MyProfile.SocialRankingActived) {
			// open dialog
			MenuScreen.instance.OpenResetDialog();
		}
		if(!Social.localUser.authenticated)
		{
			SocialManager.Instance.Init();
			SocialReport report = ScriptableObject.CreateInstance<SocialReport>();
			report.Start();
			Destroy(report);
			// If sign-in still fails, nothing is loaded or shown.
			if(!Social.localUser.authenticated)
				return;
		}
		// The callback only logs each score's user, value and date.
		Social.LoadScores(LEADER_BORAD_ID , scores => {
			if (scores.Length > 0) {
				Debug.Log ("Received " + scores.Length + " scores");
				
				string myScores = "Leaderboard:\n";
				foreach (IScore score in scores)
					myScores += "\t" + score.userID + " " + score.formattedValue + " " + score.date + "\n";
				Debug.Log (myScores);
			} else
				Debug.Log ("No scores have been loaded.");
		});
		
		// This call runs right away, without waiting for LoadScores to return.
		Social.ShowLeaderboardUI();
	}
}
