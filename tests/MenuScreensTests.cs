/*
 * Goes through the menu's other screens (help pages, achievements, credits, leaderboard with name
 * entry, and the ads-off shop), each time from a fresh start with its prefs or leaderboard file
 * written beforehand. Each screen returns to MenuScreen by BackBtn or Escape. Billing answers
 * "unpaid" unless a test switches it to paid.
 */
using System.IO;
using System.Linq;
using ru.evrevex.logic;
using UnityEngine;
using Xunit;

public class MenuScreensTests : Play
{
    /// <summary>
    /// Help pages stay in the scene, so whether one is drawn is read from its text mesh's enabled
    /// flag.
    /// </summary>
    static bool Drawn(string name) { return GameObject.Find(name).GetComponent<tk2dTextMesh>().enabled; }
    static bool OnMenu() { return GameObject.Find("MenuScreen") != null; }

    [Fact]
    public void HelpStepsThroughItsPagesAndReturns()
    {
        Start("wait 2", "click HelpBtn");
        Assert.True(Drawn("Page1") && !Drawn("Page2"));
        // Two steps forward reach page 3, the last one, where FwdBtn is disabled.
        Run("click FwdBtn", "click FwdBtn");
        Assert.True(Drawn("Page3") && !Drawn("Page2"));
        Assert.False(Enabled("FwdBtn"));
        Run("click BackBtn");
        Assert.True(Drawn("Page2") && Enabled("FwdBtn"));
        // Going back from page 1 leaves help and returns to the menu.
        Run("click BackBtn", "click BackBtn");
        Assert.True(OnMenu());
        Run("wait 2", "click HelpBtn", "key Escape");
        Assert.True(OnMenu());
    }

    [Fact]
    public void AchievementsShowWhichAreEarnedAndCreditsReturn()
    {
        // The flag is set before the start so the achievements screen lists Achie6 as earned,
        // while Achie1 stays not earned.
        Achvmnts.Cptrd.Earned = true;
        Start("wait 2", "click AchieBtn");
        Assert.EndsWith(" - earned", Text("Achie6"));
        Assert.StartsWith("Captured: Capture the enemy castle", Text("Achie6"));
        Assert.EndsWith("not earned", Text("Achie1"));
        Run("key Escape");
        Assert.True(OnMenu());
        Run("wait 2", "click CreditBtn");
        Assert.Contains("Thanks for playing", Text("Credits"));
        Run("click BackBtn", "wait 2", "click CreditBtn", "key Escape");
        Assert.True(OnMenu());
    }

    [Fact]
    public void LeaderboardListsTheBestThenTheAbsentPlayer()
    {
        // Each line is a name and a score separated by a tab, written out of order; the board
        // shows them with the highest score first.
        File.WriteAllLines(LeaderboardServer.FilePath, new[] { "Bob\t500", "Alice\t900", "Carl\t300" });
        ScoreBoardData.userName = "Me";
        PlayerPrefs.SetInt("score0", 70);
        PlayerPrefs.SetInt("score5", 30);
        Start("wait 2", "click TopScoresBtn");
        Assert.Equal(new[] { "Alice", "Bob", "Carl" }, new[] { 1, 2, 3 }.Select(i => Text("User " + i)));
        Assert.Equal(new[] { "900", "500", "300" }, new[] { 1, 2, 3 }.Select(i => Text("Score " + i)));
        // Rows 4 to 10 stay blank, row 11 shows an ellipsis, and row 12 holds the player, who is
        // absent from the top list.
        Assert.All(Enumerable.Range(4, 7), i => Assert.True(Text("User " + i).Trim() == "" && Text("Score " + i) == ""));
        Assert.Equal("...", Text("User 11"));
        Assert.Equal("Me", Text("User 12"));
        // The player's score is the sum of the stored level scores: 70 + 30 = 100.
        Assert.Equal("100", Text("Score 12"));
        Run("click BackBtn");
        Assert.True(OnMenu());
    }

    [Fact]
    public void ATypedAndSavedNameShowsOnTheBoardAndIsKept()
    {
        File.WriteAllLines(LeaderboardServer.FilePath, new[] { "Alice\t900" });
        PlayerPrefs.SetInt("score3", 400);
        // The two typed pieces join as "Zed", and with 400 the saved name ranks second, below
        // Alice's 900.
        Start("wait 2", "click TopScoresBtn", "type Ze", "type d", "click SaveBtn");
        Assert.Equal("Zed", Text("User 2"));
        Assert.Equal("400", Text("Score 2"));
        PlayerPrefs.FilePath = PlayerPrefs.FilePath; // a new start reads the file again
        Start("wait 2", "click TopScoresBtn");
        Assert.Equal("Zed", Controller.UserName);
        Assert.Equal("Zed", Text("User 2"));
        Run("key Escape");
        Assert.True(OnMenu());
    }

    [Fact]
    public void SaveScoreSubmitsTheGivenTotalUnderThePlayersName()
    {
        ScoreBoardData.userName = "Zed";
        Start("wait 2", "click TopScoresBtn");
        // The save component is called directly with an event carrying 700, and that total is
        // stored under Zed on the leaderboard.
        GameObject.Find("Scoreboard").GetComponent<ScoreBoardSaveUser>().Do(new LogicEventArgs("on_save_score", 700));
        Assert.Equal(700, LeaderboardServer.GetTop(12).Single(p => p.Key == "Zed").Value);
    }

    [Fact]
    public void UnpaidPurchaseLeavesAdsOnEvenWithAStoredAdsOffAndRestoreClosesTheShop()
    {
        // A stored adsOff=1 does not turn ads off, because Billing reports the purchase as unpaid.
        File.WriteAllText(PlayerPrefs.FilePath, "adsOff=1\n");
        Start("wait 2", "click ShopBtn");
        Assert.True(Enabled("AdsOffBtn"));
        Run("click AdsOffBtn");
        // After the unpaid purchase, every menu and shop button stays usable.
        Assert.All(new[] { "StartBtn", "HelpBtn", "ShopBtn", "AdsOffBtn", "RestoreBtn", "MainMenu" }, b => Assert.True(Enabled(b)));
        Assert.True(AdsOffComponent.IsAdEnabled);
        // Restore hides the shop button and leaves ads enabled.
        Run("click RestoreBtn");
        Assert.False(Button("AdsOffBtn").Shown);
        Assert.True(AdsOffComponent.IsAdEnabled);
    }

    [Fact]
    public void PaidPurchaseTurnsAdsOffAndANewStartGetsItBackByRestore()
    {
        Billing.AnswerPaidForTests(true);
        Start("wait 2", "click ShopBtn", "click AdsOffBtn");
        Assert.False(AdsOffComponent.IsAdEnabled);
        Assert.False(Enabled("AdsOffBtn"));
        // A new start turns ads back on until Restore asks Billing again and gets "paid".
        Start("wait 2");
        Assert.True(AdsOffComponent.IsAdEnabled);
        Run("click ShopBtn", "click RestoreBtn");
        Assert.False(AdsOffComponent.IsAdEnabled);
    }
}
