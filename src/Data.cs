/*
 * Loads the game's three static tables from JSON text assets under Resources/DATA into shared
 * static lists that the level and object code index. LoadJsonData fills them in a fixed order and
 * must have run before any scene reads Data.LevelDatas or Data.GameObjDatas. Each loader takes the
 * first element of the JSON root as its row list. Every field is cast to string, and numeric
 * fields then go through int.Parse, which throws FormatException on non-numeric text.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
 
[Serializable]
[SerializeField]
public class Data
{
    public static List<GameObjData> GameObjDatas;
    public static List<LevelData> LevelDatas;
    public static List < AchievementData>  Achievement;


    public static void LoadJsonData()
    {
        LoadGameObjData();
        LoadLevelData();
        LoadAchievementData();
    }
    static void LoadGameObjData()
    {
        // Each call replaces the list, so loading again does not append duplicates.
        GameObjDatas = new List<GameObjData>();
        var jsonString = Resources.Load("DATA/" + SystemTextData.GameObjDataName) as TextAsset;
        JsonData json = JsonMapper.ToObject(jsonString.text); 
        // Rows come from json[0], the root's first element, not from the root itself.
        JsonData list = json[0];
        for (int i = 0; i < list.Count; i++)
        {
            GameObjData goData = new GameObjData();

            goData.ID = int.Parse((string)list[i]["ID"]);
            goData.code = int.Parse((string)list[i]["code"]);
            goData.Type = int.Parse((string)list[i]["Type"]);
            goData.Rotation = int.Parse((string)list[i]["Rotation"]);
            goData.FanTanMove = int.Parse((string)list[i]["FanTanMove"]);
            goData.HowToMove = int.Parse((string)list[i]["HowToMove"]);
            goData.AutoMove = int.Parse((string)list[i]["AutoMove"]);
            goData.CanMove = int.Parse((string)list[i]["CanMove"]);
            
            goData.Icon = (string)list[i]["Icon"];
            goData.PartsIcon = (string)list[i]["PartsIcon"];
            goData.DoorMark = (string)list[i]["DoorMark"];
            goData.OutDoorNum = int.Parse((string)list[i]["OutDoorNum"]);
            goData.Color = int.Parse((string)list[i]["Color"]);
            goData.StarNum = int.Parse((string)list[i]["StarNum"]);
            GameObjDatas.Add(goData);
        }
    }


    static void LoadLevelData()
    {
        LevelDatas = new List<LevelData>();
        var jsonString = Resources.Load("DATA/" + SystemTextData.LevelDataName) as TextAsset;
        JsonData json = JsonMapper.ToObject(jsonString.text);
        JsonData list = json[0];
        for (int i = 0; i < list.Count; i++)
        {
            LevelData levelData = new LevelData();

            levelData.ID = int.Parse((string)list[i]["ID"]);
            levelData.code = int.Parse((string)list[i]["code"]);
            levelData.Objdata = (string)list[i]["Objdata"];
            levelData.MissileCount = int.Parse((string)list[i]["MissileCount"]);
            levelData.BGImg = (string)list[i]["BGImg"];
            levelData.BGM = (string)list[i]["BGM"];
            LevelDatas.Add(levelData);
        }
    }


    static void LoadAchievementData()
    {
        Achievement = new List<AchievementData>();
        var jsonString = Resources.Load("DATA/" + SystemTextData.AchievementName) as TextAsset;
        JsonData json = JsonMapper.ToObject(jsonString.text);
        JsonData list = json[0];
        for (int i = 0; i < list.Count; i++)
        {
            AchievementData att = new AchievementData();

            att.ID = int.Parse((string)list[i]["ID"]);
            att.code = int.Parse((string)list[i]["code"]);

            att.Group = (string)list[i]["Group"];
            att.GroupOrder = int.Parse((string)list[i]["GroupOrder"]);
            att.Name = (string)list[i]["Name"];
            att.Type= int.Parse((string)list[i]["Type"]);
            att.Count = int.Parse((string)list[i]["Count"]);
            att.DocumentTarget = (string)list[i]["DocumentTarget"];
            att.Document = (string)list[i]["Document"];
            att.Icon = (string)list[i]["Icon"];
            // Flags default to 0 when unset and are keyed by the row position i with the prefix
            // exactly as written, not by ID, so reordering rows moves saved flags onto other
            // achievements.
            att.isIntFirstTime = PlayerPrefs.GetInt("isIntFristTime" + i, 0);
            att.isIntCheck = PlayerPrefs.GetInt("isIntCheck" + i, 0);
            Achievement.Add(att);
        }
    }


    
}

/// <summary>
/// One object type's row: code is the value used in level layouts, Type picks the prefab in
/// GameObj.InsGameObj, and Rotation is in tenths of a degree.
/// </summary>
[Serializable]
[SerializeField]
public class GameObjData
{
    public int ID;

    public int code;

    public int Type;

    public int Rotation;

    public int FanTanMove;

    public int HowToMove;



    public int AutoMove;





    public int CanMove;



    public string Icon;

    public string PartsIcon;

    public string DoorMark;

    public int OutDoorNum;

    public int Color;

    public int StarNum;
}
