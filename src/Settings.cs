using UnityEngine;

/// <summary>
/// The player's saved settings, read from PlayerPrefs.
/// </summary>
public class Settings
{
	/// <summary>
	/// Volume of the sound effects, 0 to 1.
	/// </summary>
	public float VolumeEffect
	{
		get { return PlayerPrefs.GetFloat("VolumeEffect", 1f); }
	}
}
