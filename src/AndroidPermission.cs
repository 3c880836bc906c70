/*
 * Android runtime permissions the game asks for. Each member is named exactly as Android's
 * constant, since AndroidNativeActivity.GetPermissionString makes "android.permission." + name.
 */
public enum AndroidPermission
{
	WRITE_EXTERNAL_STORAGE
}
