/*
 * Bridges Android runtime permissions to Unity. The static methods call the plugin's Permission
 * Java class with android.permission plus the enum member's name. Awake renames the first instance
 * to NativeActivity. The private underscore handlers pass a permission string on to the matching
 * static event, but only when that event has subscribers.
 */
using UnityEngine;

public class NativeActivity : MonoBehaviour {
	public delegate void Permission(string permission);		
	public static event Permission OnPermissionGranted;
	public static event Permission OnPermissionDeniedOnce;
	public static event Permission OnPermissionDeniedForever;
	
	public static NativeActivity Instance;
	
	const string UNITY_PACKAGE_NAME = "com.ralvetro.unitynative";

	void Awake() {
		// Later instances leave Instance unchanged and keep their own names.
		if(Instance == null) {
			Instance = this;
			gameObject.name = "NativeActivity";
		}
	}

	public static bool IsPermitted(AndroidPermission permission) {
		AndroidJavaClass jc = new AndroidJavaClass(UNITY_PACKAGE_NAME + ".Permission");
		return jc.CallStatic<bool>("hasPermission", GetPermissionString(permission));
	}
	
	public static bool IsPermissionDeniedForever(AndroidPermission permission) {
		AndroidJavaClass jc = new AndroidJavaClass(UNITY_PACKAGE_NAME + ".Permission");
		return jc.CallStatic<bool>("isPermissionDeniedForever", GetPermissionString(permission));
	}

	public static void RequestPremission(AndroidPermission permission) {
		AndroidJavaClass jc = new AndroidJavaClass(UNITY_PACKAGE_NAME + ".Permission");
		jc.CallStatic("requestPermission", GetPermissionString(permission));
	}
	
	/// <summary>
	/// For example, an enum member named CAMERA gives android.permission.CAMERA.
	/// </summary>
	public static string GetPermissionString(AndroidPermission permission) {
		return "android.permission." + permission.ToString ();
	}

	void _OnPermissionGranted(string permission) {
		if(OnPermissionGranted != null) {
			OnPermissionGranted(permission);
		}
	}

	void _OnPermissionDeniedOnce(string permission) {
		if(OnPermissionDeniedOnce != null) {
			OnPermissionDeniedOnce(permission);
		}
	}
	
	void _OnPermissionDeniedForever(string permission) {
		if(OnPermissionDeniedForever != null) {
			OnPermissionDeniedForever(permission);
		}
	}

}
