using UnityEngine;

/// <summary>
/// Weapon stat tables. A weapon's data is an array: 0 attack (int), 1 bullet speed (float), 2
/// magazine (int), 3 range (float), 4 fire interval in 1/40 s (int), 5 reload time in s (float),
/// 6 unused, 7 penetration (bool), 8 diffusion (bool), 9 weapon type (int). Each call returns a
/// new array, since WeaponBase.InitData writes into it.
/// </summary>
public static class WeaponDataTemp
{
	/// <summary>
	/// Highest upgrade level of a weapon.
	/// </summary>
	public const int LevelMax = 20;

	/// <summary>
	/// Magazine of the melee weapons, which never spend it.
	/// </summary>
	public const int DEF_BULLET_MAX = 1;

	/// <summary>
	/// Base data of a weapon, at level 1.
	/// </summary>
	public static object[] GetWeaponData(WeaponType weaponType)
	{
		int type = (int)weaponType;
		switch(weaponType)
		{
		case WeaponType.PISTOL:
			return new object[] { 100, 40f, 12, 60f, 16, 1.5f, 0, false, false, type };
		case WeaponType.MACHINEGUN:
			return new object[] { 70, 50f, 30, 70f, 4, 2f, 0, false, true, type };
		case WeaponType.SHOTGUN:
			return new object[] { 80, 35f, 6, 30f, 40, 2.5f, 0, false, true, type };
		case WeaponType.BOW:
			return new object[] { 120, 0f, 8, 80f, 32, 2f, 0, true, false, type };
		case WeaponType.GRENADE:
			return new object[] { 200, 0f, 3, 50f, 60, 3f, 0, false, true, type };
		case WeaponType.SNIPER:
			return new object[] { 200, 120f, 5, 150f, 60, 2.5f, 0, true, false, type };
		case WeaponType.ROCKET:
			return new object[] { 150, 0f, 2, 100f, 80, 3f, 0, false, true, type };
		case WeaponType.CHAINSAW:
			return new object[] { 70, 0f, 1, 5f, 8, 0f, 0, true, false, type };
		case WeaponType.KNIFE:
			return new object[] { 150, 0f, 1, 3f, 20, 0f, 0, false, false, type };
		case WeaponType.SHURIKEN:
			return new object[] { 110, 10f, 10, 100f, 20, 1.5f, 0, true, false, type };
		case WeaponType.KATANA:
			return new object[] { 180, 0f, 1, 5f, 16, 0f, 0, false, false, type };
		case WeaponType.FLAMETHROWER:
			return new object[] { 90, 0f, 5, 20f, 4, 3f, 0, true, true, type };
		case WeaponType.SUPPORTBOMBING:
			return new object[] { 40, 0f, 1, 0f, 400, 10f, 0, true, true, type };
		case WeaponType.SHIELD:
			return new object[] { 60, 0f, 1, 3f, 40, 0f, 0, false, false, type };
		case WeaponType.MOTOBIKE_PISTOL:
			return new object[] { 80, 40f, 12, 60f, 20, 1.5f, 0, false, false, type };
		case WeaponType.ROBOT_LASER:
			return new object[] { 120, 60f, 5, 80f, 40, 3f, 0, true, false, type };
		case WeaponType.ROBOT_HAMMER:
			return new object[] { 150, 0f, 1, 5f, 80, 0f, 0, false, false, type };
		case WeaponType.TANK_ROCKET:
			return new object[] { 200, 0f, 1, 100f, 120, 3f, 0, false, true, type };
		}
		return null;
	}

	/// <summary>
	/// False for the melee weapons, whose magazine is DEF_BULLET_MAX at every level.
	/// </summary>
	public static bool GetBulletMaxUpdate(WeaponType weaponType)
	{
		switch(weaponType)
		{
		case WeaponType.CHAINSAW:
		case WeaponType.KNIFE:
		case WeaponType.KATANA:
		case WeaponType.SHIELD:
		case WeaponType.ROBOT_HAMMER:
			return false;
		}
		return true;
	}

	/// <summary>
	/// The weapon's data at a level, scaled the way WeaponBase.InitData scales it: 0 attack (int), 2
	/// magazine (int), 4 fire interval in s (float), 5 reload time in s (float).
	/// </summary>
	public static object[] GetWeaponDataByLevel(int level, WeaponType weaponType)
	{
		object[] data = GetWeaponData(weaponType);
		int attack = (int)data[0];
		int bullet = (int)data[2];
		int interval = (int)data[4];
		float reload = (float)data[5];

		data[0] = Mathf.CeilToInt(attack + (level - 1) * attack / 20);
		if(GetBulletMaxUpdate(weaponType))
			data[2] = Mathf.CeilToInt(bullet + (level - 1) * bullet / 20);
		else
			data[2] = DEF_BULLET_MAX;
		data[4] = Mathf.Max(0f, (float)System.Math.Round((interval - (level - 1) * interval / 20d) / 40d, 1));
		data[5] = Mathf.Max(0f, (float)System.Math.Round(reload - (level - 1) * reload / 65d, 1));
		return data;
	}

	/// <summary>
	/// Price of raising a weapon to the given level.
	/// </summary>
	public static int GetMoneyToUpgradeWeaponByLevel(int level, WeaponType weaponType)
	{
		return level * (100 + 50 * (int)weaponType);
	}

	/// <summary>
	/// Price of buying a weapon in the shop; the pistol is owned from the start.
	/// </summary>
	public static int GetMoneyToUnlockWeapon(WeaponType weaponType)
	{
		switch(weaponType)
		{
		case WeaponType.MACHINEGUN:		return 1500;
		case WeaponType.SHOTGUN:		return 2500;
		case WeaponType.BOW:			return 3500;
		case WeaponType.GRENADE:		return 5000;
		case WeaponType.SNIPER:			return 6500;
		case WeaponType.ROCKET:			return 8000;
		case WeaponType.CHAINSAW:		return 9500;
		case WeaponType.KNIFE:			return 11000;
		case WeaponType.SHURIKEN:		return 12500;
		case WeaponType.KATANA:			return 14000;
		case WeaponType.FLAMETHROWER:	return 16000;
		case WeaponType.SUPPORTBOMBING:	return 20000;
		}
		return 0;
	}
}
