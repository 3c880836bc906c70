/*
 * Compares two floats with Mathf.Approximately, tolerating tiny rounding differences.
 */
using UnityEngine;

public static class FloatExtension
{
	public static bool IsEqual(this float value1, float value2)
	{
		if (Mathf.Approximately(value1, value2))
		{
			return true;
		}
		return false;
	}
}
