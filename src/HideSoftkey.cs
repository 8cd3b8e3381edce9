/// <summary>
/// Hides the phone's navigation bar on Android; there is no navigation bar here, so it does nothing.
/// </summary>
public static class HideSoftkey
{
	public static void DisableNavUI()
	{
	}
}
