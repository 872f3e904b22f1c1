/*
 * Drives one fired missile: on start it takes the shared launch direction, turns the body to face
 * it and moves at three units along it. Each frame it checks the play area and feeds the animator;
 * leaving the area or hitting a Wall or Soil explodes it. Reflectors tagged FanTan redirect it
 * through a collision-enter, collision-stay and trigger-exit sequence that shares missileV3 and
 * missileV3bef. Touching a Star collects it, and touching the BOSS wins the level and stores
 * progress. The explosion either reports a loss or re-arms firing and resets the stars, then
 * destroys the missile.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Spine.Unity;
using Boo.Lang;

public class PreMissile : MonoBehaviour
{
    public GameObject UIYouWin;
    public GameObject MissileBomb;
    public GameObject MissileRota;
    public GameObject Star;
    /// <summary>
    /// Static, so it outlives each missile: Start resets it, GameWin sets it, and MissileBoom reads
    /// it to skip the loss report and the star rebuild.
    /// </summary>
    public static bool isWin;

    /// <summary>
    /// Set when the missile meets a reflector nearly along the reflector's axis; while it is set,
    /// OnCollisionStay2D restores the pre-contact velocity instead of the contact one.
    /// </summary>
    bool isTongXiang;
    bool isFlying;

    Rigidbody2D Rigidbody2DMissile;
    float missileSpeed;
    /// <summary>
    /// Velocity before the current reflector contact, used as the reference direction; being
    /// static, every missile instance shares it.
    /// </summary>
    public static Vector3 missileV3bef;
    Vector3 missileV3;
    Animator missileAnim;
    Transform missileTra;

    AudioSource FireAudio;
    bool isBoo = true;

    void Start()
    {
        Rigidbody2DMissile = GetComponent<Rigidbody2D>();
        missileAnim = GetComponent<Animator>();
        missileTra = transform;

        missileSpeed = 3;
        isTongXiang = false;

        missileV3 = GameLevelScr.missileFlyV3;
        isFlying = false;

        MissileFlyPose();
        MissileFly();

        isWin = false;

        FireAudio = GetComponent<AudioSource>();
        FireAudio.Play();
    }

    void Update()
    {
        // Relaunches along the stored direction whenever the missile has stopped flying while
        // firing is still locked.
        if(isFlying == false && GameLevelScr.isCanFire == false)
        {
            print(GameLevelScr.isCanFire);
            print(isFlying);
            MissileFly();
        }

        MissileOutCam();

        // The animator gets |vx| + |vy| rather than the vector length, so a velocity of (3, -4)
        // gives 7.
        missileAnim.SetFloat("missileSpeed", Mathf.Abs(Rigidbody2DMissile.velocity.x) + Mathf.Abs(Rigidbody2DMissile.velocity.y));
    }

    void MissileFly()//导弹飞行改变速度
    {
        // missileV3 is a Vector3, and assigning it to the 2D velocity drops z. The result is also
        // saved as the reference for reflector checks.
        Rigidbody2DMissile.velocity = missileV3 * missileSpeed;
        missileV3bef = Rigidbody2DMissile.velocity;
        isFlying = true;
    }

    void MissileFlyPose()//导弹的姿态
    {
        // Vector2.Angle is unsigned, so the sign comes from whether the direction points into the
        // upper half. For example, (0,1) gives -90, (1,0) gives -180, (0,-1) gives 90, and (-1,0)
        // gives 0.
        if (Vector2.Angle(new Vector2(0, 1),
            new Vector2(missileV3.x, missileV3.y)) <= 90)
        {
            Rigidbody2DMissile.rotation = -Vector2.Angle(new Vector2(-1, 0), new Vector2(missileV3.x, missileV3.y));
        }
        else
        {
            Rigidbody2DMissile.rotation = Vector2.Angle(new Vector2(-1, 0), new Vector2(missileV3.x, missileV3.y));

        }
    }

    void MissileBoom()//导弹引爆动画
    {
        // When MissileCount is zero or below, the shot ends the level; isBoo lets the loss report
        // and analytics run only once per missile.
        if (GameLevelScr.MissileCount <= 0)
        {
            if (isBoo)
            {
                if (!isWin)//播放失败动画
                {
                    UIMaid.Lost();

                    Achievement.GetLostCount(ChooseLevelScene.LevelNumGlobal);

                    StarSDK.SDKlogTask(2, ChooseLevelScene.LevelNumGlobal.ToString(), "missile out");
                    StarSDK.SDKfailTask(ChooseLevelScene.LevelNumGlobal.ToString(), "missile out");
                    StarSDK.lost(ChooseLevelScene.LevelNumGlobal.ToString());

                    isBoo = false;

                    GameObject UIStarOut = GameObject.FindWithTag("StarOut");
                    if (UIStarOut != null)
                    {
                        Destroy(UIStarOut);
                    }
                }
            }
        }
        else
        {
            GameLevelScr.isMissileCountChance = true;
            GameLevelScr.isCanFire = true;

            // The missile stops before the explosion spawns, and isFlying is cleared so firing can
            // be re-armed.
            Rigidbody2DMissile.velocity = new Vector2(0, 0);
            isFlying = false;

            Instantiate(MissileBomb, transform.position, transform.rotation);

            if (GameLevelScr.MissileNum > 0)
            {
                // Collected stars were retagged StarOut, so this finds only uncollected ones; for
                // zero or more than three, none are destroyed here.
                GameObject[] StarObjDes = GameObject.FindGameObjectsWithTag("Star");
                switch (StarObjDes.Length)
                {
                    case 1:
                        Destroy(StarObjDes[0]);
                        break;
                    case 2:
                        Destroy(StarObjDes[0]);
                        Destroy(StarObjDes[1]);
                        break;
                    case 3:
                        Destroy(StarObjDes[0]);
                        Destroy(StarObjDes[1]);
                        Destroy(StarObjDes[2]);
                        break;
                    default:
                        break;
                }

                GameObject UIStarOut = GameObject.FindWithTag("StarOut");
                if (UIStarOut != null)
                {
                    Destroy(UIStarOut);
                }
            }

            // Together with the removal above, this puts every star back at its layout position
            // and zeroes the collected count before the next shot, unless the level was won.
            if (isWin == false && GameLevelScr.MissileNum > 0)
            {
                ReInsStar();
                GameLevelScr.starNumGlobal = 0;
            }
        }
        // Reached on every path, including the loss path and a win with no missiles left.
        Destroy(gameObject);
    }

    void StartMissilePoss()
    {
        // Vector2.Angle returns an unsigned angle between 0 and 180 degrees, and the parent turns
        // by its negative about z.
        float angle = Vector2.Angle(new Vector2(-1, 0),
            new Vector2(GameLevelScr.missileFlyV3.x, GameLevelScr.missileFlyV3.y));

        transform.parent.Rotate(0, 0, -angle);
    }

    void GameWin(Collider2D coler)
    {
        // UIMaid.Win returns the win UI, whose Star/Star1 to Star3 children are looked up below.
        GameObject getUI = UIMaid.Win();

        StarSDK.SDKlogTask(3, ChooseLevelScene.LevelNumGlobal.ToString(), "1");
        StarSDK.SDKfinishTask(ChooseLevelScene.LevelNumGlobal.ToString());

        switch (GameLevelScr.starNumGlobal)
        {
            case 0:
                StarSDK.win_0stars(ChooseLevelScene.LevelNumGlobal.ToString());
                break;
            case 1:
                StarSDK.win_1stars(ChooseLevelScene.LevelNumGlobal.ToString());
                break;
            case 2:
                StarSDK.win_2stars(ChooseLevelScene.LevelNumGlobal.ToString());
                break;
            case 3:
                StarSDK.win_3stars(ChooseLevelScene.LevelNumGlobal.ToString());
                break;
            default:
                StarSDK.error_starCount(ChooseLevelScene.LevelNumGlobal.ToString(), GameLevelScr.starNumGlobal.ToString());
                break;
        }


        GameObject star1Gameobj = getUI.transform.FindChild("Star").FindChild("Star1").gameObject;
        GameObject star2Gameobj = getUI.transform.FindChild("Star").FindChild("Star2").gameObject;
        GameObject star3Gameobj = getUI.transform.FindChild("Star").FindChild("Star3").gameObject;

        // The number of stars left visible equals the collected count; 0, or any count above 3,
        // hides all three.
        switch (GameLevelScr.starNumGlobal)
        {
            case 1:
                star3Gameobj.SetActive(false);
                star2Gameobj.SetActive(false);
                break;
            case 2:
                star3Gameobj.SetActive(false);
                break;
            case 3:

                break;
            default:
                star3Gameobj.SetActive(false);
                star2Gameobj.SetActive(false);
                star1Gameobj.SetActive(false);
                break;
        }
        // This is set before OnTriggerEnter2D calls MissileBoom, so that call skips the loss
        // report and the star rebuild.
        isWin = true;

        Destroy(coler.gameObject);

        // Unlocks the next level: clearing level 4 raises gameSave to 5 unless it is already 5 or
        // more.
        if (StarSceneScr.gameSaveGlobal < ChooseLevelScene.LevelNumGlobal + 1)
        {
            StarSceneScr.gameSaveGlobal = ChooseLevelScene.LevelNumGlobal + 1;
            PlayerPrefs.SetInt("gameSave", StarSceneScr.gameSaveGlobal);
        }

        // Levels are 1-based and the array is 0-based. For example, clearing level 4 with 2 stars
        // when 1 is stored writes LevelStarGlobal[3] = 2 and saves "LevelStar4" as 2.
        if (StarSceneScr.LevelStarGlobal[ChooseLevelScene.LevelNumGlobal - 1] < GameLevelScr.starNumGlobal)
        {
            StarSceneScr.LevelStarGlobal[ChooseLevelScene.LevelNumGlobal - 1] = GameLevelScr.starNumGlobal;
            PlayerPrefs.SetInt("LevelStar" + ChooseLevelScene.LevelNumGlobal, StarSceneScr.LevelStarGlobal[ChooseLevelScene.LevelNumGlobal - 1]);
        }

        Achievement.GetOneShotWinCount(GameLevelScr.MissileNum, ChooseLevelScene.LevelNumGlobal);//数字导弹一箭达标
        Achievement.GetStarCount();//总星星数量达标
    }

    void MissileOutCam()
    {
        // The play area is x in (-0.1, 5.7) and y in (-0.1, 10.1), bounds excluded; any position
        // outside it explodes the missile.
        if (transform.position.x > -0.1f
        && transform.position.x < 5.7f
        && transform.position.y > -0.1f
        && transform.position.y < 10.1f)
        {

        }
        else
        {
            MissileBoom();
        }
    }

    void ReInsStar()
    {
        // Stars are rebuilt by scanning the layout grid for every object code of Type 5.
        int[,] objData = LevelData.ObjdataToArr(Data.LevelDatas[ChooseLevelScene.LevelNumGlobal - 1].Objdata);

        List<int> StarCodeList = new List<int>();
        for (int i = 0; i < Data.GameObjDatas.Count; ++i)
        {
            if (Data.GameObjDatas[i].Type == 5)
            {
                StarCodeList.Add(Data.GameObjDatas[i].code);
            }
        }

        // objData is indexed [row, column], and each cell that matches any star code instantiates
        // that star at grid x, y.
        for (int y = 0; y < SystemTextData.LevelScreenHeight; ++y)
        {
            for (int x = 0; x < SystemTextData.LevelScreenWidth; ++x)
            {
                for (int g = 0; g < StarCodeList.Count; ++g)
                {
                    if (objData[y, x] == StarCodeList[g])
                    {
                        GameObj.InsGameObj(StarCodeList[g], x, y, 0);
                    }
                }
            }
        }
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        switch (col.collider.tag)
        {
            case "Wall":
                MissileBoom();
                break;

            case "Soil":
                MissileBoom();
                break;

            case "FanTan":
                // The rigidbody's velocity at contact is kept as the outgoing direction, unless
                // the head-on test below overrides it.
                missileV3 = Rigidbody2DMissile.velocity;
                PreciseImpact(col);
                // The vector from the FanTanGetPoint child to the reflector's centre gives the
                // reflector's axis.
                float x = col.collider.transform.position.x - col.collider.transform.FindChild("FanTanGetPoint").position.x;
                float y = col.collider.transform.position.y - col.collider.transform.FindChild("FanTanGetPoint").position.y;

                Vector2 FanTanLimit1 = new Vector2(x, y);

                float PSILimit = Vector2.Angle(missileV3bef, FanTanLimit1);

                // An angle within 5 degrees of that axis, in the same or the opposite direction,
                // counts as a head-on hit.
                if (PSILimit <= 5 && PSILimit >= -5)
                {
                    isTongXiang = true;
                }
                if (PSILimit >= 175 && PSILimit <= 185)
                {
                    isTongXiang = true;
                }

                // Reflectors whose data has AutoMove 1 start moving on each hit.
                if (col.gameObject.GetComponent<PreFanTan>().GameObjData.AutoMove == 1)
                {
                    col.gameObject.GetComponent<PreFanTan>().HowMove();
                }

                SkeletonAnimation skeletonAnimation = col.transform.GetComponent<SkeletonAnimation>();
                if (skeletonAnimation != null)
                {
                    // Queues the reflector's animation once on track 0 with no delay, then plays
                    // the hit sound.
                    skeletonAnimation.state.AddAnimation(0, "animation", false, 0);
                    AudioMaid.PlayAudioEX("hitban", 0);
                }
                break;
        }
    }

    void OnCollisionStay2D(Collision2D col)
    {
        // On each physics step of contact, the chosen velocity is reapplied, the sprite is
        // re-aimed, and the reflector becomes a trigger so the missile can pass through it.
        if (col.collider.tag == "FanTan")
        {
            if (isTongXiang)
            {
                missileV3 = missileV3bef;
            }

            Rigidbody2DMissile.velocity = missileV3;
            MissileFlyPose();

            col.collider.isTrigger = true;
        }
    }

    void OnTriggerExit2D(Collider2D coler)
    {
        if (coler.tag == "FanTan")
        {
            // Makes the reflector solid again, clears the head-on flag and records the outgoing
            // direction as the reference for the next reflector.
            coler.isTrigger = false;
            isTongXiang = false;
            missileV3bef = missileV3;
        }
    }

    void OnTriggerEnter2D(Collider2D coler)
    {
        if (coler.tag == "Star")
        {
            AudioMaid.PlayAudioEX("get_diamond", 0);

            // The collected count feeds GameWin's star display and the saved best score.
            GameLevelScr.starNumGlobal += 1;
            coler.GetComponent<Animator>().enabled = true;
            // Retagging keeps this star out of MissileBoom's Star search and out of the reset
            // before it is destroyed.
            coler.tag = "StarOut";
            StartCoroutine(StarMoveLine(coler.gameObject, GameObject.FindGameObjectWithTag("Player"), 8));
        }

        // Order matters here: GameWin sets isWin before MissileBoom runs, and isCanFire is cleared
        // after MissileBoom has set it, so no further shot is allowed.
        if (coler.tag == "BOSS")
        {
            GameWin(coler);
            MissileBoom();
            GameLevelScr.isCanFire = false;
        }

        
    }

    void PreciseImpact(Collision2D col)
    {
        // Snaps the missile to the reflector's centre, so the new direction starts from there.
        Rigidbody2DMissile.transform.position = col.collider.transform.position;
    }

    void UIMissileMove(GameObject obj, GameObject target, float speed)
    {
        // Removes one from MissileCount only while it is positive, then animates obj toward
        // target.
        if (GameLevelScr.MissileCount > 0)
        {
            GameLevelScr.MissileCount--;
            StartCoroutine(MoveType.MoveByLineOnParent(obj, target, speed));
        }
    }

    //移动星星到指定地方
    IEnumerator StarMoveLine(GameObject obj, GameObject target, float speed)
    {
        // Speed is scaled by the first frame's deltaTime only, so every later frame moves by the
        // same fixed step.
        speed *= Time.deltaTime;
        // The target's position is re-read each frame, and MoveTowards lands exactly on it, which
        // ends the loop.
        while (obj.transform.position != target.transform.position)
        {
            obj.transform.position = Vector3.MoveTowards(obj.transform.position, target.transform.position, speed);
            yield return 0;
        }

        Destroy(obj);
    }
}
