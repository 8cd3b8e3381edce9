using UnityEngine;

/// <summary>
/// Signs the player in to the platform's leaderboards.
/// </summary>
public class SocialManager : MonoBehaviour
{
	public static SocialManager Instance { get; private set; }

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Starts the sign-in of the local user; it may finish later. A sign-in that succeeds is kept in the
	/// profile (SocialRankingActived).
	/// </summary>
	public void Init()
	{
		Social.localUser.Authenticate(success => {
			Debug.Log(success ? "Signed in as " + Social.localUser.userName : "Sign-in refused");
			if (success) SaveManager.MyProfile.SocialRankingActived = true;
		});
	}
}
