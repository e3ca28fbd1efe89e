using System.Linq;
using UnityEngine;
using Xunit;

public class ReportTest : LevelScene
{
    /// <summary>The boot fills the level list and the save; then the level loads.</summary>
    private GameObject Boot(int level = 6)
    {
        global.PLATFORM = 1;
        Make("LoadAndExit", typeof(GUITexture), typeof(LoadAndExit));
        PlayerPrefs.SetInt("status" + (level - global.LEVELSTART), 1);
        Host.LoadLevel(level);
        Host.Run(2);
        return GameObject.FindWithTag("tank0");
    }

    private bool enemy;

    protected override void Build(int level)
    {
        base.Build(level);
        if (enemy && level > global.LEVELSTART) Scene<turrets>("turrets", new Vector3(40f, 0f, 40f), t => t.turretToSpawn = P("turret", "Untagged").transform);
    }

    /// <summary>Wins the level and lets the report run until it restarts by itself.</summary>
    private static void WinAndWait(GameObject tank)
    {
        TakeTheKey(tank);
        DriveIntoTheExit(tank);
        Host.RunFor(9.5f);
    }

    private static bool Has(string texture) { return GUI.drawn.Any(d => d.texture != null && d.texture.name == texture); }

    [Fact]
    public void AWinReportsOnItsTimelinePaysTheTimeBonusOnceAndGoldAndFire1SavesAndGoesToTheLevelSelect()
    {
        coins = new[] { new Vector3(0f, 1.7f, 8f) };
        GameObject tank = Boot();
        TakeTheKey(tank);
        DriveIntoTheExit(tank);
        int coinsBefore = global.WARCOINS, bonus = (int)(global.ROUNDLENGTH - global.FINISHINGTIME) / 10;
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
        Assert.False(Has("gold"));
        Host.RunFor(1.2f);
        Assert.True(Has("gold"));
        Assert.True(Shows("GolD"));
        Assert.Equal(3, GUI.drawn.Count(d => d.texture != null && d.texture.name == "tick"));
        Assert.Equal(coinsBefore + bonus, global.WARCOINS);

        Input.PressButton("Fire1");
        Host.RunFor(1.1f);
        Assert.Equal(4, Application.loadedLevel);
        Assert.Equal(4, PlayerPrefs.GetInt("status2"));
        Assert.Equal(1, PlayerPrefs.GetInt("status3"));
        Assert.Equal(coinsBefore + bonus + 20, PlayerPrefs.GetInt("WARCOINS"));
    }

    [Fact]
    public void AFailureShowsCrossesAndTryAgainAndRestartsAfter10sWithNothingSaved()
    {
        GameObject tank = Boot();
        Host.RunFor(6.1f);
        Hazard("bounceBot", false, tank);
        Host.RunFor(9.5f);
        Assert.True(Shows("You have Failed!"));
        Assert.True(Shows("TRY AGAIN!"));
        // With no enemies in the level, "killed all" still gets its tick.
        Assert.Equal(2, GUI.drawn.Count(d => d.texture != null && d.texture.name == "cross"));
        Host.RunFor(4.6f);
        Assert.Equal(4, Application.loadedLevel);
        Assert.Equal(1, PlayerPrefs.GetInt("status2"));
        Assert.Equal(0, PlayerPrefs.GetInt("status3"));
        Assert.Equal(0, PlayerPrefs.GetInt("WARCOINS"));
    }

    [Fact]
    public void CoinsLeftGiveSilverAndAnEnemyLeftToo()
    {
        foreach (bool withEnemy in new[] { false, true })
        {
            ResetGame();
            Host.sceneBuilder = Build;
            enemy = withEnemy;
            coins = new[] { new Vector3(50f, 1.7f, 50f) };
            WinAndWait(Boot());
            Assert.True(Has(withEnemy ? "bronze" : "silver"));
            Host.RunFor(5f);
            Assert.Equal(withEnemy ? 2 : 3, PlayerPrefs.GetInt("status2"));
        }
    }

    [Fact]
    public void The20thLevelPays250CoinsOnce()
    {
        WinAndWait(Boot(24));
        int before = global.WARCOINS;
        Host.RunFor(5f);
        Assert.Equal(before + 250 + 20, PlayerPrefs.GetInt("WARCOINS"));
        Assert.Equal(1, PlayerPrefs.GetInt("CompLevel"));

        // The level select clears the sector flag once it has shown it; the saved CompLevel keeps the pay to once.
        singlePlayer.SECTORCOMPLETE = 0;
        Host.LoadLevel(24);
        Host.Run(2);
        WinAndWait(GameObject.FindWithTag("tank0"));
        before = global.WARCOINS;
        Host.RunFor(5f);
        Assert.Equal(before + 20, PlayerPrefs.GetInt("WARCOINS"));
    }
}
