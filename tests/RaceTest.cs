/*
 * Runs races from the main screen's start button and checks the HUD, the riders' motion and the
 * result panels. Input goes through the host: press holds the touch pad, move steers and release
 * lets go. Some tests put item groups or rivals on the track with Items or by moving transforms,
 * then wait and read positions and speeds from GameManager.instance.pl. Results are read from the
 * pass, end and revive panels, and collecting a result returns to the main screen.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTest : GameTest
{
    /// <summary>
    /// Panel that appears once a race is passed, ahead of the end panel.
    /// </summary>
    const string Pass = "UIRoot/TongGuanCanvas(Clone)/ShanGuang/";

    /// <summary>
    /// The player's rider, found by name on each use.
    /// </summary>
    static Transform Player { get { return GameObject.Find("Player").transform; } }

    [Fact]
    public void StartingARaceBuildsTheTrackTheRidersAndTheHud()
    {
        Saved(0, 0, 1, 1);
        Start(7);
        Assert.Equal("[btn_start]", Shown(StartGame));
        Run("click " + StartGame);
        Assert.Null(Shown(Main + "Top_tip/GuankaText"));
        Assert.NotNull(GameObject.Find("GuankaLevel1"));
        // Seven rivals join the player, so the rank shown runs from 1 to 8.
        Assert.Equal(7, Engine.Roots.Count(go => go.name.StartsWith("Enemy_")));
        Assert.Equal("1", Shown(Hud + "jindu/guanka/Text"));
        Assert.Matches("^第[1-8]名$", Shown(Hud + "jindu/paiming"));
        Assert.Equal("1.获得前5名", Shown(Hud + "bg/mingci"));
        Assert.Equal("2.空翻加速0/1次", Shown(Hud + "bg/kongfan"));
        Assert.Equal("3.撞到对手0/1次", Shown(Hud + "bg/zhuangdao"));
        // The huadongshouzhi sprite shows at the start and is gone within 3 seconds.
        Assert.Equal("[sp_huadong]", Shown(Hud + "huadongshouzhi"));
        float z = GameObject.Find("Enemy_0").transform.position.z;
        Run("wait 3");
        Assert.Null(Shown(Hud + "huadongshouzhi"));
        // Rivals move on their own: more than 20 along z in 3 seconds with the pad untouched.
        Assert.True(GameObject.Find("Enemy_0").transform.position.z > z + 20);
        // Progress is still a single-digit percentage this early.
        Assert.Matches("^[0-9]%$", Shown(Hud + "jindu/wanchenglv/Text"));
    }

    // A level past the table's last races on the last row: its track, its rivals and its goals.
    [Fact]
    public void ALevelPastTheTableRacesOnTheLastRow()
    {
        // Level 31 is past the 30 rows StartTest reads, so track and goal come from row 30:
        // GuankaLevel30 and a first-place goal.
        Saved(0, 0, 31, 1);
        Start(7);
        Run("click " + StartGame);
        Assert.NotNull(GameObject.Find("GuankaLevel30"));
        Assert.Equal(7, Engine.Roots.Count(go => go.name.StartsWith("Enemy_")));
        Assert.Equal("1.获得前1名", Shown(Hud + "bg/mingci"));
    }

    // 5th is level 1's goal, though not level 2's: the race is judged by the level raced.
    [Fact]
    public void HoldingThePadRidesALevelOneRaceToItsResult()
    {
        Saved(0, 0, 1, 1);
        Start(14);
        Run("click " + StartGame, "press " + Pad);
        // The pad is held until the pass panel and then the end panel appear.
        Assert.Equal("[gongguanTop1]", WaitFor(Pass + "TopImage"));
        Assert.Equal("[sp_xingxing2]", Shown(Pass + "xingxing2"));
        // 5th meets level 1's top-5 goal, which gives the goal text, a star and 110 gold.
        Assert.Equal("第5名", WaitFor(End + "top_tip/chenggong/Text"));
        Assert.Equal("完成目标", Shown(End + "center_tip/miaosu"));
        Assert.Equal("[sp_xingxing1]", Shown(End + "center_tip/Image1"));
        Assert.Equal("110", Shown(End + "center_tip/GoldText"));
        float gold = GameData.GoldNum;
        // The pad is released before collecting; the bound leaves one gold for income.
        Run("release", "click " + End + "center_tip/lingquBtn", "wait 0.5");
        Assert.Equal("第2关", Shown(Main + "Top_tip/GuankaText"));
        Assert.InRange(Gold, gold + 110, gold + 111);
        Assert.Null(Shown(End + "center_tip/GoldText"));

        // The next race is level 2, whose top-4 goal a 5th would miss.
        Run("click " + StartGame);
        Assert.Equal("2", Shown(Hud + "jindu/guanka/Text"));
        Assert.Equal("1.获得前4名", Shown(Hud + "bg/mingci"));
    }

    [Fact]
    public void TheTrackWallsKeepARiderSteeredHardAsideOnTheWayToTheFinish()
    {
        Saved(0, 0, 1, 1);
        Start(7);
        // Steering 1000 to the side stops at x 14.5, to three decimals, and the rider still
        // reaches the end panel.
        Run("click " + StartGame, "press " + Pad, "move 1000", "wait 1");
        Assert.Equal(14.5f, Player.position.x, 3);
        Assert.NotNull(WaitFor(End + "center_tip/GoldText"));
    }

    [Fact]
    public void ThePadAcceleratesSteersBrakesAndFlipsOverARamp()
    {
        Saved(0, 0, 2, 1);
        Start(7);
        // move 150 puts the rider at x 3, the x of an item group's right-hand piece, and the held
        // pad brings speed above 15.
        Run("click " + StartGame, "press " + Pad, "move 150", "wait 1");
        Assert.Equal(3, Player.position.x, 2);
        Assert.True(GameManager.instance.pl.currentSpeed > 15);
        // On this track the rider flips within 5 seconds, and the flip goal turns green at 1/1.
        Assert.Equal("<color=green>2.空翻加速1/1次</color>", WaitFor(Hud + "bg/kongfan", "<color=green>2.空翻加速1/1次</color>", 5));
        Assert.Equal("[sp_kongfan]", Shown(Hud + "kongfan"));
        // After release the rider slows below 15 but still moves forward.
        Run("release", "wait 3");
        float z = Player.position.z;
        Run("wait 1");
        Assert.True(GameManager.instance.pl.currentSpeed < 15);
        Assert.True(Player.position.z > z);
    }

    // Ramps and the finish cut a boost pad's push short: the bike's own speed comes back, and a
    // finished rider brakes to a stop.
    [Fact]
    public void ABoostCutShortByARampOrTheFinishEndsAtTheBikesSpeed()
    {
        Saved(0, 0, 1, 1);
        Start(7);
        // The rider is set at x 3 and released, then item groups are placed 3 and 8 ahead of it.
        Run("click " + StartGame, "press " + Pad, "move 150", "wait 1", "release");
        PlayerBase player = GameManager.instance.pl;
        Items("daojuzu2", Player.position.z + 3);
        Items("daojuzu3", Player.position.z + 8);
        Run("wait 0.5");
        // Half a second later the rider is off the ground.
        Assert.True(player.transform.position.y > 0.1f);
        Run("wait 3");
        // Three seconds on, Speed reads 20.
        Assert.Equal(20, player.Speed);

        float finish = GameObject.Find("Zhongdian").transform.position.z;
        // The rider is moved 8 short of Zhongdian at x 3, with an item group 5 short of it.
        Player.position = new Vector3(3, 0, finish - 8);
        Items("daojuzu2", finish - 5);
        Run("press " + Pad, "wait 0.5");
        // Within half a second the race counts as won, and 4 seconds later currentSpeed is 0.
        Assert.True(player.IsSuccessSaiPao);
        Run("wait 4");
        Assert.Equal(0, player.currentSpeed);
    }

    // The item group at z on the track's middle, with its right-hand piece at x = 3.
    static void Items(string name, float z)
    {
        // Only the position is set on the copy; the prefab comes from Perfab/Daojuzu.
        Object.Instantiate(Resources.Load<GameObject>("Perfab/Daojuzu/" + name)).transform.position = new Vector3(0, 0, z);
    }

    [Fact]
    public void ACrashOffersARevive()
    {
        // The revive panel counts from 3, and FuHuo_Z reads 15.
        Assert.Equal("3", CrashInARace());
        Assert.Equal(15, GameManager.instance.pl.FuHuo_Z);
        // The count drops by one each second; at 0 the panel closes and the end panel shows
        // failure and 10 gold.
        Run("wait 1");
        Assert.Equal("2", Shown(Revive + "daojishi"));
        Run("wait 1");
        Assert.Equal("1", Shown(Revive + "daojishi"));
        Run("wait 1");
        Assert.Null(Shown(Revive + "daojishi"));
        Assert.Equal("[sp_shibai]", Shown(End + "top_tip/shibai"));
        Assert.Equal("10", Shown(End + "center_tip/GoldText"));
        float gold = GameData.GoldNum;
        // Collecting a lost race pays 10 and keeps level 4.
        Run("release", "click " + End + "center_tip/lingquBtn", "wait 0.5");
        Assert.Equal("第4关", Shown(Main + "Top_tip/GuankaText"));
        Assert.InRange(Gold, gold + 10, gold + 11);

        // A second crash, skipped with tiaoguoBtn, goes straight to the failure panel.
        Run("click " + StartGame, "press " + Pad);
        WaitFor(Revive + "daojishi", null, 20);
        Run("click " + Revive + "tiaoguoBtn");
        Assert.Null(Shown(Revive + "daojishi"));
        Assert.Equal("[sp_shibai]", Shown(End + "top_tip/shibai"));
    }

    [Fact]
    public void SettingsLeaveTheRace()
    {
        Saved(0, 0, 1, 1);
        Start(7);
        // EndGameBtn in the race's settings leaves it: the HUD and Player are removed and the
        // start button is back.
        Run("click " + StartGame, "press " + Pad, "wait 2", "click " + Hud + "SetBtn", "click UIRoot/SettingCanvas/bg/EndGameBtn", "wait 0.5");
        Assert.Equal("第1关", Shown(Main + "Top_tip/GuankaText"));
        Assert.Null(Shown(Hud + "jindu/guanka/Text"));
        Assert.Null(GameObject.Find("Player"));
        Assert.Equal("[btn_start]", Shown(StartGame));
    }

    [Fact]
    public void FencesSlowAndSteeringIntoARivalWrecksIt()
    {
        Saved(0, 0, 1, 1);
        Start(7);
        Run("click " + StartGame, "press " + Pad, "wait 2");
        PlayerBase player = GameManager.instance.pl;
        // A daojuzu4 is placed 3 ahead of the rider; hitting it disables its zhalan2 collider.
        GameObject fence = Object.Instantiate(Resources.Load<GameObject>("Perfab/Daojuzu/daojuzu4"));
        fence.transform.position = Player.position + new Vector3(0, 0, 3);
        BoxCollider zhalan = fence.transform.Find("zhalan2").GetComponent<BoxCollider>();
        float speed = 0;
        // Speed is read before each 0.02-second step, so the last reading is from before the hit;
        // at most 20 steps, 0.4 seconds.
        for (int i = 0; i < 20 && zhalan.enabled; i++)
        {
            speed = player.currentSpeed;
            Run("wait 0.02");
        }
        Assert.False(zhalan.enabled);
        // The hit leaves 70% of that speed, within 0.5.
        Assert.InRange(player.currentSpeed, speed * 0.7f - 0.5f, speed * 0.7f + 0.5f);

        PlayerBase rival = GameObject.Find("Enemy_0").GetComponent<PlayerBase>();
        // A rival is put 2.5 along x and 0.5 behind at the same speed, and the two moves steer the
        // player into it.
        rival.transform.position = Player.position + new Vector3(2.5f, 0, -0.5f);
        rival.currentSpeed = player.currentSpeed;
        Run("move 50", "move 100");
        Assert.Equal("<color=green>3.撞到敌人1/1次</color>", Shown(Hud + "bg/zhuangdao"));
        Assert.True(rival.IsDie);
        // A wrecked rival is back after 2.1 seconds.
        Run("wait 2.1");
        Assert.False(rival.IsDie);
    }
}
