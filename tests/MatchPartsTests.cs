using System;
using System.Collections.Generic;
using System.Linq;
using ru.evrevex.capturecastle;
using UnityEngine;
using Xunit;

public class MatchPartsTests : Play
{
    static Castle Castle(string name)
    {
        return Get<Castle>(name);
    }

    [Fact]
    public void EnemySendsAndUpgradesFromLevel2NotOnLevel1()
    {
        Enter(2);
        Run("wait 10");
        Assert.Contains(Loader.AllTroops, t => t.Owner == Owner.Enemy);
        Run("wait 10");
        Assert.Equal(2, Castle("EnemyCastle").GoldLevel);
        Enter(1);
        Run("wait 20");
        Assert.Empty(Loader.AllTroops);
        Assert.Equal(new[] { 1, 1 }, new[] { Castle("EnemyCastle").GoldLevel, Castle("EnemyCastle").TroopsLevel });
    }

    [Fact]
    public void AIAttacksWhatHalfCanTakeElseReinforcesAndBuysTheCheapestUpgrade()
    {
        Enter(8);
        var villages = Enumerable.Range(1, 4).Select(i => Get<Village>("Village" + i)).ToArray();
        Castle("EnemyCastle").TroopsAmount = 20;
        villages[2].TroopsAmount = 6;
        villages[3].TroopsAmount = 2;
        var ai = new AI(Loader);
        ai.OnAITacticsUpdate();
        Assert.Equal(new[] { "Enemy 10 Village1", "Enemy 3 Village4" }, Loader.AllTroops.Select(t => t.Owner + " " + t.Amount + " " + t.Target.name));
        Assert.Equal(new[] { 10, 3, 2 }, new[] { Castle("EnemyCastle").TroopsAmount, villages[2].TroopsAmount, villages[3].TroopsAmount });
        Loader.Enemy.Gold = 12;
        ai.OnAIBuildsUpdate();
        ai.OnAIBuildsUpdate();
        Assert.Equal(2, Castle("EnemyCastle").GoldLevel);
        Assert.Equal(1, Castle("EnemyCastle").TroopsLevel);
        Assert.Equal(2, Loader.Enemy.Gold);
    }

    [Fact]
    public void CapturedFortSends30TroopsAndGoldMineGives50GoldEvery30s()
    {
        Enter(9);
        var fort = Get<Fort>("Fort");
        var mine = Get<GoldMine>("GoldMine");
        fort.TroopsAmount = mine.TroopsAmount = 0;
        Run("click PlayerCastle", "click Fort", "click PlayerCastle", "click GoldMine", "wait 4");
        Assert.Equal(Owner.Player, fort.Owner);
        Assert.Equal(Owner.Player, mine.Owner);
        fort.TroopsAmount = mine.TroopsAmount = Castle("PlayerCastle").TroopsAmount = 999;
        int left = int.Parse(Text("Fort/Timer"));
        Run("wait 10");
        Assert.InRange(int.Parse(Text("Fort/Timer")), left - 11, left - 9);
        Run("wait " + (left - 11));
        int gold = Loader.Player.Gold;
        Assert.Empty(Loader.Player.Troops);
        Run("wait 1.5");
        var troops = Loader.Player.Troops.Single();
        Assert.Equal(new object[] { Owner.Player, 30, "PlayerCastle" }, new object[] { troops.Owner, troops.Amount, troops.Target.name });
        Assert.InRange(Loader.Player.Gold, gold + 50, gold + 52);
        Assert.InRange(int.Parse(Text("GoldMine/Timer")), 29, 30);
    }

    // The player's academy effects as factors: gold speed, troop growth, move speed
    static double[] Effects()
    {
        return new double[] { Loader.Player.GoldGenerationSpeed / 0.5, Castle("PlayerCastle").TroopsGenerationSpeed / 0.5, Loader.Player.Tms_mod }.Select(f => Math.Round(f, 3)).ToArray();
    }

    static double[] Effects(Academy.BonusType kind, double factor)
    {
        return Enumerable.Range(0, 3).Select(i => i == (int)kind ? factor : 1).ToArray();
    }

