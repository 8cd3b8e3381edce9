// Stand-in for 2D Toolkit's tk2dClippedSprite: a sprite drawn only inside ClipRect (unit-square coordinates).
using UnityEngine;

public class tk2dClippedSprite : tk2dSprite
{
	public Rect ClipRect = new Rect(0, 0, 1, 1);
}
