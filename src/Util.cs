using UnityEngine;

/// <summary>
/// Throwing maths and the screen on show.
/// </summary>
public static class Util
{
	/// <summary>
	/// The screen on show, read by the back key.
	/// </summary>
	public static ScreenType CurrentScreenType { get; set; }

	/// <summary>
	/// Launch velocity from origin that lands on target under Physics.gravity; a level target is
	/// reached at 45 degrees.
	/// </summary>
	public static Vector3 BallisticVel(Vector3 target, Vector3 origin)
	{
		float gravity = Physics.gravity.magnitude;
		float flightTime = Mathf.Sqrt(2f * Vector3.Distance(target, origin) / gravity);
		return VelocityForFlightTime(target, origin, flightTime);
	}

	/// <summary>
	/// A flatter, faster arc for arrows: flight time sqrt(d/g) instead of sqrt(2d/g), so a level
	/// target is reached at about 27 degrees.
	/// </summary>
	public static Vector3 BallisticVelForBow(Vector3 target, Vector3 origin)
	{
		float gravity = Physics.gravity.magnitude;
		float flightTime = Mathf.Sqrt(Vector3.Distance(target, origin) / gravity);
		return VelocityForFlightTime(target, origin, flightTime);
	}

	/// <summary>
	/// The velocity that covers target - origin in flightTime seconds while gravity pulls.
	/// </summary>
	private static Vector3 VelocityForFlightTime(Vector3 target, Vector3 origin, float flightTime)
	{
		return (target - origin) / flightTime - Physics.gravity * (flightTime / 2f);
	}
}
