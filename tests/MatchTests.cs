/*
 * Plays whole matches through the host's text commands: each test enters a level with Play.Enter
 * or Play.Start, then checks what the scene shows, component fields and the progress the
 * controller keeps. Some tests set a building's troops or speed directly before clicking, so that
 * an arrival's outcome is fixed. No state carries between tests, because each Play has its own
 * files, Dispose resets the engine, and parallel runs are off.
 */
using System.Linq;
using ru.evrevex.capturecastle;
using UnityEngine;
using Xunit;

public class MatchTests : Play
{
    [Fact]
    public void Level1ShowsItsBuildingsWithNoGoldNorScore()
    {
        Enter(1);
        var screen = Host.Show();
        Assert.Contains("PlayerCastle: Player 10\n", screen);
        Assert.Contains("EnemyCastle: Enemy 4\n", screen);
        // In the screen text a building's button line comes before its garrison line, so this
        // checks Village3's button together with its 3 neutral troops.
        Assert.Contains("button Village3 enabled\nGarrison: Neutral 3\n", screen);
        Assert.Contains("GoldAmount: 0\nScoreAmount: 0\n", screen);
        Assert.False(Shown("Message") || Shown("MessageWin"));
    }

    [Fact]
    public void SendingHalfCapturesWithTheRemainder()
    {
        Enter(1);
        // A first click on the castle selects it, and a second click on it clears the selection,
        // as does a click on Ground.
        Run("click PlayerCastle");
        Assert.True(Shown("PlayerCastle/Selected"));
        Run("click PlayerCastle");
        Assert.False(Shown("PlayerCastle/Selected"));
        Run("click PlayerCastle", "click Ground");
        Assert.False(Shown("PlayerCastle/Selected"));
        Run("click PlayerCastle", "click Village1");
        // The castle's 10 troops split in half: 5 leave as the single troop group and 5 stay
        // behind.
        Assert.Equal(5, Get<Castle>("PlayerCastle").TroopsAmount);
        Assert.Equal(5, Loader.AllTroops.Single().Amount);
        Run("wait 2.5");
        var village = Get<Village>("Village1");
        Assert.Equal(Owner.Player, village.Owner);
        // The village is left with what remains after the 5 arrivals fight its garrison, and the
        // capture adds 100 to the score.
        Assert.Equal(2, village.TroopsAmount);
        Assert.Empty(Loader.AllTroops);
        Assert.Equal("100", Text("ScoreAmount"));
    }

    [Fact]
    public void ArrivalFailsAgainstALargerGarrisonAndReinforcesAnOwnBuilding()
    {
        Enter(1);
        var village = Get<Village>("Village3");
        // With 9 defenders against the 5 sent, 9 - 5 = 4 remain and the village stays neutral.
        village.TroopsAmount = 9;
        Run("click PlayerCastle", "click Village3", "wait 6");
        Assert.Equal(Owner.Neutral, village.Owner);
        Assert.Equal(4, village.TroopsAmount);

        village = Get<Village>("Village1");
        // Zeroed so the village's own count holds still during the wait, which makes the held +
        // sent sum below exact.
        village.TroopsSpeed = 0;
        Run("click PlayerCastle", "click Village1", "wait 2.5");
        Assert.Equal(Owner.Player, village.Owner);
        int held = village.TroopsAmount;
        Run("click PlayerCastle", "click Village1");
        int sent = Loader.AllTroops.Single().Amount;
        Run("wait 2.5");
        // Arriving at a building the player already owns adds the troops rather than fighting
        // them.
        Assert.Equal(held + sent, village.TroopsAmount);
    }

    [Fact]
    public void FromLevel2AnAffordableUpgradeIsPaidAndScored()
    {
        Enter(2);
        var castle = Get<Castle>("PlayerCastle");
        // At the start of level 2 the gold upgrade is unaffordable; about 22 seconds of income
        // make it affordable, while the troops upgrade still is not.
        Assert.False(Enabled("PlayerCastle/UpgrGold"));
        Run("wait 22");
        Assert.True(Enabled("PlayerCastle/UpgrGold"));
        Assert.False(Enabled("PlayerCastle/UpgrTroops"));
        Assert.False(Button("EnemyCastle/UpgrGold").Shown);
        int gold = Loader.Player.Gold;
        Run("click PlayerCastle/UpgrGold");
        Assert.Equal(2, castle.GoldLevel);
        // The click takes 9 or 10 gold, raises the generation speed to 0.75 and adds 10 to the
        // score.
        Assert.InRange(Loader.Player.Gold, gold - 10, gold - 9);
        Assert.Equal(0.75f, Loader.Player.GoldGenerationSpeed);
        Assert.Equal("10", Text("ScoreAmount"));
        Assert.False(Enabled("PlayerCastle/UpgrGold"));
    }

