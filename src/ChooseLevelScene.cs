/*
 * Drives the level-select screen. It unlocks level buttons up to the saved progress, stores the
 * picked level in a static for the game scene and loads that scene, or briefly shows a locked
 * notice. LevelChange only sets a flag on a locked pick, and Update turns that flag into the
 * notice with a one-second hide.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class ChooseLevelScene : MonoBehaviour {
	public GameObject Missile,Text;
    public GameObject[] arrLevel;
    private Rigidbody2D RigidbodyMissile;
    private bool isCanOpenLevel;
    /// <summary>
    /// 1-based level number read by GameLevelScr, which indexes Data.LevelDatas with this value
    /// minus one.
    /// </summary>
    public static int LevelNumGlobal;
	// Use this for initialization
	void Start () {
        isCanOpenLevel = true;
        Text.SetActive(false);
        RigidbodyMissile = Missile.GetComponent<Rigidbody2D>();
        LevelOpen(StarSceneScr.gameSaveGlobal);
        StartCoroutine(PhysicalPower.TimeRunning());
    }

	// Update is called once per frame
	void Update () {
        if (!isCanOpenLevel)
        {
            Text.SetActive(true);
            StartCoroutine(HideText());
            isCanOpenLevel = true;
        }
        MissileMove();
	}
    void MissileMove()
    {
        // Past 2.4 the missile is pushed left, and once back under 2.4 it is pushed right again,
        // so it hovers near that mark; under 0.8 its velocity is left unchanged.
        if (Missile.transform.position.x <= 2.4f && Missile.transform.position.x >= 0.8)
        {
            RigidbodyMissile.velocity = Vector2.right * 1.2f;
        }
        else if (Missile.transform.position.x >= 2.4f)
        {
            RigidbodyMissile.velocity = Vector2.left * 2.2f;
        }

    }
    void LevelOpen(int levelNum)
    {
        // Hides the lock on the first levelNum buttons; with progress 3, indexes 0, 1 and 2 are
        // unlocked.
        for (int i = 0; i <= levelNum-1;i++ )
        {
            arrLevel[i].transform.FindChild("lock").gameObject.SetActive(false);
        }
    }
    void LevelChange(int levelNum)
    {
        if (StarSceneScr.gameSaveGlobal >= levelNum)
        {
            ChooseLevelScene.LevelNumGlobal = levelNum;
            SceneManager.LoadScene("GameLevels");
        }
        else
        {
            isCanOpenLevel = false;
        }
        
    }
    public IEnumerator HideText()
    {
        yield return new WaitForSeconds(1);
        Text.SetActive(false);

        
    }
    public void SceneChange(string str)
    {
        SceneManager.LoadScene(str);
    }
}
