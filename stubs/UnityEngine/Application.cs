// Stand-in for the engine's Application: scene loading through the host's scene builders, and quitting.
namespace UnityEngine
{
	public static class Application
	{
		public static int targetFrameRate = -1;

		/// <summary>At the end of this frame every object but the DontDestroyOnLoad ones goes, and the scene is built again.</summary>
		public static void LoadLevel(string name) { Engine.LoadLevel(name); }

		public static void Quit() { EngineHost.QuitRequested = true; }
	}

	public static class QualitySettings
	{
		public static int vSyncCount;
	}
}
