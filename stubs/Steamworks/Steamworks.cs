// Stand-in for Steamworks.NET's SteamUserStats (Steamworks) and its sample SteamManager script (global namespace).
// Written for this project from the game's calls; not Steamworks.NET's code. Steam is a store and does not run here:
// stats and achievements are kept in memory, and SteamManager.Initialized is false unless a test sets it.
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
    public static class SteamUserStats
    {
        static readonly Dictionary<string, int> stats = new Dictionary<string, int>();
        static readonly HashSet<string> achievements = new HashSet<string>();

        /// <summary>False while Steam is not initialized; else the stats in memory are ready.</summary>
        public static bool RequestCurrentStats() => SteamManager.Initialized;

        /// <summary>The stat's value; 0 and false for a stat never set.</summary>
        public static bool GetStat(string name, out int data) => stats.TryGetValue(name, out data);

        public static bool SetStat(string name, int data)
        {
            stats[name] = data;
            return true;
        }

        public static bool SetAchievement(string name)
        {
            achievements.Add(name);
            return true;
        }

        /// <summary>Nothing to upload: the stats live in memory.</summary>
        public static bool StoreStats() => true;

        /// <summary>Host: whether the achievement has been set.</summary>
        public static bool GetAchievement(string name, out bool achieved)
        {
            achieved = achievements.Contains(name);
            return true;
        }

        /// <summary>Engine.Reset's way back to the first state: no stats, no achievements, Steam not initialized.</summary>
        internal static void ResetState()
        {
            stats.Clear();
            achievements.Clear();
            SteamManager.Initialized = false;
        }
    }
}

/// <summary>Steam's start-up script; here Steam never starts, so Initialized stays false unless a test sets it.</summary>
public class SteamManager : MonoBehaviour
{
    public static bool Initialized { get; set; }
}
