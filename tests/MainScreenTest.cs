/*
 * Drives the main screen with typed clicks and drags on a saved game, and checks what the UI then
 * shows and what a later Start reads back from PlayerPrefs. Each test seeds gold, diamonds, level
 * and cells with Saved before Start, so a cell number in the asserts counts from the first grid
 * value passed after the level. Several tests call Saved and Start twice, either to see what was
 * kept or to try the same action on a full grid.
 */
using UnityEngine;
using Xunit;

public class MainScreenTest : GameTest
{
    /// <summary>
    /// Paths of the panel shown when a merge reaches a level past the unlocked one, and of the
    /// bike-select panel opened from Center_Tip/qiehuan.
    /// </summary>
    const string Unlock = "UIRoot/JieSuoCanvas/center/";
    const string Select = "UIRoot/QieHuanCanvas(Clone)/";

    [Fact]
    public void BuyPlacesBikesInTheFirstEmptyCellsAndRaisesThePrice()
    {
        // Cells 0 and 2 hold levels 1 and 3 and cell 1 is empty, so the two buys fill cell 1 and
        // then cell 3, the first empty cells in order.
        Saved(900, 0, 1, 1, 0, 3);
        Start();
        Assert.Equal("100", Shown(Buy + "/Text"));
        Assert.Equal("[che01]", Shown(Buy + "/zixingche"));
        int gold = Gold;
        Run("click " + Buy, "click " + Buy);
        Assert.Equal("1", BikeLevel(1));
        Assert.Equal("1", BikeLevel(3));
        // 205 is the first two prices, 100 and 105; the upper bound leaves room for income paid
        // while the clicks run.
        Assert.InRange(Gold, gold - 205, gold - 205 + 18);
        // The price rises with each buy: 105 after one, and 111 after two, shown rounded up as
        // LongNumToStr does below 1000.
        Assert.Equal("111", Shown(Buy + "/Text"));
        // At level 1 the first hint stays hidden; TutorialHintsShowFromLevelTwo shows it from
        // level 2.
        Assert.Null(Shown(Main + "Down_Tip/xinshouyindao1"));

        // A second Start reads the save, so the bike bought into cell 3 must have been written
        // out.
        Start();
        Assert.Equal("1", BikeLevel(3));
    }

    [Fact]
    public void BuyRefusesWithoutGoldOrWithAFullGrid()
    {
        Saved(50, 0, 1, 1);
        Start();
        // The failed buy prints nothing and only raises the tip, since 50 gold is under the 100
        // price.
        Assert.Equal("金币不够", Run("click " + Buy) == "" ? Shown(Tip) : null);
        Assert.Null(BikeLevel(1));
        // The tip goes away on its own within 1.5 seconds.
        Run("wait 1.5");
        Assert.Null(Shown(Tip));

        // Twelve level-1 bikes fill every cell Saved writes, so no cell is left.
        Saved(900, 0, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1);
        Start();
        int gold = Gold;
        Run("click " + Buy);
        Assert.Equal("车位满了", Shown(Tip));
        // No gold is taken; the bound only allows for income paid meanwhile.
        Assert.InRange(Gold, gold, gold + 12);
    }

    [Fact]
    public void TutorialHintsShowFromLevelTwo()
    {
        Saved(1000, 0, 2, 1);
        Start();
        // At level 2 the xinshouyindao1 sprite shows until the first buy, after which
        // xinshouyindao2 shows instead.
        Assert.Equal("[sp_shouzhi]", Shown(Main + "Down_Tip/xinshouyindao1"));
        Run("click " + Buy);
        Assert.Null(Shown(Main + "Down_Tip/xinshouyindao1"));
        Assert.Equal("[sp_shouzhi]", Shown(Main + "xinshouyindao2"));
    }

