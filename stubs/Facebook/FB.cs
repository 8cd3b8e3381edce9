// Stand-in for the Facebook SDK's FB (sign-in and scores service): the local user the host names, and the
// scores of the local players kept in the host's scores file. There is no art here, so a user's picture is a blank
// one of the asked size.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Web;
using UnityEngine;

public static class FB
{
	/// <summary>Id of the signed-in local user, set by the host; null when signed out.</summary>
	public static string LocalUserId;

	/// <summary>JSON file of the local players' scores, {"data":[{"score":N,"user":{"id":..,"name":..}}]}, set by the host.</summary>
	public static string ScoresPath;

	public static bool IsLoggedIn { get { return LocalUserId != null; } }

	public static string UserId { get { return LocalUserId; } }

	/// <summary>
	/// "/me/scores" POST (formData "score") sets the user's score; "/app/scores" GET answers every player's score,
	/// best first; "/ID/picture?width=W&height=H" GET answers the user's picture. The callback runs at once.
	/// </summary>
	public static void API(string query, HttpMethod method, FacebookDelegate<FBResult> callback, Dictionary<string, string> formData = null)
	{
		string path = query.Split('?')[0];
		FBResult result;
		if (!IsLoggedIn)
			result = new FBResult(null);
		else if (path == "/me/scores" && method == HttpMethod.POST)
		{
			List<JsonNode> data = ReadScores();
			JsonNode mine = data.FirstOrDefault(s => (string)s["user"]["id"] == LocalUserId);
			if (mine == null)
			{
				mine = new JsonObject { ["user"] = new JsonObject { ["id"] = LocalUserId, ["name"] = LocalUserId } };
				data.Add(mine);
			}
			mine["score"] = long.Parse(formData["score"]);
			WriteScores(new JsonObject { ["data"] = new JsonArray(data.ToArray()) }.ToJsonString());
			result = new FBResult("true");
		}
		else if (path == "/app/scores" && method == HttpMethod.GET)
		{
			JsonArray sorted = new JsonArray(ReadScores().OrderByDescending(s => (long)s["score"]).ToArray());
			result = new FBResult(new JsonObject { ["data"] = sorted }.ToJsonString());
		}
		else if (path.EndsWith("/picture") && method == HttpMethod.GET)
		{
			var size = HttpUtility.ParseQueryString(query.Substring(path.Length));
			result = new FBResult(null, new Texture2D(int.Parse(size["width"]), int.Parse(size["height"])));
		}
		else
			result = new FBResult(null);
		if (callback != null) callback(result);
	}

	/// <summary>Where scores go when the host names no file.</summary>
	static string memoryScores;

	static List<JsonNode> ReadScores()
	{
		string text = ScoresPath == null ? memoryScores : File.Exists(ScoresPath) ? File.ReadAllText(ScoresPath) : null;
		if (text == null) return new List<JsonNode>();
		return ((JsonArray)JsonNode.Parse(text)["data"]).Select(s => s.DeepClone()).ToList();
	}

	static void WriteScores(string text)
	{
		if (ScoresPath == null) memoryScores = text;
		else File.WriteAllText(ScoresPath, text);
	}
}
