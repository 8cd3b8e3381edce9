// Stand-in for iTween: one tween per component on the moved object, over scaled time with an ease, sending its
// oncomplete message when done; a new tween of the same kind on an object replaces the running one.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutCubic, easeOutElastic }

	enum Kind { Move, Rotate, Scale }

	[NonSerialized] Kind kind;
	[NonSerialized] bool isLocal;
	[NonSerialized] float time;
	[NonSerialized] float elapsed;
	[NonSerialized] EaseType easeType;
	[NonSerialized] Vector3[] points;
	[NonSerialized] string onComplete;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	/// <summary>Moves to "position" or the named "x"/"y"/"z" (others kept), or along "path" ("movetopath": from here first).</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		bool local = Flag(args, "islocal", false);
		Vector3 from = local ? target.transform.localPosition : target.transform.position;
		Vector3[] path = args["path"] as Vector3[];
		Vector3[] points;
		if (path != null)
		{
			bool fromHere = Flag(args, "movetopath", true);
			points = new Vector3[path.Length + (fromHere ? 1 : 0)];
			if (fromHere) points[0] = from;
			path.CopyTo(points, fromHere ? 1 : 0);
		}
		else
			points = new[] { from, Axes(args, args.ContainsKey("position") ? (Vector3)args["position"] : from) };
		Launch(target, Kind.Move, local, args, points);
	}

	/// <summary>Turns to the named Euler angles ("x"/"y"/"z", others kept) the short way round.</summary>
	public static void RotateTo(GameObject target, Hashtable args)
	{
		bool local = Flag(args, "islocal", false);
		Vector3 from = local ? target.transform.localEulerAngles : target.transform.eulerAngles;
		Vector3 to = Axes(args, from);
		to = new Vector3(from.x + Turn(from.x, to.x), from.y + Turn(from.y, to.y), from.z + Turn(from.z, to.z));
		Launch(target, Kind.Rotate, local, args, new[] { from, to });
	}

	public static void RotateTo(GameObject target, Vector3 rotation, float time)
	{
		RotateTo(target, Hash("x", rotation.x, "y", rotation.y, "z", rotation.z, "time", time));
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Vector3 from = target.transform.localScale;
		Launch(target, Kind.Scale, true, args, new[] { from, Axes(args, from) });
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		ScaleTo(target, Hash("x", scale.x, "y", scale.y, "z", scale.z, "time", time));
	}

	/// <summary>Jumps to the named scale and goes back to the current one.</summary>
	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		Vector3 to = target.transform.localScale;
		Vector3 from = Axes(args, to);
		target.transform.localScale = from;
		Launch(target, Kind.Scale, true, args, new[] { from, to });
	}

	/// <summary>Ends every tween on the object where it stands.</summary>
	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>()) tween.End();
	}

	static void Launch(GameObject target, Kind kind, bool local, Hashtable args, Vector3[] points)
	{
		foreach (iTween running in target.GetComponents<iTween>())
			if (running.enabled && running.kind == kind) running.End();
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.isLocal = local;
		tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.easeType = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
		tween.points = points;
		tween.onComplete = args["oncomplete"] as string;
	}

	static bool Flag(Hashtable args, string key, bool otherwise)
	{
		return args.ContainsKey(key) ? (bool)args[key] : otherwise;
	}

	/// <summary>The vector with the axes the arguments name replaced (boxed ints taken as numbers).</summary>
	static Vector3 Axes(Hashtable args, Vector3 v)
	{
		if (args.ContainsKey("x")) v.x = Convert.ToSingle(args["x"]);
		if (args.ContainsKey("y")) v.y = Convert.ToSingle(args["y"]);
		if (args.ContainsKey("z")) v.z = Convert.ToSingle(args["z"]);
		return v;
	}

	/// <summary>Signed shortest turn, in degrees, from one angle to another.</summary>
	static float Turn(float from, float to)
	{
		float d = (to - from) % 360f;
		if (d > 180f) d -= 360f;
		if (d < -180f) d += 360f;
		return d;
	}

	void End()
	{
		enabled = false;
		Destroy(this);
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = time > 0f ? Mathf.Min(elapsed / time, 1f) : 1f;
		Apply(Ease(t));
		if (t < 1f) return;
		End();
		if (onComplete != null) gameObject.SendMessage(onComplete);
	}

	float Ease(float t)
	{
		switch (easeType)
		{
			case EaseType.easeOutCubic: return 1f - (1f - t) * (1f - t) * (1f - t);
			case EaseType.easeOutElastic:
				if (t <= 0f || t >= 1f) return t;
				return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t * 10f - 0.75f) * (2f * Mathf.PI / 3f)) + 1f;
			default: return t;
		}
	}

	/// <summary>Sets the value at eased progress e along the points, an equal share of progress per leg.</summary>
	void Apply(float e)
	{
		int legs = points.Length - 1;
		int leg = Math.Max(0, Math.Min(legs - 1, (int)Math.Floor(e * legs)));
		Vector3 v = legs < 1 ? points[0] : points[leg] + (points[leg + 1] - points[leg]) * (e * legs - leg);
		Transform tr = transform;
		if (kind == Kind.Scale) tr.localScale = v;
		else if (kind == Kind.Move && isLocal) tr.localPosition = v;
		else if (kind == Kind.Move) tr.position = v;
		else if (isLocal) tr.localEulerAngles = v;
		else tr.eulerAngles = v;
	}
}
