/*
 * Checks the end-of-level report in single player: the timed reveal of its lines, ticks and cup,
 * the coins it pays and what it saves to PlayerPrefs. Boot adds a LoadAndExit object, unlocks the
 * level and loads it. Win takes the key and drives into the exit. Saved reads several prefs at
 * once. The coins and turrets set before loading decide which cup is earned.
 */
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
        // The status key counts from LEVELSTART, so level 6 maps to status2 and level 24 to
        // status20, as the keys read below show.
        PlayerPrefs.SetInt("status" + (level - global.LEVELSTART), 1);
        return Load(level);
    }

    private static void Win(Transform tank)
    {
        TakeTheKey();
        DriveIntoTheExit(tank);
    }

    private static int[] Saved(params string[] keys) { return keys.Select(PlayerPrefs.GetInt).ToArray(); }

    [Fact]
    public void AWinReportsInTurnPaysTheTimeBonusOnceAndGoldAndFire1Saves()
    {
        coins = new[] { new Vector3(0f, 1.7f, 8f) };
        Win(Boot());
        // The bonus is a tenth of the unused round time, with the difference truncated before
        // dividing: 95.7 s left becomes 95 and pays 9.
        int before = global.WARCOINS, bonus = (int)(global.ROUNDLENGTH - global.FINISHINGTIME) / 10;
        Host.RunFor(2.9f);
        Assert.False(Shows("congratulations!"));
        Host.RunFor(0.2f);
        Assert.True(Shows("congratulations!") && !Shows("Escaped the arenA:"));
        Host.RunFor(0.7f);
        Assert.True(Shows("Escaped the arenA:") && !Has("tick"));
        Host.RunFor(0.7f);
        Assert.True(Has("tick"));
        Host.RunFor(4.4f);
        Assert.True(Shows("+" + bonus) && !Has("cupGold"));
        Host.RunFor(1.2f);
        Assert.True(Shows("GolD"));
        Assert.Equal(3, GUI.drawn.Count(d => d.texture?.name == "tick"));
        Assert.Equal(before + bonus, global.WARCOINS);
        Input.PressButton("Fire1");
        Host.RunFor(1.1f);
        Assert.Equal(4, Application.loadedLevel);
        // Fire1 ends the report and pays 20 more coins, so 100 coins with a bonus of 9 save 129.
        // The level's status becomes 4 and the next level's becomes 1.
        Assert.Equal(new[] { 4, 1, before + bonus + 20 }, Saved("status2", "status3", "WARCOINS"));
    }

    [Fact]
    public void CoinsLeftGiveSilverAnEnemyLeftBronzeAndThe20thLevelPays250Once()
    {
        coins = new[] { new Vector3(50f, 1.7f, 50f) };
        // The first pass has no turret and earns silver plus the one-time 250, paying 260. The
        // second pass leaves an enemy for bronze and pays only 5, which shows the 250 is paid
        // once.
        foreach (bool enemy in new[] { false, true })
        {
            turrets = enemy ? coins : new Vector3[0];
            // The second pass loads level 24 directly, because the first pass already unlocked and
            // saved it.
            Win(enemy ? Load(24) : Boot(24));
            Host.RunFor(9.5f);
            Assert.True(Has(enemy ? "cupBronze" : "cupSilver"));
            int before = global.WARCOINS;
            Host.RunFor(5f);
            Assert.Equal(new[] { 3, 1, before + (enemy ? 5 : 260) }, Saved("status20", "CompLevel", "WARCOINS"));
            // The level select clears the sector flag once it has shown it.
            singlePlayer.SECTORCOMPLETE = 0;
        }
    }
}