    [Fact]
    public void DragMovesSwapsGoesBackAndIsSaved()
    {
        // Cell 0 holds a level-1 bike and cell 1 a level-2 one.
        Saved(0, 0, 1, 1, 2);
        Start();
        // A drop on an empty cell moves the bike there.
        Run("drag " + Bike(0) + " " + Cell(5));
        Assert.Null(BikeLevel(0));
        Assert.Equal("1", BikeLevel(5));
        // A drop on a bike of another level swaps the two, sprites included.
        Run("drag " + Bike(5) + " " + Bike(1));
        Assert.Equal("1", BikeLevel(1));
        Assert.Equal("2", BikeLevel(5));
        Assert.Equal("[che02]", Shown(Bike(5)));
        // Each bike's counter shows what it earned: in 5 seconds a level 1 at 1 a second, as
        // StartTest shows, gives 5, and a level 2 at its miaohuoquJinbi of 3 gives 15.
        Run("wait 5");
        Assert.Equal("5", Shown(Bike(1) + "/Text"));
        Assert.Equal("15", Shown(Bike(5) + "/Text"));
        // A drop on an occupied cell, not on its bike, swaps as well.
        Run("drag " + Bike(1) + " " + Cell(5));
        Assert.Equal("2", BikeLevel(1));
        Assert.Equal("1", BikeLevel(5));
        // A drop on no target puts the bike back in its cell.
        Run("drag " + Bike(1) + " -");
        Assert.Equal("2", BikeLevel(1));

        // After a restart the last layout is read back, with cell 0 still empty.
        Start();
        Assert.Equal("2", BikeLevel(1));
        Assert.Equal("1", BikeLevel(5));
        Assert.Null(BikeLevel(0));
    }

    [Fact]
    public void MergingEqualBikesRaisesTheLevelAndANewLevelUnlocks()
    {
        // Cells 0 to 2 hold levels 1, 1 and 2, and the highest unlocked level is 2.
        Saved(0, 0, 1, 1, 1, 2);
        Start();
        // Two level-1 bikes merge into a level 2 in the target cell; level 2 is already unlocked,
        // so no unlock panel opens.
        Run("drag " + Bike(1) + " " + Bike(0));
        Assert.Equal("2", BikeLevel(0));
        Assert.Null(BikeLevel(1));
        Assert.Null(Shown(Unlock + "che/Text"));

        // A drop on the cell of an equal bike merges too; reaching 3, past the unlocked level,
        // opens the unlock panel.
        Run("drag " + Bike(2) + " " + Cell(0));
        Assert.Equal("3", BikeLevel(0));
        Assert.Equal("[che03]", Shown(Bike(0)));
        Assert.Null(BikeLevel(2));
        Assert.Equal("闪电LV.3", Shown(Unlock + "che/Text"));
        Assert.Equal("速度+14%", Shown(Unlock + "sudu/Text"));
        Assert.Equal("操控+12%", Shown(Unlock + "caokong/Text"));
        // The panel offers 15 diamonds, which closing adds to the saved 0.
        Assert.Equal("15", Shown(Unlock + "zuanshi/Text"));
        Run("click " + Unlock + "CloseBtn");
        Assert.Equal("15", Diamonds);
        Assert.Null(Shown(Unlock + "che/Text"));
        // Closing also selects the new bike: its level is saved and its model is the first child
        // of Parent.
        Assert.Equal(3, PlayerPrefs.GetInt("SelectCheLevel"));
        Assert.Equal("motuo03(Clone)", GameObject.Find("Parent").transform.GetChild(0).name);
    }

    [Fact]
    public void SellingOnTheBinPaysItsPrice()
    {
        // Cell 1 holds a level-3 bike.
        Saved(0, 0, 1, 1, 3);
        Start();
        int gold = Gold;
        Run("drag " + Bike(1) + " " + Main + "Down_Tip/huishou");
        Assert.Null(BikeLevel(1));
        // The bin's text shows the 450 paid; the bound leaves one gold for a tick of income.
        Assert.Equal("450", Shown(Main + "Down_Tip/huishou/Text"));
        Assert.InRange(Gold, gold + 450, gold + 451);
    }

