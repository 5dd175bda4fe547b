/*
 * Checks start-up: ReadData loads the bike and level tables through Resources, and a first start
 * with no save shows level 1, one level-1 bike and 1 gold a second, and a restart keeps the gold
 * earned.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTest : GameTest
{
    [Fact]
    public void ReadDataReadsBothTablesThroughResources()
    {
        ReadData data = new GameObject("data").AddComponent<ReadData>();
        // Row index 1 is the level-2 bike, in a table of 10 rows.
        var bike = data.zixingche_Res.ZiXingChe_Res[1];
        Assert.Equal(10, data.zixingche_Res.ZiXingChe_Res.Count);
        Assert.Equal(new object[] { 2, "Che/che02", "motuo02", "追风", 21f, 1.5f, 0.1f, 3f, 300f, 150f },
            new object[] { bike.Level, bike.Res, bike.modelRes, bike.Name, bike.Speed, bike.JiaSutimer, bike.jiasushuxing, bike.miaohuoquJinbi, bike.jinbishoujia, bike.huishoujiage });
        // Row index 2 of the 30 level rows holds Level 3.
        var level = data.guanka_peizhi.Guanka[2];
        Assert.Equal(30, data.guanka_peizhi.Guanka.Count);
        Assert.Equal(new object[] { 2, 3, 3 }, new object[] { level.length, level.Level, level.paiming });
        Assert.Equal(new[] { 1, 2, 3, 4 }, level.daojuZu);
        Assert.Equal(new[] { 3, 3, 2, 2 }, level.quanzhong);
        Assert.Equal(new[] { 1, 1, 1, 2, 2, 2, 3 }, level.levels);
    }

    [Fact]
    public void FirstStartShowsTheMainScreenAndPaysIncomeEachSecond()
    {
        Start();
        Run("wait 1");
        Assert.Equal("第1关", Shown(Main + "Top_tip/GuankaText"));
        Assert.Equal("0", Shown(Main + "Top_tip/zuanshi/Text"));
        Assert.Equal("1/s", Shown(Main + "Top_tip/jibi/right"));
        Assert.Equal("1", BikeLevel(0));
        Assert.Null(BikeLevel(1));
        int gold = Gold;
        Assert.InRange(gold, 0, 2);
        // A tick every 51 frames: the timer restarts at 1 once it is below 0.
        Run("wait 5.1");
        Assert.Equal(gold + 5, Gold);
        Assert.Equal("5", Shown(Bike(0) + "/Text"));

        Start();
        // The restart finds the gold earned, with room for two more ticks.
        Assert.InRange(Gold, gold + 5, gold + 7);
        Assert.Equal("1", BikeLevel(0));
    }
}
