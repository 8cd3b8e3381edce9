// Stand-in for the engine's LayerMask, over the project's layer names (its tag and layer settings).
namespace UnityEngine
{
	public struct LayerMask
	{
		/// <summary>The project's layers by index; unnamed slots are empty.</summary>
		static readonly string[] names = {
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"Player", "Enemy", "Bullet", "PlayerNotice" };

		public int value;

		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

		public static string LayerToName(int layer) { return layer >= 0 && layer < names.Length ? names[layer] : ""; }

		public static int NameToLayer(string name)
		{
			int i = System.Array.IndexOf(names, name);
			return string.IsNullOrEmpty(name) ? -1 : i;
		}

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string n in layerNames)
				if (NameToLayer(n) >= 0) mask |= 1 << NameToLayer(n);
			return mask;
		}
	}
}
