// Stand-in for 2D Toolkit's tk2dSpriteAnimationFrame: the sprite a clip shows for one frame, and its event.
public class tk2dSpriteAnimationFrame
{
	public int spriteId;
	public bool triggerEvent;
	public int eventInt;
}
