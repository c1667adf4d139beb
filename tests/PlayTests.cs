/*
 * Plays whole days in the Play scene through its buttons and checks the results on screen, in the
 * saved prefs and in the live game state. Each test boots a fresh prefs file, usually with
 * Game.StartDay: a returning player with the day already started. It then drives the game with tap
 * and wait commands, reads screen lines and labels back through Game helpers, and inspects
 * AppDataManager, PlayScene and Time. The tests run one at a time because the assembly disables
 * parallelization, and they all share the static engine and Time state. Raid, Step, AllStock and
 * AllSold are shared helpers for these tests.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The Play scene's jobs: a day of business played through its buttons.</summary>
public class PlayTests
{
    /// <summary>
    /// Path prefixes of the account and order panels. Game.Label takes a full path and returns the
    /// text after "path: ", or null when the panel is not on screen.
    /// </summary>
    private const string Account = "Root/MCContainer1/AccountPanel/";
    private const string Order = "Root/MCContainer1/OrderPanel/";

    [Fact]
    public void TheDayStartsAndGuestsComeInAndSit()
    {
        Game.StartDay();
        Assert.Equal(1f, Time.timeScale);
        Assert.True(MyAudioManager.IS.PlayChk("BGM_bg1"));
        Game.Do("tap " + Game.Icons + "1");
        Game.WaitFor("-> HostSeating");
        // The guest waiting for a host is the one whose host tip icon is active. First throws if
        // no such guest is found, which fails the test.
        GuestIn guest = Game.Objects("GuestInParrent(Clone)").Select(g => g.GetComponent<GuestIn>()).First(g => g.transform.Find("TipIcons/ImgTipHost").gameObject.activeSelf);
        // A guest that has sat down stands exactly at its move pattern's sit-down position, on
        // both x and y.
        Assert.Equal(guest.MovePattern.SitdownPositonData.x, guest.transform.localPosition.x);
        Assert.Equal(guest.MovePattern.SitdownPositonData.y, guest.transform.localPosition.y);
        // The sprite name pads the guest ID to two digits, so guest 7 should show
        // "guest07_front_sit2".
        Assert.Equal("guest" + guest.GuestID.ToString("00") + "_front_sit2", guest.transform.Find("ImgGuest").GetComponent<UISprite>().spriteName);
    }

    [Fact]
    public void AHostSeatedAtAGuestChargesTheTableAndStartsItsService()
    {
        Game.StartDay();
        // SeatGuest selects host 2, waits for a guest, seats the host at that guest and returns
        // the path of the table's OpenOrder tap area.
        string table = Game.SeatGuest(2);
        Assert.NotEmpty(Game.Objects("HostCharaParrent(Clone)"));
        // The icon of a host who is now seated is tinted, with its red channel at 0.5.
        Assert.Equal(0.5f, Game.Objects("HostIcon2")[0].GetComponent<UISprite>().color.r);
        Game.Do("wait 5");
        // The last segment of the table path names the table object. Last() takes the last active
        // object with that name in hierarchy order.
        UISprite gauge = Game.Objects(table.Substring(table.LastIndexOf('/') + 1)).Last().transform.Find("GuageBg/Guage").GetComponent<UISprite>();
        // After 5 s the service gauge is partly filled, which shows that the service is running
        // but not finished.
        Assert.InRange(gauge.fillAmount, 0.01f, 0.99f);
        Game.Do("tap " + table);
        // Before any product is served, the order total is the table charge alone: 5,000.
        Assert.Equal("5,000", Game.Label(Order + "LabelTotalPrice"));
    }

    [Fact]
    public void ServingAnOrderTakesStockAndAddsItsPrice()
    {
        Game.StartDay();
        // Tapping the table's tap area opens its order panel.
        Game.Do("tap " + Game.SeatGuest(1));
        // These are totals over the drink, food and dessert lists, taken before anything is
        // served.
        int stock = AllStock(), sold = AllSold();
        string row = Game.ButtonPath(Game.WaitFor("-> OrderOfferProduct 0"));
        // The price label sits next to the row's button. "1,200円" becomes 1200 once the comma and
        // 円 are stripped.
        int price = int.Parse(Game.Label(row.Replace("/Button", "/LabelPrice")).Replace(",", "").Replace("円", ""));
        Game.Do("tap " + row);
        Assert.Equal(stock - 1, AllStock());
        Assert.Equal(sold + 1, AllSold());
        // The total is checked only if the order is still open after this line. With a price of
        // 1200 it must read "6,200", the 5,000 charge plus the price.
        if (Game.Label(Order + "LabelTotalPrice") != null) Assert.Equal((5000 + price).ToString("#,0"), Game.Label(Order + "LabelTotalPrice"));
        Game.ServeOrder();
        // Once every line is served the order panel closes, so its total label is no longer shown.
        Assert.Null(Game.Label(Order + "LabelTotalPrice"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ABillAtTheRegularPriceIsAcceptedAndCountedInTheDaySales()
    {
        // Host 13's charge keeps the rounding up to 10,000s below half the regular price, where no guest whines.
        Game.StartDay("Host13Release", 1, "Host13Employment", 1);
        string table = Game.SeatGuest(13);
        Game.Do("tap " + table);
        Game.ServeOrder();
        int regular = Game.OpenBill(table);
        // This bills the regular price rounded up to 10,000s. For a regular price of 23,500,
        // (23500 + 9999) / 10000 gives 3 units, which is a bill of 30,000.
        Game.Do("tap AddScamPrice " + (regular + 9999) / 10000, "tap " + Account + "Account(Clone)/BtnAccount");
        int paid = (regular + 9999) / 10000 * 10000;
        Assert.Equal(paid.ToString("#,0") + "円", Game.Label(Account + "ScamSuccess(Clone)/LabelPayMoney"));
        // The paid amount goes into the day's earnings and into the header's sales label.
        Assert.Equal(paid, Game.Play.DayEarning);
        Assert.Equal(paid.ToString("#,0"), Game.Label("Root/UCContainer1/PlayHeader/LabelDaySales"));
        Game.Do("tap " + Account + "ScamSuccess(Clone)/BtnClose");
        // Closing the success panel ends account mode.
        Assert.False(Game.Play.IsOnAccount);
        Assert.Null(Game.Label(Account + "ScamSuccess(Clone)/LabelPayMoney"));
    }

    [Fact]
    public void ABillBelowTheRegularPriceIsRefused()
    {
        Game.StartDay();
        string table = Game.SeatGuest(1);
        int regular = Game.OpenBill(table);
        // This bills one unit below the regular price's whole 10,000s. For 25,000 that is 1 unit,
        // a bill of 10,000, which is below the regular price.
        Game.Do("tap AddScamPrice " + (regular / 10000 - 1), "tap " + Account + "Account(Clone)/BtnAccount");
        // The account panel is still open, so the bill was refused and nothing was earned.
        Assert.NotNull(Game.Label(Account + "Account(Clone)/LabelPrice"));
        Assert.Equal(0, Game.Play.DayEarning);
    }

    [Fact]
    public void AGreedyBillMakesTheGuestWhineAndAFailedItemLosesTheTable()
    {
        Game.StartDay("HaveMoney", "500000", "PolicePer", "95");
        string table = Game.SeatGuest(1);
        Game.OpenBill(table);
        // 9,999 units is a bill of 99,990,000, far above any regular price, which makes the guest
        // whine.
        Game.Do("tap AddScamPrice 9999", "tap " + Account + "Account(Clone)/BtnAccount");
        string whine = Game.Show();
        // The trailing newline right after "2" means item 2 carries no "(off)" mark, so it can be
        // used, while items 3 and 4 are off.
        Assert.Contains("Whine(Clone)/BtnItem2 -> AccountItemUse 2\n", whine);
        Assert.Contains("Whine(Clone)/BtnItem3 -> AccountItemUse 3 (off)", whine);
        Assert.Contains("Whine(Clone)/BtnItem4 -> AccountItemUse 4 (off)", whine);

        Game.Do("tap " + Account + "Whine(Clone)/BtnItem1", "wait 4");
        // Using item 1 takes 100,000 from the 500,000 held.
        Assert.Equal(400000ul, Game.User.HaveMoney);
        Game.Tap("ScamFail(Clone)/BtnBack");
        Assert.Equal(0, Game.Play.DayEarning);
        // After the failed item the police gauge stands at 99.9, up from the 95 given at start.
        Assert.Equal(99.9f, Game.User.PolicePer);
    }

    [Fact]
    public void AWhineItemWeighsTheMarkupAgainstTheChargeToo()
    {
        // Host 16's charge is the bill; seven times it is a markup of 6, which item 4 always settles.
        Game.StartDay("Host16Release", 1, "Host16Employment", 1, "HaveMoney", "5000000");
        // Every guest's ClaimCalc is set to 10 before the bill.
        foreach (GuestData guest in AppDataManager.IS.ListGuest) guest.ClaimCalc = 10f;
        int total = Game.OpenBill(Game.SeatGuest(16));
        // Integer division sets the units. A total of 30,000 gives 30000 * 7 / 10000 = 21 units, a
        // bill of 210,000.
        Game.Bill(total * 7 / 10000);
        Assert.NotNull(Game.Label(Account + "ScamSuccess(Clone)/LabelPayMoney"));
    }

    [Fact]
    public void AMarkupRaisesTheBubbleAndPoliceGauges()
    {
        Game.StartDay("HaveMoney", "5000000");
        string table = Game.SeatGuest(1);
        int regular = Game.OpenBill(table);
        // This is four times the regular price, rounded up to 10,000s. For a regular price of
        // 15,000 it is 6 units, a bill of 60,000.
        int units = (regular * 4 + 9999) / 10000;
        Game.Bill(units);
        // The markup is the excess over the regular price as a share of it. For the example above,
        // (60000 - 15000) / 15000 = 3, and the bubble gauge must then read 15, to three decimal
        // places.
        float markup = (units * 10000 - regular) / (float)regular;
        Assert.Equal(markup * 5f, Game.User.BubblePer, 3);
        // The same bill raises the police gauge somewhere from 5 to 15.
        Assert.InRange(Game.User.PolicePer, 5f, 15f);
    }

    [Fact]
    public void TheRegularPriceButtonBillsAndClosesTheTableByItself()
    {
        Game.StartDay();
        string table = Game.SeatGuest(1);
        int regular = Game.OpenBill(table);
        // BtnRegular bills exactly the regular price, and after 1.2 s the account has closed with
        // no further tap.
        Game.Do("tap " + Account + "Account(Clone)/BtnRegular", "wait 1.2");
        Assert.Equal(regular, Game.Play.DayEarning);
        Assert.False(Game.Play.IsOnAccount);
        Assert.Null(Game.Label(Account + "Account(Clone)/LabelPrice"));
        // The last table settled at the regular price no longer holds the day open.
        Game.WaitFor("SalesFrame -> EndMoneyLabelSkip");
    }

    [Fact]
    public void MoveSideSwitchesViewsAndEveryThirdVisitOutsideShowsAnInterstitial()
    {
        Game.StartDay();
        GameObject side = Game.Objects("PlaySide")[0];
        // MoveSide slides the PlaySide panel to x -1280 within 0.4 s, which shows the outside view
        // with the madam gauge. The next tap slides it back to 0.
        Game.Do("tap MoveSide", "wait 0.4");
        Assert.Equal(-1280f, side.transform.localPosition.x);
        Assert.NotEmpty(Game.Objects("GuageMadam"));
        Game.Do("tap MoveSide", "wait 0.4");
        Assert.Equal(0f, side.transform.localPosition.x);
        Assert.NotEmpty(Game.Objects("GuageBubble"));
        // The first two visits outside (the one above and this one) print no interstitial. Printed
        // captures the console only while its own commands run.
        Assert.DoesNotContain("interstitial", Game.Printed("tap MoveSide", "wait 0.7", "tap MoveSide", "wait 0.4"));
        // The third visit outside prints the interstitial.
        Assert.Contains("[Ads] interstitial shown", Game.Printed("tap MoveSide", "wait 0.7"));
    }

    [Fact]
    public void TappingPassersByFillsTheMadamGaugeAndAFullGaugeBringsTheMadam()
    {
        // Four hosts leave room for the madam when she comes.
        Game.StartDay("MadamPer", "70", "Host3Release", 1, "Host3Employment", 1, "Host4Release", 1, "Host4Employment", 1);
        Game.Do("tap MoveSide", "wait 0.4");
        // Tapping the sparkle on a passer-by raises the madam gauge from 70 to 90.
        Game.Tap("GuestOutParrent(Clone)/ImgGuest/Effect -> AddMadamGuage");
        Game.Do("wait 1");
        Assert.Equal(90f, Game.User.MadamPer);
        Assert.Contains("PlayHeader/GuageMadam/ImgGuage: 90%", Game.Show());
        // The sparkle is gone with its tap; the walker itself takes none.
        Assert.DoesNotContain("GuestOutParrent(Clone) -> AddMadamGuage", Game.Show());
        Assert.False(Game.Play.IsMadam);
        // A second tap fills the gauge from 90. The madam may already be active, or the gauge may
        // already have reset.
        Game.Tap("GuestOutParrent(Clone)/ImgGuest/Effect -> AddMadamGuage");
        Assert.True(Game.Play.IsMadam || Game.User.MadamPer == 0f);
        // This waits up to 60 s for a walker whose GuestID is 99. By then the gauge is 0 and madam
        // mode is over.
        for (int i = 0; i < 60 && !Game.Objects("GuestOutParrent(Clone)").Any(g => g.GetComponent<GuestOut>().GuestID == 99); i++) Game.Do("wait 1");
        Assert.Equal(0f, Game.User.MadamPer);
        Assert.False(Game.Play.IsMadam);
    }

    [Fact]
    public void APoliceRaidAtAFullGaugeConfiscatesTheMoney()
    {
        Game.StartDay("HaveMoney", "5000000", "PolicePer", "99.5");
        Raid();
        // The tap ends the day the police way, and 2.6 s lets the scene change to Save.
        Game.Do("tap " + Game.ButtonPath(Game.WaitFor("LabelFrame/BtnTap -> PausePlayEnd Police")), "wait 2.6");
        Assert.Equal("Save", Engine.SceneName);
        // Everything held is confiscated and the day advances from 1 to 2. The money is saved as
        // the string "0".
        Assert.Equal(0ul, Game.User.HaveMoney);
        Assert.Equal(2u, Game.User.Day);
        Assert.Equal(0f, Game.User.PolicePer);
        Assert.Equal("0", PlayerPrefs.GetString("HaveMoney", null));
        Assert.Equal(1, PlayerPrefs.GetInt("TutorialPoliceAppear", 0));
    }

    [Fact]
    public void TheRevivalAdKeepsTheMoneyThroughARaid()
    {
        Game.StartDay("HaveMoney", "5000000", "PolicePer", "99.5");
        Game.Do("tap DebugPoliceAdRate");
        Raid();
        // This is the money held just before the ad is chosen. The revival screen must show the
        // same amount and keep it after the day ends.
        ulong money = Game.User.HaveMoney;
        Game.Tap("LabelFrame/BtnMovieAd -> AdMovie Police");
        // The label shows the kept money after an arrow, formatted with thousands separators.
        Assert.Equal(" → " + money.ToString("#,0") + "円", Game.Label("Root/PoliceAppear(Clone)/MCPanel/BossyuuMC/LabelFrameRevival/Label/LabelHaveMoney"));
        Game.Do("tap " + Game.ButtonPath(Game.WaitFor("LabelFrameRevival/BtnTap -> PausePlayEnd PoliceRevival")), "wait 2.6");
        Assert.Equal(money, Game.User.HaveMoney);
        Assert.Equal(2u, Game.User.Day);
        Assert.Equal(0f, Game.User.PolicePer);
    }

    /// <summary>A bill three times the regular price fills the police gauge; the raid plays up to the confiscation.</summary>
    private static void Raid()
    {
        string table = Game.SeatGuest(1);
        int regular = Game.OpenBill(table);
        // Four times the regular price fills the police gauge from its starting 99.5.
        Game.Bill((regular * 4 + 9999) / 10000);
        Game.Tap("ScamSuccess(Clone)/BtnClose -> CloseAccount");
        // Three PoliceNext taps step through the raid's fade screens, up to the day's sales.
        for (int i = 0; i < 3; i++) Game.Tap("AllFadeLC/BtnTap -> PoliceNext");
        Game.WaitFor("LabelFrame/Label/LabelDaySale");
    }

    [Fact]
    public void AFullBubbleGaugeStartsBubbleModeForItsTime()
    {
        Game.StartDay("BubblePer", "100");
        // With the bubble gauge full at start, bubble mode is on within 3 s. The gauge then resets
        // to 0 and the bubble BGM plays at normal time scale.
        Game.Do("wait 3");
        Assert.True(Game.Play.IsBubbleMode);
        Assert.Equal(0f, Game.User.BubblePer);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(MyAudioManager.IS.PlayChk("BGM_bobble"));
        Assert.NotEmpty(Game.Objects("OnEffect"));
        // The mode and its OnEffect objects are gone 20 s later.
        Game.Do("wait 20");
        Assert.False(Game.Play.IsBubbleMode);
        Assert.Empty(Game.Objects("OnEffect"));
    }

    [Fact]
    public void TheYandereWoundsASeatedHostAndEndsTheDay()
    {
        Game.StartDay();
        Game.Do("tap DebugYandereAppear");
        Game.SeatGuest(1);
        // The four lines must be tapped in order. After the fourth, the same button reports that
        // it cannot be tapped.
        for (int serifu = 1; serifu <= 4; serifu++) Game.Tap("Serifu/BtnTap -> YandereSerifu " + serifu);
        Assert.Contains("cannot be tapped now", Game.Do("tap Root/LCContainer1/PlaySide/InSide/YanderePanel(Clone)/Serifu/BtnTap"));
        Game.Do("tap " + Game.ButtonPath(Game.WaitFor("Damage/BtnTop -> PausePlayEnd Yandere")), "wait 2.6");
        HostData host = AppDataManager.IS.GetHostData(1);
        Assert.True(host.IsInjury);
        // The injury ends about three hours after now. The range allows for the time the test
        // itself takes.
        Assert.InRange(host.InjuryDateTime.Value, DateTime.Now.AddHours(2.9), DateTime.Now.AddHours(3));
        // The injury is saved under Host1Injury, and the day advances from 1 to 2.
        Assert.Equal(1, PlayerPrefs.GetInt("Host1Injury", 0));
        Assert.Equal(2u, Game.User.Day);
        Assert.True(Game.User.TutorialYandereAppear);
    }

    [Fact]
    public void PauseStopsTimeAndRetireUndoesTheDay()
    {
        Game.StartDay();
        int stock = AllStock();
        Game.Do("tap " + Game.SeatGuest(1));
        Game.ServeOrder();
        // Serving the order took stock, so retiring can be checked for undoing it.
        Assert.True(AllStock() < stock);
        Game.Do("tap Root/UCContainer1/PlayHeader/BtnPause");
        // Pause stops time and Continue restores it to 1.
        Assert.Equal(0f, Time.timeScale);
        Game.Do("tap Root/MCContainer1/PanelPause/BtnContinue");
        Assert.Equal(1f, Time.timeScale);
        Game.Do("tap Root/UCContainer1/PlayHeader/BtnPause", "tap Root/MCContainer1/PanelPause/BtnRetire", "wait 2.6");
        Assert.Equal("Save", Engine.SceneName);
        // Retiring ends in the Save scene with the stock back to its value at start and the day
        // still 1.
        Assert.Equal(stock, AllStock());
        Assert.Equal(1u, Game.User.Day);
    }

    [Fact]
    public void ClosingTimeTalliesTheDayAndSavesIt()
    {
        // The game starts on day 5 with TopInters at 3.
        Game.StartDay("Day", 5, "TopInters", 3);
        string table = Game.SeatGuest(1);
        Game.Do("tap " + table);
        Game.ServeOrder();
        int regular = Game.OpenBill(table);
        Game.Do("tap " + Account + "Account(Clone)/BtnRegular");
        Game.WaitFor("SalesFrame -> EndMoneyLabelSkip");
        // The end-of-day sums count up over time. 1.5 s in, the regular earnings label has not
        // reached its final value.
        Game.Do("wait 1.5");
        string counting = Game.Label("Root/MCContainer1/PanelDayEnd/SalesFrame/LabelRegularEarning");
        Assert.NotEqual(regular.ToString("#,0") + "円", counting);
        // Tapping the sales frame skips the count to its end, so the total shows the regular
        // price.
        Game.Do("tap Root/MCContainer1/PanelDayEnd/SalesFrame");
        Assert.Equal(regular.ToString("#,0") + "円", Game.Label("Root/MCContainer1/PanelDayEnd/SalesFrame/LabelTotalEarning"));
        // This is the first drink's stock before the day is saved. It must match the saved
        // StockDrink1.
        int stock = AppDataManager.IS.ListDrink[0].StockNum;

        Game.Do("tap Root/MCContainer1/PanelDayEnd/SalesFrame/BtnEnd", "wait 2.6");
        Assert.Equal("Repayment", Engine.SceneName);
        // Ending the day goes to Repayment with day 6, and the regular price is added to the
        // starting 500,000.
        Assert.Equal(6u, Game.User.Day);
        Assert.Equal(500000ul + (ulong)regular, Game.User.HaveMoney);
        Assert.Equal((ulong)regular, Game.User.TotalSales);
        Assert.Equal(6, PlayerPrefs.GetInt("Day", 0));
        Assert.Equal(stock, PlayerPrefs.GetInt("StockDrink1", -1));
        // With TopInters at 3 at start, the end of the day sets TopIntersAd.
        Assert.True(AppManager.IS.TopIntersAd);
    }

    [Fact]
    public void ARolledDuoThatDoesNotFitComesInAsASolo()
    {
        // With host 2 injured there is room for one guest, and every group is rolled as a duo.
        Game.StartDay("Host2Injury", 1, "Host2InjuryDateTime", DateTime.Now.AddHours(1).ToString());
        // The stage's rates are set directly so that a guest always comes in and every group is
        // rolled as a duo.
        StgSetting stage = Game.Objects("Stg1(Clone)")[0].GetComponent<StgSetting>();
        stage.InRate = 100;
        stage.InSoloRate = 0;
        stage.InDuoRate = 100;
        stage.InTrioRate = 0;
        // This waits up to 20 s for the first guest, then 7 s more for any others to come in.
        for (int i = 0; i < 20 && Game.Objects("GuestInParrent(Clone)").Count == 0; i++) Game.Do("wait 1");
        Game.Do("wait 7");
        Assert.Single(Game.Objects("GuestInParrent(Clone)"));
    }

    [Fact]
    public void ThePlayTutorialWalksThroughTheFirstTable()
    {
        // Only TutorialPlay is missing from the prefs, so the Play tutorial runs after the start
        // button.
        Game.Start("UserOpening", 1, "TutorialTop", 1);
        Game.Do("tap Root/LCContainer1/BtnStart", "wait 6");
        Step("等待客人光临吧。");
        Step("客人坐下后就指派牛郎过去吧。 请点击牛郎。 ");
        Game.Do("tap " + Game.Icons + "1");
        Game.Tap("-> HostSeating");
        Step("立刻点单了呢。 对点单的应对越快， 能赚到的钱越多。 请点击「点单」。 ");
        string table = Game.ButtonPath(Game.WaitFor("-> OpenOrder"));
        Game.Do("tap " + table);
        Step("点击库存的商品， 交给客人吧。 没有库存就点击上方的「进货」， 补充商品吧。 ");
        Game.ServeOrder();
        Step("客人要回去了， 请点击「结算」。 ");
        Step("这里就要看你的水准了。 请参考正规价格， 决定要价。 无法开出比正规价格更低的价钱。 ");
        // The regular price settles the first table. After 1.2 s the side view is switched for the
        // last step.
        Game.Do("tap " + table, "tap " + Account + "Account(Clone)/BtnRegular", "wait 1.2");
        Game.Do("tap Root/UCContainer1/PlayHeader/BtnSideChange", "wait 0.7");
        Step("点击行人可积累贵妇人槽。 贵妇人会点昂贵的商品， 有空的时候就积累槽吧。 ");
        Assert.False(Game.User.TutorialPlay);
    }

    /// <summary>The tutorial window shows the step with time stopped; closing it goes on.</summary>
    private static void Step(string text)
    {
        // This waits up to 60 s for the window to show this exact text, then checks it and that
        // time is stopped.
        for (int i = 0; i < 60 && Game.Label("Root/MCContainer1/TutorialWindow/Frame/LabelTutorial") != text; i++) Game.Do("wait 1");
        Assert.Equal(text, Game.Label("Root/MCContainer1/TutorialWindow/Frame/LabelTutorial"));
        Assert.Equal(0f, Time.timeScale);
        // Closing the window takes 0.6 s before play goes on.
        Game.Do("tap Root/MCContainer1/TutorialWindow/Frame/BtnClose", "wait 0.6");
    }

    [Fact]
    public void TheShareButtonsOpenTwitterAndLine()
    {
        Game.StartDay();
        // Both share buttons only print to the console, which Printed captures.
        string printed = Game.Printed("tap twitterMove", "tap lineMove");
        Assert.Contains("[Social] share sheet opened", printed);
        Assert.Contains("[OpenURL] https://line.example/hostclub", printed);
    }

    /// <summary>
    /// This sums the stock over every product in the drink, food and dessert lists.
    /// </summary>
    private static int AllStock() { return AppDataManager.IS.ListDrink.Concat(AppDataManager.IS.ListFood).Concat(AppDataManager.IS.ListDessert).Sum(p => p.StockNum); }

    /// <summary>
    /// The same lists summed by sales count instead, so serving one line raises this by one.
    /// </summary>
    private static int AllSold() { return AppDataManager.IS.ListDrink.Concat(AppDataManager.IS.ListFood).Concat(AppDataManager.IS.ListDessert).Sum(p => p.TotalSalesCount); }
}
