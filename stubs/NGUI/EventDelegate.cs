// Stand-in for NGUI's EventDelegate: a call to a named method of a target script (any access, an optional
// string argument), or to a plain callback.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	public MonoBehaviour target;
	public string methodName;
	/// <summary>Passed to a method that takes one string.</summary>
	public string parameter;
	Callback mCallback;

	public EventDelegate() { }

	public EventDelegate(Callback call) { mCallback = call; }

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public void Execute()
	{
		if (mCallback != null)
		{
			mCallback();
			return;
		}
		if (target == null) return;
		for (System.Type t = target.GetType(); t != null; t = t.BaseType)
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (m.Name != methodName) continue;
				ParameterInfo[] ps = m.GetParameters();
				object[] args = new object[ps.Length];
				for (int i = 0; i < ps.Length; i++)
					args[i] = ps[i].ParameterType == typeof(string) ? parameter : ps[i].DefaultValue;
				m.Invoke(target, args);
				return;
			}
		Debug.LogWarning("EventDelegate: " + target.GetType().Name + " has no method " + methodName);
	}

	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate del in list.ToArray()) del.Execute();
	}

	/// <summary>Replaces the list's delegates with this one.</summary>
	public static void Set(List<EventDelegate> list, EventDelegate del)
	{
		list.Clear();
		list.Add(del);
	}

	public static void Add(List<EventDelegate> list, Callback callback)
	{
		list.Add(new EventDelegate(callback));
	}
}
