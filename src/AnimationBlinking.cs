using UnityEngine;

/// <summary>
/// Makes a widget blink: Play shows and hides it in turn every blinkTime seconds.
/// </summary>
public class AnimationBlinking : MonoBehaviour
{
	public float blinkTime = 0.3f;

	private UIWidget widget;

	public void Play()
	{
		widget = GetComponent<UIWidget>();
		InvokeRepeating("Blink", blinkTime, blinkTime);
	}

	private void Blink()
	{
		widget.alpha = widget.alpha > 0 ? 0 : 1;
	}
}
