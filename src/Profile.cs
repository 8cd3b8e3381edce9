using UnityEngine;

/// <summary>
/// The player's saved progress. Every value is read from PlayerPrefs and every setter writes it
/// back at once.
/// </summary>
public class Profile
{
	/// <summary>
	/// Number of weapon slots on the HUD; ListActiveWeapon holds one entry per slot.
	/// </summary>
	private const int WEAPON_SLOTS = 3;
	/// <summary>
	/// Number of shop weapons, PISTOL to SUPPORTBOMBING; ListUnlockWeapon holds one entry per weapon.
	/// </summary>
	private const int SHOP_WEAPONS = 13;

	public int Money
	{
		get { return PlayerPrefs.GetInt("Money", 0); }
		set { SetInt("Money", value); }
	}

	/// <summary>
	/// Coins earned in the last run.
	/// </summary>
	public int SessionMoney
	{
		get { return PlayerPrefs.GetInt("SessionMoney", 0); }
		set { SetInt("SessionMoney", value); }
	}

	/// <summary>
	/// Distance of the last run, in metres.
	/// </summary>
	public int Score
	{
		get { return PlayerPrefs.GetInt("Score", 0); }
		set { SetInt("Score", value); }
	}

	public int CountKilledEnemy
	{
		get { return PlayerPrefs.GetInt("CountKilledEnemy", 0); }
		set { SetInt("CountKilledEnemy", value); }
	}

	public int CountGamePlay
	{
		get { return PlayerPrefs.GetInt("CountGamePlay", 0); }
		set { SetInt("CountGamePlay", value); }
	}

	public bool SocialRankingActived
	{
		get { return PlayerPrefs.GetInt("SocialRankingActived", 0) == 1; }
		set { SetInt("SocialRankingActived", value ? 1 : 0); }
	}

	/// <summary>
	/// One entry per HUD slot: the WeaponType value carried there, or -1 for an empty slot. A new
	/// player carries the pistol in slot 0.
	/// </summary>
	public int[] ListActiveWeapon
	{
		get
		{
			int[] list = new int[WEAPON_SLOTS];
			for(int i = 0; i < list.Length; i++)
			{
				list[i] = -1;
			}
			list[0] = (int)WeaponType.PISTOL;
			return GetList("ListActiveWeapon", list);
		}
		set { SetList("ListActiveWeapon", value); }
	}

	/// <summary>
	/// One entry per shop weapon, indexed by WeaponType; above -1 means owned. A new player owns the
	/// pistol.
	/// </summary>
	public int[] ListUnlockWeapon
	{
		get
		{
			int[] list = new int[SHOP_WEAPONS];
			for(int i = 0; i < list.Length; i++)
			{
				list[i] = -1;
			}
			list[(int)WeaponType.PISTOL] = 1;
			return GetList("ListUnlockWeapon", list);
		}
		set { SetList("ListUnlockWeapon", value); }
	}

	/// <summary>
	/// Upgrade level of a weapon, starting at 1.
	/// </summary>
	public int GetLevel(WeaponType weaponType)
	{
		return PlayerPrefs.GetInt("Level_" + weaponType.ToString(), 1);
	}

	/// <summary>
	/// Saves the weapon's level; a level above WeaponDataTemp.LevelMax is refused and false returned.
	/// </summary>
	public bool SetLevel(int level, WeaponType weaponType)
	{
		if(level > WeaponDataTemp.LevelMax)
		{
			return false;
		}
		SetInt("Level_" + weaponType.ToString(), level);
		return true;
	}

	private void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Lists are kept as comma separated numbers.
	/// </summary>
	private int[] GetList(string key, int[] defaultList)
	{
		string text = PlayerPrefs.GetString(key, string.Empty);
		if(text.Length == 0)
		{
			return defaultList;
		}
		string[] items = text.Split(',');
		int[] list = new int[items.Length];
		for(int i = 0; i < items.Length; i++)
		{
			list[i] = int.Parse(items[i]);
		}
		return list;
	}

	private void SetList(string key, int[] list)
	{
		PlayerPrefs.SetString(key, string.Join(",", list));
		PlayerPrefs.Save();
	}
}
