// Stand-in for HOTween's Tweener: one running tween of a float field or property of its target.
using System;
using System.Reflection;

namespace Holoville.HOTween
{
	public class Tweener
	{
		readonly object target;
		readonly PropertyInfo property;
		readonly FieldInfo field;
		readonly float from;
		readonly float to;
		readonly float duration;
		readonly TweenParms parms;
		float elapsed;

		internal Tweener(object target, float duration, TweenParms parms)
		{
			this.target = target;
			this.duration = duration;
			this.parms = parms;
			property = target.GetType().GetProperty(parms.propName);
			if (property == null) field = target.GetType().GetField(parms.propName);
			from = Convert.ToSingle(property != null ? property.GetValue(target) : field.GetValue(target));
			to = Convert.ToSingle(parms.endValue);
		}

		/// <summary>Moves the value on by delta seconds; true once the tween is over (its callback run).</summary>
		internal bool Advance(float delta)
		{
			// A tween of a destroyed object ends with it.
			UnityEngine.Object unityObject = target as UnityEngine.Object;
			if (!ReferenceEquals(unityObject, null) && unityObject == null) return true;
			elapsed += delta;
			float t = duration > 0f ? Math.Min(elapsed / duration, 1f) : 1f;
			float eased = parms.easeType == EaseType.EaseInQuad ? t * t : t;
			float value = from + (to - from) * eased;
			if (property != null) property.SetValue(target, value);
			else field.SetValue(target, value);
			if (t < 1f) return false;
			if (parms.onComplete != null) parms.onComplete();
			return true;
		}
	}
}
