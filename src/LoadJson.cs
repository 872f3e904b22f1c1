/*
 * Static helpers that read JSON by file path from the Resources folder under Application.dataPath,
 * bypassing Resources.Load, so the files must exist on disk there. They parse with JsonUtility
 * into GameStatus, a single GameObjData or a list of them.
 */
using System.IO;
using UnityEngine;
using System.Collections.Generic;

public class LoadJson : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Returns null for a missing or empty file.
    /// </summary>
    public static GameStatus LoadJsonFromFile()
    {

        string filePath = Application.dataPath + "/Resources/Test.json";
        if (File.Exists(filePath) == false)
        {
            return null;
        }


        using StreamReader sr = new StreamReader(filePath);
        if (sr == null)
        {
            return null;
        }

        string fileContent = sr.ReadToEnd(); // 读取所有文本

        if (fileContent.Length > 0)
        {
            return JsonUtility.FromJson<GameStatus>(fileContent);
        }
        else
        {
            return null;
        }
    }

    public static GameObjData LoadJsonFile(string dataName)
    {

        string filePath = Application.dataPath + "/Resources/" + dataName + ".json";
        if (File.Exists(filePath) == false)
        {
            return null;
        }


        using StreamReader sr = new StreamReader(filePath);
        if (sr == null)
        {
            return null;
        }

        string fileContent = sr.ReadToEnd(); // 读取所有文本

        if (fileContent.Length > 0)
        {
            // The whole file is one object; JsonUtility leaves fields that are absent from the
            // text at their defaults.
            return JsonUtility.FromJson<GameObjData>(fileContent);
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Reads one GameObjData row a line, as JsonLoader does; null for a missing or empty file.
    /// </summary>
    public static List<GameObjData> LoadJsonByArr(string dataName)
    {

        string filePath = Application.dataPath + "/Resources/" + dataName + ".json";
        if (File.Exists(filePath) == false)
        {
            return null;
        }


        using StreamReader sr = new StreamReader(filePath);
        if (sr == null)
        {
            return null;
        }

        string fileContent = sr.ReadToEnd(); // 读取所有文本

        if (fileContent.Length > 0)
        {
            List<GameObjData> listGameObjData = new List<GameObjData>();
            // Splitting on both CR and LF with empty entries removed handles CRLF and LF files
            // alike and skips blank lines.
            foreach (string line in fileContent.Split(new[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                listGameObjData.Add(JsonUtility.FromJson<GameObjData>(line));
            }
            return listGameObjData;
        }
        return null;
    }

    public static void TestJson(string dataName)
    {
        using StreamReader sr = new StreamReader(Application.dataPath + "/Resources/" + dataName + ".json");
        // Read consumes the first character, so b is line one without it; the character is put
        // back as '{', on the assumption that the file starts with one.
        int a = sr.Read();
        string b = sr.ReadLine();
        string c = sr.ReadLine();
        string d = sr.ReadLine();
        print(a);
        print(b);
        print(c);
        // This Read prints the code of the first character after line d, or -1 at end of file.
        print(sr.Read());
        GameObjData gmba = JsonUtility.FromJson<GameObjData>("{" + b);
        print(gmba);
        GameObjData gmba2 = JsonUtility.FromJson<GameObjData>(c);
        print(gmba2);
        GameObjData gmba3 = JsonUtility.FromJson<GameObjData>(d);
        print(gmba3);
    }
}
