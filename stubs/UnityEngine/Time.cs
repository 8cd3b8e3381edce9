// Stand-in for the engine's Time, advanced by the engine's frames (1/60 s each).
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		/// <summary>0 stops scaled time: physics, delayed calls and timed waits stand still; Update still runs.</summary>
		public static float timeScale = 1f;

		internal static void Reset()
		{
			deltaTime = unscaledDeltaTime = time = 0;
			frameCount = 0;
			timeScale = 1f;
		}
	}
}
