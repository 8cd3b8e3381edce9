// Stand-in for the engine's Random, seedable by the host (EngineHost.Seed) so that a run repeats.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random source = new System.Random(0);

		internal static void Seed(int seed) { source = new System.Random(seed); }

		/// <summary>A float in [min, max], both ends included.</summary>
		public static float Range(float min, float max) { return min + (float)source.NextDouble() * (max - min); }

		/// <summary>An int in [min, max), max excluded; min when the range is empty.</summary>
		public static int Range(int min, int max) { return max <= min ? min : source.Next(min, max); }
	}
}
