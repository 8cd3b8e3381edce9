/// <summary>
/// One-shot interface and pickup sounds.
/// </summary>
public enum SoundEffectType
{
	COIN,
	ITEM,
	NEW_SCORE,
	OPEN_JAIL,
	PLAYER_HIT,
	CONFIRM_ERROR,
	UPGRADE,
	UNLOCK,
}
