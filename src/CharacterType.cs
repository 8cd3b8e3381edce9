/// <summary>
/// Who a character is: the player, an enemy or a hostage.
/// </summary>
public enum CharacterType
{
	PLAYER,
	ENEMY,
	HOSTAGE,
}
