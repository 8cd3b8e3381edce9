/// <summary>
/// Which way a bullet travels.
/// </summary>
public enum BulletDirection
{
	LEFT_TO_RIGHT,
	RIGHT_TO_LEFT,
}
