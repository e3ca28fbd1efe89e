using System.Linq;
using UnityEngine;
using Xunit;

public class TrainingTest : GameTest
{
    private static readonly Vector2 middle = new Vector2(400f, 240f);

    /// <summary>The first level as its scene holds it: the round state, the settings menu, the key,
    /// a countdown, and the training with its messages, prefabs and spawn points.</summary>
    private static void Load(int level, int platform, int controlType)
    {
        global.SINGLEPLAYER = true;
        global.WHOAMI = "tank0";
        global.PLATFORM = platform;
        PlayerPrefs.SetInt("CONTROLTYPE", controlType);
        Host.sceneBuilder = i =>
        {
            Make("global", typeof(global));
            GameObject menu = new GameObject("settings");
            menu.AddComponent<AudioSource>();
            menu.AddComponent<settingsGUI>();
            GameObject countdown = new GameObject("countdown");
            countdown.AddComponent<GUIText>();
            countdown.AddComponent<AudioSource>();
            countdown.AddComponent<HUD_coutdown>();
            GameObject orb = new GameObject("orb");
            orb.AddComponent<Renderer>();
            orb.AddComponent<Collider>().isTrigger = true;
            orb.AddComponent<NetworkView>();
            orb.AddComponent<orb_playscript>();
            orb.transform.position = new Vector3(0f, 0f, 60f);

            GameObject explosion = new GameObject("explosion", true);
            GameObject drone = new GameObject("drone", true);
            drone.AddComponent<Collider>();
            drone.AddComponent<badDrone>().explosion = explosion.transform;
            GameObject turret = new GameObject("turret", true);
            turret.AddComponent<Collider>();
            turret.AddComponent<AudioSource>();
            turret.AddComponent<TurretControl>().explosion = explosion.transform;

            GameObject trainer = new GameObject("training");
            training script = trainer.AddComponent<training>();
            script.texTrainingMessages = Enumerable.Range(0, 9).Select(n => new Texture("training" + n)).ToArray();
            script.dronePrefab = drone.transform;
            script.turretPrefab = turret.transform;
            for (int n = 0; n < 5; n++)
            {
                GameObject spawn = new GameObject(n < 4 ? "drone" + n + "spawn" : "droneTurretspawn");
                spawn.transform.parent = trainer.transform;
                spawn.transform.position = new Vector3(10f * n - 20f, 0f, 30f);
            }
        };
        Host.LoadLevel(level);
        global.PLAYERSPAWNED = true;
    }

    /// <summary>The training message drawn last frame, or null.</summary>
    private static string Message()
    {
        return GUI.drawn.Where(d => d.texture != null && d.texture.name.StartsWith("training")).Select(d => d.texture.name).LastOrDefault();
    }

    /// <summary>A click in the middle of the screen, and the frame after it.</summary>
    private static void Tap()
    {
        Input.click = middle;
        Host.Step();
        Host.Step();
    }

    private static bool Free()
    {
        return global.CANSTEER && global.CANFIRE && global.CANMOVEFWD && global.CANSTRAFE && global.HUD;
    }

    /// <summary>A player round that hits whatever is at the point next frame.</summary>
    private static void Shoot(Vector3 at)
    {
        GameObject round = new GameObject("round");
        round.tag = "standardRound";
        round.AddComponent<Collider>().size = new Vector3(0.2f, 0.2f, 0.2f);
        round.AddComponent<Rigidbody>();
        round.transform.position = at;
        Host.Step();
    }

    [Fact]
    public void TouchControlTypeZeroGetsTheTutorialOtherStartsTheLoneMessageAndOtherLevelsNone()
    {
        Load(5, 2, 0);
        Host.Step();
        Assert.Equal("training0", Message());
        Assert.Equal(1, global.NUMBEROFENEMIES);

        ResetGame();
        Load(5, 2, 1);
        Host.Step();
        Assert.Equal("training8", Message());

        ResetGame();
        Load(5, 1, 0);
        Host.Step();
        Assert.Equal("training8", Message());
        Assert.False(global.CANSTEER || global.CANFIRE || global.CANMOVEFWD || global.CANSTRAFE || global.HUD);
        Assert.Equal(0, global.NUMBEROFENEMIES);
        Tap();
        Assert.Equal("training8", Message());
        Host.RunFor(2f);
        Tap();
        Assert.Null(Message());
        Assert.True(Free());
        Assert.False(training.TRAININGINPROGRESS);

        ResetGame();
        Load(6, 2, 0);
        Host.Step();
        Assert.Null(Message());
        Assert.False(training.TRAININGINPROGRESS);
        Assert.True(Free());
    }

