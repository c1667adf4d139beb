/*
 * Checks the Repayment and Save scenes and the test build's debug commands. Each test boots a
 * fresh prefs file, most with a returning player, and loads a scene directly through AppManager.
 * It then drives the scene with taps and waits and reads back the labels, the UserData and the
 * saved prefs. Repayment amounts are entered as four digits through up and down buttons, in units
 * of 10,000.
 */
using UnityEngine;
using Xunit;

/// <summary>The Repayment and Save scenes, and the debug commands of the test build.</summary>
public class RepaymentTests
{
    private const string Serifu = "Root/MCContainer1/Serifu/";
    private const string Repayment = "Root/MCContainer1/Repayment/";

    /// <summary>
    /// This loads Repayment directly after boot. The 1.3 s wait lets the scene settle, and on a day
    /// that is not a repayment day it goes on to Top instead.
    /// </summary>
    private static void OpenRepayment(params object[] prefs)
    {
        Game.Start(Game.Returning.Concat(prefs));
        AppManager.IS.LoadScene("Repayment");
        Game.Do("wait 1.3");
    }

    [Fact]
    public void RepayingLowersMoneyAndDebtAndTheBossAnswersByTheAmount()
    {
        OpenRepayment("Day", 2, "HaveMoney", "3500000");
        Assert.Equal("Repayment", Engine.SceneName);
        Assert.Equal("1", Game.Label("Root/CommonHeader(Clone)/LabelDay"));
        // The first tap closes the boss's opening line. Two BtnUp100 taps and one BtnDown1 tap
        // make 0199, which is 199 units or 1,990,000.
        Game.Do("tap " + Serifu + "BtnTap", "tap " + Repayment + "BtnUp100", "tap " + Repayment + "BtnUp100", "tap " + Repayment + "BtnDown1");
        Assert.Equal("0199", Game.Label(Repayment + "LabelPrice1") + Game.Label(Repayment + "LabelPrice2") + Game.Label(Repayment + "LabelPrice3") + Game.Label(Repayment + "LabelPrice4"));
        Game.Do("tap " + Repayment + "BtnExec", "wait 1.1");
        // 3,500,000 - 1,990,000 = 1,510,000 is left, and the debt falls by the same 1,990,000.
        Assert.Equal(1510000ul, Game.User.HaveMoney);
        Assert.Equal(300000000ul - 1990000ul, Game.User.Debt);
        Assert.Equal(1990000ul, Game.User.RepaymentDebt);
        Assert.Equal("1990000", PlayerPrefs.GetString("RepaymentDebt", null));
        Assert.Equal("屋久佐「哼…还可以嘛…期待下一次哦！ 」", Game.Label(Serifu + "LabelSerifu"));
        Game.Do("tap " + Serifu + "BtnTap", "wait 1.1");
        Assert.Equal("Save", Engine.SceneName);
    }

    [Fact]
    public void TheAmountStaysWithinTheMoneyHeldAndNothingPaidAngersTheBoss()
    {
        OpenRepayment("Day", 6, "HaveMoney", "123456");
        // BtnUp1000 would ask for 10,000,000, but the amount is held to the 123,456 on hand. That
        // is 12 units, or 120,000.
        Game.Do("tap " + Serifu + "BtnTap", "tap " + Repayment + "BtnUp1000");
        Assert.Equal("12", Game.Label(Repayment + "LabelPrice3") + Game.Label(Repayment + "LabelPrice4"));
        // Two BtnDown1000 taps stop at 0 and go no lower.
        Game.Do("tap " + Repayment + "BtnDown1000", "tap " + Repayment + "BtnDown1000");
        Assert.Equal("0", Game.Label(Repayment + "LabelPrice4"));
        Game.Do("tap " + Repayment + "BtnExec", "wait 1.1");
        // Paying nothing brings the angry line and leaves the money untouched.
        Assert.StartsWith("屋久佐「0！ ？ 你耍我吗！ ？", Game.Label(Serifu + "LabelSerifu"));
        Assert.Equal(123456ul, Game.User.HaveMoney);
    }

    [Fact]
    public void OnlyRepaymentDaysOpenRepayment()
    {
        OpenRepayment("Day", 3);
        // Day 3 is not a repayment day, so the game goes to Top.
        Assert.Equal("Top", Engine.SceneName);
    }

    [Fact]
    public void ClearingTheDebtLeadsToTheEnding()
    {
        OpenRepayment("Day", 11, "HaveMoney", "200000", "Debt", "100000");
        // BtnUp10 asks for 10 units, 100,000, which is exactly the debt given. It is cleared to 0
        // and the ending flag is set.
        Game.Do("tap " + Serifu + "BtnTap", "tap " + Repayment + "BtnUp10", "tap " + Repayment + "BtnExec", "wait 1.1");
        Assert.Equal(0ul, Game.User.Debt);
        Assert.True(Game.User.IsEnding);
        Game.Do("tap " + Serifu + "BtnTap", "wait 1.2");
        Assert.Equal("Ending", Engine.SceneName);
    }

    [Fact]
    public void SaveFillsItsBarThenOkGoesBackToTop()
    {
        Game.Start(Game.Returning);
        AppManager.IS.LoadScene("Save");
        Game.Do("wait 1");
        // The OK button is absent 1 s in and shown by 2.1 s. The speech label holds a literal
        // backslash-n.
        Assert.DoesNotContain("BtnOK", Game.Show());
        Game.Do("wait 1.1");
        Assert.Equal("档存好了。 明天你也要好好\\n像马车一样工作哦。 呵呵呵……", Game.Label("Root/MCContainer1/LabelFukidashi"));
        Game.Do("tap Root/MCContainer1/BtnOK", "wait 1.1");
        Assert.Equal("Top", Engine.SceneName);
    }

    [Fact]
    public void DebugCommandsWorkFromAFreshStart()
    {
        // With no prefs at all, each debug command runs against the default user.
        Game.Start();
        Game.Do("tap AppDataManager:TestDeviceAddMoney", "tap AppDataManager:TestDeviceAddMoney", "tap AppDataManager:TestDeviceAddDay",
            "tap AppDataManager:TestDeviceAddRepaymentMoney", "tap AppDataManager:TestDeviceBubbleMax", "tap AppDataManager:TestDeviceMadam99",
            "tap AppDataManager:TestDevicePolice99", "tap AppDataManager:TestDeviceShoGrade 3", "tap AppDataManager:TestDeviceProductAllReleae",
            "tap AppDataManager:TestDeviceHostAllReleae");
        // Two TestDeviceAddMoney taps bring the money from the starting 500,000 to 20,500,000, so
        // each tap adds 10,000,000.
        Assert.Equal(20500000ul, Game.User.HaveMoney);
        Assert.Equal(2u, Game.User.Day);
        Assert.Equal(5000000ul, Game.User.RepaymentDebt);
        Assert.Equal(100f, Game.User.BubblePer);
        Assert.Equal(99.9f, Game.User.MadamPer);
        Assert.Equal(99.9f, Game.User.PolicePer);
        Assert.Equal(3, PlayerPrefs.GetInt("ShopGrade", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("ReleaseDrink9", 0));
        Assert.Equal(1000, PlayerPrefs.GetInt("TotalSalesCountDessert6", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("Host15Release", 0));

        // Once the opening is closed, the debug label shows the money in units of 10,000 (万):
        // 20,500,000 reads as 2050万円.
        Game.Do("tap CloseOpening", "wait 0.3");
        Assert.Equal("2050万円", Game.Label("Root/UCContainer1/DebugHaveMoney"));
    }
}
