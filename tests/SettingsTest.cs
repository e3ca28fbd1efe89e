/*
 * Drives the settings menu through a simulated frame loop. Each test starts a scene and taps
 * textures picked from GUI.drawn, then checks the live values on global, the saved PlayerPrefs and
 * the text drawn on the next step. Stored values are read right after a tap, but shown text only
 * after a Host.Step redraws the page. The helpers find controls by their position on a label's
 * row.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class SettingsTest : MenuScenes
{
    /// <summary>The n-th texture (left to right) on the row of the label, right of it.</summary>
    private static Rect Beside(string label, int n = 0)
    {
        // A texture is on the row when its top is within 1 of the label's top minus 9, so a label
        // at y 100 pairs with textures near y 91. Only textures right of the label count, and n
        // picks them in order from the left. ElementAt throws when the row has fewer than n + 1
        // textures.
        Rect l = Drawn(label);
        return GUI.drawn.Where(d => d.texture != null && Math.Abs(d.rect.y - (l.y - 9)) < 1 && d.rect.x > l.x).OrderBy(d => d.rect.x).ElementAt(n).rect;
    }

    /// <summary>The value shown on the row of the label.</summary>
    private static string Shown(string label)
    {
        Rect l = Drawn(label);
        // Value labels use a looser match than textures: any Label within 5 of the label's own top
        // and to its right. First throws when the row shows no value.
        return GUI.drawn.First(d => d.kind == "Label" && Math.Abs(d.rect.y - l.y) <= 5 && d.rect.x > l.x).text;
    }

    private static void Taps(Rect rect, int times)
    {
        for (int i = 0; i < times; i++) Tap(rect);
    }

    private static void OpenFromIntro()
    {
        // Scene 1 runs for 0.6 s before the settings texture is tapped. The extra step draws the
        // opened page so Beside and Shown can find its rows.
        Start(1);
        Host.RunFor(0.6f);
        Tap(Tex("menuTexSettings"));
        Host.Step();
    }

    [Fact]
    public void TheMainPageChangesAndSavesEachSetting()
    {
        OpenFromIntro();
        // Ten typed letters leave "Playerab", which is eight characters. The global copy and the
        // saved copy must both hold the cut name.
        Click(GUI.drawn.Single(d => d.kind == "TextField").rect);
        Input.typed = "abcdefghij";
        Host.Step();
        Assert.Equal("Playerab", global.LOCALNAME);
        Assert.Equal("Playerab", PlayerPrefs.GetString("LOCALNAME"));

        // Each control gets several taps with the saved value checked, then one tap on the other
        // control with the live global checked. Here three taps must save 9, and the next tap must
        // give 1.
        Taps(Beside("turn sensitivity", 0), 3);
        Assert.Equal(9f, PlayerPrefs.GetFloat("ROTATESPEED"));
        Tap(Beside("turn sensitivity", 1));
        Assert.Equal(1f, global.ROTATESPEED);

        Taps(Beside("camera", 1), 3);
        Assert.Equal(5f, PlayerPrefs.GetFloat("CAMERA"));
        Tap(Beside("camera", 0));
        Assert.Equal(20f, global.CAMERA);

        // Shown and stored values differ: after five taps the saved value is 11, but the label
        // reads 9 once the next step redraws it.
        Assert.Equal("5", Shown("camera speed"));
        Taps(Beside("camera speed", 0), 5);
        Assert.Equal(11f, PlayerPrefs.GetFloat("CAMERASPEED"));
        Host.Step();
        Assert.Equal("9", Shown("camera speed"));

        // HUD is compared with its own earlier value because the test does not set where it
        // starts.
        bool hud = global.HUD;
        Tap(Beside("display hud"));
        Assert.Equal(!hud, global.HUD);
        Tap(Beside("music"));
        Assert.False(global.MUSIC);
        Assert.Equal(0, PlayerPrefs.GetInt("MUSIC"));
        Tap(Beside("mute"));
        Assert.Equal(0f, AudioListener.volume);
    }

    [Fact]
    public void FpsModeStaysLockedUntilAllSectorsAreComplete()
    {
        OpenFromIntro();
        // The lock notice is drawn only on the frame after the tap. FPS stays off, and the next
        // step clears the notice.
        Assert.False(Shows("complete all sectors"));
        Tap(Beside("fps mode"));
        Assert.True(Shows("complete all sectors"));
        Assert.False(global.FPS);
        Host.Step();
        Assert.False(Shows("complete all sectors"));

        PlayerPrefs.SetInt("CompLevel", 3);
        Host.Step();
        Tap(Beside("fps mode"));
        Assert.True(global.FPS);
        Host.Step();
        // The toggle is matched by an exact y of the label minus 9, the same offset Beside uses.
        Assert.Equal("optionOn", GUI.drawn.First(d => d.texture != null && d.rect.y == Drawn("fps mode").y - 9).texture.name);
    }

    [Fact]
    public void TheVideoPageSetsQualityResolutionAndFieldOfView()
    {
        OpenFromIntro();
        Tap(Beside("video settings"));
        Assert.Equal(3, settingsGUI.menuLevel);
        Host.Step();
        Assert.Equal("Good", Shown("quality settings"));
        Tap(Beside("quality settings", 0));
        Assert.Equal(2, PlayerPrefs.GetInt("WarscapeQuality"));
        Taps(Beside("quality settings", 1), 2);
        Host.Step();
        Assert.Equal("Beautiful", Shown("quality settings"));

        // Two taps on the first control go from 800 x 480 to 640 x 480, and five on the second
        // reach 1920 x 1080. Only the third control applies the choice to Screen and saves it.
        Assert.Equal("800 x 480", Shown("resolution"));
        Taps(Beside("resolution", 0), 2);
        Host.Step();
        Assert.Equal("640 x 480", Shown("resolution"));
        Taps(Beside("resolution", 1), 5);
        Host.Step();
        Assert.Equal("1920 x 1080", Shown("resolution"));
        Tap(Beside("resolution", 2));
        Assert.Equal(1920, Screen.width);
        Assert.Equal(1080, PlayerPrefs.GetInt("WarscapeResolutionHeight"));
        Assert.Equal(1920, PlayerPrefs.GetInt("WarscapeResolutionWidth"));
        Host.Step();

        Taps(Beside("field of view", 0), 6);
        Assert.Equal(80, PlayerPrefs.GetInt("FOV"));
        Tap(Beside("field of view", 1));
        Assert.Equal(60, global.FOV);
        // The fourth arrowLeft texture drawn goes back to menu level 1.
        Tap(Tex("arrowLeft", 3));
        Assert.Equal(1, settingsGUI.menuLevel);
    }

    [Fact]
    public void TouchPlatformsGetControlStylesAPauseButtonAndTheGSensorPage()
    {
        Start(6, 2);
        global.GAMEOVERMAN = false;
        Host.Step();
        Tap(Tex("pauseOption"));
        Assert.Equal(1, settingsGUI.menuLevel);
        Host.Step();
        // Control style 0 shows g-sensor and 1 shows joypads. The calibrate button is missing
        // under joypads, so the style is set back to 0 before it is tapped.
        Assert.Equal("g-sensor", Shown("control style"));
        Tap(Beside("control style", 1));
        Assert.Equal(1, PlayerPrefs.GetInt("CONTROLTYPE"));
        Host.Step();
        Assert.Equal("joypads", Shown("control style"));
        Assert.False(Has("texCalibrate"));
        Tap(Beside("control style", 0));
        Assert.Equal(0, global.CONTROLTYPE);
        Tap(Beside("transparent fx"));
        Assert.Equal(1, PlayerPrefs.GetInt("TRANSPARENTPLANES"));

        Tap(Tex("texCalibrate"));
        Assert.Equal(2, settingsGUI.menuLevel);
        Host.Step();
        Input.acceleration = new Vector3(0f, 0f, -0.7f);
        Tap(Tex("texCalibrate"));
        // The trailing 4 is the xUnit precision, so the values are compared after rounding to four
        // decimals. A z tilt of -0.7 must save 0.7 as the tilt point.
        Assert.Equal(0.7f, PlayerPrefs.GetFloat("gsensor.tiltPoint"), 4);
        Assert.Equal("4", Shown("deadzone"));
        Tap(Beside("deadzone", 1));
        // The deadzone label reads 4, while one tap on its second control saves -0.04.
        Assert.Equal(-0.04f, PlayerPrefs.GetFloat("gsensor.deadZone"), 4);
        Tap(Beside("smoothing", 1));
        Assert.Equal(0.2f, PlayerPrefs.GetFloat("gsensor.smoothing"), 4);
        Tap(Beside("range", 1));
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("gsensor.sensRange"), 4);

        Input.acceleration = new Vector3(0f, -0.6f, -0.8f);
        Host.Run(100);
        Assert.Equal(1f, settingsGUI.outAxis.x, 3);
        Assert.Equal(-1f / 3f, settingsGUI.outAxis.y, 3);
        Tap(Tex("arrowLeft", 3));
        Assert.Equal(1, settingsGUI.menuLevel);
    }

    [Fact]
    public void EscapePausesASinglePlayerLevelAndExitArenaGoesBackToTheBoard()
    {
        Start(6);
        global.GAMEOVERMAN = false;
        // LASTLEVEL 4 is the level that exit arena must load at the end of the test.
        global.LASTLEVEL = 4;
        Input.PressKey(KeyCode.Escape);
        Host.Step();
        Assert.Equal(1, settingsGUI.menuLevel);
        // While the menu is open, Time.time must not move over three frames. A second Escape
        // closes the menu within two frames.
        float time = Time.time;
        Host.Run(3);
        Assert.Equal(time, Time.time);
        Input.PressKey(KeyCode.Escape);
        Host.Run(2);
        Assert.Equal(0, settingsGUI.menuLevel);
        Assert.True(Time.time > time);

        // An application pause also opens the menu, and loading another level closes it.
        Host.Pause(true);
        Assert.Equal(1, settingsGUI.menuLevel);
        Host.LoadLevel(7);
        Assert.Equal(0, settingsGUI.menuLevel);

        Input.PressKey(KeyCode.Escape);
        Host.Step();
        Tap(Tex("exitArena"));
        Assert.Equal(4, Application.loadedLevel);
        Assert.Equal(0, settingsGUI.menuLevel);
    }

    [Fact]
    public void ExitArenaEndsTheMatchOnAServerAndLeavesItOnAClient()
    {
        Start(6);
        global.GAMEOVERMAN = false;
        global.SINGLEPLAYER = false;
        Network.InitializeServer(3, 27015, false);
        Input.PressKey(KeyCode.Escape);
        Host.Step();
        // As a server the menu leaves timeScale at 1. Exit arena then ends the match in place: it
        // sets the game-over, shield and local flags, makes WINNER 4 and keeps level 6 loaded.
        Assert.Equal(1f, Time.timeScale);
        Tap(Tex("exitArena"));
        Assert.True(global.GAMEOVERMAN && global.SHIELD && global.LOCALFLAG);
        Assert.Equal(4, global.WINNER);
        Assert.Equal(6, Application.loadedLevel);

        // The server is shut down and the flags are cleared first, so the client half starts from
        // the same state.
        Network.Disconnect(200);
        global.GAMEOVERMAN = global.LOCALFLAG = false;
        Network.JoinAsClient(1);
        Input.PressKey(KeyCode.Escape);
        Host.Step();
        Tap(Tex("exitArena"));
        Assert.False(Network.isClient);
        Assert.True(global.LOCALFLAG);
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void EscapeLeavesThePauseMenuShutInTrainingPrecachingOnADedicatedServerAndAfterTheMatch()
    {
        Start(6);
        global.GAMEOVERMAN = false;
        // Each setter switches one blocking flag on and then off again, so only one flag is set
        // when Escape is pressed.
        foreach (Action<bool> flag in new Action<bool>[] { v => training.TRAININGINPROGRESS = v, v => global.PRECACHING = v, v => global.DEDICATED = v })
        {
            flag(true);
            Input.PressKey(KeyCode.Escape);
            Host.Step();
            Assert.Equal(0, settingsGUI.menuLevel);
            flag(false);
        }

        global.GAMEOVERMAN = true;
        Host.Pause(true);
        Host.Step();
        Assert.Equal(0, settingsGUI.menuLevel);
        Assert.Equal(1f, Time.timeScale);
    }
}
