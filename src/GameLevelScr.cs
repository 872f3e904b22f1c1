/*
 * Builds and runs one level. Start reads ChooseLevelScene.LevelNumGlobal, spawns the layout grid
 * through GameObj, sets the background and creates one UI icon per allowed missile; after a short
 * delay it opens the tutorial for certain levels. Static fields carry state to other scripts:
 * isCanFire gates firing and is cleared while help shows, and raising isMissileCountChance makes
 * Update fly the last icon to the player and count it off. Update also freezes time whenever the
 * pause panel is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;

public class GameLevelScr : MonoBehaviour
{
    public static bool isCanFire;
    public static Vector3 missileFlyV3;
    public static int starNumGlobal;

    public GameObject BG, Soil, BOSS, Player, FanTan, FanTan30, Missile, Star, UIYouWin,
     UIStar1, UIStar2, UIStar3, UIPause, MissileRota;

    public static int MissileNum;
    public static float[] objData;

    public static int MissileCount;
    public static GameObject[] UIMissileCount;
    /// <summary>
    /// One-shot request: UIMissileMove handles it in the next Update and clears it, so raising it
    /// twice before then spends only one icon.
    /// </summary>
    public static bool isMissileCountChance;

    void Awake()
    {
        
    }
    // Use this for initialization
    void Start()
    {
        starNumGlobal = 0;
        missileFlyV3 = new Vector3(-1, 1, 0);
        UIYouWin.SetActive(false);
        UIPause.SetActive(false);
        MissileNum = 0;
        isCanFire = true;
        isMissileCountChance = false;

        GetLevelObj(ChooseLevelScene.LevelNumGlobal);
        GetBG(ChooseLevelScene.LevelNumGlobal);

        // LevelNumGlobal is 1-based, so level 1 reads LevelDatas[0].
        MissileCount = Data.LevelDatas[ChooseLevelScene.LevelNumGlobal - 1].MissileCount;
        GetUIMissileCount();

        StartCoroutine(Wait(.1f));
    }

    void Update()
    {
        UIMissileMove(200);
        if (UIPause.activeSelf)
        {
            // A timeScale of 0 also stalls WaitForSeconds coroutines such as the help-pointer
            // delay. Update itself keeps running, which lets the scale return to 1 when the panel
            // closes.
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    void GetUIMissileCount()
    {
        UIMissileCount= new GameObject[MissileCount];
        GameObject missilePre = Resources.Load(SystemTextData.UIPreAddress + "Missile") as GameObject;
        for (int i = 0; i < MissileCount; i++)
        {
            UIMissileCount[i] = UIMaid.SetCanvasByParent(missilePre);
            // Icons sit 60 apart starting at -480, at height 870; with 3 missiles they are at
            // -480, -420 and -360, and index MissileCount-1 is the rightmost.
            UIMissileCount[i].transform.localPosition = new Vector3(-480 + 60 * i, 870, 0);
        }
       
    }

    void GetLevelObj(int levelNum)
    {

        // The layout is indexed [row, column], and row 0 is the top row on screen.
        int[,] levelArray = LevelData.ObjdataToArr(Data.LevelDatas[levelNum-1].Objdata);
        // Code 0 means an empty cell.
        for (int y = 0; y < SystemTextData.LevelScreenHeight; y++)
        {
            for (int x = 0; x < SystemTextData.LevelScreenWidth; x++)
            {
                int objcode = levelArray[y, x];
                if (objcode ==0)
                {
                    continue;
                }
                GameObj.InsGameObj(objcode,   x,  y, 0);
            }
        }
    }
    void GetBG(int levelNum)
    {
        BG.GetComponent<SpriteRenderer>().sprite =
            Resources.Load(SystemTextData.BGAtrAddress + Data.LevelDatas[levelNum-1].BGImg, typeof(Sprite)) as Sprite;

    }

    public static void InsObj(GameObject obj, int x, int y, float z)
    {
        // Cell centres are 0.6 apart with y flipped: column 0 gives x 0.3, and with 17 rows, row 0
        // gives y 9.9 and row 16 gives y 0.3.
        GameObject.Instantiate(obj, new Vector3((x + 1)*0.6f - 0.3f, (SystemTextData.LevelScreenHeight - y)*0.6f - 0.3f, z), obj.transform.rotation);

    }
    #region HelpYou
    /// <summary>
    /// For levels 1, 2, 10 and 16, while saved progress has not passed the level, this blocks
    /// firing and records the help as seen in HelpGlobal[level-1] and PlayerPrefs. It then hands
    /// UIMaid.Help a page count, image names and texts. Firing stays off until isCanFire is set
    /// again, as HelpYou.NextPage does after its last page.
    /// </summary>
    void HelpYou()
    {
        if (ChooseLevelScene.LevelNumGlobal == 1)
        {
            if (StarSceneScr.gameSaveGlobal <= 1)
            {
                // Levels 1 and 2 also show a touch pointer after 8.5 seconds of scaled game time.
                StartCoroutine(WaitForTouch(8.5f));
                isCanFire = false;
                StarSceneScr.HelpGlobal[0] = 1;
                PlayerPrefs.SetInt("Help1", 1);
                UIMaid.Help(4, "1-1", "1-2", "1-3", "1-4", "点击动物发射平台,发射导弹", "反弹板可以改变导弹方向", "收集星星,获得关卡评价", "击落蝙蝠,赢得关卡");
            }
        }

        if (ChooseLevelScene.LevelNumGlobal == 2)
        {
            if (StarSceneScr.gameSaveGlobal <= 2)
            {
                StartCoroutine(WaitForTouch(8.5f));
                isCanFire = false;
                StarSceneScr.HelpGlobal[1] = 1;
                PlayerPrefs.SetInt("Help2", 1);
                UIMaid.Help(3, "2-1", "2-2", "2-3", "", "每一关可发射飞弹有限,在飞弹打光前胜利", "点击旋转蓝色反弹板,改变反弹方向", "导弹反弹示意图", "");
            }
        }
        if (ChooseLevelScene.LevelNumGlobal == 10)
        {
            if (StarSceneScr.gameSaveGlobal <= 10)
            {
                isCanFire = false;
                StarSceneScr.HelpGlobal[9] = 1;
                PlayerPrefs.SetInt("Help10", 1);
                UIMaid.Help(1, "10-1", "", "", "", "传送门可以瞬移导弹", "", "", "");
            }
        }
        if (ChooseLevelScene.LevelNumGlobal == 16)
        {
            if (StarSceneScr.gameSaveGlobal <= 16)
            {
                isCanFire = false;
                StarSceneScr.HelpGlobal[15] = 1;
                PlayerPrefs.SetInt("Help16", 1);
                UIMaid.Help(2, "15-1", "15-2", "", "", "活动型的反弹板被击中后会自行转向", "几种不同类型的活动型反弹板", "", "");
            }
        }
    }

    void ShowMeToTouch()
    {
        GameObject obj = GameObject.FindGameObjectWithTag("Player");
        // Spawns the fashe pointer half a unit up and right of the object tagged Player.
        Instantiate(Resources.Load(SystemTextData.UIPreAddress+"fashe"), obj.transform.position + new Vector3(0.5f, 0.5f, 0), obj.transform.rotation);

    }

    private void HelpYou2()
    {
    }
    #endregion


    void UIMissileMove2(float speed)
    {
        if (isMissileCountChance)
        {
            if (MissileCount > 0)
            {
                // Takes the last remaining icon, so icons leave from right to left.
                int index = MissileCount-1;
                GameObject missile = UIMissileCount[index];
                GameObject player = GameObject.FindGameObjectWithTag("Player");
                MissileCount--;
                Vector3 center = (missile.transform.position + player.transform.position) * 0.5f;
                center -= new Vector3(0, 1.0f, 0);
                Vector3 RelCenterPos = missile.transform.position - center;
                Vector3 RelCenterTar = player.transform.position - center;

                // Slerp clamps Time.time to 1, so after the first second the icon lands on the
                // target in this single step.
                missile.transform.position = Vector3.Slerp(RelCenterPos, RelCenterTar, Time.time);
                missile.transform.position += center;
            }
            isMissileCountChance = false;
        }
    }
    void UIMissileMove(float speed)
    {
        if (isMissileCountChance)
        {
            if (MissileCount > 0)
            {
                int index = MissileCount - 1;
                GameObject missile = UIMissileCount[index];
                GameObject player = GameObject.FindGameObjectWithTag("Player");
                MissileCount--;

                StartCoroutine(MissileMoveLine(missile, player, speed));
                
            }
            isMissileCountChance = false;
        }
    }

    IEnumerator MissileMoveLine(GameObject obj, GameObject target, float speed)
    {
        // Speed is scaled by the first frame's deltaTime only, so the step stays fixed per frame
        // after that; 200 at 60 fps is about 3.3 units a frame.
        speed *= Time.deltaTime;
        // The loop follows the player if it moves and ends on exact equality, which MoveTowards
        // reaches once the icon is within one step; the icon is then destroyed.
        while (obj.transform.position != target.transform.position)
        {  
            obj.transform.position = Vector3.MoveTowards(obj.transform.position, target.transform.position, speed);
            yield return 0;
        }
        Destroy(obj);
    }

    IEnumerator Wait(float sec)
    {
        yield return new WaitForSeconds(sec);
        HelpYou();
    }
    IEnumerator WaitForTouch(float sec)
    {
        yield return new WaitForSeconds(sec);
        ShowMeToTouch();
    }
    


    
}
