/*
 * Wraps native Android helper classes reached through AndroidJavaClass. Static methods check and
 * request runtime permissions and show a two-button alert dialog, and the private handlers pass
 * the results back as static events or stored callbacks. A permission request returns at once, and
 * its outcome arrives later through one of the three permission events. The dialog keeps its
 * callbacks in static fields, so only the latest dialog's buttons take effect.
 */
using System;
using UnityEngine;

public class AndroidNativeActivity : MonoBehaviour
{
    public static AndroidNativeActivity Instance;

    public delegate void Permission(string permission);
    public static event Permission OnPermissionGranted;
    public static event Permission OnPermissionDeniedOnce;
    public static event Permission OnPermissionDeniedForever;

    private const string UNITY_PACKAGE_NAME = "com.ralvetro.game";

    /// <summary>
    /// Only the first instance registers itself; later copies leave Instance unchanged and keep
    /// their own names.
    /// </summary>
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            // Gives the object a fixed name, whatever it was called in the scene, so name-based
            // messaging can find it.
            name = "AndroidNativeActivity";
        }
    }

    public static bool IsPermitted(AndroidPermission permission)
    {
        AndroidJavaClass unityAndroidActivity = new AndroidJavaClass(UNITY_PACKAGE_NAME + ".Permission");
        return unityAndroidActivity.CallStatic<bool>("hasPermission", GetPermissionString(permission));
    }

    public static bool IsPermissionDeniedForever(AndroidPermission permission)
    {
        AndroidJavaClass unityAndroidActivity = new AndroidJavaClass(UNITY_PACKAGE_NAME + ".Permission");
        return unityAndroidActivity.CallStatic<bool>("isPermissionDeniedForever", GetPermissionString(permission));
    }

    public static void RequestPremission(AndroidPermission permission)
    {
        AndroidJavaClass unityAndroidActivity = new AndroidJavaClass(UNITY_PACKAGE_NAME + ".Permission");
        unityAndroidActivity.CallStatic("requestPermission", GetPermissionString(permission));
    }

    /// <summary>
    /// Appends the enum member's name, so WRITE_EXTERNAL_STORAGE becomes
    /// "android.permission.WRITE_EXTERNAL_STORAGE"; the enum names must match Android's constant
    /// names exactly.
    /// </summary>
    public static string GetPermissionString(AndroidPermission permission)
    {
        return "android.permission." + permission;
    }

    /// <summary>
    /// Each handler raises its matching static event; if nothing is subscribed, the result is
    /// dropped.
    /// </summary>
    private void _OnPermissionGranted(string permission)
    {
        if (OnPermissionGranted != null)
        {
            OnPermissionGranted(permission);
        }
    }

    private void _OnPermissionDeniedOnce(string permission)
    {
        if (OnPermissionDeniedOnce != null)
        {
            OnPermissionDeniedOnce(permission);
        }
    }

    private void _OnPermissionDeniedForever(string permission)
    {
        if (OnPermissionDeniedForever != null)
        {
            OnPermissionDeniedForever(permission);
        }
    }

    private static Action positiveAction;
    private static Action negativeAction;
    /// <summary>
    /// Replaces any callbacks left from an earlier dialog, so a second call before the first is
    /// answered rebinds both buttons; a null callback makes its button do nothing.
    /// </summary>
    public static void ShowAndroidAlertDialog(string title, string message, string positiveButtonText, string negativeButtonText, Action positiveCallback = null, Action negativeCallback = null)
    {
        positiveAction = positiveCallback;
        negativeAction = negativeCallback;
        AndroidJavaClass unityAndroidActivity = new AndroidJavaClass(UNITY_PACKAGE_NAME + ".AlertBox");
        unityAndroidActivity.CallStatic("showAlertDialog", title, message, positiveButtonText, negativeButtonText);
    }
    private void _OnClickPositiveButton()
    {
        if (positiveAction != null)
        {
            positiveAction();
        }
    }

    private void _OnClickNegativeButton()
    {
        if (negativeAction != null)
        {
            negativeAction();
        }
    }
}
