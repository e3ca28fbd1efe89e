/*
 * Exercises the tank store. The arrows move a strip of tank models, buy spends WARCOINS and
 * records a tank as owned, and select makes a tank current. Upgrades spend coins on a single stat.
 * Each check reads global, PlayerPrefs or the textures drawn on the next step.
 */
using UnityEngine;
using Xunit;

public class StoreTest : MenuScenes
{
    [Fact]
    public void TheArrowsPickATankThatSpinsAndBuyOrSelectMakesItCurrent()
    {
        Start(3);
        global.WARCOINS = 350;
        global.LASTLEVEL = 4;
        Transform strip = GameObject.Find("strip").transform;
        Host.Step();
        Assert.True(Shows("T3RN-1X") && Shows("current tank"));
        Tap(Tex("menuTexArrowLeft"));
        Tap(Tex("menuTexArrowRight"));
        Host.RunFor(1f);
        // After the two arrow taps and 1 s of frames, the strip sits at x -10 with the second tank
        // picked. Its angle changing over one step shows that it spins.
        Assert.Equal(-10f, strip.localPosition.x);
        Assert.Equal(330f, strip.Find("TankDouble0").localEulerAngles.y, 2);
        Vector3 turn = strip.Find("TankDouble1").localEulerAngles;
        Host.Step();
        Assert.NotEqual(turn, strip.Find("TankDouble1").localEulerAngles);
        Assert.True(Shows("BR-4VO") && Shows("CosT") && Shows("300") && Has("lockedTex"));

        // With 350 coins and a cost of 300, buying saves 50 and sets the tank's saved cost to 0.
        // With only 50 left, the next tank is not bought.
        Tap(Tex("menuTexBuy"));
        Assert.Equal(1, global.TANKTYPE);
        Assert.Equal(1, PlayerPrefs.GetInt("TANKTYPE"));
        Assert.Equal(50, PlayerPrefs.GetInt("WARCOINS"));
        Assert.Equal(0, PlayerPrefs.GetInt("tankCost1"));

        Tap(Tex("menuTexArrowRight"));
        Host.Step();
        Tap(Tex("menuTexBuy"));
        Assert.Equal(50, global.WARCOINS);
        Assert.Equal(1, global.TANKTYPE);
        for (int i = 0; i < 6; i++) Tap(Tex("menuTexArrowRight"));
        Host.Step();
        Assert.True(Shows("Q4-77Z"));
        for (int i = 0; i < 4; i++) Tap(Tex("menuTexArrowLeft"));
        Host.Step();
        Tap(Tex("menuTexSelect"));
        Assert.Equal(0, PlayerPrefs.GetInt("TANKTYPE"));

        Tap(Tex("menuTexBack"));
        Assert.Equal(4, Application.loadedLevel);
    }

    [Fact]
    public void UpgradesCostThirtyAboveThirtyCoinsAndStopAtFive()
    {
        Start(3);
        global.WARCOINS = 31;
        Host.Step();
        Tap(Tex("menuTexUpgradeBuy", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("WARCOINS"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("tankSpeed0"));
        Host.Step();
        Assert.False(Has("menuTexUpgradeBuy"));

        // A buy needs more than 30 coins: 31 leaves 1, and exactly 30 draws no buy button.
        global.WARCOINS = 30;
        Host.Step();
        Assert.False(Has("menuTexUpgradeBuy"));
        global.WARCOINS = 500;
        ((TankInfo)global.TANKS[0]).FireRate = 4;
        Host.Step();
        Tap(Tex("menuTexUpgradeBuy", 1));
        Assert.Equal(5f, PlayerPrefs.GetFloat("tankFireRate0"));
        Host.Step();
        Assert.Single(GUI.drawn, d => d.texture?.name == "menuTexUpgradeBuy");
        Assert.Equal("FireUpgradeTex5", GUI.drawn.Find(d => d.rect.y == 110).texture.name);
    }
}