    [Fact]
    public void TheTutorialRunsFromSteeringToTheTurret()
    {
        Load(5, 2, 0);
        Host.Step();
        Assert.Equal(new Rect(0f, 0f, 800f, 480f), Drawn("training0"));
        Assert.False(global.CANSTEER || global.CANFIRE || global.CANMOVEFWD || global.CANSTRAFE || global.HUD);
        Tap();
        Assert.Equal("training0", Message());
        Host.RunFor(2f);
        Tap();
        Assert.Equal("training1", Message());
        Host.RunFor(2f);
        Tap();
        Assert.Null(Message());
        Assert.True(global.CANSTEER);
        Assert.False(global.CANFIRE);

        Host.RunFor(5f);
        Assert.Equal("training2", Message());
        Assert.False(global.CANSTEER);
        Host.RunFor(2f);
        Tap();
        Assert.True(global.CANSTEER && global.CANFIRE);
        Host.RunFor(5f);
        Assert.Equal("training3", Message());
        Host.RunFor(2f);
        Tap();
        Assert.Null(Message());
        Assert.Equal(new[] { -20f, -10f, 0f, 10f }, Host.FindAll<badDrone>().Select(d => d.transform.position.x).OrderBy(x => x));

        foreach (badDrone drone in Host.FindAll<badDrone>())
        {
            Assert.Null(Message());
            Shoot(drone.transform.position);
        }
        Host.Step();
        Assert.Empty(Host.FindAll<badDrone>());
        Assert.Equal("training4", Message());
        Host.RunFor(2f);
        Tap();
        Assert.True(global.CANMOVEFWD && global.CANFIRE && global.CANSTEER);
        Assert.False(global.CANSTRAFE);

        Host.RunFor(5f);
        Assert.Equal("training5", Message());
        Host.RunFor(2f);
        Tap();
        Assert.True(global.HUD);
        Host.RunFor(3f);
        Assert.Null(Message());
        GameObject tank = new GameObject("tank");
        tank.tag = "tank0";
        tank.AddComponent<CharacterController>();
        tank.transform.position = new Vector3(0f, 0f, 60f);
        Host.Step();
        Host.Step();
        Assert.Equal("training6", Message());
        Assert.Empty(Host.FindAll<TurretControl>());
        Host.RunFor(2f);
        Tap();
        Assert.True(Free());
        TurretControl turret = Host.FindAll<TurretControl>().Single();
        Assert.Equal(new Vector3(20f, 0f, 30f), turret.transform.position);

        Host.RunFor(3f);
        Assert.Null(Message());
        Shoot(turret.transform.position);
        Host.Step();
        Assert.Equal("training7", Message());
        Host.RunFor(2f);
        Tap();
        Assert.True(Free());
        Assert.False(training.TRAININGINPROGRESS);
    }

    [Fact]
    public void TheRoundClockWaitsForTheTrainingAndEscapeCannotPauseIt()
    {
        Load(5, 1, 0);
        Host.RunFor(3f);
        Assert.Equal(Time.time, global.ROUNDTIMER);
        Input.PressKey(KeyCode.Escape);
        Host.Step();
        Assert.Equal(0, settingsGUI.menuLevel);
        Assert.Equal(1f, Time.timeScale);

        Input.click = middle;
        Host.Step();
        float end = Time.time;
        Host.RunFor(0.5f);
        Assert.Equal(end, global.ROUNDTIMER);
        Assert.Equal("1:59", Host.FindAll<HUD_coutdown>()[0].guiText.text);
        Input.PressKey(KeyCode.Escape);
        Host.Step();
        Assert.Equal(1, settingsGUI.menuLevel);
    }
}
