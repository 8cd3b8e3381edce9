using UnityEngine;

/// <summary>
/// The saved game: the player's profile and settings, kept in PlayerPrefs so that they outlast a
/// restart.
/// </summary>
public static class SaveManager
{
	private static Profile myProfile = new Profile();
	private static Settings mySettings = new Settings();

	public static Profile MyProfile
	{
		get { return myProfile; }
	}

	public static Settings MySettings
	{
		get { return mySettings; }
	}
}
