/*
 * Plays the Top scene through its buttons: the first-run tutorial, scouting and levelling hosts,
 * buying stock, grading up the shop, the menu and help screens, injured hosts and the route into
 * Play. Each test starts the game, often from Game.Returning with extra key and value pairs, then
 * taps paths in the UI tree and checks money, saved prefs and label text. Game.Show lists what is
 * on screen and Game.Printed collects what a run of steps writes. Amounts shown on screen are
 * split at 10000, as in 20万円 for 200000.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The Top scene's jobs, played through its buttons.</summary>
public class TopTests
{
    /// <summary>
    /// Paths for the tutorial close button, the menu-bar button prefix, the host icon prefix in the
    /// employment list and the cloned detail panels.
    /// </summary>
    private const string Close = "Root/MCContainer1/TutorialWindow/Frame/BtnClose";
    private const string Menu = "Root/LCContainer1/MenuBar/Btn";
    private const string Table = "Root/MCContainer1/ScrollEmproyment/Table/HostIcon";
    private const string Detail = "Root/HostDetailPanel(Clone)/Container/";
    private const string Product = "Root/MCContainer1/ContentPurchase/ProductDetail(Clone)/";

    /// <summary>
    /// Host ids are padded to two digits, so 4 gives HostIcon04.
    /// </summary>
    private static string Icon(int id) { return Table + id.ToString("00") + "/Open/ImgHost"; }

    [Fact]
    public void FirstRunTutorialHiresOnlyHost3ThenOpensTheShop()
    {
        Game.Start("UserOpening", 1);
        // The wait gives the tutorial window time to open before its text is read.
        Game.Do("wait 1.2");
        Assert.Equal("先去寻找牛郎吧。", Game.Label("Root/MCContainer1/TutorialWindow/Frame/LabelTutorial"));
        Game.Do("tap " + Close, "wait 0.6", "tap " + Menu + "Purchase");
        // While the hiring tutorial runs, tapping Purchase does not open its tab.
        Assert.DoesNotContain("PurchaseTab", Game.Show());

        Game.Do("tap " + Menu + "Employment", "tap " + Close, "wait 0.6", "tap " + Icon(1));
        // Host 1 is already employed, and during the tutorial tapping it opens no detail panel;
        // only host 3 can be hired.
        Assert.DoesNotContain("HostDetailPanel", Game.Show());
        Game.Do("tap " + Icon(3), "tap " + Detail + "BtnExec");
        Assert.True(AppDataManager.IS.GetHostData(3).IsEmployment);
        // Hiring host 3 costs 100000, taking 500000 down to 400000.
        Assert.Equal(400000ul, Game.User.HaveMoney);

        Game.Do("tap Root/MCContainer1/EffectEmproyment/BtnClose", "tap " + Detail + "BtnClose", "tap Root/UCContainer1/ContentHeader/BtnClose");
        Assert.Equal("雇到牛郎了。 和新加入的牛郎一起， 开始牛郎俱乐部吧。 ", Game.Label("Root/MCContainer1/TutorialWindow/Frame/LabelTutorial"));
        Game.Do("tap " + Close, "wait 0.6", "tap Root/LCContainer1/BtnStart");
        // Starting the shop is what marks the Top tutorial as done.
        Assert.Equal(1, PlayerPrefs.GetInt("TutorialTop", 0));
    }

    [Fact]
    public void ScoutingAHostTakesItsReleaseCostAndSavesIt()
    {
        // Total sales of 1000000 unlock host 4, whose scout costs 300000, so 500000 falls to
        // 200000, shown in the header as 20万円.
        Game.Start(Game.Returning.Concat("TotalSales", "1000000"));
        Game.Do("tap " + Menu + "Employment", "tap " + Icon(4), "tap " + Detail + "BtnExec");
        Assert.Equal(200000ul, Game.User.HaveMoney);
        Assert.Equal(1, PlayerPrefs.GetInt("Host4Employment", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("Host4Lv", 0));
        Assert.Equal("20万円", Game.Label("Root/CommonHeader(Clone)/LabelHaveMoney"));
    }

    [Fact]
    public void ScoutingIsRefusedForALockedHostOrShortMoney()
    {
        Game.Start(Game.Returning.Concat("TotalSales", "1000000", "HaveMoney", "100000"));
        // Host 5 needs more sales, so only its lock window opens; host 4 is open, but 100000 is
        // short of its 300000 cost, so nothing is taken.
        Game.Do("tap " + Menu + "Employment", "tap " + Icon(5));
        Assert.Equal("营业额超过300万便可以挖角。", Game.Label("Root/MCContainer1/LockWindow/Frame/LabelMsg"));
        Game.Do("tap Root/MCContainer1/LockWindow/Frame/BtnClose", "wait 0.6", "tap " + Icon(4), "tap " + Detail + "BtnExec");
        Assert.Equal("所持金不足。", Game.Label("Root/MCContainer1/LockWindow/Frame/LabelMsg"));
        Assert.False(AppDataManager.IS.GetHostData(4).IsEmployment);
        Assert.Equal(100000ul, Game.User.HaveMoney);
    }

    [Fact]
    public void LevellingUpAnEmployedHostRaisesItsStats()
    {
        Game.Start(Game.Returning);
        // Host 1 goes from Lv 1 to 2 for 50000, and the next cost shown, 7.5万円 or 75000, is half
        // as much again.
        Game.Do("tap " + Menu + "Employment", "tap " + Icon(1), "tap " + Detail + "BtnExec");
        HostData host = AppDataManager.IS.GetHostData(1);
        Assert.Equal(2, host.Lv);
        Assert.Equal(14, host.Physical);
        Assert.Equal(450000ul, Game.User.HaveMoney);
        Assert.Equal(2, PlayerPrefs.GetInt("Host1Lv", 0));
        Assert.Equal("7.5万円", Game.Label(Table + "01/Open/LabelCost"));
    }

    [Fact]
    public void TheLastLevelCompoundsTheCostAndShowsMax()
    {
        // From Lv 9 the last step costs 1281000 and lifts Physical to 50; at Lv 10 the cost label
        // reads Lv.MAX. and the exec button is listed as off.
        Game.Start(Game.Returning.Concat("Host1Lv", 9, "HaveMoney", "5000000"));
        Game.Do("tap " + Menu + "Employment", "tap " + Icon(1), "tap " + Detail + "BtnExec");
        Assert.Equal(10, AppDataManager.IS.GetHostData(1).Lv);
        Assert.Equal(50, AppDataManager.IS.GetHostData(1).Physical);
        Assert.Equal(5000000ul - 1281000ul, Game.User.HaveMoney);
        Assert.Equal("Lv.MAX.", Game.Label(Table + "01/Open/LabelCost"));
        Assert.Contains(Detail + "BtnExec -> EmproymentExec 1 (off)", Game.Show());
    }

    [Fact]
    public void BuyingStockAddsItAndTakesItsPrice()
    {
        Game.Start(Game.Returning);
        // BtnUpBig adds 10 and BtnUpSmall adds 1, so 11 are bought at 200 each: stock goes from 30
        // to 41 and 2200 is taken.
        Game.Do("tap " + Menu + "Purchase", "tap Root/MCContainer1/ContentPurchaseList/Drink/ProductDrink01",
            "tap " + Product + "BtnUpBig", "tap " + Product + "BtnUpSmall", "tap " + Product + "BtnBuy");
        Assert.Equal(41, AppDataManager.IS.ListDrink[0].StockNum);
        Assert.Equal(41, PlayerPrefs.GetInt("StockDrink1", 0));
        Assert.Equal(500000ul - 11 * 200ul, Game.User.HaveMoney);
        Assert.Equal("41", Game.Label("Root/MCContainer1/ContentPurchaseList/Drink/ProductDrink01/LabelStockNum"));
    }

    [Fact]
    public void StockIsCappedByTheShelfAndByMoneyAndALockedProductSaysWhatOpensIt()
    {
        Game.Start(Game.Returning.Concat("HaveMoney", "1000000"));
        // Max sets the count as a tens digit and a ones digit: 69 on top of 30 in stock reaches
        // 99, while 1000000 would pay for far more at 200 each, so the shelf sets the limit;
        // dessert 1 comes out the same.
        Game.Do("tap " + Menu + "Purchase", "tap Root/MCContainer1/ContentPurchaseList/Drink/ProductDrink01", "tap " + Product + "BtnMax");
        Assert.Equal("6", Game.Label(Product + "LabelBigNum"));
        Assert.Equal("9", Game.Label(Product + "LabelSmallNum"));
        Game.Do("tap " + Product + "BtnClose", "tap Root/MCContainer1/ContentPurchase/TabDessert",
            "tap Root/MCContainer1/ContentPurchaseList/Dessert/ProductDessert01", "tap " + Product + "BtnMax");
        Assert.Equal("69", Game.Label(Product + "LabelBigNum") + Game.Label(Product + "LabelSmallNum"));

        // Game.Start can be called again within one test. With only 5000, the max for drink 3 is
        // 5, so here money sets the limit, and drink 4 opens only a lock window naming the sales
        // it needs.
        Game.Start(Game.Returning.Concat("HaveMoney", "5000"));
        Game.Do("tap " + Menu + "Purchase", "tap Root/MCContainer1/ContentPurchaseList/Drink/ProductDrink03", "tap " + Product + "BtnMax");
        Assert.Equal("05", Game.Label(Product + "LabelBigNum") + Game.Label(Product + "LabelSmallNum"));
        Game.Do("tap " + Product + "BtnClose", "tap Root/MCContainer1/ContentPurchaseList/Drink/ProductDrink04");
        Assert.Equal("乌龙茶が20杯卖出后便可开启。", Game.Label("Root/MCContainer1/LockWindow/Frame/LabelMsg"));
    }

    [Fact]
    public void GradingUpTakesTheCostAndChangesTheBackground()
    {
        // Grade 2 costs 2000000, taking 3000000 down to 1000000, and needs 5000000 repaid; after
        // the wait the StgBg1 background is gone and StgBg2 is shown.
        Game.Start(Game.Returning.Concat("HaveMoney", "3000000", "RepaymentDebt", "5000000"));
        Assert.NotNull(GameObject.Find("StgBg1(Clone)"));
        Game.Do("tap " + Menu + "Gradeup", "tap Root/MCContainer1/ContentGradeup/BtnExec", "wait 5");
        Assert.Equal(2u, Game.User.ShopGrade);
        Assert.Equal(1000000ul, Game.User.HaveMoney);
        Assert.Equal(2, PlayerPrefs.GetInt("ShopGrade", 0));
        Assert.NotNull(GameObject.Find("StgBg2(Clone)"));
        Assert.Null(GameObject.Find("StgBg1(Clone)"));
    }

    [Fact]
    public void GradeUpStaysLockedUntilEnoughIsRepaid()
    {
        // Repayment of 4990000 is 10000 short of 5000000, so the exec tap changes nothing and the
        // lock label names the amount.
        Game.Start(Game.Returning.Concat("HaveMoney", "3000000", "RepaymentDebt", "4990000"));
        Game.Do("tap " + Menu + "Gradeup", "tap Root/MCContainer1/ContentGradeup/BtnExec", "wait 5");
        Assert.Equal(1u, Game.User.ShopGrade);
        Assert.Equal("还债金额达到500万円以上便可开启。", Game.Label("Root/MCContainer1/ContentGradeup/LabelLock"));
    }

    [Fact]
    public void MenuShowsTotalsTurnsSoundOffAndOpensTheLinks()
    {
        Game.Start(Game.Returning.Concat("TotalSales", "12345678", "RepaymentDebt", "5000000"));
        Game.Do("tap " + Menu + "Menu");
        // 12345678 is split at 10000 into 1234万5678, and 5000000 shows as 500万.
        Assert.Equal("1234万5678", Game.Label("Root/MCContainer1/ContentMenu/Sell"));
        Assert.Equal("500万", Game.Label("Root/MCContainer1/ContentMenu/Repayment"));

        Assert.True(MyAudioManager.IS.PlayChk("BGM_top"));
        // Each BGM tap toggles IsSound, saves it as 0 or 1, and stops or resumes the Top music.
        Game.Do("tap Root/MCContainer1/ContentMenu/BGM");
        Assert.False(Game.User.IsSound);
        Assert.Equal(0, PlayerPrefs.GetInt("IsSound", 1));
        Assert.False(MyAudioManager.IS.PlayChk("BGM_top"));
        Game.Do("tap Root/MCContainer1/ContentMenu/BGM");
        Assert.True(MyAudioManager.IS.PlayChk("BGM_top"));

        // The link, mail, share and credit buttons are checked only through the lines they print.
        string printed = Game.Printed("tap Root/MCContainer1/ContentMenu/BtnReview", "tap Root/MCContainer1/ContentMenu/BtnLine",
            "tap Root/MCContainer1/ContentMenu/BtnMail", "tap Root/MCContainer1/ContentMenu/BtnTwitter",
            "tap Root/MCContainer1/ContentMenu/BtnCredit", "tap Root/MCContainer1/ContentCredit/BtnDeveloper");
        Assert.Contains("[OpenURL] https://store.example/hostclub/review", printed);
        Assert.Contains("[OpenURL] https://line.example/hostclub", printed);
        Assert.Contains("[OpenURL] mailto:contact@mail.example", printed);
        Assert.Contains("[Social] share sheet opened", printed);
        Assert.Contains("[OpenURL] https://developer.example/", printed);
    }

    [Fact]
    public void HelpListsTheQuestionsAndClosingRemovesThem()
    {
        Game.Start(Game.Returning);
        Game.Do("tap " + Menu + "Help");
        string help = Game.Show();
        Assert.Contains("Question/LabelQuestion: 怎样才能赚钱？", help);
        Assert.Contains("Answer/LabelAnswer: 客人坐下后点击牛郎指派过去。\\n点单后提供库存商品， 结算时决定要价。", help);
        // While help is shown the common header is hidden and the Help menu button is off, and a
        // tap on another menu button is reported as sitting behind ContentHelp.
        Assert.DoesNotContain("CommonHeader", help);
        Assert.Contains("MenuBar/BtnHelp -> DisplayContent Help (off)", help);
        Assert.EndsWith("is behind ContentHelp", Game.Do("tap " + Menu + "Menu"));
        // Closing help removes its question entries and brings the header back.
        Game.Do("tap Root/UCContainer1/ContentHeaderHelp/BtnClose");
        Assert.DoesNotContain("LabelQuestion", Game.Show());
        Assert.Contains("CommonHeader", Game.Show());
    }

    [Fact]
    public void AnInjuredHostIsHealedByTheAd()
    {
        // The injury ends three hours from now, so by the time the list is drawn the countdown
        // reads 02:59 and some seconds.
        Game.Start(Game.Returning.Concat("Host1Injury", 1, "Host1InjuryDateTime", DateTime.Now.AddHours(3).ToString()));
        Game.Do("tap " + Menu + "Employment");
        Assert.StartsWith("02:59:", Game.Label(Table + "01/Care/LabelTime"));
        // Watching the ad from the care window ends the injury at once, saves the flag as 0 and
        // removes the countdown.
        Game.Do("tap " + Table + "01/Care", "tap Root/MCContainer1/MovieAdYandere/BeforeFrame/BtnMovie");
        Assert.False(AppDataManager.IS.GetHostData(1).IsInjury);
        Assert.Equal(0, PlayerPrefs.GetInt("Host1Injury", 1));
        Assert.Equal("莲回归了！", Game.Label("Root/MCContainer1/MovieAdYandere/AfterFrame/Label"));
        Assert.Null(Game.Label(Table + "01/Care/LabelTime"));
    }

    [Fact]
    public void AnInjuryEndsByItselfWhenItsTimeHasPassed()
    {
        Game.Start(Game.Returning.Concat("Host1Injury", 1, "Host1InjuryDateTime", DateTime.Now.AddSeconds(2).ToString()));
        Game.Do("tap " + Menu + "Employment");
        Assert.NotNull(Game.Label(Table + "01/Care/LabelTime"));
        // The end time comes from DateTime.Now, so real time must pass it; the simulated wait then
        // lets the list update and drop the countdown.
        System.Threading.Thread.Sleep(2100);
        Game.Do("wait 1.1");
        Assert.False(AppDataManager.IS.GetHostData(1).IsInjury);
        Assert.Null(Game.Label(Table + "01/Care/LabelTime"));
    }

    [Fact]
    public void OpeningTheShopLoadsPlayAndTheRequestedInterstitialShowsOnce()
    {
        Game.Start(Game.Returning);
        // TopIntersAd asks for one interstitial on the next Top load; showing it clears the flag,
        // so a second load shows none.
        AppManager.IS.TopIntersAd = true;
        AppManager.IS.LoadScene("Top");
        Assert.Contains("[Ads] interstitial shown", Game.Printed("wait 1.3"));
        Assert.False(AppManager.IS.TopIntersAd);
        AppManager.IS.LoadScene("Top");
        Assert.DoesNotContain("interstitial", Game.Printed("wait 1.3"));

        // BtnStart leads to the Play scene once the wait has passed.
        Game.Do("tap Root/LCContainer1/BtnStart", "wait 4.2");
        Assert.Equal("Play", Engine.SceneName);
    }
}
