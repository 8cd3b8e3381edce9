using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does (its scene builder, a fresh engine, a profile file of its own) and plays
/// it through the example's player commands.
/// </summary>
public static class Play
{
	/// <summary>Sound groups started since the game was started.</summary>
	public static readonly List<string> Sounds = new List<string>();

	/// <summary>
	/// Builds the scene with a new profile and scores file (or the given ones) and runs its first frame: the menu
	/// shows.
	/// </summary>
	public static void Start(string user = null, string profile = null, int seed = 1, string scores = null)
	{
		EngineHost.Reset();
		Sounds.Clear();
		EngineHost.PlayerPrefsPath = profile ?? Path.GetTempFileName();
		if (profile == null) File.Delete(EngineHost.PlayerPrefsPath);
		FB.ScoresPath = scores ?? Path.GetTempFileName();
		if (scores == null) File.Delete(FB.ScoresPath);
		EngineHost.LocalUser = FB.LocalUserId = user;
		EngineHost.Seed(seed);
		EngineHost.Log = line =>
		{
			if (line.StartsWith("MasterAudio: play ")) Sounds.Add(line.Substring(18).Split(' ')[0]);
		};
		SceneBuilder.Register();
		EngineHost.LoadScene(SceneBuilder.SceneName);
		EngineHost.Frame();
	}

	/// <summary>Presses Play on the menu: the player walks in and is ready to fight.</summary>
	public static PlayerEntity_Scripts Run(int frames = 60)
	{
		Program.Press("Menu/BtnPlay");
		EngineHost.Frames(frames);
		return Player;
	}

	public static PlayerEntity_Scripts Player { get { return CharacterManager.Instance.player; } }

	public static void Frames(int count) { EngineHost.Frames(count); }

	/// <summary>The scripts' exceptions so far; a test that plays a job expects none.</summary>
	public static List<string> Errors { get { return EngineHost.Errors; } }

	/// <summary>A copy of a prefab in the scene at a world position, as the spawners make them.</summary>
	public static GameObject Spawn(string path, Vector3 position)
	{
		GameObject go = (GameObject)Object.Instantiate(MyPrefabManager.GetObjectPrefabPath(path));
		go.transform.position = position;
		return go;
	}

	/// <summary>Marks the weapons owned in the profile, as a purchase does.</summary>
	public static void Own(params WeaponType[] weapons)
	{
		int[] owned = SaveManager.MyProfile.ListUnlockWeapon;
		foreach (WeaponType weapon in weapons) owned[(int)weapon] = 1;
		SaveManager.MyProfile.ListUnlockWeapon = owned;
	}
}
