using UnityEngine;
using System.Collections.Generic;
using Facebook.MiniJSON;

/// <summary>
/// Talks to Facebook: posts the player's score and loads the friends' scores, which MapManager
/// marks on the course and RankingTable lists.
/// </summary>
public class FacebookManager : MonoBehaviour
{
	public enum TypeAction
	{
		CreateOrUpdateScore,
	}

	public static FacebookManager Instance { get; private set; }

	private List<PlayerWithScore> listFriendScores;

	/// <summary>
	/// The friends' scores, the player's own included, highest first; null until loaded.
	/// </summary>
	public List<PlayerWithScore> ListFriendScores
	{
		get { return listFriendScores; }
	}

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		LoadScores();
	}

	public void CallFBAPI(TypeAction typeAction)
	{
		switch(typeAction)
		{
		case TypeAction.CreateOrUpdateScore:
			if(FB.IsLoggedIn)
			{
				Dictionary<string, string> formData = new Dictionary<string, string>();
				formData["score"] = SaveManager.MyProfile.Score.ToString();
				FB.API("/me/scores", HttpMethod.POST, OnScorePosted, formData);
			}
			break;
		}
	}

	private void OnScorePosted(FBResult result)
	{
		LoadScores();
	}

	/// <summary>
	/// Loads the friends' scores when signed in.
	/// </summary>
	public void LoadScores()
	{
		if(FB.IsLoggedIn)
		{
			FB.API("/app/scores", HttpMethod.GET, OnScoresLoaded);
		}
	}

	private void OnScoresLoaded(FBResult result)
	{
		// {"data":[{"score":N,"user":{"id":..,"name":..}}, ...]}
		Dictionary<string, object> json = (Dictionary<string, object>)Json.Deserialize(result.Text);
		List<PlayerWithScore> scores = new List<PlayerWithScore>();
		foreach(object entry in (List<object>)json["data"])
		{
			Dictionary<string, object> data = (Dictionary<string, object>)entry;
			Dictionary<string, object> user = (Dictionary<string, object>)data["user"];
			PlayerWithScore player = new PlayerWithScore();
			player.user = new PlayerWithScore.User();
			player.user.id = (string)user["id"];
			player.user.name = (string)user["name"];
			player.score = System.Convert.ToInt32(data["score"]);
			scores.Add(player);
		}
		scores.Sort((a, b) => b.score.CompareTo(a.score));
		listFriendScores = scores;
		RankingTable.Instance.InitData(listFriendScores);
	}

	/// <summary>
	/// Puts the player's picture, asked from Facebook at that size, into target.
	/// </summary>
	public void GetAvartarById(string userId, UITexture target, int width, int height)
	{
		FB.API("/" + userId + "/picture?width=" + width + "&height=" + height, HttpMethod.GET, result => {
			target.mainTexture = result.Texture;
		});
	}
}
