/*
 * Static wrappers that store strings, ints, floats and bools in PlayerPrefs, with bools kept as
 * the ints 1 and 0.
 */
using UnityEngine;

public class SharedPreference : MonoBehaviour {

    //============================================
	public static void SetValue(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}
    //============================================
	public static void SetValue(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}
    //============================================
	public static void SetValue(string key, float value)
	{
		PlayerPrefs.SetFloat(key, value);
	}
    //============================================
	public static void SetBool(string key, bool isTrue)
	{
        if (isTrue) {
            PlayerPrefs.SetInt(key, 1);
        } else {
            PlayerPrefs.SetInt(key, 0);
        }
	}
    //============================================
    public static bool GetBool(string key)
    {
        // A missing key reads as 0 and gives false; only a stored 1 counts as true.
        return PlayerPrefs.GetInt(key) == 1 ? true : false;
    }
    //============================================
    public static int GetValue(string key)
    {
        // Also returns 0 for a missing key.
        return PlayerPrefs.GetInt(key);
    }
}
