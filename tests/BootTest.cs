/*
 * Boots the game from a bare LoadAndExit object that has a GUITexture and two splash textures. It
 * then checks the PlayerPrefs defaults the boot writes, the saved values it reads back into
 * global, and the levels it loads as time passes. Every test but the last sets global.PLATFORM to
 * 1 before booting. The last one leaves it unset and expects the integrity check to ask to quit.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BootTest : GameTest
{
    private static GameObject Boot()
    {
        GameObject boot = new GameObject("LoadAndExit");
        boot.AddComponent<GUITexture>();
        LoadAndExit script = boot.AddComponent<LoadAndExit>();
        script.splash1 = new Texture("splash1");
        script.splash2 = new Texture("splash2");
        return boot;
    }

    [Fact]
    public void FirstRunFillsDefaultsAndRunsTheSplashToTheIntroScreen()
    {
        global.PLATFORM = 1;
        GameObject boot = Boot();

        Assert.Equal(5, global.TANKS.length);
        Assert.Equal(60, global.LEVELS.length);
        Assert.Equal(10f, PlayerPrefs.GetFloat("CAMERA"));
        Assert.Equal("enter address", PlayerPrefs.GetString("CONNECTTOIP"));
        Assert.Equal(1, PlayerPrefs.GetInt("status1"));
        Assert.Equal(300, PlayerPrefs.GetInt("tankCost1"));
        Assert.True(PlayerPrefs.HasKey("status60"));

        // 1.1 s in, the first splash is shown; after 5 s more, the intro screen (level 1) has been
        // loaded.
        Host.RunFor(1.1f);
        Assert.Equal("splash1", boot.GetComponent<GUITexture>().texture.name);
        Host.RunFor(5f);
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal("Warscape_IntroScreen", Application.loadedLevelName);
    }

    [Fact]
    public void AFewMissingKeysShowTheErrorLogUntilFire1AndSavedValuesComeBack()
    {
        string file = System.IO.Path.GetTempFileName();
        PlayerPrefs.Use(file);
        global.PLATFORM = 1;
        Boot();
        PlayerPrefs.SetFloat("CAMERA", 15f);
        PlayerPrefs.SetString("LOCALNAME", "ace");
        PlayerPrefs.SetInt("WARCOINS", 77);
        PlayerPrefs.SetInt("status2", 4);
        PlayerPrefs.Save();
        // Drops the CAMERASPEED and FOV lines. Save writes each key between tabs, so the
        // tab-wrapped key matches only its own line.
        System.IO.File.WriteAllLines(file, System.IO.File.ReadAllLines(file).Where(l => !l.Contains("\tCAMERASPEED\t") && !l.Contains("\tFOV\t")));

        ResetGame();
        // Calling Use again empties the in-memory store, so the second boot reads the edited file.
        PlayerPrefs.Use(file);
        global.PLATFORM = 1;
        Boot();
        System.IO.File.Delete(file);
        Assert.Equal(15f, global.CAMERA);
        Assert.Equal("ace", global.LOCALNAME);
        Assert.Equal(77, global.WARCOINS);
        Assert.Equal(4, ((LevelInfo)global.LEVELS[1]).status);
        Host.Step();
        Assert.True(Shows("*error* in CAMERASPEED save, default set!"));
        // With keys missing, the boot holds on the error log: 7 s on, level 0 is still loaded, and
        // it moves on only after Fire1.
        Host.RunFor(7f);
        Assert.Equal(0, Application.loadedLevel);
        Input.PressButton("Fire1");
        Host.Step();
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void ASavedResolutionThatSharesTheScreensHeightIsStillApplied()
    {
        global.PLATFORM = 1;
        PlayerPrefs.SetInt("WarscapeResolutionWidth", 1024);
        // Screen.height is 480 here, so only the width (1024 against 800) can show that the saved
        // resolution took effect.
        PlayerPrefs.SetInt("WarscapeResolutionHeight", Screen.height);
        Boot();
        Assert.Equal(1024, Screen.width);
    }

    [Fact]
    public void TheIntegrityCheckQuitsOnPlatformZero()
    {
        Boot();
        Assert.Contains("Application.genuine False", Host.log);
        Assert.True(Application.quitRequested);
    }
}
