/*
 * Defines the serializable GameStatus shape and static readers that treat a data file as one JSON
 * object per line. The file-based readers log and return null when the file is absent.
 * JsonLoadByString instead reads a Resources text asset and splits it on CRLF.
 */
using System;
using System.IO;
using System.Collections.Generic;

using UnityEngine;

[System.Serializable]
public class GameStatus
{
    public string gameName; 	// 游戏的名字
    public string version;  	// 版本
    public bool isStereo;   	// 是否 8声道
    public bool isUseHardWare; 	// 是否使用硬件加解密
    public references[] statusList; // 这里是一个引用类型的数组


}

[System.Serializable]
public class references
{
    public string name;		// 游戏状态的名字
    public int id;			// 游戏状态的ID
}



public class JsonLoader
{
    public JsonLoader()
    {
    }

    public static List<GameObjData> JsonLoaderOfGameObjData(string dataName)
    {
        // Reads from disk under Application.dataPath rather than through Resources; for example,
        // dataName GameObjData opens DATA/GameObjData.json there.
        string DataAddress = Application.dataPath + "/DATA/" + dataName + ".json";
        List<GameObjData> goDataList = new List<GameObjData>();
        if (File.Exists(DataAddress) == false)
        {
            Debug.Log("can't find " + dataName + "!");
            return null;
        }
        using StreamReader dataReader = new StreamReader(DataAddress);
        // A constructor never yields null, so this branch cannot run.
        if (dataReader == null)
        {
            Debug.Log("data file " + dataName + " is Null!");
            return null;
        }
        List<string> dataList = JsonReadLines(dataReader);
        for (int i = 0; i < dataList.Count; i++)
        {
            // Each line must hold one complete object; a pretty-printed object spread over several
            // lines will not parse.
            goDataList.Add(JsonUtility.FromJson<GameObjData>(dataList[i]));
        }
        return goDataList;
    }
    /// <summary>
    /// Blank lines are also returned and fail to parse as objects.
    /// </summary>
    private static List<string> JsonReadLines(StreamReader dataReader)
    {
        List<string> dataList = new List<string>();
        while (!dataReader.EndOfStream)
        {
            dataList.Add(dataReader.ReadLine());
        }
        return dataList;
    }

    public static List<string> JsonLoadOnString(string dataName)
    {

        // SystemTextData.DataAddress is prefixed as it is; while it is null, the concatenation
        // leaves just dataName plus .json, a path relative to the working directory.
        string DataAddress = SystemTextData.DataAddress + dataName + ".json";
        List<string> dataList = new List<string>();
        if (File.Exists(DataAddress) == false)
        {
            Debug.Log("can't find " + DataAddress + "!");
            return null;
        }
        using StreamReader dataReader = new StreamReader(DataAddress);
        if (dataReader == null)
        {
            Debug.Log("data file " + dataName + " is Null!");
            return null;
        }
        while (!dataReader.EndOfStream)
        {
            dataList.Add(dataReader.ReadLine());
        }

        return dataList;
    }

    public static List<string> JsonLoadByString(string dataName)
    {
        if (Resources.Load("DATA/" + dataName) != null)
        {
            List<string> dataList = new List<string>();
            string data = Resources.Load("DATA/" + dataName).ToString();
            // CRLF pairs become '*' before splitting. A literal '*' in the data therefore also
            // splits a line, an LF-only file stays one entry, and a trailing CRLF leaves a final
            // empty entry.
            data = data.Replace("\r\n", "*");
            String[] strings = data.Split('*');
            for (int i = 0; i < strings.Length; i++)
            {
                dataList.Add(strings[i]);
            }

            return dataList;
        }
        else
        {
            Debug.Log("can't find " + dataName);
            return null;
        }
    }
}
