// Stand-in for NGUI's TweenAlpha: fades the widget (or sprite renderer) on its object.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float value
	{
		get
		{
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null) return widget.alpha;
			SpriteRenderer sr = GetComponent<SpriteRenderer>();
			return sr != null ? sr.color.a : 1f;
		}
		set
		{
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null)
			{
				widget.alpha = value;
				return;
			}
			SpriteRenderer sr = GetComponent<SpriteRenderer>();
			if (sr != null) sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, value);
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		// Not clamped here; NGUI uses Mathf.Lerp, which keeps factor within 0 to 1.
		value = from + (to - from) * factor;
	}
}
