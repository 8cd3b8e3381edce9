/// <summary>
/// Weapons: 0 to 12 are the shop weapons, whose names are also their prefab and sprite names; NONE marks an empty slot; the rest are enemy weapons and sound keys.
/// </summary>
public enum WeaponType
{
	PISTOL,
	MACHINEGUN,
	SHOTGUN,
	BOW,
	GRENADE,
	SNIPER,
	ROCKET,
	CHAINSAW,
	KNIFE,
	SHURIKEN,
	KATANA,
	FLAMETHROWER,
	SUPPORTBOMBING,
	NONE,
	SHIELD,
	MOTOBIKE_PISTOL,
	ROBOT_LASER,
	ROBOT_HAMMER,
	TANK_ROCKET,
	DRONE_SHOT,
	FLYINGROBOT_SHOT,
	FENCE,
	TOWER,
}
