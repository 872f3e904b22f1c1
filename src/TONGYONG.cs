/*
 * Handlers for UI buttons: scene loads, level changes with a click sound, level entry paid for
 * with stamina, an achievement panel whose button locks for two seconds, and give-up reporting to
 * the SDK.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TONGYONG : MonoBehaviour {
    
    void Start () {

    }
	
	void Update () {

    }

    public void SceneChange(string str)//带参数的载入场景
    {
        SceneManager.LoadScene(str);
    }

    public void LevelChange(int levelNum)
    {
        AudioMaid.PlayAudioEX("click", 0);

        // Sets an absolute level number, whereas LevelButton shifts the current one by Num.
        ChooseLevelScene.LevelNumGlobal = levelNum;
        SceneManager.LoadScene("GameLevels");
    }

    public void LevelButton(int Num)
    {
        AudioMaid.PlayAudioEX("click", 0);

        // Entry needs only positive stamina, not the full LevelPower; PowerReduce clamps at 0 and
        // still delays recovery by the whole cost.
        if (PhysicalPower.PowerValue > 0)
        {
            PhysicalPower.PowerReduce(SystemTextData.LevelPower);
            ChooseLevelScene.LevelNumGlobal += Num;
            SceneManager.LoadScene("GameLevels");
        }
        else
        {
            UIMaid.InsUIWindow("你的体力不足", "你的体力不足了，赶紧休息一下吧！");
            //如果体力不足 写入Text
        }
    }

    public void TextButton()
    {
        AudioMaid.PlayAudioEX("click", 0);

        UIMaid.AchievementUI();

        Button texBut = GameObject.FindGameObjectWithTag("Achieve").GetComponent<Button>();
        // The button stays disabled until WaitSec re-enables it two seconds later, which blocks
        // repeat opens.
        texBut.enabled = false;
        StartCoroutine(WaitSec(2, texBut));
    }

    IEnumerator WaitSec(float sec, Button bt)
    {
        yield return new WaitForSeconds(sec);
        bt.enabled = true;
    }

    public void TextShop()
    {
        AudioMaid.PlayAudioEX("click", 0);
    }

    public void DestorySelf()
    {
        Destroy(gameObject);
    }

    public void SDKgivegup()
    {
        StarSDK.give_up(ChooseLevelScene.LevelNumGlobal.ToString());
        StarSDK.SDKfailTask(ChooseLevelScene.LevelNumGlobal.ToString(), "give up");
    }
}
