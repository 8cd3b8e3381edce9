/// <summary>
/// Remembers the name of the level being played.
/// </summary>
public static class ResourceManager
{
	public static string CurrentLevelName { get; set; }
}
