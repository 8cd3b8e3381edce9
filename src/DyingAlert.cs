/*
 * Singleton that fades an overlay object in through an alpha tween. Awake registers the instance.
 * The isActive flag makes start, stop, pause and duration calls do nothing when the tween is
 * already in that state.
 */
using UnityEngine;

public class DyingAlert : MonoBehaviour {

	public static DyingAlert Instance { get; private set; }
	
	public GameObject tweenObject;
	private TweenAlpha tween;
	bool isActive;
	bool shouldReset;


	// Use this for initialization
	void Awake () {
		Instance = this;
	}

	void Start()
	{
		tween = tweenObject.GetComponent<TweenAlpha>();
		isActive = false;
		shouldReset = false;
	}

	public void SetDuration(float duration)
	{
		if(isActive)
			tween.duration = duration;
	}
	
	public void StopTween()
	{
		if (isActive){
			tween.enabled = false;
			tweenObject.SetActive(false);
			isActive = false;
		}
	}

	public void StartTween(float duration = 1.0f)
	{
		if (!isActive){
			if (shouldReset) {
				tween.from = 0.0f;
				tween.to = 0.8f;
				shouldReset = false;
			}
			tweenObject.SetActive(true);
			tween.enabled = true;
			tween.duration = duration;
			tween.PlayForward();
			isActive = true;
		}
	}

	public void PauseTween(bool enable)
	{
		if (isActive){
			tween.enabled = enable;
		}
	}

	/// <summary>
	/// Freezes the tween at a single alpha. The next StartTween sees shouldReset and restores the 0
	/// to 0.8 range before it plays.
	/// </summary>
	public void PauseWithValue(float value)
	{
		tween.from = value;
		tween.to = value;
		shouldReset = true;
	}

	void OnDestroy()
	{
		StopTween();
		Instance = null;
	}
}
