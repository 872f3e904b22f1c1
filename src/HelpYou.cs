using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tutorial panel: shows its pages one at a time; after the last one firing is allowed again
/// and the panel goes.
/// </summary>
public class HelpYou : MonoBehaviour
{
    int pageCount, page;
    string[] imageNames, texts;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SetPages(int count, string[] imageNames, string[] texts)
    {
        pageCount = count;
        this.imageNames = imageNames;
        this.texts = texts;
        page = 0;
        ShowPage();
    }

    public void NextPage()
    {
        page++;
        if (page < pageCount)
        {
            ShowPage();
        }
        else
        {
            GameLevelScr.isCanFire = true;
            Destroy(gameObject);
        }
    }

    void ShowPage()
    {
        GetComponent<Image>().sprite = Resources.Load(SystemTextData.HelpImageAddress + imageNames[page], typeof(Sprite)) as Sprite;
        GetComponent<Text>().text = texts[page];
    }
}
