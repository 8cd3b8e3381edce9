using UnityEngine;

/// <summary>
/// Holds the interface texts in the device language; English is the only language the game has.
/// </summary>
public class LocalizationManager
{
	public static LocalizationManager Instance { get; private set; }

	public TextInGame TextInGame { get; private set; }

	static LocalizationManager()
	{
		Instance = new LocalizationManager();
	}

	private LocalizationManager()
	{
		TextInGame = new TextInGame();
	}
}
