/*
 * Runs one game scene. Awake binds the camera, moves the "Sound" object under the camera, zeroes
 * money and builds object pools. Start then calls Init on the character, checkpoint, map, bullet
 * and HUD managers, in that order, and only after that lets Update call their DoUpdate each frame
 * in the same order. Update does not reach DoUpdate on a frame where the game is paused, or on a
 * frame where the death animation has just finished and the result is shown. The kill count and
 * session money are clamped counters, reached by other scripts through the static Instance; Replay
 * and Exit add the money to the saved profile and reload the scene.
 */
using UnityEngine;


public class GameManager : MonoBehaviour
{
    public tk2dCamera MTk2dCamera
    {
        get { return mTk2dCamera; }
        set { mTk2dCamera = value; }
    }

    /// <summary>
    /// Upper bounds used by the CountEnemyKilled and Money setters.
    /// </summary>
    private const int maxOfEnemyKilled = 9999;
    private const int maxOfMoney = 999999;

	/// <summary>
	/// Assigned in Awake, so other scripts must not read it before this object's Awake has run.
	/// </summary>
	public static GameManager Instance {get; private set;}

    public Camera gameCamera;

    private tk2dCamera mTk2dCamera;
    /// <summary>
    /// Update returns early until Start has finished every manager Init, so no DoUpdate runs
    /// against uninitialised state.
    /// </summary>
    private bool isFinishInitAll;
	private int mLevelStage = 1;
    private int countEnemyKilled;
    private int money;
    private GameObject sound;
    public GameObject btnReset;
	public GameObject sliderSpeed;
	public GameObject btnHP;
	public GameObject btnPurchase;
    public GameObject btnCoinPercent;
    public UILabel LblCoinPercent;

	public BulletBase bulletPrefab;
    public Blood bloodPrefab;
    public Cartouche cartouchePrefab;

    private bool mIsDebug;
    private bool mIsPlay;
	
	// Use this for initialization
    void Awake()
    {
        mTk2dCamera = gameCamera.GetComponent<tk2dCamera>();
        // The object may be absent, hence the null check. It is parented under the "tk2dCamera"
        // child so it moves with the camera, and Replay and Exit detach it again before reloading.
        sound = GameObject.Find("Sound");
        if (sound != null)
        {
            sound.transform.parent = Utilizer.FindChildByName(transform, "tk2dCamera");
            sound.transform.localPosition = Vector3.zero;
            MasterAudio.StopBus("Shot");
        }
		Instance = this;
        mIsDebug = false;
        // Goes through the clamping Money setter rather than the field.
        Money = 0;

        // Pools are built in Awake so they exist before Start calls BulletManager.Init.
        CreateObjectPool();
    }

    void Start()
    {
        isFinishInitAll = false;
        // Unity ignores targetFrameRate while vSync is on, so vSync is turned off first.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 60;

        NGUIDebug.Log();
        CharacterManager.Instance.Init();
        CheckPointManager.Instance.Init();
        MapManager.Instance.Init();
        BulletManager.Instance.Init();
        // HUD is initialised last because it reads the player's HP, passed as inputs[0] (current)
        // and inputs[1] (max).
        HUDManager.Instance.Init(new object[] {
            CharacterManager.Instance.player.CurrentHp,
            CharacterManager.Instance.player.MaxHP
        });

        isFinishInitAll = true;
    }

    public int LevelStage
	{
		get { return mLevelStage; } 
		set { 
			mLevelStage = value; 
			// The stage is also pushed to CharacterManager each time it is set.
			CharacterManager.Instance.StageLevel = mLevelStage;
		}
	}

    public bool IsDebug
    {
        get { return mIsDebug; }
        set { mIsDebug = value; }
    }

    // Update is called once per frame
	void Update () {
        if (!isFinishInitAll) return;

        // The death and pause checks run only while time is moving. At timeScale 0 they are
        // skipped and the managers' DoUpdate still runs.
        if (Time.timeScale > 0)
        {
            if (CharacterManager.Instance.player.CurrentActionType == ActionType.DIED)
            {
                // The "Shot" bus stays muted while the die animation plays; Replay and Exit
                // restore its volume.
                MasterAudio.GrabBusByName("Shot").volume = 0;
                // When the die animation ends, the result is shown and time drops to half speed.
                // ShowResult's coroutine then stops time, and the early return skips DoUpdate on
                // this frame.
                if (!CharacterManager.Instance.player.CurrentAnimator.IsPlaying("Die"))
                {
                    HUDManager.Instance.ShowResult();
                    Time.timeScale = 0.5f;
                    PlaylistController.Instances[0].StopPlaylist(false);
                    MasterAudio.StopBus("Shot");

                    return;
                }
            }

            if (HUDManager.Instance.IsPause)
            {
                // Pause is enforced every frame while the flag is set; HUDManager.Retry clears it
                // and restores timeScale 1.
                Time.timeScale = 0;
                return;
            }
        }

        CharacterManager.Instance.DoUpdate();
		CheckPointManager.Instance.DoUpdate();
		MapManager.Instance.DoUpdate();
        BulletManager.Instance.DoUpdate();
        HUDManager.Instance.DoUpdate();
	}

