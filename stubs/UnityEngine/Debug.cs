// Stand-in for the engine's Debug: messages go to the host's log (standard output by default).
namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { EngineHost.Log(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Log(message); }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawSphere(Vector3 center, float radius) { }
	}
}
