// Stand-in for the engine's Input: the touches and keys the host sets for the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static readonly List<Touch> touchList = new List<Touch>();
		internal static readonly List<KeyCode> keysDown = new List<KeyCode>();

		public static Touch[] touches { get { return touchList.ToArray(); } }
		public static int touchCount { get { return touchList.Count; } }
		public static Touch GetTouch(int index) { return touchList[index]; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

		internal static void Clear()
		{
			touchList.Clear();
			keysDown.Clear();
		}
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None, Escape, Space, Return, LeftArrow, RightArrow, UpArrow, DownArrow }

	/// <summary>
	/// Fixed at 1280 by 720 and writable here, whereas in Unity these are read-only and give the
	/// real screen size.
	/// </summary>
	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}
}
