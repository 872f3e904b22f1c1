/*
 * Tests of single rules, each starting from the reset engine of GameTest and driving the example
 * through text commands, static fields and PlayerPrefs, then checking static state, saved keys,
 * scene objects and printed output. SetCell rewrites a level's layout string in Data, so it must
 * run before LevelChange loads that level. The stamina tests call PhysicalPower directly and need
 * no scene.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The rules and branches that those features rest on.</summary>
public class RuleTests : GameTest
{
    /// <summary>Sets one cell of a loaded level's layout.</summary>
    static void SetCell(int level, int x, int y, int code)
    {
        // The layout is a brace-wrapped comma list; trimming the braces before splitting keeps the
        // first and last cells as plain numbers.
        string[] cells = Data.LevelDatas[level - 1].Objdata.Trim('{', '}').Split(',');
        // Rows hold ten cells, so cell (7, 14) is index 14 * 10 + 7 = 147.
        cells[y * 10 + x] = code.ToString();
        Data.LevelDatas[level - 1].Objdata = "{" + string.Join(",", cells) + "}";
    }

    /// <summary>
    /// Without checkSave set to 4 the stored progress of 5 is dropped and progress reads as 1.
    /// </summary>
    [Theory]
    [InlineData(true, 5)]
    [InlineData(false, 1)]
    public void SaveKiller_KeepsOnlyAMarkedSave(bool marked, int progress)
    {
        if (marked) PlayerPrefs.SetInt("checkSave", 4);
        PlayerPrefs.SetInt("gameSave", 5);
        SceneManager.LoadScene("StarScene");
        Host.Frame();
        Assert.Equal(progress, StarSceneScr.gameSaveGlobal);
    }

    [Fact]
    public void LevelButton_WithNoStaminaLeft_ShowsTheWindowAndStays()
    {
        Start(3);
        Do("Main SceneChange ChooseLevel");
        // Emptied after entering level select, so the button press is what meets the empty
        // stamina.
        PhysicalPower.PowerValue = 0;
        Do("Canvas LevelButton 1");
        Assert.NotNull(GameObject.Find("LevelSelect"));
        Assert.Equal("你的体力不足", OnCanvas("topUi/UI_Window/Title").GetComponent<UnityEngine.UI.Text>().text);
        Assert.True(OnCanvas("topUi/UI_Window").activeSelf);
    }

    /// <summary>
    /// Missing units are the seconds left over 300, rounded up: 301 s counts as two units below the
    /// cap and 300 s as one.
    /// </summary>
    [Theory]
    [InlineData(301, 18)]
    [InlineData(300, 19)]
    public void Stamina_RoundsMissingUnitsUp(int secondsLeft, int power)
    {
        PhysicalPower.PowerValue = SystemTextData.MaxPower;
        PhysicalPower.recoverTime = TimeSpan.FromSeconds(secondsLeft);
        PhysicalPower.NowadayPower();
        Assert.Equal(power, PhysicalPower.PowerValue);
    }

    /// <summary>
    /// The text shows the part past whole 300-second units: 421 s leaves 121 s, "2:01"; 305 s
    /// leaves "0:05". A stopped timer shows "FULL".
    /// </summary>
    [Theory]
    [InlineData(true, 421, "2:01")]
    [InlineData(true, 305, "0:05")]
    [InlineData(false, 421, "FULL")]
    public void Stamina_TimeText_ShowsTheTimeToTheNextUnit(bool going, int secondsLeft, string text)
    {
        PhysicalPower.isTimeGoing = going;
        PhysicalPower.recoverTime = TimeSpan.FromSeconds(secondsLeft);
        Assert.Equal(text, PhysicalPower.GetPowerTimeOnStr());
    }

    [Fact]
    public void Stamina_IsRestoredAtStartFromTheSavedRecoveryTime()
    {
        // Ten minutes to full recovery restores as two units short; a time already past restores
        // at the cap.
        PhysicalPower.RecoverPowerTime = DateTime.Now.AddMinutes(10);
        PhysicalPower.SavePower();
        PhysicalPower.PhysicalPowerStart();
        Assert.Equal(SystemTextData.MaxPower - 2, PhysicalPower.PowerValue);
        Assert.True(PhysicalPower.isTimeGoing);
        PhysicalPower.RecoverPowerTime = DateTime.Now.AddMinutes(-1);
        PhysicalPower.SavePower();
        PhysicalPower.PhysicalPowerStart();
        Assert.Equal(SystemTextData.MaxPower, PhysicalPower.PowerValue);
    }

    /// <summary>
    /// Each bought unit below the cap moves recovery five minutes earlier, so 2 units move it 10
    /// minutes.
    /// </summary>
    [Fact]
    public void Stamina_BoughtBelowTheCapMovesRecoveryEarlier_AtTheCapEndsIt()
    {
        DateTime recovery = DateTime.Now.AddMinutes(20);
        PhysicalPower.RecoverPowerTime = recovery;
        PhysicalPower.PowerValue = 16;
        PhysicalPower.PowerAddByMoney(2);
        Assert.Equal(18, PhysicalPower.PowerValue);
        Assert.Equal(recovery.AddMinutes(-10), PhysicalPower.RecoverPowerTime);
        // From 18, five more units reach the cap and stop the timer.
        PhysicalPower.PowerAddByMoney(5);
        Assert.Equal(SystemTextData.MaxPower, PhysicalPower.PowerValue);
        Assert.False(PhysicalPower.isTimeGoing);
    }

    [Fact]
    public void Plate_HitHeadOn_LetsTheMissilePass()
    {
        // Progress 3 is past the level 2 tutorial, so firing is allowed at once.
        Play(2, 3);
        Fire();
        GameObject bomb = GameObject.Find("MissileBomb(Clone)");
        Assert.True(bomb.transform.position.x < 2.1f && bomb.transform.position.y > 3.9f);
        Assert.Null(OnCanvas("Win(Clone)"));
    }

    [Fact]
    public void Plate_AutoMoving_TurnsOnAHit_AFixedOneIgnoresATap()
    {
        Play(16, 16);
        // Progress 16 still shows level 16's two tutorial pages, which must be closed before
        // firing.
        Do("Canvas/Help(Clone) NextPage", "Canvas/Help(Clone) NextPage");
        Fire();
        // The third argument is the decimal precision of the angle check.
        Assert.Equal(90, GameObject.FindWithTag("FanTan").transform.rotation.eulerAngles.z, 3);
        Play(1, 2);
        Do("ConFanTanPine(Clone)/FanTan OnMouseDown");
        Assert.Equal(0, GameObject.FindWithTag("FanTan").transform.rotation.eulerAngles.z, 3);
    }

    [Fact]
    public void FourStars_ReportAnErrorCount_AndTheWinPanelHidesAllThree()
    {
        Start(2);
        // Code 10 in cell (7, 14) of level 1 is what brings the star count of this run to four.
        SetCell(1, 7, 14, 10);
        Do("Main SceneChange ChooseLevel", "LevelSelect LevelChange 1");
        Fire();
        Assert.Contains("[analytics] error_starCount level=1, stars=4", Output);
        Assert.False(OnCanvas("Win(Clone)/Star/Star1").activeSelf);
    }

    [Fact]
    public void Missile_LeavingTheArea_UsesAMissile()
    {
        Start(2);
        // Clearing cell (4, 11) lets the missile fly out of the area without a win.
        SetCell(1, 4, 11, 0);
        Do("Main SceneChange ChooseLevel", "LevelSelect LevelChange 1");
        Fire();
        Assert.Equal(0, Count("Missile"));
        // One missile is used, and firing is enabled again for the next one.
        Assert.Equal(2, GameLevelScr.MissileCount);
        Assert.True(GameLevelScr.isCanFire);
    }

    [Fact]
    public void Win_WithFewerStars_KeepsTheBestStarsAndProgress()
    {
        // A stored best of 3 stars and progress 5 must survive a win with fewer stars on a level
        // below the progress.
        PlayerPrefs.SetInt("LevelStar3", 3);
        Play(3, 5);
        Fire();
        Assert.Equal(3, PlayerPrefs.GetInt("LevelStar3"));
        Assert.Equal(5, PlayerPrefs.GetInt("gameSave"));
    }

    [Theory]
    [InlineData(2, 2, 3, "2-1")]
    [InlineData(10, 10, 1, "10-1")]
    [InlineData(16, 16, 2, "15-1")]
    [InlineData(1, 2, 0, null)]
    public void Tutorial_ShowsOnItsLevelUntilProgressPassesIt(int level, int save, int pages, string image)
    {
        Play(level, save);
        // Each page keeps firing disabled until NextPage removes the last one; zero pages means no
        // tutorial at progress 2 for level 1.
        for (int i = 0; i < pages; i++)
        {
            Assert.False(GameLevelScr.isCanFire);
            if (i == 0) Assert.Equal(image, OnCanvas("Help(Clone)").GetComponent<UnityEngine.UI.Image>().sprite.name);
            Do("Canvas/Help(Clone) NextPage");
        }
        Assert.Null(OnCanvas("Help(Clone)"));
        Assert.True(GameLevelScr.isCanFire);
    }

    [Fact]
    public void GameObj_UnknownCodeLeavesTheCellEmpty_UnknownTypeFallsBackToSoil()
    {
        Start();
        GameObj.InsGameObj(99, 0, 0, 0);
        Assert.Contains("GameObjData code not find! code : 99", Output);
        // A known code with type 42 passes the code lookup but not the type lookup, which falls
        // back to a soil object seen after the next frame.
        Data.GameObjDatas.Add(new GameObjData { code = 98, Type = 42 });
        GameObj.InsGameObj(98, 0, 0, 0);
        Assert.Contains("Not find obj Type. Type : 42", Output);
        Host.Frame();
        Assert.Equal(1, Count("Soil"));
    }

    [Fact]
    public void Layout_ParsesRowByRow_AndAShortOneThrows()
    {
        // 169 zeros then 7 make 170 values; index 169 is 16 * 10 + 9, so the first array index is
        // the row.
        int[,] grid = LevelData.ObjdataToArr("{" + new string('0', 169).Replace("0", "0,") + "7}");
        Assert.Equal(7, grid[16, 9]);
        Assert.Throws<IndexOutOfRangeException>(() => LevelData.ObjdataToArr("{1,2,3}"));
    }

    [Fact]
    public void Achievements_CountOnlyFirstMissileWins_AndStarsAcrossLevels()
    {
        Start();
        // A win taking two missiles leaves the first achievement unset; a one-missile win saves it
        // under isIntFristTime1.
        Achievement.GetOneShotWinCount(2, 1);
        Assert.Equal(0, Data.Achievement[1].isIntFirstTime);
        Achievement.GetOneShotWinCount(1, 1);
        Assert.Equal(1, PlayerPrefs.GetInt("isIntFristTime1"));
        StarSceneScr.LevelStarGlobal[0] = 2;
        Achievement.GetStarCount();
        Assert.Equal(0, Data.Achievement[2].isIntFirstTime);
        // Two stars on one level leave the star achievement unset; a third star on another level
        // sets it.
        StarSceneScr.LevelStarGlobal[5] = 1;
        Achievement.GetStarCount();
        Assert.Equal(1, Data.Achievement[2].isIntFirstTime);
    }
}
