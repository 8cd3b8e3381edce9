/// <summary>
/// What a character is doing; IDLE comes first so a fresh character starts idle.
/// </summary>
public enum ActionType
{
	IDLE,
	RUN_FORWARD,
	RUN_BACK,
	RUSH,
	AVOID_UP,
	AVOID_DOWN,
	JUMP,
	JUMP_START,
	JUMP_END,
	RELOAD_WARNING,
	FREEZE,
	TURNING,
	DIED,
}
