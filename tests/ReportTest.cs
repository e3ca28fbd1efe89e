using System.Linq;
using UnityEngine;
using Xunit;

public class ReportTest : LevelScene
{
    /// <summary>The boot fills the level list and the save, the level is open, and it loads.</summary>
    private Transform Boot(int level = 6)
    {
        global.PLATFORM = 1;
        Make("LoadAndExit", typeof(GUITexture), typeof(LoadAndExit));
        PlayerPrefs.SetInt("status" + (level - global.LEVELSTART), 1);
        return Load(level);
    }

    /// <summary>Wins the level and lets the report run to its medal.</summary>
    private static void Win(Transform tank)
    {
        TakeTheKey();
        DriveIntoTheExit(tank);
        Host.RunFor(9.5f);
    }

    private static int Count(string texture) { return GUI.drawn.Count(d => d.texture != null && d.texture.name == texture); }

    [Fact]
    public void AWinReportsOnItsTimelinePaysTheTimeBonusOnceAndGoldAndFire1SavesAndGoesToTheLevelSelect()
    {
        coins = new[] { new Vector3(0f, 1.7f, 8f) };
        Transform tank = Boot();
        TakeTheKey();
        DriveIntoTheExit(tank);
        int before = global.WARCOINS, bonus = (int)(global.ROUNDLENGTH - global.FINISHINGTIME) / 10;
        float over = Time.time;
        Host.RunFor(2.9f);
        Assert.False(Shows("congratulations!"));
        Host.RunFor(0.2f);
        Assert.True(Shows("congratulations!"));
        Assert.False(Shows("Escaped the arenA:"));
        Host.RunFor(0.7f);
        Assert.True(Shows("Escaped the arenA:"));
        Assert.False(Has("tick"));
        Host.RunFor(0.7f);
        Assert.True(Has("tick"));
        Host.RunFor(over + 8.1f - Time.time);
        Assert.True(Shows("+" + bonus));
        Assert.False(Has("cupGold"));
        Host.RunFor(1.2f);
        Assert.True(Shows("GolD"));
        Assert.Equal(3, Count("tick"));
        Assert.Equal(before + bonus, global.WARCOINS);

        Input.PressButton("Fire1");
        Host.RunFor(1.1f);
        Assert.Equal(4, Application.loadedLevel);
        Assert.Equal(new[] { 4, 1, before + bonus + 20 }, new[] { "status2", "status3", "WARCOINS" }.Select(PlayerPrefs.GetInt));
    }

    [Fact]
    public void AFailureShowsCrossesAndTryAgainAndRestartsAfter10sWithNothingSaved()
    {
        Transform tank = Boot();
        Host.RunFor(6.1f);
        Hazard("bounceBot", false, tank);
        Host.RunFor(9.5f);
        Assert.True(Shows("You have Failed!") && Shows("TRY AGAIN!"));
        // With no enemies in the level, "killed all" still gets its tick.
        Assert.Equal(2, Count("cross"));
        Host.RunFor(4.6f);
        Assert.Equal(4, Application.loadedLevel);
        Assert.Equal(new[] { 1, 0, 0 }, new[] { "status2", "status3", "WARCOINS" }.Select(PlayerPrefs.GetInt));
    }

    [Fact]
    public void CoinsLeftGiveSilverAndAnEnemyLeftTooGivesBronze()
    {
        foreach (bool enemy in new[] { false, true })
        {
            ResetGame();
            Host.sceneBuilder = Build;
            turrets = enemy ? new[] { new Vector3(40f, 0f, 40f) } : new Vector3[0];
            coins = new[] { new Vector3(50f, 1.7f, 50f) };
            Win(Boot());
            Assert.True(Has(enemy ? "cupBronze" : "cupSilver"));
            int before = global.WARCOINS;
            Host.RunFor(5f);
            Assert.Equal(new[] { enemy ? 2 : 3, before + (enemy ? 5 : 10) }, new[] { "status2", "WARCOINS" }.Select(PlayerPrefs.GetInt));
        }
    }

    [Fact]
    public void The20thLevelPays250CoinsOnce()
    {
        foreach (int pay in new[] { 250, 0 })
        {
            Win(pay > 0 ? Boot(24) : Load(24));
            int before = global.WARCOINS;
            Host.RunFor(5f);
            Assert.Equal(before + pay + 20, PlayerPrefs.GetInt("WARCOINS"));
            Assert.Equal(1, PlayerPrefs.GetInt("CompLevel"));
            // The level select clears the sector flag once it has shown it; the saved CompLevel keeps the pay to once.
            singlePlayer.SECTORCOMPLETE = 0;
        }
    }
}