    [Fact]
    public void CapturingTheAcademyRollsThePlayersBonusUpgradingRaisesItAndEmptyTurnsItNeutral()
    {
        var kinds = new HashSet<Academy.BonusType>();
        Academy academy = null;
        for (int i = 0; i < 20; i++)
        {
            Enter(19);
            academy = Get<Academy>("Academy");
            academy.TroopsAmount = 0;
            Run("click PlayerCastle", "click Academy", "wait 3.5");
            Assert.Equal(Owner.Player, academy.Owner);
            Assert.Equal(Effects(academy.Bonus, 1.2), Effects());
            kinds.Add(academy.Bonus);
        }
        Assert.True(kinds.Count > 1);
        Loader.Player.Gold = 20;
        Run("wait 0.1", "click Academy/Upgr");
        Assert.Equal(2, academy.Level);
        Assert.Equal(Effects(academy.Bonus, 1.4), Effects());
        Assert.InRange(Loader.Player.Gold, 0, 1);
        Assert.Equal("Diligent Scholar", Text("AchieName"));
        academy.TroopsAmount = 0;
        Run("wait 0.1");
        Assert.Equal(Owner.Neutral, academy.Owner);
        Assert.Equal(1, academy.Level);
        Assert.Equal(Effects(academy.Bonus, 1), Effects());
        Assert.False(Button("Academy/Upgr").Shown);
    }

    [Fact]
    public void AcademyBonusGoesToItsOwnerOnlyByItsKind()
    {
        Enter(19);
        var academy = Get<Academy>("Academy");
        academy.Bonus = Academy.BonusType.TroopsGenSpeed;
        academy.Owner = Owner.Enemy;
        Run("wait 0.1");
        Assert.Equal(0.5 * 1.2, Castle("EnemyCastle").TroopsGenerationSpeed, 3);
        Assert.Equal(0.5, Castle("PlayerCastle").TroopsGenerationSpeed, 3);
        academy.Bonus = Academy.BonusType.TroopsMoveSpeed;
        academy.Upgrade(true);
        Assert.Equal(1.4f, Loader.Enemy.Tms_mod);
        Assert.Equal(1f, Loader.Player.Tms_mod);
        Assert.Equal(0.5, Castle("EnemyCastle").TroopsGenerationSpeed, 3);
    }

    [Fact]
    public void SpellsCostTheirPricePlagueHalvesEnemiesArmageddonBurnsThenEnds()
    {
        Enter(13);
        Assert.True(Button("armaBtn").Shown && Button("plagueBtn").Shown);
        Assert.False(Enabled("armaBtn") || Enabled("plagueBtn"));
        Loader.Player.Gold = 120;
        Run("wait 0.1");
        Assert.True(Enabled("armaBtn") && Enabled("plagueBtn"));
        var enemies = Loader.Enemy.Buildings.ToList();
        var before = enemies.Select(b => b.TroopsAmount).ToArray();
        Run("click plagueBtn");
        for (int i = 0; i < before.Length; i++)
            Assert.InRange(enemies[i].TroopsAmount, before[i] - before[i] / 2, before[i] - before[i] / 2 + 1);
        Assert.Equal(50, Loader.Player.Gold);
        Assert.False(Enabled("plagueBtn"));
        Run("click PlayerCastle", "click Village1");
        Loader.MoveTroops(Owner.Enemy, 50, new Vector3(-6.5f, -2), Castle("PlayerCastle"));
        Run("wait 1.2");
        Assert.Equal(Owner.Enemy, Castle("PlayerCastle").Owner);
        Assert.Single(Loader.AllTroops);
        Run("click armaBtn");
        Assert.True(Shown("Armageddon"));
        Assert.False(Enabled("armaBtn"));
        Run("wait 0.7");
        Assert.Empty(Loader.AllTroops);
        Assert.False(Shown("Message"));
        Run("wait 2");
        Assert.False(Shown("Armageddon"));
        Assert.Equal("YOU LOST!", Text("MessageText"));
    }

