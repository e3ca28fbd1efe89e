/*
 * Loads the shared level scene and checks the on-screen HUD: which of its eight parts are enabled,
 * what each one shows, and when the key holder, loading and synchronising messages appear. Part
 * returns a named object's GUITexture or else its GUIText, Show reads that part's text or texture
 * name, and Shown lists the enabled parts in the order of Parts, so tests can compare whole
 * arrays.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HudTest : LevelScene
{
    private static readonly string[] Parts = { "HUD_backplate", "HUD_ammobar", "HUD_currentweapon", "HUD_enemybar", "HUD_CoinRemain", "HUD_Joypads", "HUD_coutdown", "HUD_warcoin" };

    private static Behaviour Part(string name) { return (Behaviour)GameObject.Find(name).GetComponent<GUITexture>() ?? GameObject.Find(name).GetComponent<GUIText>(); }

    private static string Show(string name) { return Part(name) is GUIText text ? text.text : ((GUITexture)Part(name)).texture.name; }

    private static string[] Shown() { return Parts.Where(n => Part(n).enabled).ToArray(); }

    [Fact]
    public void WhoHasTheKeyShowsUntilAMenuAndTheLoadingAndSynchronisingScreens()
    {
        Load();
        // Going by the assertion, player index 1 is shown as red.
        orb.networkView.Receive("TakeKey", new NetworkPlayer(), 1);
        Host.Step();
        Assert.True(Shows("red has the key!"));
        Input.PressKey(KeyCode.Escape);
        Host.Step();
        Assert.False(Shows("red has the key!"));
        Click(Drawn("exitArena"));
        Host.Step();
        Assert.True(Shows("loading"));

        // ResetGame clears the engine, so the scene builder is set again before the scene is
        // loaded as a network client.
        ResetGame();
        Host.sceneBuilder = Build;
        global.SINGLEPLAYER = false;
        Network.JoinAsClient(1);
        Load();
        Assert.True(Shows("synchronising"));
    }

    [Fact]
    public void ThePartsShowTheStateAndHideWithTheSettingAMenuOrGameOver()
    {
        PlayerPrefs.SetInt("WARCOINS", 7);
        coins = new[] { new Vector3(0f, 1.7f, 8f), new Vector3(50f, 1.7f, 50f) };
        Transform tank = Load();
        // The joypad overlay is hidden on the default platform, so every other part is expected.
        string[] all = Parts.Where(n => n != "HUD_Joypads").ToArray();
        Assert.Equal(all, Shown());
        Assert.Equal(new[] { "ammobar10", "cannon", "enemybar0", "coinbar0", "2:00", "7" }, all.Skip(1).Select(Show));
        Host.RunFor(3.1f);
        Fire();
        Assert.Equal("ammobar9", Show("HUD_ammobar"));
        Take(tank, "rapidFire");
        Assert.Equal(new[] { "ammobar10", "rapidFire" }, new[] { "HUD_ammobar", "HUD_currentweapon" }.Select(Show));
        Axes(1f);
        Host.RunFor(1.5f);
        Axes(0f);
        // Driving forward for 1.5 s collects the coin at z 8, which moves the coin bar from 0 to 5
        // and the war coins from 7 to 8.
        Assert.Equal(new[] { "coinbar5", "8" }, new[] { "HUD_CoinRemain", "HUD_warcoin" }.Select(Show));

        global.PLATFORM = 2;
        global.CONTROLTYPE = 1;
        Host.Step();
        Assert.True(Part("HUD_Joypads").enabled);
        global.PLATFORM = 0;
        global.HUD = false;
        Host.Step();
        Assert.Empty(Shown());
        global.HUD = true;
        Input.PressKey(KeyCode.Escape);
        Host.Step();
        Assert.Empty(Shown());
        Input.PressKey(KeyCode.Escape);
        Host.Step();
        Assert.Equal(all, Shown());

        GUIText countdown = (GUIText)Part("HUD_coutdown");
        // Runs until 29.9 s remain in the round, when the alarm plays once.
        Host.RunFor(global.ROUNDLENGTH + global.ROUNDTIMER - Time.time - 29.9f);
        Assert.Equal("0:29", countdown.text);
        Assert.Equal("alarmSound", countdown.audio.played.Single().name);
        Color[] flashing = Enumerable.Range(0, 20).Select(i => { Host.Step(); return countdown.material.color; }).Distinct().ToArray();
        // Sorting by green puts red (g 0) before white (g 1), so both colours must appear while it
        // flashes.
        Assert.Equal(new[] { Color.red, Color.white }, flashing.OrderBy(c => c.g));
        Host.RunFor(5f);
        Assert.Equal(Color.red, countdown.material.color);
        Host.RunFor(global.ROUNDLENGTH + global.ROUNDTIMER - Time.time - 0.5f);
        Assert.Equal("0:00", countdown.text);
        Host.RunFor(1f);
        // Once time runs out, game over is set and every part is hidden.
        Assert.True(global.GAMEOVERMAN);
        Assert.Empty(Shown());
    }
}
