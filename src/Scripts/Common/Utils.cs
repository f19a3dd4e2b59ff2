using UnityEngine;

public static class Utils
{
	// A height (y) from the place on screen (z): the lower on screen, the nearer the top-down camera, so drawn in front.
	public static int SortSprite(float z)
	{
		return -Mathf.RoundToInt(z);
	}

	public static Vector3 GetBezier2Point(Vector3 a, Vector3 b, Vector3 c, float t)
	{
		float u = 1f - t;
		return u * u * a + 2f * u * t * b + t * t * c;
	}
}
