/*
 * Passes an achievement id and a progress value to a native function bound through DllImport of
 * __Internal, which resolves it from a statically linked native plugin.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using Services.API;

namespace Services.API
{
    public class AchievementAPI : MonoBehaviour
    {
        [DllImport("__Internal")]
        private static extern void _UnlockAchievement(string achievementID, float progress);

        public static void UnlockAchievement(string achievementID, float progress)
        {
            _UnlockAchievement(achievementID, progress);
        }
    }
}