    private void CreateObjectPool()
    {
        bulletPrefab.CreatePool();
        bloodPrefab.CreatePool();
        cartouchePrefab.CreatePool();
    }

    public int CountEnemyKilled
    {
        get { return countEnemyKilled; }
        set
        {
            // Worked example: setting 10050 stores 9999. The profile copy is updated in both
            // branches.
            if (value <= maxOfEnemyKilled)
            {
                countEnemyKilled = value;
                SaveManager.MyProfile.CountKilledEnemy = countEnemyKilled;
            }
            else
            {
                countEnemyKilled = maxOfEnemyKilled;
                SaveManager.MyProfile.CountKilledEnemy = countEnemyKilled;
            }
        }
    }
	
	public int CountGamePlay
	{
		get { return SaveManager.MyProfile.CountGamePlay; } 
		set { SaveManager.MyProfile.CountGamePlay = value; }
    }

    public int GetDistance()
	{	
		if(gameCamera != null)
		{
			// Distance is the camera's local x divided by 10 and truncated. For example, x =
			// 1234.5 gives 123.
			return (int)(gameCamera.transform.localPosition.x / 10);
		}
        return 0;
    }

    public void Replay()
    {
        // The session total is added to the saved money, and SessionMoney records this run alone.
        SaveManager.MyProfile.Money += money;
        SaveManager.MyProfile.SessionMoney = money;
        if (sound != null)
        {
            sound.transform.parent = null;
            sound.transform.localPosition = Vector3.zero;
        }
        PlaylistController.Instances[1].StopPlaylist(false);

        // Undoes the mute applied on death, using the volume from settings.
        MasterAudio.GrabBusByName("Shot").volume = SaveManager.MySettings.VolumeEffect;

        // Replay reloads with IsStartGame true. Exit sets it false, also stops playlist 0, and
        // records the score.
        AudioManager.Instance.IsStartGame = true;
        Application.LoadLevel("GameScene");
    }

    public void Exit()
    {
        SaveManager.MyProfile.Money += money;
        SaveManager.MyProfile.SessionMoney = money;
        if (sound != null)
        {
            sound.transform.parent = null;
            sound.transform.localPosition = Vector3.zero;
        }
        PlaylistController.Instances[1].StopPlaylist(false);
        PlaylistController.Instances[0].StopPlaylist(false);

        MasterAudio.GrabBusByName("Shot").volume = SaveManager.MySettings.VolumeEffect;

        // The score is overwritten with the current distance, and it is sent to Facebook only when
        // a user is logged in.
        SaveManager.MyProfile.Score = GetDistance();
        if (FB.IsLoggedIn)
        {
            FacebookManager.Instance.CallFBAPI(FacebookManager.TypeAction.CreateOrUpdateScore);
        }

        AudioManager.Instance.IsStartGame = false;
        Application.LoadLevel("GameScene");
    }

    public void GetNewScore()
    {
        HUDManager.Instance.newScore.SetActive(true);
        HUDManager.Instance.TxtDistance.applyGradient = true;

        AudioManager.Instance.PlayEffectSound(SoundEffectType.NEW_SCORE);
    }

    private void ResetGame()
    {
        //Set level of all weapon, starting 1
        for (int i = 0; i < 13; i++)
        {
            // Loop indices 0 to 12 are cast to WeaponType, and each of those types is set to level
            // 1.
            SaveManager.MyProfile.SetLevel(1, (WeaponType)i);
        }
        
    }

    public int Money
    {
        get { return this.money; }
        set
        {
            // Same clamp as kills: 1000000 becomes 999999.
            if (value <= maxOfMoney)
            {
                this.money = value;
            }
            else
            {
                this.money = maxOfMoney;
            }
        }
    }

    public bool IsPlay
    {
        get { return mIsPlay; }
        set { mIsPlay = value; }
    }
}
