/*
 * Global settings: Resources-relative folder prefixes that callers join with names, the data asset
 * names Data loads, the level grid size and power values.
 */
using System;
public class SystemTextData
{
    /// <summary>
    /// Has no initializer, so it stays null until something assigns it.
    /// </summary>
    public static string DataAddress;


    public static String FanTanAtrAddress = "img/soil/";
    public static String GameObjDataName = "GameObjData";
    public static String BGSundriesAtrAddress = "img/bg/Study/";
    /// <summary>
    /// Joined with LevelData.BGImg, so a level's background loads from img/bg/ followed by its
    /// image name.
    /// </summary>
    public static String BGAtrAddress = "img/bg/";
    public static String BGMAddress = "BGM/";
    public static String UIPreAddress = @"Prefabs/UI/";
    public static String HelpImageAddress = "img/Help/";
    public static String MaidAddress = "Prefabs/Maid/";
    public static String AchAtrAddress = "UI/trophy/";
    public static String SpineAddress = "Spine/";
    public static String AudioAddress = "Sound/";
   

    public static String LevelDataName = "LevelData";
    public static String AchievementName = "AchievementData";

    public static String musicbtmpic1 = "UI/ChooseLevels/UI/main_music_c";
    public static String musicbtmpic2 = "UI/ChooseLevels/UI/main_music_o";

    /// <summary>
    /// Layout grid size, read by every grid scan and by the cell-to-world placement.
    /// </summary>
    public static int LevelScreenWidth = 10;
    /// <summary>
    /// With width 10, a layout holds 170 cells, and row 0 is placed highest on screen.
    /// </summary>
    public static int LevelScreenHeight = 17;

    public static int TimeRecoverPowerOnMinute = 5;
    public static int MaxPower = 20;
    public static int LevelPower = 1;
}
