// Stand-in for the phone's navigation-bar service (Android's immersive mode): there is no navigation bar here.
/// <summary>
/// Hides the phone's navigation bar on Android; there is no navigation bar here, so it does nothing.
/// </summary>
public static class HideSoftkey
{
	public static void DisableNavUI()
	{
	}
}
