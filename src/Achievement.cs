using UnityEngine;

/// <summary>
/// Counts losses, one-shot wins and stars; an achievement row of the matching Type (1, 2, 3) whose
/// Count is reached is marked reached the first time, under the key that Data reads.
/// </summary>
public static class Achievement
{
    static int lostCount;
    static int oneShotWinCount;

    public static void LoadAchievement()
    {
        lostCount = PlayerPrefs.GetInt("AchievementLost", 0);
        oneShotWinCount = PlayerPrefs.GetInt("AchievementOneShotWin", 0);
    }

    public static void GetLostCount(int levelNum)
    {
        lostCount += 1;
        PlayerPrefs.SetInt("AchievementLost", lostCount);
        Reach(1, lostCount);
    }

    public static void GetOneShotWinCount(int missileNum, int levelNum)
    {
        if (missileNum == 1)
        {
            oneShotWinCount += 1;
            PlayerPrefs.SetInt("AchievementOneShotWin", oneShotWinCount);
        }
        Reach(2, oneShotWinCount);
    }

    public static void GetStarCount()
    {
        int starCount = 0;
        foreach (int star in StarSceneScr.LevelStarGlobal)
        {
            starCount += star;
        }
        Reach(3, starCount);
    }

    static void Reach(int type, int count)
    {
        for (int i = 0; i < Data.Achievement.Count; i++)
        {
            AchievementData ach = Data.Achievement[i];
            if (ach.Type == type && count >= ach.Count && ach.isIntFirstTime == 0)
            {
                ach.isIntFirstTime = 1;
                PlayerPrefs.SetInt("isIntFristTime" + i, 1);
                Debug.Log("Achievement reached: " + ach.Name);
            }
        }
    }
}