    [Fact]
    public void ShopCoinRowBuysAndRefreshesItsPrice()
    {
        Saved(1000, 0, 1, 1);
        Start();
        Run("click " + Main + "Down_Tip/shopping");
        // The first coin row sells at 100, the same as the buy button, and a lock sprite shows
        // among the rows.
        Assert.Equal("100", Shown(Shop + "goumaiBtn1/Text"));
        Assert.Equal("[sp_suo]", Shown(Shop + "suo"));
        Run("click " + Shop + "goumaiBtn1");
        Assert.Equal("1", BikeLevel(1));
        // Buying from the row fills the first empty cell and raises that row's price to 105.
        Assert.Equal("105", Shown(Shop + "goumaiBtn1/Text"));
        Run("click UIRoot/ShoppingCanvas/bg/CloseBtn");
        // Closing the shop removes its rows.
        Assert.Null(Shown(Shop + "goumaiBtn1/Text"));
    }

    [Fact]
    public void ShopDiamondRowsAskForDiamondsAndSpace()
    {
        // A level-8 bike in cell 0, so levels up to 8 are unlocked, and 30 diamonds.
        Saved(1000, 30, 1, 8);
        Start();
        Run("click " + Main + "Down_Tip/shopping");
        Assert.Equal("[sp_zuanshi]", Shown(Shop + "goumaiBtn7/jinbiType"));
        // Row 7 costs diamonds, as its jinbiType sprite shows, and 30 are not enough, so nothing
        // is bought.
        Run("click " + Shop + "goumaiBtn7");
        Assert.Equal("钻石不够", Shown(Tip));
        Assert.Null(BikeLevel(1));
        // Row 6 is bought: a level 6 in cell 1 for 20 diamonds, leaving 10.
        Run("click " + Shop + "goumaiBtn6");
        Assert.Equal("6", BikeLevel(1));
        Assert.Equal("10", Diamonds);

        Saved(1000, 30, 1, 8, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1);
        Start();
        Run("click " + Main + "Down_Tip/shopping", "click " + Shop + "goumaiBtn6");
        // On a full grid the row is refused before any diamonds are taken.
        Assert.Equal("车位满了", Shown(Tip));
        Assert.Equal("30", Diamonds);
    }

    [Fact]
    public void UnlockOpensShopRowsAtTheirOwnPrices()
    {
        Saved(0, 0, 1, 3, 3);
        Start();
        // Merging the two level 3s unlocks level 4; the rows still show 100, 300 and 900, and 300
        // is level 2's jinbishoujia read in StartTest.
        Run("drag " + Bike(1) + " " + Bike(0), "click " + Main + "Down_Tip/shopping");
        Assert.Equal("100", Shown(Shop + "goumaiBtn1/Text"));
        Assert.Equal("300", Shown(Shop + "goumaiBtn2/Text"));
        Assert.Equal("900", Shown(Shop + "goumaiBtn3/Text"));
    }

    [Fact]
    public void BikeSelectPicksOnlyUnlockedBikes()
    {
        // Levels up to 2 are unlocked and level 1 is selected.
        Saved(0, 0, 1, 2, 2);
        Start();
        Run("click " + Main + "Center_Tip/qiehuan");
        Assert.Equal("小白", Shown(Select + "Top_tip/Text"));
        // Content children count levels from 0: child 1 is level 2, whose name StartTest reads,
        // and child 2, level 3, is locked.
        Assert.Equal("[sp_suo]", Shown(Select + "Down_Tip/scroll/Viewport/Content/2/ditu/Image"));
        // A click on a locked bike leaves the selection as it was.
        Run("click " + Select + "Down_Tip/scroll/Viewport/Content/2/ditu");
        Assert.Equal("小白", Shown(Select + "Top_tip/Text"));
        Run("click " + Select + "Down_Tip/scroll/Viewport/Content/1/ditu");
        Assert.Equal("追风", Shown(Select + "Top_tip/Text"));
        Assert.Equal("速度+10%", Shown(Select + "Top_tip/suduImg/Text"));
        // Picking saves the level and swaps the model under Parent.
        Assert.Equal(2, PlayerPrefs.GetInt("SelectCheLevel"));
        Assert.Equal("motuo02(Clone)", GameObject.Find("Parent").transform.GetChild(0).name);
        Run("click " + Select + "Down_Tip/closeBtn");
        Assert.Null(Shown(Select + "Top_tip/Text"));

        // An unlock selects the new bike.
        Run("drag " + Bike(1) + " " + Bike(0), "click " + Unlock + "CloseBtn", "click " + Main + "Center_Tip/qiehuan");
        // The unlock's selection carries over: level 3 gets the select marker in place of its
        // ditu, and level 2's ditu shows btn_anniubg3.
        Assert.Equal("闪电", Shown(Select + "Top_tip/Text"));
        Assert.Equal("[sp_select]", Shown(Select + "Down_Tip/scroll/Viewport/Content/2/select(Clone)"));
        Assert.Null(Shown(Select + "Down_Tip/scroll/Viewport/Content/2/ditu"));
        Assert.Equal("[btn_anniubg3]", Shown(Select + "Down_Tip/scroll/Viewport/Content/1/ditu"));
    }

