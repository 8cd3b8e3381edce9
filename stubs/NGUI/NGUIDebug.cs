// Stand-in for NGUI's NGUIDebug: on-screen debug text goes to the log.
using UnityEngine;

public static class NGUIDebug
{
	public static void Log(params object[] objs)
	{
		if (objs.Length > 0) Debug.Log(string.Join(", ", objs));
	}
}
