// Stand-in for 2D Toolkit's tk2dSpriteAnimator: plays its clips on the object's tk2dSprite frame by frame in
// scaled time, firing AnimationEventTriggered on event frames and AnimationCompleted when a one-shot clip ends.
using System;
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];

	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;

	[NonSerialized] tk2dSpriteAnimationClip current;
	[NonSerialized] bool playing;
	[NonSerialized] float clipTime;
	[NonSerialized] int step;
	[NonSerialized] int randomFrame;

	/// <summary>Starts the named clip from its first frame, unless that clip is already playing.</summary>
	public void Play(string name)
	{
		if (IsPlaying(name)) return;
		tk2dSpriteAnimationClip clip = Array.Find(clips, c => c.name == name);
		if (clip == null)
		{
			Debug.LogWarning("tk2dSpriteAnimator on " + gameObject.name + " has no clip " + name);
			return;
		}
		current = clip;
		playing = true;
		clipTime = 0f;
		step = 0;
		if (clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.RandomFrame) randomFrame = UnityEngine.Random.Range(0, clip.frames.Length);
		ShowStep(0);
	}

	public void Stop() { playing = false; }

	public void StopAndResetFrame()
	{
		playing = false;
		if (current != null) SetSpriteOf(current.frames[0]);
	}

	public bool IsPlaying(string name) { return playing && current.name == name; }

	void Update()
	{
		// A still (Single, RandomFrame) keeps the frame it showed.
		if (!playing || current.wrapMode == tk2dSpriteAnimationClip.WrapMode.Single
		    || current.wrapMode == tk2dSpriteAnimationClip.WrapMode.RandomFrame) return;
		clipTime += Time.deltaTime;
		int target = (int)(clipTime * current.fps);
		tk2dSpriteAnimationClip clip = current;
		while (step < target)
		{
			step++;
			if (clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once && step >= clip.frames.Length)
			{
				playing = false;
				Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> completed = AnimationCompleted;
				if (completed != null) completed(this, clip);
				return;
			}
			ShowStep(step);
			// An event handler may have started another clip or stopped this one.
			if (!playing || current != clip) return;
		}
	}

	/// <summary>Shows the frame the clip's wrap mode gives for the nth frame step, and fires its event.</summary>
	void ShowStep(int n)
	{
		int count = current.frames.Length;
		int index;
		switch (current.wrapMode)
		{
			case tk2dSpriteAnimationClip.WrapMode.Once: index = n; break;
			case tk2dSpriteAnimationClip.WrapMode.PingPong:
				int period = Math.Max(1, 2 * count - 2);
				index = n % period < count ? n % period : period - n % period;
				break;
			case tk2dSpriteAnimationClip.WrapMode.RandomFrame: index = randomFrame; break;
			case tk2dSpriteAnimationClip.WrapMode.RandomLoop: index = UnityEngine.Random.Range(0, count); break;
			case tk2dSpriteAnimationClip.WrapMode.Single: index = 0; break;
			default: index = n % count; break;
		}
		tk2dSpriteAnimationFrame frame = current.frames[index];
		SetSpriteOf(frame);
		if (frame.triggerEvent && AnimationEventTriggered != null) AnimationEventTriggered(this, current, index);
	}

	void SetSpriteOf(tk2dSpriteAnimationFrame frame)
	{
		tk2dSprite sprite = GetComponent<tk2dSprite>();
		if (sprite != null) sprite.SetSprite(frame.spriteId);
	}
}
