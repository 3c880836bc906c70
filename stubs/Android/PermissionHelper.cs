// Stand-in for the game's Android permission helper (Java class <package>.Permission): checks
// runtime permissions and asks for them; the player grants every request, and the answer goes to
// the game object named for it (_OnPermissionGranted with the permission's name). Grants last
// while the install does (one install per persistentDataPath), kept in memory.
using System.Collections.Generic;
using UnityEngine;

namespace AndroidPlugins
{
    public class PermissionHelper
    {
        private static readonly Dictionary<string, HashSet<string>> grantedByInstall = new Dictionary<string, HashSet<string>>();
        private readonly string callbackObject;

        public PermissionHelper(string callbackObject)
        {
            this.callbackObject = callbackObject;
        }

        private static HashSet<string> Granted
        {
            get
            {
                string install = Application.persistentDataPath;
                HashSet<string> granted;
                if (!grantedByInstall.TryGetValue(install, out granted))
                {
                    granted = new HashSet<string>();
                    grantedByInstall[install] = granted;
                }
                return granted;
            }
        }

        public bool hasPermission(string permission)
        {
            return Granted.Contains(permission);
        }

        // No request is ever refused, so none is refused for good.
        public bool isPermissionDeniedForever(string permission)
        {
            return false;
        }

        public void requestPermission(string permission)
        {
            Debug.Log("Android permission dialog: " + permission + " -> Allow");
            Granted.Add(permission);
            UnityMessages.Send(callbackObject, "_OnPermissionGranted", permission);
        }
    }
}