    [Fact]
    public void ThePlayersLargerGroupWinsARoadFightBetweenAVillageAndACastle()
    {
        Enter(2);
        var village = Get<Village>("Village1");
        village.Owner = Owner.Player;
        village.TroopsAmount = 6;
        Run("click Village1", "click EnemyCastle");
        Loader.MoveTroops(Owner.Enemy, 2, Castle("EnemyCastle").transform.position, village);
        Run("wait 4");
        var troops = Loader.AllTroops.Single();
        Assert.Equal(Owner.Player + " 1", troops.Owner + " " + troops.Amount);
        Assert.True(Achvmnts.Fight.Earned);
        Assert.Equal("Fight", Text("AchieName"));
    }

    [Fact]
    public void AFightLeavesTheLargerMinusTheSmallerAndAnEqualOneNobody()
    {
        Enter(1);
        Vector3 p = Castle("PlayerCastle").transform.position, e = Castle("EnemyCastle").transform.position;
        Loader.MoveTroops(Owner.Player, 5, p, Castle("EnemyCastle"));
        Loader.MoveTroops(Owner.Enemy, 7, e, Castle("PlayerCastle"));
        Loader.MoveTroops(Owner.Player, 4, new Vector3(-3.5f, 2.5f), Get<Village>("Village3"));
        Loader.MoveTroops(Owner.Enemy, 4, new Vector3(3.5f, 2.5f), Get<Village>("Village1"));
        Run("wait 4");
        var troops = Loader.AllTroops.Single();
        Assert.Equal(Owner.Enemy + " 2", troops.Owner + " " + troops.Amount);
        Assert.Empty(Loader.Player.Troops);
        Assert.False(Achvmnts.Fight.Earned);
    }

    [Fact]
    public void CapturingTheEnemyCastleShowsCapturedThenEarnedOnTheAchievementsScreen()
    {
        Enter(1);
        Castle("EnemyCastle").TroopsAmount = 0;
        Run("click PlayerCastle", "click EnemyCastle", "wait 7");
        Assert.True(Shown("AchieMessage"));
        Assert.Equal("Captured", Text("AchieName"));
        Assert.Equal(Achvmnts.Cptrd.Description, Text("AchieDescription"));
        Run("wait 4");
        Assert.False(Shown("AchieMessage"));
        Run("click Back2List", "click BackBtn", "wait 2", "click AchieBtn");
        Assert.StartsWith("Captured: ", Text("Achie6"));
        Assert.EndsWith(" - earned", Text("Achie6"));
    }

    [Fact]
    public void Level12WonWithinThreeMinutesOfARestartEarnsTheHourglass()
    {
        Enter(12);
        Run("wait 181", "click PauseBtn", "click Restart", "wait 0.1");
        Castle("EnemyCastle").TroopsAmount = 0;
        Get<Village>("Village3").TroopsAmount = 0;
        Vector3 p = Castle("PlayerCastle").transform.position;
        Loader.MoveTroops(Owner.Player, 50, p, Castle("EnemyCastle"));
        Loader.MoveTroops(Owner.Player, 50, p, Get<Village>("Village3"));
        Run("wait 10");
        Assert.Equal("Level Complete!", Text("MessageText"));
        Assert.True(Achvmnts.Hrglss.Earned);
    }

    [Fact]
    public void Level1TutorialRunsItsThreeStepsOnceAndLevel2PanelShowsOnce()
    {
        Enter(1);
        Assert.Equal("Click your castle to select it", Text("Tutorial"));
        Run("click PlayerCastle");
        Assert.StartsWith("Click another building", Text("Tutorial"));
        Assert.Equal(0, PlayerPrefs.GetInt("l1help"));
        Run("click Village1");
        Assert.StartsWith("Capture every enemy building", Text("Tutorial"));
        Assert.Equal(1, PlayerPrefs.GetInt("l1help"));
        Run("wait 5.1");
        Assert.False(Shown("Tutorial"));
        Enter(1);
        Run("click PlayerCastle", "click Village1");
        Assert.False(Shown("Tutorial"));
        Enter(2);
        Assert.True(Shown("Tutorial"));
        Run("wait 5.1");
        Assert.False(Shown("Tutorial"));
        Enter(2);
        Assert.False(Shown("Tutorial"));
    }
}
