using System.Linq;
using UnityEngine;
using Xunit;

public class HudTest : LevelScene
{
    private static GUITexture Part(string name) { return GameObject.Find(name).GetComponent<GUITexture>(); }

    private static GUIText Text(string name) { return GameObject.Find(name).GetComponent<GUIText>(); }

    private static string[] Shown()
    {
        return new[] { "backplate", "ammobar", "weapon", "enemybar", "coins", "joypads" }.Where(n => Part(n).enabled)
            .Concat(new[] { "countdown", "warcoin" }.Where(n => Text(n).enabled)).ToArray();
    }

    [Fact]
    public void TheScreensComeInTurnAndEachBannerStays3s()
    {
        Host.LoadLevel(6);
        Host.Step();
        Assert.True(Shows("prepare for battle"));
        Assert.Contains(GUI.drawn, d => d.texture != null && d.texture.name == "loadScreen");
        Host.Step();
        Assert.False(Shows("prepare for battle"));
        Assert.True(Shows("find the key!"));
        Host.RunFor(2.9f);
        Assert.True(Shows("find the key!"));
        Host.RunFor(0.2f);
        Assert.False(Shows("find the key!"));
        orb.GetComponent<NetworkView>().Receive("TakeKey", new NetworkPlayer(), 1);
        Host.Step();
        Assert.True(Shows("red has the key!"));

        Input.PressKey(KeyCode.Escape);
        Host.Step();
        Assert.False(Shows("red has the key!"));
        Click(Drawn("exitArena"));
        Host.Step();
        Assert.True(Shows("loading"));

        ResetGame();
        Host.sceneBuilder = Build;
        global.SINGLEPLAYER = false;
        Network.JoinAsClient(1);
        Host.LoadLevel(6);
        Host.Run(2);
        Assert.True(Shows("synchronising"));
    }

    [Fact]
    public void ThePartsShowTheStateAndHideWithTheSettingAMenuOrGameOver()
    {
        PlayerPrefs.SetInt("WARCOINS", 7);
        coins = new[] { new Vector3(0f, 1.7f, 8f), new Vector3(50f, 1.7f, 50f) };
        GameObject tank = Load();
        string[] all = { "backplate", "ammobar", "weapon", "enemybar", "coins", "countdown", "warcoin" };
        Assert.Equal(all, Shown());
        Assert.Equal(new[] { "ammo10", "cannon", "enemy0", "coins0" }, new[] { "ammobar", "weapon", "enemybar", "coins" }.Select(n => Part(n).texture.name));
        Assert.Equal("7", Text("warcoin").text);
        Assert.Equal("2:00", Text("countdown").text);

        Host.RunFor(3.1f);
        Fire();
        Assert.Equal("ammo9", Part("ammobar").texture.name);
        Take(tank, "rapidFire");
        Assert.Equal("ammo10", Part("ammobar").texture.name);
        Assert.Equal("rapidFire", Part("weapon").texture.name);
        Input.SetAxis("Vertical", 1f);
        Host.RunFor(1.5f);
        Input.SetAxis("Vertical", 0f);
        Assert.Equal("coins5", Part("coins").texture.name);
        Assert.Equal("8", Text("warcoin").text);

        global.PLATFORM = 2;
        global.CONTROLTYPE = 1;
        Host.Step();
        Assert.True(Part("joypads").enabled);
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

        Host.RunFor(global.ROUNDLENGTH + global.ROUNDTIMER - Time.time - 29.9f);
        Assert.Equal("0:29", Text("countdown").text);
        Assert.Equal("alarm", GameObject.Find("countdown").GetComponent<AudioSource>().played.Single().name);
        Color[] flashing = Enumerable.Range(0, 20).Select(i => { Host.Step(); return Text("countdown").material.color; }).Distinct().ToArray();
        Assert.Equal(new[] { Color.red, Color.white }, flashing.OrderBy(c => c.g));
        Host.RunFor(5f);
        Assert.Equal(Color.red, Text("countdown").material.color);
        Host.RunFor(global.ROUNDLENGTH + global.ROUNDTIMER - Time.time - 0.5f);
        Assert.Equal("0:00", Text("countdown").text);
        Host.RunFor(1f);
        Assert.True(global.GAMEOVERMAN);
        Assert.Empty(Shown());
    }
}
