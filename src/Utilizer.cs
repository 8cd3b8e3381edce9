using UnityEngine;

/// <summary>
/// Hierarchy helpers.
/// </summary>
public static class Utilizer
{
	/// <summary>
	/// First object of that exact name below root, searched depth first through the whole subtree,
	/// inactive objects included; null when there is none.
	/// </summary>
	public static Transform FindChildByName(Transform root, string name)
	{
		foreach(Transform child in root)
		{
			if(child.name == name)
			{
				return child;
			}
			Transform found = FindChildByName(child, name);
			if(found != null)
			{
				return found;
			}
		}
		return null;
	}
}
