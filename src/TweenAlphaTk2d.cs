using UnityEngine;

/// <summary>
/// Fades the tk2d sprites of its object and of the children from one alpha to another.
/// </summary>
public class TweenAlphaTk2d : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		float alpha = from + (to - from) * factor;
		foreach(tk2dSprite sprite in GetComponentsInChildren<tk2dSprite>())
		{
			Color color = sprite.color;
			sprite.color = new Color(color.r, color.g, color.b, alpha);
		}
	}
}
