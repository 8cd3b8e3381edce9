// Stand-in for Master Audio's PlaylistController (no audio device): a music playlist that starts with its scene
// and writes starting and stopping to the log.
using System.Collections.Generic;
using UnityEngine;

public class PlaylistController : MonoBehaviour
{
	/// <summary>The scene's playlist controllers in the order they were made.</summary>
	public static List<PlaylistController> Instances = new List<PlaylistController>();

	public string playlistName;
	bool playing;

	void Awake()
	{
		Instances.RemoveAll(p => p == null);
		Instances.Add(this);
	}

	void OnDestroy() { Instances.Remove(this); }

	void Start()
	{
		playing = true;
		Debug.Log("MasterAudio: playlist " + playlistName + " playing");
	}

	public void StopPlaylist(bool onlyFadingPlayer = false)
	{
		if (!playing) return;
		playing = false;
		Debug.Log("MasterAudio: playlist " + playlistName + " stopped");
	}
}
