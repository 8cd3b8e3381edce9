// Stand-in for HOTween's TweenParms: the member to tween and its end value, the ease and the completion callback.
namespace Holoville.HOTween
{
	public class TweenParms
	{
		internal string propName;
		internal object endValue;
		internal EaseType easeType;
		internal TweenDelegate.TweenCallback onComplete;

		public TweenParms Prop(string name, object end)
		{
			propName = name;
			endValue = end;
			return this;
		}

		public TweenParms Ease(EaseType ease)
		{
			easeType = ease;
			return this;
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallback callback)
		{
			onComplete = callback;
			return this;
		}
	}

	public class TweenDelegate
	{
		public delegate void TweenCallback();
	}

	public enum EaseType { Linear, EaseInQuad }
}
