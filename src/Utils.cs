using UnityEngine;
using System;

/// <summary>
/// The timer's conversions between seconds and DateTime, and turning a transform toward a point.
/// </summary>
public class Utils {

	public static float dateTimeToSeconds(DateTime dateTime) {
		return (float)((double)dateTime.Ticks / TimeSpan.TicksPerSecond);
	}

	public static TimeSpan createTimeSpan(float seconds) {
		return new TimeSpan((long)Math.Round((double)seconds * TimeSpan.TicksPerSecond));
	}

	public static DateTime createDateTime(float seconds) {
		return new DateTime(createTimeSpan(seconds).Ticks);
	}

	/// <summary>
	/// Turns about the vertical axis only, by fraction t of the way; t = 1 faces the point at once.
	/// </summary>
	public static void turnAToB(Transform a, Vector3 target, float t) {
		target.y = a.position.y;
		turnAToB3D(a, target, t);
	}

	public static void turnAToB3D(Transform a, Vector3 target, float t) {
		a.rotation = Quaternion.Slerp(a.rotation, Quaternion.LookRotation(target - a.position), t);
	}
}
