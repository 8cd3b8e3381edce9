// Stand-in for the engine's host side: what the program that runs the game (the example, the tests) calls to
// build scenes, run frames, feed input and name the outside world (profile file, signed-in user, seed).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class EngineHost
	{
		/// <summary>Folder of the prefab data that ships with the game.</summary>
		public static string ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>File that keeps PlayerPrefs; null keeps them in memory only.</summary>
		public static string PlayerPrefsPath;

		/// <summary>The local user who is signed in to the platform; null when nobody is.</summary>
		public static string LocalUser;

		/// <summary>Set by Application.Quit: the host ends its loop.</summary>
		public static bool QuitRequested;

		/// <summary>Where Debug.Log writes.</summary>
		public static Action<string> Log = Console.WriteLine;

		/// <summary>Exceptions thrown by scripts; the engine logs them and goes on.</summary>
		public static readonly List<string> Errors = new List<string>();

		public static void Seed(int seed) { Random.Seed(seed); }

		public static void RegisterScene(string name, Action build) { Engine.scenes[name] = build; }

		/// <summary>Builds a registered scene now; its objects get Awake and OnEnable once it is built.</summary>
		public static void LoadScene(string name) { Engine.Build(name); }

		public static void Frame() { Engine.Frame(); }

		public static void Frames(int count)
		{
			for (int i = 0; i < count && !QuitRequested; i++) Engine.Frame();
		}

		/// <summary>A touch the next frame sees, in screen pixels.</summary>
		public static void Touch(Vector2 screenPosition, TouchPhase phase = TouchPhase.Ended)
		{
			Input.touchList.Add(new Touch { fingerId = Input.touchList.Count, position = screenPosition, phase = phase });
		}

		/// <summary>A key the next frame sees pressed.</summary>
		public static void KeyDown(KeyCode key) { Input.keysDown.Add(key); }

		/// <summary>A fresh engine: every object, time, input, delayed call and registered scene is gone.</summary>
		public static void Reset()
		{
			Engine.Reset();
			Errors.Clear();
			QuitRequested = false;
			PlayerPrefs.Reload();
			Social.Reset();
		}
	}
}
