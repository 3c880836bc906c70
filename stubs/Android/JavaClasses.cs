// Stand-in for the Java class loader of the Android player: the Java classes the game reaches by
// name through AndroidJavaClass, each an object holding that class's static methods and fields.
using System;
using System.Collections.Generic;

namespace AndroidPlugins
{
    public static class JavaClasses
    {
        private static readonly Dictionary<string, object> classes = new Dictionary<string, object>
        {
            { "com.ralvetro.game.Permission", new PermissionHelper("AndroidNativeActivity") },
            { "com.ralvetro.unitynative.Permission", new PermissionHelper("NativeActivity") },
            { "com.ralvetro.game.AlertBox", new AlertBox("AndroidNativeActivity") },
            { "ralvetro.com.nativeshare.NativeShare", new NativeShare() },
            { "com.unity3d.player.UnityPlayer", new UnityPlayer() },
        };

        public static object Find(string className)
        {
            object javaClass;
            if (!classes.TryGetValue(className, out javaClass))
            {
                throw new Exception("java.lang.ClassNotFoundException: " + className);
            }
            return javaClass;
        }
    }
}
