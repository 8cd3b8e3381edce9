using UnityEngine;

/// <summary>
/// Class UIManager.
/// </summary>
public class UIManager : MonoBehaviour
{
	/// <summary>
	/// Instance of UIManager.
	/// </summary>
	public static UIManager Instance {
		get;
		private set;
	}

	/// <summary>
	/// Reference to the game screen.
	/// </summary>
	public MenuScreen 		menuScreen;

	/// <summary>
	/// Load Game - Play Game
	/// </summary>
	public HUDManager 		hudManager;

	/// <summary>
	/// Reference to the exit game dialog.
	/// </summary>
	public ExitDialog 		exitDialog;

	public SelectWeaponManager 		selectWeaponManager;

	/// <summary>
	/// Count elapse time when suspending
	/// </summary>
	private float 			elapseTime = 0.0f;

	void Awake ()
	{
		Instance = this;
		ResourceManager.CurrentLevelName = "GameScene";
	}
	// Use this for initialization
	void Start ()
	{
		if(!AudioManager.Instance.IsStartGame)
		{
			menuScreen.gameObject.SetActive (true);
			hudManager.ChangeTimeScale(0);
			return;
		} 
		else 
		{
			AudioManager.Instance.IsStartGame = false;
			menuScreen.StartGame ();
			if(MapManager.Instance != null)
			{
				MapManager.Instance.InitData();
			}
		}
	}

	void HideBannerAd()
	{
	}

	// Update is called once per frame
	void Update ()
	{
		#if UNITY_ANDROID || UNITY_WP8 || UNITY_WP8_1
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			switch(Util.CurrentScreenType)
			{
			case ScreenType.CUT_SCREEN:
			case ScreenType.TITLE_SCREEN:
			case ScreenType.RANKING_SCREEN:
				exitDialog.Init();
				break;
			case ScreenType.PLAYGAME_SCREEN:
				HUDManager.Instance.Pause();
				break;
			default :
				exitDialog.Init();
				break;
			}
		}
		#endif
	}
	void OnApplicationPause(bool pauseStatus)
	{
		HideSoftkey.DisableNavUI();
	}
}
