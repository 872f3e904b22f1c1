/*
 * Holds one level's row and turns its layout string into the grid that GameLevelScr scans.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelData
{
    public int ID;

    public int code;

    public string Objdata;

    public int MissileCount;

    public int RebondCount;

    public string BGImg;

    public string BGM;

    /// <summary>
    /// Braces are dropped, commas split the rest, and values fill the grid row by row, so the first
    /// 10 numbers form row 0. At least 170 numbers are needed; extra ones are ignored, and fewer
    /// throw IndexOutOfRangeException.
    /// </summary>
    public static int[,] ObjdataToArr(string Objdata)
    {
        int width = SystemTextData.LevelScreenWidth;
        int height = SystemTextData.LevelScreenHeight;
        int[,] LevelArr = new int[height,width];
        int strCount = 0;
        Objdata = Objdata.Replace("{", string.Empty);
        Objdata = Objdata.Replace("}", string.Empty);
        string[] xy = Objdata.Split(',');
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                LevelArr[y, x] = int.Parse(xy[strCount]);
                strCount++;
            }
        }
        return LevelArr;
    }




    
}
