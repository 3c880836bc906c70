// Stand-in for com.unity3d.player.UnityPlayer's currentActivity and its PackageManager: the only
// app installed on the device is the game itself, so no other app has a launch intent.
using System.Collections.Generic;

namespace AndroidPlugins
{
    public class UnityPlayer
    {
        public Activity currentActivity = new Activity();
    }

    public class Activity
    {
        private readonly PackageManager packageManager = new PackageManager();

        public PackageManager getPackageManager()
        {
            return packageManager;
        }
    }

    public class PackageManager
    {
        private const string OwnPackage = "com.ralvetro.swing";

        public JavaList getInstalledPackages(int flags)
        {
            return new JavaList(new List<object> { new PackageInfo(OwnPackage) });
        }

        // Java's null for a package that is not installed.
        public Intent getLaunchIntentForPackage(string packageName)
        {
            return packageName == OwnPackage ? new Intent(packageName) : null;
        }
    }

    public class PackageInfo
    {
        public string packageName;

        public PackageInfo(string packageName)
        {
            this.packageName = packageName;
        }
    }

    public class Intent
    {
        public string packageName;

        public Intent(string packageName)
        {
            this.packageName = packageName;
        }
    }

    // java.util.List
    public class JavaList
    {
        private readonly List<object> items;

        public JavaList(List<object> items)
        {
            this.items = items;
        }

        public int size()
        {
            return items.Count;
        }

        public object get(int index)
        {
            return items[index];
        }
    }
}
