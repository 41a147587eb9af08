/*
 * Connects game and Yarn events to Steam achievements and three integer stats. Start registers an
 * "achievement" Yarn command and loads the current stat counters. Every write method returns early
 * when SteamManager is not initialized, and stores stats after changing them.
 */
using UnityEngine;
using Steamworks;
using Yarn.Unity;

public class SteamAchievementsHandler : MonoBehaviour
{
    public int perfectBruises;
    public int perfectFaith;
    public int maxItemCount;

    public void Start()
    {
        GameManager.Instance.dialogueRunner.AddCommandHandler(
            "achievement", 
            Award
            );

        // If the request returns false, the three counters keep their serialized values.
        if (SteamUserStats.RequestCurrentStats())
        {
            SteamUserStats.GetStat("BRUISES", out perfectBruises);
            SteamUserStats.GetStat("FAITH", out perfectFaith);
            SteamUserStats.GetStat("ITEMS", out maxItemCount);
        }
    }
    

    public void Award(string[] achievementID)
    {
        if (!SteamManager.Initialized) { return; }

        // Yarn passes command arguments as an array, and only the first one is used as the
        // achievement name.
        SteamUserStats.SetAchievement(achievementID[0]);
        SteamUserStats.StoreStats();
    }

    public void Award(string achievementID)
    {
        if (!SteamManager.Initialized) { return; }

        SteamUserStats.SetAchievement(achievementID);
        SteamUserStats.StoreStats();
    }

    public void SetStat(string stat, int num)
    {
        if (!SteamManager.Initialized) { return; }

        SteamUserStats.SetStat(stat, num);
        SteamUserStats.StoreStats();
    }

    public void AddPerfect(string stat)
    {
        if (!SteamManager.Initialized) { return; }

        // Any stat name other than "bruises" counts toward FAITH.
        if (stat == "bruises")
        {
            perfectBruises++;
            SteamUserStats.SetStat("BRUISES", perfectBruises);
        }
        else
        {
            perfectFaith++;
            SteamUserStats.SetStat("FAITH", perfectFaith);
        }

        SteamUserStats.StoreStats();
    }
}
