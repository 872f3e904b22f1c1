/*
 * Checks the game end to end: each test starts a scene through the GameTest base, drives it with
 * timed waits and commands naming an object and a method, then asserts on the game's static
 * fields, PlayerPrefs, the GameObjects it can find and the console lines printed for sounds and
 * analytics. PlayerPrefs are held in memory, so values set before a scene starts act as the saved
 * game that scene reads.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using anysdk;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each thing the game does, through the example's scenes and commands.</summary>
public class FeatureTests : GameTest
{
    [Fact]
    public void Start_WipesAStaleSave_LoadsTheTables_AndDropsTheLogoAfterASecond()
    {
        // A stored save of 5 must come back as level 1 in gameSaveGlobal, with checkSave set to 4.
        PlayerPrefs.SetInt("gameSave", 5);
        SceneManager.LoadScene("StarScene");
        Host.Frame();
        Assert.Equal(1, StarSceneScr.gameSaveGlobal);
        Assert.Equal(4, PlayerPrefs.GetInt("checkSave"));
        Assert.Equal(16, Data.LevelDatas.Count);
        Assert.Equal(SystemTextData.MaxPower, PhysicalPower.PowerValue);
        Assert.Equal(16, StarSceneScr.LevelStarGlobal.Length);
        Assert.Contains("[analytics] SDKOn", Output);
        Assert.Contains("[analytics] 1 test=12345", Output);
        // Waiting 0.9 s and then 0.2 s more brackets the one-second drop: the logo must exist at
        // 0.9 s and be gone at 1.1 s.
        Do("wait 0.9");
        Assert.NotNull(GameObject.Find("Logo"));
        Do("wait 0.2");
        Assert.Null(GameObject.Find("Logo"));
    }

    /// <summary>
    /// Each row pairs a callback code with the tag that must open StrGlobal before " ：回调："; code
    /// "4" expects an empty tag.
    /// </summary>
    [Theory]
    [InlineData("0", "零")]
    [InlineData("5", "3")]
    [InlineData("4", "")]
    public void SdkCallback_PutsItsCodesTagInStrGlobal(string code, string tag)
    {
        Start();
        AnySDKUser user = AnySDKUser.getInstance();
        // SendMessage reaches every MonoBehaviour on the listener object by the method name the
        // SDK user holds, so the game's handler gets the JSON text.
        user.Listener.gameObject.SendMessage(user.ListenerMethod, "{\"code\":\"" + code + "\",\"msg\":\"ok\"}");
        Assert.StartsWith(tag + " ：回调：", StarSceneScr.StrGlobal);
    }

    [Fact]
    public void LevelSelect_RefusesALockedLevelWithTheHint_AndOpensAnUnlockedOne()
    {
        // With Start(2), level 2 must show no lock and level 3 must show one.
        Start(2);
        Do("Main SceneChange ChooseLevel");
        Assert.False(GameObject.Find("Level2").transform.FindChild("lock").gameObject.activeSelf);
        Assert.True(GameObject.Find("Level3").transform.FindChild("lock").gameObject.activeSelf);
        // The missile's x is recorded so the refused tap on level 3 can be shown to move it, while
        // the hint text lasts under 1.1 s.
        float missileX = GameObject.Find("Missile").transform.position.x;
        Do("LevelSelect LevelChange 3");
        Assert.NotNull(GameObject.Find("Text"));
        Do("wait 1.1");
        Assert.Null(GameObject.Find("Text"));
        Assert.NotEqual(missileX, GameObject.Find("Missile").transform.position.x);
        Do("LevelSelect LevelChange 2");
        Assert.NotNull(GameObject.Find("GameLevel"));
        Assert.Equal(2, ChooseLevelScene.LevelNumGlobal);
    }

    [Fact]
    public void LevelButton_EntersThroughStamina_LevelChangeWithout()
    {
        // Entering by LevelButton costs one stamina point (MaxPower - 1); LevelChange then opens
        // level 3 and leaves the count at MaxPower - 1.
        Start(3);
        Do("Main SceneChange ChooseLevel", "Canvas LevelButton 1");
        Assert.Equal(1, ChooseLevelScene.LevelNumGlobal);
        Assert.Equal(SystemTextData.MaxPower - 1, PhysicalPower.PowerValue);
        Do("GameLevel SceneChange ChooseLevel", "Canvas LevelChange 3");
        Assert.NotNull(GameObject.Find("GameLevel"));
        Assert.Equal(3, ChooseLevelScene.LevelNumGlobal);
        Assert.Equal(SystemTextData.MaxPower - 1, PhysicalPower.PowerValue);
    }

    [Fact]
    public void Stamina_SpentOnEntry_ComesBackOverGameTimeInTheLevelSelect()
    {
        Start(3);
        Do("Main SceneChange ChooseLevel", "Canvas LevelButton 3", "GameLevel SceneChange ChooseLevel");
        Assert.Equal(SystemTextData.MaxPower - 1, PhysicalPower.PowerValue);
        // After 301 s of game time the spent point is back at MaxPower and the regeneration timer
        // has stopped.
        Do("wait 301");
        Assert.Equal(SystemTextData.MaxPower, PhysicalPower.PowerValue);
        Assert.False(PhysicalPower.isTimeGoing);
    }

    [Fact]
    public void Level_IsBuiltFromTheTables()
    {
        // The counts, the player's place and the plate's 90 degree turn come from the tables for
        // these arguments; Vector3 equality allows 1e-5 of float error.
        Play(4, 4);
        Assert.Equal(10, Count("Soil"));
        Assert.Equal(1, Count("BOSS"));
        Assert.Equal(2, Count("Star"));
        Assert.Equal(new Vector3(5.1f, 0.9f, -0.1f), GameObject.FindWithTag("Player").transform.position);
        Assert.Equal(90, GameObject.FindWithTag("FanTan").transform.rotation.eulerAngles.z, 3);
        Assert.Equal("bg2", GameObject.Find("BG").GetComponent<SpriteRenderer>().sprite.name);
        // The grass decoration is a clone of an unnamed GameObject, so it is found under the
        // default name plus "(Clone)".
        Assert.Equal("grass", GameObject.Find("New Game Object(Clone)").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(3, GameLevelScr.UIMissileCount.Length);
        // The third missile icon must hang directly under the Canvas.
        Assert.Same(GameObject.Find("Canvas").transform, GameLevelScr.UIMissileCount[2].transform.parent);
    }

    [Fact]
    public void Tutorial_TurnsItsPages_FiringComesBackAfterTheLast_ThenThePointer()
    {
        Play(1, 1);
        GameObject help = OnCanvas("Help(Clone)");
        Assert.Equal("1-1", help.GetComponent<Image>().sprite.name);
        Assert.Equal("点击动物发射平台,发射导弹", help.GetComponent<Text>().text);
        // While the tutorial page is open a shot launches nothing.
        Fire(1);
        Assert.Equal(0, Count("Missile"));
        // Three page turns reach the last page; the fourth closes the help and turns firing back
        // on.
        Do("Canvas/Help(Clone) NextPage", "Canvas/Help(Clone) NextPage", "Canvas/Help(Clone) NextPage");
        Assert.Equal("击落蝙蝠,赢得关卡", help.GetComponent<Text>().text);
        Do("Canvas/Help(Clone) NextPage");
        Assert.Null(OnCanvas("Help(Clone)"));
        Assert.True(GameLevelScr.isCanFire);
        Assert.Null(GameObject.Find("fashe(Clone)"));
        // The pointer must be absent right after the tutorial and present after 8 s.
        Do("wait 8");
        Assert.NotNull(GameObject.Find("fashe(Clone)"));
    }

    [Fact]
    public void TapOnThePlayer_LaunchesOneMissileUpLeft()
    {
        Play(3, 3);
        // The second tap is refused while the first missile flies, leaving one missile and a
        // velocity of (-3, 3).
        Do("Player_xy(Clone) OnMouseDown", "Player_xy(Clone) OnMouseDown");
        Assert.Equal(1, Count("Missile"));
        Assert.Equal(1, GameLevelScr.MissileNum);
        Assert.Equal(new Vector2(-3, 3), GameObject.FindWithTag("Missile").GetComponent<Rigidbody2D>().velocity);
    }

    [Fact]
    public void BluePlate_TurnsOnATap_AndBouncesTheMissileToTheBat()
    {
        Play(2, 3);
        // One tap must leave the plate at 180 degrees before the missile is fired at it.
        Do("ConFanTanPine(Clone)/FanTan OnMouseDown");
        GameObject plate = GameObject.FindWithTag("FanTan");
        Assert.Equal(180, plate.transform.rotation.eulerAngles.z, 3);
        Fire();
        Assert.Contains("[sound] hitban", Output);
        Assert.Equal("animation", plate.GetComponent<SkeletonAnimation>().state.GetCurrent(0));
        Assert.NotNull(OnCanvas("Win(Clone)"));
    }

    [Fact]
    public void Portal_MovesTheMissileToTheOutDoor()
    {
        Play(10, 11);
        Fire();
        Assert.NotNull(OnCanvas("Win(Clone)"));
    }

    [Fact]
    public void Stars_AreCollectedAndFlyToThePlayer_AndAllComeBackAfterAMiss()
    {
        Play(2, 3);
        // Within 0.4 s the shot collects one star, which then flies toward the player, so its
        // distance must shrink over the next 0.1 s.
        Fire(0);
        Do("wait 0.4");
        Assert.Equal(1, GameLevelScr.starNumGlobal);
        Assert.Contains("[sound] get_diamond", Output);
        Transform flying = GameObject.FindWithTag("StarOut").transform;
        float before = (flying.position - GameObject.FindWithTag("Player").transform.position).magnitude;
        Do("wait 0.1");
        Assert.True((flying.position - GameObject.FindWithTag("Player").transform.position).magnitude < before);
        // Two seconds later the miss has reset the level: no star counted, both stars back and
        // none in flight.
        Do("wait 2");
        Assert.Equal(0, GameLevelScr.starNumGlobal);
        Assert.Equal(2, Count("Star"));
        Assert.Equal(0, Count("StarOut"));
    }

    [Fact]
    public void Booms_UseTheMissiles_AndTheLastOneLosesTheLevel()
    {
        // Level 2 gives three shots: after the first MissileCount is 1, the second does not lose,
        // the third shows the Lost panel.
        Play(2, 3);
        Fire();
        Assert.Equal(1, GameLevelScr.MissileCount);
        Assert.True(GameLevelScr.isCanFire);
        // The second missile icon must no longer sit at this position once the first shot is used.
        Assert.NotEqual(new Vector3(-420, 870, 0), GameLevelScr.UIMissileCount[1].transform.position);
        Fire();
        Assert.Null(OnCanvas("Lost(Clone)"));
        Fire();
        Assert.NotNull(OnCanvas("Lost(Clone)"));
        Assert.False(GameLevelScr.isCanFire);
        Assert.Contains("[analytics] lost level=2", Output);
        // The loss sets isIntFristTime0 to 1.
        Assert.Equal(1, PlayerPrefs.GetInt("isIntFristTime0"));
    }

    [Fact]
    public void HittingTheBat_ShowsTheStarsEarned_AndSavesProgressAndStars()
    {
        // Level 3 won with two stars lights Star2 but not Star3, stores 4 in gameSave and 2 in
        // LevelStar3.
        Play(3, 3);
        Fire();
        GameObject stars = OnCanvas("Win(Clone)/Star");
        Assert.True(stars.transform.FindChild("Star2").gameObject.activeSelf);
        Assert.False(stars.transform.FindChild("Star3").gameObject.activeSelf);
        Assert.Equal(4, PlayerPrefs.GetInt("gameSave"));
        Assert.Equal(2, PlayerPrefs.GetInt("LevelStar3"));
        Assert.Contains("[analytics] win_2stars level=3", Output);
        Assert.Equal(1, PlayerPrefs.GetInt("isIntFristTime1"));
    }

    [Fact]
    public void PausePanel_StopsGameTime()
    {
        Play(3, 3);
        // Showing the pause panel must set timeScale to 0; Time.deltaTime is FrameSeconds times
        // timeScale, so the missile gets no movement until the panel hides.
        Do("Canvas/UIPause SetActive true", "Player_xy(Clone) OnMouseDown");
        Transform missile = GameObject.FindWithTag("Missile").transform;
        Vector3 at = missile.position;
        Do("wait 0.5");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(at, missile.position);
        Do("Canvas/UIPause SetActive false", "wait 0.5");
        Assert.NotEqual(at, missile.position);
    }

    [Fact]
    public void AchievementPanel_ListsTheRows_MarksReachedOnesChecked_AndLocksItsButton()
    {
        // With isIntFristTime1 preset, the row at child 2 must show as reached and isIntCheck1
        // becomes 1, while isIntCheck0 stays 0.
        PlayerPrefs.SetInt("isIntFristTime1", 1);
        Start(2);
        Do("Main SceneChange ChooseLevel", "Canvas TextButton");
        Transform panel = OnCanvas("Achievement(Clone)").transform;
        Transform reached = panel.GetChild(2), open = panel.GetChild(1);
        Assert.Equal("一发入魂", reached.FindChild("Name").GetComponent<Text>().text);
        Assert.Equal("ach2", reached.FindChild("Icon").GetComponent<Image>().sprite.name);
        Assert.True(reached.FindChild("Reached").gameObject.activeSelf);
        Assert.False(open.FindChild("Reached").gameObject.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("isIntCheck1"));
        Assert.Equal(0, PlayerPrefs.GetInt("isIntCheck0"));
        Button button = GameObject.FindWithTag("Achieve").GetComponent<Button>();
        Assert.False(button.enabled);
        // The achievement button is disabled on opening and must be enabled again after 2.1 s.
        Do("wait 2.1");
        Assert.True(button.enabled);
    }

    [Fact]
    public void AudioMaid_IsOneAcrossScenes_AndPlaysTheClick()
    {
        Start();
        GameObject maid = GameObject.Find("AudioMaid");
        Do("Main SceneChange ChooseLevel", "Canvas TextShop");
        Assert.Same(maid, GameObject.Find("AudioMaid"));
        // Exactly one AudioMaid root must remain, so the copy from the loaded scene is not kept
        // beside the first.
        Assert.Single(Host.Roots(), root => root.name == "AudioMaid");
        Assert.Contains("[sound] click", Output);
    }

    [Theory]
    [InlineData(480, 5.62f)]
    [InlineData(1080, 5f)]
    public void Camera_WidensOnlyOnANarrowScreen(int width, float size)
    {
        Do("size " + width + " 1920");
        Play(3, 3);
        Assert.Equal(size, GameObject.Find("Main Camera").GetComponent<Camera>().orthographicSize, 2);
    }

    [Fact]
    public void Spine_PlaysIdleHitAndTheAttack_AndSpawnsChe001()
    {
        Start(3);
        SkeletonAnimation spine = GameObject.Find("Spine").GetComponent<SkeletonAnimation>();
        Assert.Equal("idle", spine.state.GetCurrent(0));
        // texBut and ddd switch track 0 to "hit" and spawn che_001; later the player plays idle on
        // track 0 and atk on track 1.
        Do("Spine texBut", "Spine ddd");
        Assert.Equal("hit", spine.state.GetCurrent(0));
        Assert.NotNull(GameObject.Find("che_001(Clone)"));
        Do("Main SceneChange ChooseLevel", "LevelSelect LevelChange 3", "Player_xy(Clone) OnMouseDown");
        SkeletonAnimation player = GameObject.Find("che_002").GetComponent<SkeletonAnimation>();
        Assert.Equal("idle", player.state.GetCurrent(0));
        Assert.Equal("atk", player.state.GetCurrent(1));
    }

    [Fact]
    public void SceneButtons_GiveUp_ClosePanel_ChangeScene()
    {
        Play(3, 3);
        // Giving up prints both a give_up line and an SDKfailTask line with the reason.
        Do("GameLevel SDKgivegup");
        Assert.Contains("[analytics] give_up level=3", Output);
        Assert.Contains("[analytics] SDKfailTask level=3, reason=give up", Output);
        Do("GameLevel SceneChange ChooseLevel", "Canvas TextButton", "Canvas/Achievement(Clone) DestorySelf");
        Assert.Null(OnCanvas("Achievement(Clone)"));
        Do("LevelSelect SceneChange StarScene");
        Assert.NotNull(GameObject.Find("Main"));
    }

    [Fact]
    public void JsonHelpers_ReadRowsAndTheTestStatus()
    {
        // A unique temp folder holds the same two rows as a Resources file and, trimmed, as a DATA
        // file, plus a Test.json status.
        string folder = Path.Combine(Path.GetTempPath(), "json-helpers-" + System.Guid.NewGuid());
        Directory.CreateDirectory(Path.Combine(folder, "Resources"));
        Directory.CreateDirectory(Path.Combine(folder, "DATA"));
        string rows = "{\"code\":4,\"Type\":4}\n{\"code\":10,\"Type\":5,\"DoorMark\":\"A\"}\n";
        File.WriteAllText(Path.Combine(folder, "Resources", "Rows.json"), rows);
        File.WriteAllText(Path.Combine(folder, "DATA", "Rows.json"), rows.Trim());
        File.WriteAllText(Path.Combine(folder, "Resources", "Test.json"), "{\"gameName\":\"g\",\"isStereo\":true,\"statusList\":[{\"name\":\"a\",\"id\":1},{\"name\":\"b\",\"id\":2}]}");
        // Pointing dataPath here makes Resources.Load search this folder's Resources subfolder, so
        // "Missing" finds no file and gives null.
        Application.dataPath = folder;
        Assert.Equal(new[] { 4, 10 }, LoadJson.LoadJsonByArr("Rows").Select(r => r.code));
        Assert.Equal("A", JsonLoader.JsonLoaderOfGameObjData("Rows")[1].DoorMark);
        GameStatus status = LoadJson.LoadJsonFromFile();
        Assert.True(status.isStereo);
        Assert.Equal(2, status.statusList[1].id);
        Assert.Null(LoadJson.LoadJsonByArr("Missing"));
        Directory.Delete(folder, true);
    }
}