    [Fact]
    public void FreeDoubleIncomeOnceADate()
    {
        // One level-3 bike pays 8 a second, the rate read once the boost ends.
        Saved(0, 0, 1, 3);
        Start();
        Run("click " + Main + "Down_Tip/erbei", "click UIRoot/ShuangBeiCanvas/bg/meirikaiqi", "wait 1.1");
        // The free boost doubles income to 16 and starts a countdown that reads 59 after 1.1
        // seconds.
        Assert.Equal("16/s", Shown(Main + "Top_tip/jibi/right"));
        Assert.Equal("59", Shown(Main + "Down_Tip/erbei/mengceng/Text"));
        Assert.Null(Shown("UIRoot/ShuangBeiCanvas/bg"));
        // After 60 seconds the countdown is gone and income is back to 8.
        Run("wait 60");
        Assert.Null(Shown(Main + "Down_Tip/erbei/mengceng/Text"));
        Assert.Equal("8/s", Shown(Main + "Top_tip/jibi/right"));

        // A second free use is refused with a tip, and the panel stays until CloseBtn.
        Run("click " + Main + "Down_Tip/erbei", "click UIRoot/ShuangBeiCanvas/bg/meirikaiqi");
        Assert.Equal("今日免费双倍收益已用完，请观看视屏领取双倍", Shown(Tip));
        Run("click UIRoot/ShuangBeiCanvas/bg/CloseBtn");
        Assert.Null(Shown("UIRoot/ShuangBeiCanvas/bg"));
    }

    [Fact]
    public void SettingsToggleSoundAndVibrationAndAreKept()
    {
        // A fresh start with no save: the sound button shows btn_guan while sound plays.
        Start();
        Run("click " + Main + "Center_Tip/caidan");
        Assert.Equal("[btn_guan]", Shown("UIRoot/SettingCanvas/bg/center/SoundBtn"));
        Run("click UIRoot/SettingCanvas/bg/center/SoundBtn", "click UIRoot/SettingCanvas/bg/center/zhendongBtn");
        Assert.Equal("[btn_kai]", Shown("UIRoot/SettingCanvas/bg/center/SoundBtn"));
        Assert.Equal("[btn_kai]", Shown("UIRoot/SettingCanvas/bg/center/zhendongBtn"));
        // Turning sound off sets the volume to 0 and shows btn_kai; the vibration switch writes no
        // zhendong key.
        Assert.Equal(0, SoundManager.Instance.audiosource.volume);
        Assert.False(PlayerPrefs.HasKey("zhendong"));

        // After a restart sound is still off, so that choice was saved; one more click brings the
        // volume back to 1.
        Start();
        Run("click " + Main + "Center_Tip/caidan");
        Assert.Equal("[btn_kai]", Shown("UIRoot/SettingCanvas/bg/center/SoundBtn"));
        Run("click UIRoot/SettingCanvas/bg/center/SoundBtn");
        Assert.Equal(1, SoundManager.Instance.audiosource.volume);
        // EndGameBtn on the main screen closes settings and leaves the main screen up.
        Run("click UIRoot/SettingCanvas/bg/EndGameBtn");
        Assert.Null(Shown("UIRoot/SettingCanvas/bg"));
        Assert.Equal("第1关", Shown(Main + "Top_tip/GuankaText"));
    }
}
