/*
 * Drives the game through its start-up: the default user, hosts and stock of a fresh start and how
 * a second start reads them back, the loading scene's routing to Opening, Top, a named scene or
 * Ending, and the ending's move into the next loop. Each test begins with Game.Start, sometimes
 * given key and value pairs, then uses Game.Do to tap buttons and wait.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The start-up data load, the loading scene's routing, the opening and the ending.</summary>
public class StartTests
{
    [Fact]
    public void FreshStartLoadsDefaultsAndASecondStartReadsThemBack()
    {
        Game.Start();
        Assert.Equal(1u, Game.User.Day);
        Assert.Equal(1u, Game.User.ShopGrade);
        Assert.Equal(300000000ul, Game.User.Debt);
        Assert.Equal(500000ul, Game.User.HaveMoney);
        Assert.True(AppDataManager.IS.GetHostData(1).IsEmployment);
        Assert.True(AppDataManager.IS.GetHostData(2).IsEmployment);
        Assert.False(AppDataManager.IS.GetHostData(3).IsEmployment);
        // The first three drinks start with 30 in stock each and the fourth with none; list index
        // 0 is saved under the key ending in 1.
        Assert.Equal(new[] { 30, 30, 30, 0 }, AppDataManager.IS.ListDrink.GetRange(0, 4).ConvertAll(p => p.StockNum).ToArray());
        Assert.Equal(30, AppDataManager.IS.ListFood[0].StockNum);
        Assert.Equal(30, AppDataManager.IS.ListDessert[0].StockNum);
        Assert.Equal("30", PlayerPrefs.GetInt("StockDrink1", 0).ToString());

        // Past the top tutorial nothing is wiped: the second start reads back what was saved, with
        // no second starting stock.
        Game.User.TutorialTop = true;
        Game.User.HaveMoney = 1234;
        AppDataManager.IS.SaveUser(true);
        // Set only after the user save, so the product save is what carries it: drink 0 must come
        // back as 5 and drink 1 stay at 30, with no default stock applied again.
        AppDataManager.IS.ListDrink[0].StockNum = 5;
        AppDataManager.IS.SaveProduct(true);
        Game.Restart();
        Assert.Equal(1234ul, Game.User.HaveMoney);
        Assert.Equal(5, AppDataManager.IS.ListDrink[0].StockNum);
        Assert.Equal(30, AppDataManager.IS.ListDrink[1].StockNum);
    }

    [Fact]
    public void LoadingSendsToEndingThenOpeningThenTheAskedSceneThenTop()
    {
        Game.Start();
        // A fresh start has no UserOpening pref, so loading goes to Opening first, and its start
        // button records it as seen.
        Assert.Equal("Opening", Engine.SceneName);
        Game.Do("tap Root/MCContainer1/BtnStart", "wait 0.2");
        Assert.Equal("Top", Engine.SceneName);
        Assert.Equal(1, PlayerPrefs.GetInt("UserOpening", 0));

        // Any scene asked for is passed through the loading scene, names matched without case.
        AppManager.IS.LoadScene("SAVE");
        Game.Do("wait 0.2");
        Assert.Equal("Save", Engine.SceneName);

        // With the ending flag set, a request for Top lands on Ending instead.
        Game.User.IsEnding = true;
        AppManager.IS.LoadScene("Top");
        Game.Do("wait 0.2");
        Assert.Equal("Ending", Engine.SceneName);
    }

    [Fact]
    public void EndingStartsTheNextLoopAndTheSecondOpensHost16()
    {
        // Money values are given as strings; a debt of 0 with the ending flag set goes straight to
        // Ending in loop 1.
        Game.Start(Game.Returning.Concat("UserEnding", 1, "LoopCount", 1, "Debt", "0"));
        Assert.Equal("Ending", Engine.SceneName);
        Assert.False(AppDataManager.IS.GetHostData(16).IsRelease);

        Game.Do("tap Root/MCContainer1/BtnNext", "wait 0.2");
        Assert.Equal("Top", Engine.SceneName);
        Assert.Equal(2, Game.User.LoopCount);
        Assert.False(Game.User.IsEnding);
        Assert.Equal(0, PlayerPrefs.GetInt("UserEnding", 1));

        // Host 16 shows as released only once loop 2 is read back at start-up.
        Game.Restart();
        Assert.True(AppDataManager.IS.GetHostData(16).IsRelease);
    }
}
