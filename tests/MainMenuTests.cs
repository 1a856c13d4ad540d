using System.Collections.Generic;
using System.Linq;
using ru.evrevex.capturecastle;
using ru.evrevex.logic;
using UnityEngine;
using Xunit;

public class MainMenuTests : Play
{
    static readonly string[] menu = { "StartBtn", "TopScoresBtn", "AchieBtn", "HelpBtn", "CreditBtn", "ShopBtn" };
    static readonly string[] shop = { "AdsOffBtn", "RestoreBtn", "MainMenu" };

    [Fact]
    public void StartShowsTheMenuWhoseButtonsEnableOnceFadedIn()
    {
        Start();
        Assert.All(menu, b => Assert.False(Enabled(b)));
        Assert.All(shop, b => Assert.False(Button(b).Shown));
        var logics = Controller.Cast<KeyValuePair<string, ILogic>>().ToList();
        Assert.Equal(Controller.Count, logics.Count);
        Assert.IsType<MainMenu>(logics.Single(l => l.Key == "mainmenu").Value);
        Run("wait 2");
        Assert.All(menu, b => Assert.True(Enabled(b)));
        Assert.All(shop, b => Assert.False(Button(b).Shown));
    }

    [Fact]
    public void ShopOpensWithItsButtonsAndClosesByMainMenuOrShopBtn()
    {
        Start("wait 2", "click ShopBtn");
        Assert.All(shop, b => Assert.True(Enabled(b)));
        Assert.All(menu.Take(5), b => Assert.False(Enabled(b)));
        Assert.Equal(0.5f, GameObject.Find("Backdrop").GetComponent<SpriteRenderer>().color.a);
        Assert.True(Enabled("ShopBtn"));
        Run("click MainMenu");
        Assert.All(shop, b => Assert.False(Button(b).Shown));
        Assert.All(menu, b => Assert.True(Enabled(b)));
        Run("click ShopBtn", "click ShopBtn");
        Assert.All(shop, b => Assert.False(Button(b).Shown));
        Assert.All(menu, b => Assert.True(Enabled(b)));
    }

    [Fact]
    public void EscapeClosesTheShopThenEndsTheProgram()
    {
        Start("wait 2", "click ShopBtn", "key Escape");
        Assert.False(Button("AdsOffBtn").Shown);
        Assert.False(Engine.QuitRequested);
        Run("key Escape");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void DisabledOrHiddenButtonsDoNothing()
    {
        Start("click ShopBtn", "click AdsOffBtn");
        Assert.False(Button("AdsOffBtn").Shown);
        Run("wait 2", "click ShopBtn", "click StartBtn");
        Assert.True(Button("AdsOffBtn").Shown);
        Assert.NotNull(GameObject.Find("MenuScreen"));
    }
}
