// Stand-in for HOTween's HOTween: starts tweens of a named member and runs them each frame in scaled time.
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween
{
	public static class HOTween
	{
		static HOTweenTicker ticker;

		/// <summary>Moves target's member named in parms from its value now to the end value over duration seconds.</summary>
		public static Tweener To(object target, float duration, TweenParms parms)
		{
			if (ticker == null)
			{
				GameObject go = new GameObject("HOTween");
				Object.DontDestroyOnLoad(go);
				ticker = go.AddComponent<HOTweenTicker>();
			}
			Tweener tweener = new Tweener(target, duration, parms);
			ticker.tweens.Add(tweener);
			return tweener;
		}
	}

	/// <summary>The hidden object's script that advances the running tweens.</summary>
	public class HOTweenTicker : MonoBehaviour
	{
		internal readonly List<Tweener> tweens = new List<Tweener>();

		void Update()
		{
			foreach (Tweener tweener in tweens.ToArray())
				if (tweener.Advance(Time.deltaTime)) tweens.Remove(tweener);
		}
	}
}
