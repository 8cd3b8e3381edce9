// Stand-in for 2D Toolkit's tk2dSpriteAnimationClip: a named run of frames played at fps in a wrap mode.
public class tk2dSpriteAnimationClip
{
	public enum WrapMode { Loop, LoopSection, Once, PingPong, RandomFrame, RandomLoop, Single }

	public string name;
	public float fps = 30f;
	public WrapMode wrapMode;
	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];

	public tk2dSpriteAnimationFrame GetFrame(int frame) { return frames[frame]; }
}
