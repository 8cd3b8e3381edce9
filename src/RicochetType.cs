/// <summary>
/// What a ricochet sound is played for.
/// </summary>
public enum RicochetType
{
	BULLET,
	KATANA,
}
