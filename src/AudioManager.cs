using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the game's sounds through MasterAudio, one sound group per key. One instance lives for the
/// whole session: the scene builds a new one at every load, and that one gives way to the first.
/// </summary>
public class AudioManager : MonoBehaviour
{
	public static AudioManager Instance { get; private set; }

	private bool isStartGame;

	/// <summary>
	/// Looping groups started by PlayActionSound, with the frame of their latest request.
	/// </summary>
	private Dictionary<string, int> loopRequests = new Dictionary<string, int>();

	/// <summary>
	/// Set before the scene is reloaded: true starts the next run at once, false shows the menu.
	/// </summary>
	public bool IsStartGame
	{
		get { return isStartGame; }
		set { isStartGame = value; }
	}

	void Awake()
	{
		if(Instance != null)
		{
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void Update()
	{
		// Loops are requested every frame while their source is on screen and alive; a loop that
		// was not requested in the last frame stops.
		List<string> stopped = new List<string>();
		foreach(KeyValuePair<string, int> loop in loopRequests)
		{
			if(loop.Value < Time.frameCount - 1)
			{
				stopped.Add(loop.Key);
			}
		}
		foreach(string group in stopped)
		{
			MasterAudio.StopAllOfSound(group);
			loopRequests.Remove(group);
		}
	}

	/// <summary>
	/// Pickups, rewards and shop answers; the group is the key in lower case, e.g. "open_jail".
	/// </summary>
	public void PlayEffectSound(SoundEffectType soundEffectType)
	{
		MasterAudio.PlaySound(soundEffectType.ToString().ToLower());
	}

	public void PlayExplodeSound(WeaponType weaponType)
	{
		MasterAudio.PlaySound(weaponType.ToString().ToLower() + "_explode");
	}

	public void PlayReloadSound(WeaponType weaponType)
	{
		MasterAudio.PlaySound(weaponType.ToString().ToLower() + "_reload");
	}

	public void PlayWeaponAttackSound(WeaponType weaponType)
	{
		MasterAudio.PlaySound(weaponType.ToString().ToLower() + "_shot");
	}

	public void PlayRicochetSound(RicochetType ricochetType)
	{
		MasterAudio.PlaySound("ricochet_" + ricochetType.ToString().ToLower());
	}

	public void PlayKatanaSound(bool isKill)
	{
		if(isKill)
		{
			MasterAudio.PlaySound("katana_kill");
		}
		else
		{
			MasterAudio.PlaySound("katana_slash");
		}
	}

	/// <summary>
	/// The player's moves sound once per change. Machines keep a looping sound while they are
	/// alive and on screen (their callers ask every frame), and drones and flying robots sound once
	/// when they die.
	/// </summary>
	public void PlayActionSound(CharacterType characterType, EnemyType enemyType, ActionType actionType)
	{
		if(characterType == CharacterType.PLAYER)
		{
			switch(actionType)
			{
			case ActionType.RUSH:
				MasterAudio.PlaySound("player_rush");
				break;
			case ActionType.JUMP_START:
				MasterAudio.PlaySound("player_jump");
				break;
			case ActionType.DIED:
				MasterAudio.PlaySound("player_die");
				break;
			}
			return;
		}

		string loop = null;
		string die = null;
		switch(enemyType)
		{
		case EnemyType.DRONE_ENEMY:
			loop = "drone_fly";
			die = "drone_die";
			break;
		case EnemyType.FLYINGROBOT_EMENY:
			loop = "flyrobot_fly";
			die = "flyrobot_die";
			break;
		case EnemyType.MOTOBIKE_ENEMY:
			loop = "motobike_engine";
			break;
		case EnemyType.TANK_ENEMY:
			loop = "tank_engine";
			break;
		case EnemyType.ROBOT_ENEMY:
			loop = "robot_engine";
			break;
		}

		if(actionType == ActionType.DIED)
		{
			if(die != null)
			{
				MasterAudio.PlaySound(die);
			}
		}
		else if(loop != null)
		{
			PlayLoop(loop);
		}
	}

	/// <summary>
	/// Starts the looping group unless it is already playing.
	/// </summary>
	private void PlayLoop(string group)
	{
		if(!MasterAudio.IsSoundGroupPlaying(group))
		{
			MasterAudio.PlaySound(group);
		}
		loopRequests[group] = Time.frameCount;
	}

	/// <summary>
	/// Pauses the game's sounds (the music playlists are not part of the mixer).
	/// </summary>
	public void Pause()
	{
		MasterAudio.PauseMixer();
	}

	/// <summary>
	/// Resumes what Pause paused.
	/// </summary>
	public void Play()
	{
		MasterAudio.UnpauseMixer();
	}
}
