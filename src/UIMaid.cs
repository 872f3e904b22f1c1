/*
 * Builds the game's UI on the scene object named Canvas. Most helpers load a prefab from Resources
 * under SystemTextData.UIPreAddress, clone it and parent it there, while InsUIWindow fills and
 * shows the window already in the scene. AchievementUI lists the rows of Data.Achievement and
 * records in PlayerPrefs which reached ones have been seen.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Puts UI prefabs on the scene's Canvas: missile icons, the win and lost panels, the message
/// window, the tutorial and the achievement list.
/// </summary>
public static class UIMaid
{
    public static GameObject SetCanvasByParent(GameObject pre)
    {
        GameObject ui = Object.Instantiate(pre) as GameObject;
        // This needs an active object named Canvas. Unity's parent setter keeps the clone's world
        // position.
        ui.transform.parent = GameObject.Find("Canvas").transform;
        return ui;
    }

    public static GameObject Win()
    {
        return SetCanvasByParent(Resources.Load(SystemTextData.UIPreAddress + "Win") as GameObject);
    }

    public static GameObject Lost()
    {
        return SetCanvasByParent(Resources.Load(SystemTextData.UIPreAddress + "Lost") as GameObject);
    }

    public static void InsUIWindow(string title, string text)
    {
        // The lookup starts at Canvas because GameObject.Find skips inactive objects, while
        // lookups by child name also reach the hidden window.
        Transform window = GameObject.Find("Canvas").transform.FindChild("topUi").FindChild("UI_Window");
        window.FindChild("Title").GetComponent<Text>().text = title;
        window.FindChild("Text").GetComponent<Text>().text = text;
        window.gameObject.SetActive(true);
    }

    public static void Help(int count, string image1, string image2, string image3, string image4,
        string text1, string text2, string text3, string text4)
    {
        GameObject help = SetCanvasByParent(Resources.Load(SystemTextData.UIPreAddress + "Help") as GameObject);
        help.GetComponent<HelpYou>().SetPages(count, new[] { image1, image2, image3, image4 }, new[] { text1, text2, text3, text4 });
    }

    /// <summary>
    /// One item per achievement row from the panel's hidden "Item"; showing a reached one marks it
    /// checked.
    /// </summary>
    public static void AchievementUI()
    {
        GameObject panel = SetCanvasByParent(Resources.Load(SystemTextData.UIPreAddress + "Achievement") as GameObject);
        GameObject item = panel.transform.FindChild("Item").gameObject;
        for (int i = 0; i < Data.Achievement.Count; i++)
        {
            AchievementData ach = Data.Achievement[i];
            GameObject one = Object.Instantiate(item) as GameObject;
            one.transform.parent = panel.transform;
            // Rows go down 150 units each: row 0 at 0, row 2 at -300.
            one.transform.localPosition = new Vector3(0, -150 * i, 0);
            one.SetActive(true);
            one.transform.FindChild("Icon").GetComponent<Image>().sprite = Resources.Load(SystemTextData.AchAtrAddress + ach.Icon, typeof(Sprite)) as Sprite;
            one.transform.FindChild("Name").GetComponent<Text>().text = ach.Name;
            one.transform.FindChild("Document").GetComponent<Text>().text = ach.Document;
            one.transform.FindChild("Reached").gameObject.SetActive(ach.isIntFirstTime == 1);
            if (ach.isIntFirstTime == 1)
            {
                // The flag is saved under isIntCheck plus the row index, such as isIntCheck3 for
                // row 3.
                ach.isIntCheck = 1;
                PlayerPrefs.SetInt("isIntCheck" + i, 1);
            }
        }
    }
}
