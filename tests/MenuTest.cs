/*
 * Builds the intro, tank store and level-select scenes in code and drives their GUI by clicking
 * drawn rects. Start creates the boot object, registers Build as the scene builder and loads a
 * level. Build adds the settings object and each level's scripts, their Texture, Texture[] and
 * AudioClip fields filled with named assets, so tests can find what was drawn by name. Tap, Tex,
 * Has and At read GUI.drawn, the last frame's draw calls, so a test steps a frame before looking.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The menu scenes as the build holds them: intro screen, tank store, level select and a level.</summary>
public abstract class MenuScenes : GameTest
{
    /// <summary>An inactive object with an AudioSource and the scripts, their art fields filled with named placeholders.</summary>
    protected static GameObject Scene(string name, bool prefab, params Type[] scripts)
    {
        // The object is created inactive; callers activate it after any wiring, such as the menu's
        // soundtrack field.
        GameObject go = new GameObject(name, prefab) { active = false };
        go.AddComponent<AudioSource>();
        foreach (Type type in scripts)
        {
            Component script = go.AddComponent(type);
            // Every public instance field of these types is overwritten, set or not. A Texture[]
            // gets six textures, named after the field plus 0 to 5.
            foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (f.FieldType == typeof(Texture)) f.SetValue(script, new Texture(f.Name));
                else if (f.FieldType == typeof(Texture[])) f.SetValue(script, Enumerable.Range(0, 6).Select(i => new Texture(f.Name + i)).ToArray());
                else if (f.FieldType == typeof(AudioClip)) f.SetValue(script, new AudioClip(f.Name, 100f));
        }
        return go;
    }

    protected static void Build(int level)
    {
        // Every level gets the settings object.
        Scene("settings", false, typeof(settingsGUI)).active = true;
        if (level == 1)
        {
            GameObject music = Scene("soundtrack", true, typeof(soundtrack));
            // Tagged so the music test can find it.
            music.tag = "soundTrackObject";
            music.active = true;
            Scene("camera", false, typeof(IntroCamera)).active = true;
            GameObject menu = Scene("menu", false, typeof(Connect));
            // The menu is wired to the soundtrack before it wakes.
            menu.GetComponent<Connect>().soundtrack = music.transform;
            menu.active = true;
        }
        else if (level == 3)
        {
            // The strip faces the camera, turned half round, so its own right is the scene's left.
            GameObject strip = Scene("strip", false, typeof(tankscroll));
            strip.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
            // Five TankDouble children hang under the strip.
            for (int i = 0; i < 5; i++) new GameObject("TankDouble" + i).transform.parent = strip.transform;
            strip.active = true;
        }
        else if (level == 4) Scene("board", false, typeof(singlePlayer)).active = true;
    }

    /// <summary>The boot scene fills the tanks, levels and saved settings on a desktop platform, then the level loads.</summary>
    protected static void Start(int level, int platform = 1)
    {
        global.PLATFORM = platform;
        GameObject boot = new GameObject("LoadAndExit");
        // The boot object also carries a GUITexture next to LoadAndExit.
        boot.AddComponent<GUITexture>();
        boot.AddComponent<LoadAndExit>();
        Host.sceneBuilder = Build;
        Host.LoadLevel(level);
        // Set after the load, so a level-1 start begins at menu level 1.
        if (level == 1) Connect.menuLevel = 1;
    }

    /// <summary>Clicks the rect and runs the frame.</summary>
    protected static void Tap(Rect rect)
    {
        Click(rect);
        Host.Step();
    }

    /// <summary>The rect of the n-th texture of that name drawn last frame.</summary>
    protected static Rect Tex(string name, int n = 0)
    {
        // ElementAt throws when fewer than n + 1 such textures were drawn.
        return GUI.drawn.Where(d => d.texture != null && d.texture.name == name).ElementAt(n).rect;
    }

    protected static bool Has(string texture) { return GUI.drawn.Any(d => d.texture != null && d.texture.name == texture); }
}

public class MenuTest : MenuScenes
{
    [Fact]
    public void TheAttractScreensRotateUntilFire1AndAnIdleMenuFallsBackToThem()
    {
        Start(1);
        // After 60 s idle, the main menu gives way to the attract screens.
        Host.RunFor(59.9f);
        Assert.True(Has("mainmenubackdrop"));
        Host.RunFor(0.2f);
        string[] order = { "attractTexMain", "attractTexPilot", "attractTexEnemy", "attractTexPowerUps" };
        string[] seen = new string[4];
        for (int i = 0; i < 4; i++)
        {
            Host.RunFor(4f);
            // One attract screen is drawn each 4 s. The loop may start at any screen but then
            // follows main, pilot, enemy and power-ups, wrapping round.
            seen[i] = GUI.drawn.Single(d => d.texture != null && d.texture.name.StartsWith("attractTex")).texture.name;
        }
        int first = Array.IndexOf(order, seen[0]);
        Assert.Equal(order.Select((_, i) => order[(first + i) % 4]), seen);

        // Fire1 returns to the main menu.
        Input.PressButton("Fire1");
        Host.Step();
        Assert.Equal(1, Connect.menuLevel);
        Host.Step();
        Assert.True(Has("menuTexSinglePlayer"));
    }

    [Fact]
    public void AWrongActivationCodeIsRefusedAndTheSixthQuits()
    {
        // Loaded without the boot scene on a desktop platform, the intro opens at menu level 99,
        // the activation prompt.
        global.PLATFORM = 1;
        Host.sceneBuilder = Build;
        Host.LoadLevel(1);
        Host.Step();
        Assert.Equal(99, Connect.menuLevel);
        Assert.True(Shows("enter activation code"));

        Rect field = GUI.drawn.Single(d => d.kind == "TextField").rect;
        Click(field);
        Input.typed = "wrong";
        Host.Step();
        Assert.True(Shows("wrong"));
        Tap(Drawn("CONFIRM"));
        // A wrong code is refused and the field is cleared.
        Host.Step();
        Assert.True(Shows("code incorrect"));
        Assert.Equal("", GUI.drawn.Single(d => d.kind == "TextField").text);

        // Five more wrong codes, six in all, quit after about a second, and nothing is saved as
        // the code.
        for (int i = 0; i < 5; i++) Tap(Drawn("CONFIRM"));
        Assert.False(Application.quitRequested);
        Host.RunFor(1.1f);
        Assert.True(Application.quitRequested);
        Assert.Equal("", PlayerPrefs.GetString("passWordSave"));

        ResetGame();
        global.PLATFORM = 1;
        Host.sceneBuilder = Build;
        Host.LoadLevel(1);
        Host.Step();
        // The quit button also quits only after about a second.
        Tap(Drawn("quit"));
        Assert.False(Application.quitRequested);
        Host.RunFor(1.1f);
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void SinglePlayerStartsALocalServerAndLoadsTheLevelSelect()
    {
        Start(1);
        global.WHOAMI = "Server";
        global.PLAYERID = 2;
        global.PLAYERSLOTS.Add("x");
        Host.Step();
        // The first tap, before 0.5 s, does nothing; the second loads the level select.
        Tap(Tex("menuTexSinglePlayer"));
        Assert.Equal(1, Application.loadedLevel);
        Host.RunFor(0.5f);
        Tap(Tex("menuTexSinglePlayer"));
        Assert.Equal(4, Application.loadedLevel);
        // Single player starts a local server on port 27000 and resets WHOAMI, PLAYERID and the
        // slot list.
        Assert.True(Network.isServer);
        Assert.Equal(27000, Network.port);
        Assert.True(global.SINGLEPLAYER);
        Assert.Equal("tank0", global.WHOAMI);
        Assert.Equal(0, global.PLAYERID);
        Assert.Equal(0, global.PLAYERSLOTS.length);
    }

    [Fact]
    public void SettingsOpenAndCloseFromTheMainMenuQuitQuitsAndTheLastNetworkErrorShows()
    {
        global.NETWORKERROR = "Could not connect to server: boom";
        Start(1);
        Host.RunFor(0.6f);
        // The last network error is drawn at y 460.
        Assert.Equal(460f, Drawn("Could not connect to server: boom").y);
        Tap(Tex("menuTexSettings"));
        Assert.Equal(3, Connect.menuLevel);
        Assert.Equal(1, settingsGUI.menuLevel);
        Host.Step();
        Assert.True(Shows("settings"));
        // The fourth arrowLeft drawn is the settings back arrow.
        Tap(Tex("arrowLeft", 3));
        Assert.Equal(1, Connect.menuLevel);
        Assert.Equal(0, settingsGUI.menuLevel);
        Host.RunFor(0.6f);
        Tap(Tex("menuTexQuit"));
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void TheIntroCameraTurnsEveryFourSecondsAndTheMenuMusicIsMadeOnceAndFollowsTheSetting()
    {
        Start(1);
        Transform cam = GameObject.Find("camera").transform;
        float[] yaws = new float[4];
        for (int i = 0; i < 4; i++)
        {
            Host.RunFor(i == 0 ? 1f : 4f);
            yaws[i] = (float)Math.Round(cam.eulerAngles.y);
        }
        // Sampled at 1, 5, 9 and 13 s, the yaw drops 90 degrees every 4 s, wrapping from 0 to 270.
        Assert.Equal(new[] { 90f, 0f, 270f, 180f }, yaws);

        AudioSource music = GameObject.FindWithTag("soundTrackObject").GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        // Reloading the intro makes no second soundtrack, and the music keeps playing.
        Host.LoadLevel(1);
        Host.Step();
        Assert.Single(Host.FindAll<soundtrack>());
        Assert.True(music.isPlaying);

        // MUSIC off stops the music at once. PLAYMUSIC off fades it below 0.4 volume within a
        // second and stops it within two.
        global.MUSIC = false;
        Host.Step();
        Assert.False(music.isPlaying);
        global.MUSIC = true;
        Host.Step();
        Assert.True(music.isPlaying);
        global.PLAYMUSIC = false;
        Host.RunFor(1f);
        Assert.True(music.isPlaying);
        Assert.True(music.volume < 0.4f);
        Host.RunFor(1f);
        Assert.False(music.isPlaying);
    }

    /// <summary>The texture drawn last frame with its top left corner at that point.</summary>
    private static string At(float x, float y)
    {
        // Single throws unless exactly one texture starts at that point, and the coordinates must
        // match exactly.
        return GUI.drawn.Single(d => d.texture != null && d.rect.x == x && d.rect.y == y).texture.name;
    }

    [Fact]
    public void TheBoardShowsEachLevelsStateAndAClickPlaysAPlayableLevel()
    {
        Start(4);
        // Levels 1 to 3 get status 2, 3 and 4, drawn as bronze, silver and gold cups below the go
        // cell; 16 cells show the sector padlock.
        for (int i = 1; i < 4; i++) ((LevelInfo)global.LEVELS[i]).status = i + 1;
        global.WARCOINS = 42;
        global.AINODES.Add(1);
        Host.Step();
        Assert.True(Shows("sector 1") && Shows("42"));
        Assert.Equal(new[] { "go", "cupBronze", "cupSilver", "cupGold", "padLockSector1" }, new[] { At(100, 56), At(100, 128), At(100, 200), At(100, 272), At(220, 56) });
        Assert.Equal(16, GUI.drawn.Count(d => d.texture?.name == "padLockSector1"));

        // A tap at once is ignored. After 0.75 s a locked cell still does nothing, while the
        // bronze cell plays level 6, records 4 as the last level, stops the menu music and clears
        // AINODES.
        Tap(new Rect(100, 128, 120, 72));
        Assert.Equal(4, Application.loadedLevel);
        Host.RunFor(0.75f);
        Tap(new Rect(220, 56, 120, 72));
        Assert.Equal(4, Application.loadedLevel);
        Tap(new Rect(100, 128, 120, 72));
        Assert.Equal(6, Application.loadedLevel);
        Assert.Equal(6, global.CURRENTLEVEL);
        Assert.Equal(4, global.LASTLEVEL);
        Assert.False(global.PLAYMUSIC);
        Assert.Equal(0, global.AINODES.length);
    }

    [Fact]
    public void TheArrowsSlideBetweenSectorsAndTheButtonsLeaveTheBoard()
    {
        Start(4);
        Network.InitializeServer(0, 27000, false);
        Host.RunFor(0.8f);
        Tap(Tex("menuTexArrowRight"));
        // 24 frames after the right arrow, the next sector is sliding in: its padlock is at x 460
        // and lands at 100 within a second.
        Host.Run(24);
        Assert.True(Shows("sector 2"));
        Assert.Equal(460f, Tex("padLockSector2").x);
        Host.RunFor(1f);
        Assert.Equal(100f, Tex("padLockSector2").x);
        // Three more rights stop at sector 3, and four lefts stop at sector 1.
        for (int i = 0; i < 3; i++) Tap(Tex("menuTexArrowRight"));
        Host.Step();
        Assert.True(Shows("sector 3"));
        for (int i = 0; i < 4; i++) Tap(Tex("menuTexArrowLeft"));
        Host.Step();
        Assert.True(Shows("sector 1"));

        // The tank store loads scene 3 and records 4 as the last level. Back loads the intro and
        // shuts the local server.
        Tap(Tex("menuTexTankStore"));
        Assert.Equal(3, Application.loadedLevel);
        Assert.Equal(4, global.LASTLEVEL);
        Host.LoadLevel(4);
        Host.RunFor(0.8f);
        Tap(Tex("menuTexBack"));
        Assert.Equal(1, Application.loadedLevel);
        Assert.False(Network.isServer);

        // A completed sector shows a banner. A tap at 2.7 s is ignored; one at 2.8 s closes it and
        // moves on to sector 2.
        singlePlayer.SECTORCOMPLETE = 1;
        Host.LoadLevel(4);
        Host.RunFor(2.7f);
        Tap(Tex("texSectorComplete0"));
        Assert.Equal(1, singlePlayer.SECTORCOMPLETE);
        Host.RunFor(0.1f);
        Tap(Tex("texSectorComplete0"));
        Host.Step();
        Assert.True(Shows("sector 2"));
    }

    [Fact]
    public void TheOlderBoardOnSceneOneShowsTheLevelsAndPlaysOneInSinglePlayer()
    {
        // Only the boot runs on scene 0; the builder is then replaced so scene 1 holds an object
        // of type an.
        Start(0);
        Host.sceneBuilder = level => Scene("an", false, typeof(an)).active = true;
        ((LevelInfo)global.LEVELS[1]).status = 4;
        ((LevelInfo)global.LEVELS[21]).status = 1;
        // Level 21's status 1 makes the first cell of sector 2 a go cell, and tapping it loads
        // scene 26.
        Host.LoadLevel(1);
        Host.Step();
        Assert.True(Shows("sector 1"));
        Assert.Equal(new[] { "go", "cupGold", "padLock" }, new[] { At(10, 20), At(10, 115), At(168, 20) });
        Host.RunFor(0.8f);
        Tap(Tex("menuTexArrowRight"));
        Host.RunFor(1.2f);
        Assert.True(Shows("sector 2"));
        Assert.Equal("go", At(0, 115));
        Tap(new Rect(0, 115, 158, 95));
        Assert.Equal(26, Application.loadedLevel);
    }

    [Fact]
    public void AnIntroScreenEnteredAfterTenSecondsOnATouchPlatformSkipsTheAttractLoop()
    {
        // On platform 2, entering the intro 10.1 s after the start skips straight to menu level 1.
        global.PLATFORM = 2;
        Host.sceneBuilder = Build;
        Host.LoadLevel(1);
        Assert.Equal(0, Connect.menuLevel);
        Host.RunFor(10.1f);
        Host.LoadLevel(1);
        Assert.Equal(1, Connect.menuLevel);
    }

    [Fact]
    public void TheBoardsStayOffOutsideSinglePlayerAndOffTheirScene()
    {
        // Outside single player the board draws nothing; with single player on, an on scene 4
        // draws no board either.
        global.SINGLEPLAYER = false;
        Start(4);
        Host.Step();
        Assert.False(Has("menuTexBack"));
        global.SINGLEPLAYER = true;
        Host.sceneBuilder = level => Scene("an", false, typeof(an)).active = true;
        Host.LoadLevel(4);
        Host.Step();
        Assert.False(Has("menuTexBack"));
    }
}
