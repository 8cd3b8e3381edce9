/*
 * Replays a blood splash: Init sets the scale target, rewinds the scale and alpha tweens and
 * restarts them, and destruction hands the component back to the object pool.
 */
using UnityEngine;

public class Blood : MonoBehaviour {
	
	TweenScale tweenScale;
	TweenAlphaTk2d tweenAlphaTk2d;
	// Use this for initialization
	void Awake () {
		tweenScale = GetComponent<TweenScale>();
		tweenAlphaTk2d = GetComponent<TweenAlphaTk2d>();
	}

	public void Init(Vector3 scaleTo){
		tweenScale.to = scaleTo;
		tweenScale.ResetToBeginning();
		tweenAlphaTk2d.ResetToBeginning();
		tweenScale.enabled = true;
		tweenAlphaTk2d.enabled = true;
	}

	public void OnDestroy()
	{
        ObjectPoolExtensions.Recycle<Blood>(this);
	}
}
