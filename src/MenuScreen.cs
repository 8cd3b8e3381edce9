using UnityEngine;
using System.Collections;

/// <summary>
/// The title menu, on HUDManager.PanelMenu: shown when the game starts, with time stopped, until
/// StartGame begins the run.
/// </summary>
public class MenuScreen : MonoBehaviour
{
	public static MenuScreen instance;

	/// <summary>
	/// Shown by OpenResetDialog.
	/// </summary>
	public GameObject resetDialog;

	void Awake()
	{
		instance = this;
	}

	void OnEnable()
	{
		Util.CurrentScreenType = ScreenType.TITLE_SCREEN;
	}

	/// <summary>
	/// Hides the menu and starts the run, which counts as one more game played.
	/// </summary>
	public void StartGame()
	{
		gameObject.SetActive(false);
		Util.CurrentScreenType = ScreenType.PLAYGAME_SCREEN;
		GameManager.Instance.CountGamePlay++;
		// The menu is hidden, so the wait runs on UIManager.
		UIManager.Instance.StartCoroutine(InitListWeapon());
	}

	/// <summary>
	/// Builds the player's weapons a frame later: on a replay UIManager.Start calls StartGame before
	/// GameManager.Start has set up the player and the HUD. InitListWeapon then lets time run.
	/// </summary>
	private IEnumerator InitListWeapon()
	{
		yield return null;
		CharacterManager.Instance.player.InitListWeapon();
	}

	public void OpenResetDialog()
	{
		resetDialog.SetActive(true);
	}
}