    [Fact]
    public void CapturingEveryEnemyBuildingWinsAStarAndTheNextLevel()
    {
        Enter(1);
        // With an empty garrison, the 5 arriving troops take the enemy's only building.
        Get<Castle>("EnemyCastle").TroopsAmount = 0;
        Run("click PlayerCastle", "click EnemyCastle", "wait 7");
        Assert.Equal(Owner.Player, Get<Castle>("EnemyCastle").Owner);
        // The win message appears only about a second after the capture.
        Assert.False(Shown("Message"));
        Run("wait 1");
        Assert.Equal("Level Complete!", Text("MessageText"));
        Assert.Equal("100", Text("LevelScore"));
        Assert.True(Enabled("Next") && Enabled("Back2List"));
        Assert.False(Button("Restart").Shown || Button("Resume").Shown || Button("Back2Menu").Shown);
        // Winning records 1 star for level 1 on page 0, moves the level index on to 2 and stores
        // the score of 100.
        Assert.Equal(1, Controller.DiffLevelGet(0)[0]);
        Assert.Equal(2, Controller.LevelIdx);
        Assert.Equal(100, Controller.GetScore(0));
        Run("click Back2List");
        Assert.IsType<LevelSelect>(Controller.Active);
        Assert.True(Enabled("Level2"));
    }

    [Fact]
    public void TheTwelfthStarOfAPageShowsTheRank()
    {
        Start();
        // Page 0 gets 11 of its 12 stars, with level 1 missing, so winning level 1 completes the
        // page.
        Controller.DiffLevelSet(0, new[] { 0, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 });
        Run("wait 2", "click StartBtn", "click Level1", "wait 0.1");
        Get<Castle>("EnemyCastle").TroopsAmount = 0;
        Run("click PlayerCastle", "click EnemyCastle", "wait 8");
        // The MessageWin screen appears instead of Message, showing the rank and the total of 100,
        // which is level 1's score alone.
        Assert.False(Shown("Message"));
        Assert.Equal("Squire!", Text("Rank"));
        Assert.Equal("100", Text("WinTotalScore"));
        Run("click Back2MenuW");
        Assert.NotNull(GameObject.Find("MenuScreen"));
    }

    [Fact]
    public void LosingEveryBuildingShowsYouLostThenRestart()
    {
        Enter(1);
        // 50 enemy troops are sent at the player's castle, outnumbering its 10, so the player is
        // left without buildings.
        Loader.MoveTroops(Owner.Enemy, 50, new Vector3(6.5f, 0, 0), Get<Castle>("PlayerCastle"));
        Run("wait 8");
        Assert.Equal("YOU LOST!", Text("MessageText"));
        Assert.True(Enabled("Restart") && Enabled("Back2List"));
        Assert.False(Button("Next").Shown || Button("Resume").Shown || Button("Back2Menu").Shown);
        Run("click Restart", "wait 0.1");
        Assert.Equal(Owner.Player, Get<Castle>("PlayerCastle").Owner);
        Assert.False(Shown("Message"));
    }

    [Fact]
    public void PauseStopsTroopsAndGarrisonsUntilResume()
    {
        Enter(1);
        // The game is paused one second after the send, while the troop group is still in flight.
        Run("click PlayerCastle", "click EnemyCastle", "wait 1", "click PauseBtn");
        Assert.Equal("Game paused", Text("MessageText"));
        Assert.True(Enabled("Resume") && Enabled("Restart") && Enabled("Back2Menu"));
        Assert.False(Button("Next").Shown);
        var troops = Loader.AllTroops.Single().transform;
        var at = troops.position;
        int garrison = Get<Castle>("EnemyCastle").TroopsAmount;
        Run("wait 3");
        // While paused, neither the troops' position nor the enemy garrison changes.
        Assert.Equal(at, troops.position);
        Assert.Equal(garrison, Get<Castle>("EnemyCastle").TroopsAmount);
        Run("click Resume", "wait 0.5");
        Assert.False(Shown("Message"));
        Assert.NotEqual(at, troops.position);
        // Escape opens the same pause message as PauseBtn.
        Run("key Escape");
        Assert.Equal("Game paused", Text("MessageText"));
        Run("click Back2Menu");
        Assert.NotNull(GameObject.Find("MenuScreen"));
    }

    [Fact]
    public void AudioBtnMutesForTheNextStartAndUnmutes()
    {
        Enter(1);
        Run("click audioBtn");
        Assert.Equal(0, AudioListener.volume);
        // Muting outlasts a fresh start: the volume stays 0 and the button shows the audioOff
        // sprite until clicked again.
        Enter(1);
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal("audioOff", Get<SpriteRenderer>("audioBtn").sprite.name);
        Run("click audioBtn");
        Assert.Equal(1, AudioListener.volume);
    }

    [Fact]
    public void NextAfterLevel12StartsLevel13()
    {
        Start();
        // This jumps straight to the twelfth level, which is the last one on the first page.
        Controller.SetActiveLogic("game", 11, 2, 0);
        Run("wait 0.1");
        Assert.Equal(12, Get<Level>("Level12").N);
        // Pressing Next there moves to level 13, and the armaBtn is shown on that level.
        Controller.UnityActive.Btn("btn_Next");
        Run("wait 0.1");
        Assert.Equal(13, Get<Level>("Level13").N);
        Assert.True(Button("armaBtn").Shown);
    }
}
