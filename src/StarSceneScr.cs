/*
 * Startup scene: it initializes the SDK, wipes saved prefs when the checkSave marker does not
 * match, and sets up stamina. It then loads the unlocked level, per-level star counts, help flags,
 * data and achievements into static state that other scenes read. Next it logs an analytics event,
 * registers UserExternalCall as the user callback and removes the logo after one second.
 * SaveKiller has to stay first among the prefs steps, or the reads would pick up values that are
 * about to be wiped.
 */
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;
using Spine.Unity;
using System.Collections.Generic;

public class StarSceneScr : MonoBehaviour
{
    public int MaxLevelNum;
    public static int gameSaveGlobal;
    //获取每个关卡的分数
    public static int[] LevelStarGlobal = null;
    public static int[] HelpGlobal;
    public GameObject ConLogo;

    void Start()
    {
        StarSDK.SDKOn();
        SaveKiller();
        PhysicalPower.PhysicalPowerStart();
        // Defaults to 1 when nothing is saved; GameWin raises it to the cleared level plus one.
        gameSaveGlobal = PlayerPrefs.GetInt("gameSave", 1);
        Data.LoadJsonData();
        GetLevelStar(MaxLevelNum);
        GetHelp();
        Achievement.LoadAchievement();


        
        string eventID = "1";
        //定义关卡开始事件的参数 
        Dictionary<string, string> paras = new Dictionary<string, string>();
        paras.Add("test", "12345");
        anysdk.AnySDKAnalytics.getInstance().logEvent(eventID, paras);

        //初始化事件
        anysdk.AnySDKUser.getInstance().setListener(this, "UserExternalCall");
        StartCoroutine(DestroyLogo());
    }

    // Update is called once per frame
    void Update()
    {

    }

    //获取每个关卡的分数
    void GetLevelStar(int MaxLevelNum)
    {
        // Index i holds key LevelStar(i+1), and missing keys read 0. For example, with MaxLevelNum
        // 3 it reads LevelStar1 to LevelStar3 into indices 0 to 2.
        LevelStarGlobal = new int[MaxLevelNum];
        for (int i = 0; i < MaxLevelNum; ++i)
        {
            LevelStarGlobal[i] = PlayerPrefs.GetInt("LevelStar" + (i + 1), 0);
        }
    }

    void GetHelp()
    {
        // Fixed at 50 entries, with keys Help1 to Help50, each 0 when unset.
        HelpGlobal = new int[50];
        for (int i = 0; i < 50; ++i)
        {
            HelpGlobal[i] = PlayerPrefs.GetInt("Help" + (i + 1), 0);
        }
    }

    void SaveKiller()
    {
        // With no marker, the default 1 differs from 4, so a fresh install also wipes and writes
        // the marker; later launches skip the wipe until prefs are cleared again.
        int iSave = PlayerPrefs.GetInt("checkSave", 1);
        if (iSave != 4)
        {
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetInt("checkSave", 4);
        }
    }

    void ClearSave()
    {
        PlayerPrefs.DeleteAll();
    }

    public IEnumerator DestroyLogo()
    {
        yield return new WaitForSeconds(1);
        // Waits one second after Start, then removes the logo object.
        Destroy(ConLogo);
    }

    public void SceneChange(string str)
    {
        SceneManager.LoadScene(str);
    }

    private void UserExternalCall(string msg)
    {
        Debug.Log("UserExternalCall(" + msg + ")");
        Dictionary<string, string> dic = anysdk.AnySDKUtil.stringToDictionary(msg);
         //获得回调的状态 
         //（该参数与sdk返回的TStatusCode有区分，该状态用于通知用户getInstance是否获得成功。isInited()获得的为sdk对接状态，是否跟在线集成服务器 对接成功）
        int code = System.Convert.ToInt32(dic["code"]);
        string codeStr = string.Empty;
        //获得回调的消息信息
        string str = dic["msg"]; 
        // Maps each callback code to a short label; codes 3, 5 and 6 share one, and any code not
        // listed leaves the label empty.
        switch (code)
        {
            case 0:  //初始化SDK成功回调 
                Debug.Log("初始化SDK成功回调");
                anysdk.AnySDKUtil.stringToDictionary(msg);
                StrGlobal = str;
                codeStr = "零";
                break;
            case 1: 
                //初始化SDK失败回调 
                Debug.Log("初始化SDK失败回调");
                codeStr = "1";
                break;
            case 2:
                //登陆成功回调
                Debug.Log("初始化SDK成功回调");
                codeStr = "2";
                break;
            //注：切换账号经由有2中渠道，都会触发next逻辑
            //一种是点击切换账号按钮，一种是用户没有登录直接调用展示切换账号UI
            //两者得区别在于code值不同
            case 3:
            case 5:
            case 6:
                Debug.Log("初始化SDK成功回调");
                codeStr = "3";
                //切换账号成功，切换后为NO_LOGIN，该code与登录失败时相同，不需要额外处理 
                break;
            case 7: 
                //退出成功回调
                Debug.Log("初始化SDK成功回调");
                codeStr = "4";
                break;
            case 8:
                //购买成功回调
                Debug.Log("初始化SDK成功回调");
                codeStr = "5";
                break;
            case 9:
                //购买失败回调
                Debug.Log("初始化SDK成功回调");
                codeStr = "6";
                break;
            case 10:
                //提交扩展数据成功回调
                Debug.Log("初始化SDK成功回调");
                codeStr = "7";
                break;
            case 11:
                //提交扩展数据失败结果回调
                Debug.Log("初始化SDK成功回调");
                codeStr = "8";
                break;
            case 12:
                //游戏内账号注销成功回调
                Debug.Log("初始化SDK成功回调");
                codeStr = "9";
                break;
            case 13:
                //游戏内账号注销失败回调
                Debug.Log("初始化SDK成功回调");
                codeStr = "10";
                break;
            case 14:
                //支付取消的回调
                Debug.Log("初始化SDK成功回调");
                codeStr = "11";
                break;
            case 15:
                //支付时网路异常的回调
                Debug.Log("初始化SDK成功回调");
                codeStr = "12";
                break;
            case 16: 
                //支付超时的回调
                Debug.Log("初始化SDK成功回调");
                codeStr = "13"; break;
        }
        // StrGlobal always ends as the label plus the message, replacing the value set in case 0.
        StrGlobal = codeStr + " ：回调：" + str;
    }
    public static string StrGlobal; 
}
