// Stand-in for NGUI's TweenRotation: turns its object's local rotation through the Euler angles between from and to.
using UnityEngine;

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localRotation = Quaternion.Euler(from + (to - from) * factor);
	}
}
