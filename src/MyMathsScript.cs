using UnityEngine;

/// <summary>
/// Shared maths helpers for the ring, the levels and the patterns.
/// </summary>
public static class MyMathsScript {

	/// <summary>
	/// n + m wrapped into 0 to length - 1; m may be negative, e.g. length 12, n 0, m -1 gives 11.
	/// </summary>
	public static int nthPlusMthInArray(int length, int n, int m) {
		return ((n + m) % length + length) % length;
	}

	//returns -1 or +1 at random
	public static int randomPlusMinus() {
		return Random.Range(0, 2) * 2 - 1;
	}

	/// <summary>
	/// Angle in degrees from the +Y axis, clockwise, as AllSegmentsScript.findStartPosition places
	/// segments: 90 degrees gives (radius, 0).
	/// </summary>
	public static Vector3 PolarToCart(float radius, float angle, float z) {
		float angleInRadians = angle / 180f * Mathf.PI;
		return new Vector3(Mathf.Sin(angleInRadians) * radius, Mathf.Cos(angleInRadians) * radius, z);
	}

	/// <summary>
	/// Triangle wave of period 2 between -1 and 1: 0 at t = 0, 1 at t = 0.5, -1 at t = -0.5.
	/// </summary>
	public static float ZigZagFunction(float t) {
		return 1f - 2f * Mathf.Abs(Mathf.Repeat(t + 0.5f, 2f) - 1f);
	}
}
