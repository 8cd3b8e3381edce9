// Stand-in for 2D Toolkit's tk2dSprite: keeps the sprite (by collection id or name), tint and scale it would draw.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public int spriteId;
	public string spriteName;
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;

	public void SetSprite(int newSpriteId) { spriteId = newSpriteId; }

	public void SetSprite(string newSpriteName) { spriteName = newSpriteName; }
}
