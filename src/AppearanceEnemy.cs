using UnityEngine;

/// <summary>
/// How strong the enemies appear as the run goes on.
/// </summary>
public static class AppearanceEnemy
{
	/// <summary>
	/// Distance in metres covered by each enemy level.
	/// </summary>
	private const int DISTANCE_PER_LEVEL = 100;

	/// <summary>
	/// Level 1 at the start, one more every 100 m: e.g. 250 m gives level 3.
	/// </summary>
	public static int GetEnemyLevelByDistance(int distance)
	{
		return 1 + distance / DISTANCE_PER_LEVEL;
	}
}
