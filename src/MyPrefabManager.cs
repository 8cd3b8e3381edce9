using UnityEngine;

/// <summary>
/// Loads the game's prefabs from the two Resources folders; callers instantiate what it returns.
/// </summary>
public static class MyPrefabManager
{
	private const string OBJECT_PREFAB_ROOT = "Prefabs/Object/";
	private const string COMMON_PREFAB_ROOT = "Prefabs/Common/";

	/// <summary>
	/// Characters' parts, weapons, map pieces and items, e.g. "Weapon/PISTOL".
	/// </summary>
	public static Object GetObjectPrefabPath(string path)
	{
		return Resources.Load(OBJECT_PREFAB_ROOT + path);
	}

	/// <summary>
	/// Bullets, effects and pickups, e.g. "Coin".
	/// </summary>
	public static Object GetCommonPrefabPath(string name)
	{
		return Resources.Load(COMMON_PREFAB_ROOT + name);
	}
}
