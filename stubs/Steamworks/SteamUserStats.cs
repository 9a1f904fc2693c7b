// Stand-in for Steamworks.NET's SteamUserStats (Steam client not available here): achievements kept in memory.
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamUserStats
    {
        public static readonly Dictionary<string, bool> Achievements = new Dictionary<string, bool>();
        public static readonly Dictionary<string, (uint current, uint max)> Progress = new Dictionary<string, (uint, uint)>();
        public static int StoreCount;

        public static bool GetAchievement(string name, out bool achieved)
        {
            achieved = Achievements.TryGetValue(name, out bool value) && value;
            // Always true here, even for an unknown name; Steamworks returns false when the name
            // is unknown or stats are not loaded.
            return true;
        }

        public static bool SetAchievement(string name)
        {
            Achievements[name] = true;
            UnityEngine.Debug.Log("Steam achievement set: " + name);
            return true;
        }

        public static bool IndicateAchievementProgress(string name, uint current, uint max)
        {
            Progress[name] = (current, max);
            return true;
        }

        public static bool StoreStats()
        {
            StoreCount++;
            UnityEngine.Debug.Log("Steam stats stored");
            return true;
        }
    }
}
