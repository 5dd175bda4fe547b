/*
 * Checks each reward-video button by the line the host prints when a video plays to the end and by
 * what the game grants after it: a revive, five-fold coins, double income, double diamonds and a
 * bike. It also checks the lobby call to the Android activity, and that GameData.ZhenDong prints a
 * vibration only while the switch is on.
 */
using UnityEngine;
using Xunit;

public class RewardVideoTest : GameTest
{
    /// <summary>
    /// Line the host prints for a reward video watched in full.
    /// </summary>
    const string Watched = "Ad: reward video shown to the end";

    [Fact]
    public void ReviveByVideoRespawnsWithABoost()
    {
        CrashInARace();
        float z = GameObject.Find("Player").transform.position.z;
        Assert.Contains(Watched, Run("click " + Revive + "FuHuoBtn"));
        Assert.Null(Shown(Revive + "daojishi"));
        PlayerBase player = GameManager.instance.pl;
        Assert.False(player.IsDie);
        Assert.True(GameManager.instance.ISStartMove);
        // The rider comes back 15 to 17 ahead, matching FuHuo_Z of 15, at Speed 30, and passes z +
        // 30 within the next second.
        Assert.InRange(player.transform.position.z, z + 15, z + 17);
        Assert.Equal(30, player.Speed);
        Run("wait 1");
        Assert.True(player.transform.position.z > z + 30);
        Assert.Null(Shown(End + "top_tip/shibai"));
    }

    [Fact]
    public void FiveFoldCoinsByVideo()
    {
        CrashInARace();
        Run("click " + Revive + "tiaoguoBtn");
        Assert.Equal("10", Shown(End + "center_tip/GoldText"));
        float gold = GameData.GoldNum;
        Assert.Contains(Watched, Run("release", "click " + End + "center_tip/wubeiBtn", "wait 0.5"));
        // Five times the 10 gold of a lost race is 50, plus up to one of income.
        Assert.InRange(Gold, gold + 50, gold + 51);
        Assert.Equal("第4关", Shown(Main + "Top_tip/GuankaText"));
    }

    [Fact]
    public void DoubleIncomeByVideo()
    {
        Saved(0, 0, 1, 3);
        Start();
        // While the free one runs, the video's start restarts its countdown.
        Run("click " + Main + "Down_Tip/erbei", "click UIRoot/ShuangBeiCanvas/bg/meirikaiqi", "wait 10");
        // Ten seconds into the free boost, the video sets the countdown back so it reads 59 again
        // 1.1 seconds later.
        Assert.Contains(Watched, Run("click " + Main + "Down_Tip/erbei", "click UIRoot/ShuangBeiCanvas/bg/guanggaokaiqi", "wait 1.1"));
        Assert.Equal("16/s", Shown(Main + "Top_tip/jibi/right"));
        Assert.Equal("59", Shown(Main + "Down_Tip/erbei/mengceng/Text"));
        Assert.Null(Shown("UIRoot/ShuangBeiCanvas/bg"));
    }

    [Fact]
    public void DoubleDiamondsByVideo()
    {
        Saved(0, 0, 1, 1, 1);
        Start();
        Run("drag " + Bike(1) + " " + Bike(0));
        // Merging two level 1s unlocks level 2 with 10 diamonds; the video doubles them to 20 and
        // closes the panel.
        Assert.Equal("10", Shown("UIRoot/JieSuoCanvas/center/zuanshi/Text"));
        Assert.Contains(Watched, Run("click UIRoot/JieSuoCanvas/center/shuangbeiBtn"));
        Assert.Equal("20", Diamonds);
        Assert.Null(Shown("UIRoot/JieSuoCanvas/center/zuanshi/Text"));
    }

    [Fact]
    public void ABikeByVideoFromAShopRow()
    {
        Saved(0, 0, 1, 1);
        Start();
        Run("click " + Main + "Down_Tip/shopping");
        Assert.Equal("[btn_guanggao]", Shown(Shop + "guangaoBtn1"));
        Assert.Contains(Watched, Run("click " + Shop + "guangaoBtn1"));
        // The row's video button places its bike in cell 1; on a full grid it shows the tip
        // instead.
        Assert.Equal("1", BikeLevel(1));

        Saved(0, 0, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1);
        Start();
        Run("click " + Main + "Down_Tip/shopping", "click " + Shop + "guangaoBtn1");
        Assert.Equal("车位满了", Shown(Tip));
    }

    [Fact]
    public void GuessYouLikeAsksTheActivityForItsLobby()
    {
        Start();
        Assert.Contains("Android: com.unity3d.player.UnityPlayer.currentActivity.GoLobby()", Run("click " + Main + "Center_Tip/cainixihuan"));
    }

    [Fact]
    public void VibrationPlaysOnlyWhileSwitchedOn()
    {
        Start();
        Assert.Contains("Vibration: Selection", Output(GameData.ZhenDong));
        Run("click " + Main + "Center_Tip/caidan", "click UIRoot/SettingCanvas/bg/center/zhendongBtn");
        Assert.DoesNotContain("Vibration", Output(GameData.ZhenDong));
    }
}
