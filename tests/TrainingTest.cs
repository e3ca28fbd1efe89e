/*
 * Plays the first-level training in a scene built by hand and checks how it opens the player's
 * controls. Load registers a scene builder that creates the round state, the settings menu, a
 * countdown, an orb, drone and turret prefabs, and the training object with nine message textures
 * and five spawn points. It then loads the level and marks the player spawned. Tests advance time,
 * click the screen centre and drop tagged bodies onto targets. They then read which training
 * texture was drawn last and which control flags on global are set.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TrainingTest : GameTest
{
    /// <summary>
    /// This is the centre of the 800 x 480 area that a message fills.
    /// </summary>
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
                // Spawns sit at x = 10n - 20 and z 30. That puts drone0spawn to drone3spawn at
                // -20, -10, 0 and 10, and droneTurretspawn at 20, where the turret is expected.
                spawn.transform.position = new Vector3(10f * n - 20f, 0f, 30f);
            }
        };
        Host.LoadLevel(level);
        // The flag is set after loading so the training can start on the first step. A test that
        // clears it sees no message.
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
        // The second step draws the frame that Message then reads.
        Host.Step();
    }

    /// <summary>A click once the message has been up for 2 s.</summary>
    private static void Next()
    {
        // Clicks count only after a message has been up for 2 s, so the wait comes before the
        // click.
        Host.RunFor(2f);
        Tap();
    }

    private static bool Free()
    {
        return global.CANSTEER && global.CANFIRE && global.CANMOVEFWD && global.CANSTRAFE && global.HUD;
    }

    /// <summary>A moving body that touches whatever is at the point next frame.</summary>
    private static void Hit(string tag, Vector3 at)
    {
        GameObject body = new GameObject(tag);
        body.tag = tag;
        // A small collider with a rigidbody makes this a moving body that overlaps its target on
        // the next step. The tag decides whether the hit counts.
        body.AddComponent<Collider>().size = new Vector3(0.2f, 0.2f, 0.2f);
        body.AddComponent<Rigidbody>();
        body.transform.position = at;
    }

    [Fact]
    public void TouchControlTypeZeroGetsTheTutorialOtherStartsTheLoneMessageAndOtherLevelsNone()
    {
        // Platform 2 with control type 0 starts the tutorial with one enemy. Control type 1, or
        // platform 1, shows only training8. On platform 1 that message locks every control and no
        // enemies are set until it is clicked after 2 s. Level 6 has no training at all.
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
        Next();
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
        Next();
        Assert.Equal("training1", Message());
        Next();
        Assert.Null(Message());
        Assert.True(global.CANSTEER);
        Assert.False(global.CANFIRE);

        // Each stage opens on a timer or an event. 5 s of steering brings training2, 5 s of firing
        // brings training3, and the four drones spawn only after that message is clicked.
        Host.RunFor(5f);
        Assert.Equal("training2", Message());
        Assert.False(global.CANSTEER);
        Next();
        Assert.True(global.CANSTEER && global.CANFIRE);
        Host.RunFor(5f);
        Assert.Equal("training3", Message());
        Next();
        Assert.Null(Message());
        Assert.Equal(new[] { -20f, -10f, 0f, 10f }, Host.FindAll<badDrone>().Select(d => d.transform.position.x).OrderBy(x => x));

        // No message may appear before the last drone is hit. The extra step after the loop draws
        // training4.
        foreach (badDrone drone in Host.FindAll<badDrone>())
        {
            Assert.Null(Message());
            Hit("standardRound", drone.transform.position);
            Host.Step();
        }
        Host.Step();
        Assert.Equal("training4", Message());
        Next();
        Assert.True(global.CANMOVEFWD && global.CANFIRE && global.CANSTEER);
        Assert.False(global.CANSTRAFE);

        Host.RunFor(5f);
        Assert.Equal("training5", Message());
        Next();
        Assert.True(global.HUD);
        Host.RunFor(3f);
        Assert.Null(Message());
        // A tank tagged tank0 on the orb at z 60 brings training6 two steps later. The turret
        // spawns only after that message is clicked.
        GameObject tank = new GameObject("tank");
        tank.tag = "tank0";
        tank.AddComponent<CharacterController>();
        tank.transform.position = new Vector3(0f, 0f, 60f);
        Host.Step();
        Host.Step();
        Assert.Equal("training6", Message());
        Assert.Empty(Host.FindAll<TurretControl>());
        Next();
        Assert.True(Free());
        TurretControl turret = Host.FindAll<TurretControl>().Single();
        Assert.Equal(new Vector3(20f, 0f, 30f), turret.transform.position);

        Host.RunFor(3f);
        Assert.Null(Message());
        Hit("standardRound", turret.transform.position);
        Host.Step();
        Host.Step();
        Assert.Equal("training7", Message());
        Assert.Equal(global.NUMBEROFENEMIES, global.KILLCOUNT);
        Next();
        Assert.True(Free());
        Assert.False(training.TRAININGINPROGRESS);
    }

    [Fact]
    public void AClickBeforeAMessageHasBeenUpTwoSecondsIsIgnored()
    {
        Load(5, 2, 0);
        Host.Step();
        // Taps made right after a message appears are ignored. training2 comes up during the 5 s
        // wait, so even the tap 1.5 s later has not reached 2 s of display.
        Tap();
        Assert.Equal("training0", Message());
        Next();
        Tap();
        Assert.Equal("training1", Message());
        Next();
        Host.RunFor(5f);
        Tap();
        Assert.Equal("training2", Message());
        Host.RunFor(1.5f);
        Tap();
        Assert.Equal("training2", Message());
    }

    [Fact]
    public void OnlyPlayerRoundsCountADroneAndEachOnlyOnce()
    {
        Load(5, 2, 0);
        Host.Step();
        Next();
        Next();
        Host.RunFor(5f);
        Next();
        Host.RunFor(5f);
        Next();
        badDrone[] drones = Host.FindAll<badDrone>().ToArray();
        // Two player rounds on one drone count it only once, while a tank body and an enemyRound
        // count nothing, which leaves three drones. The three hits that follow finish the set and
        // bring training4.
        Hit("standardRound", drones[0].transform.position);
        Hit("bouncerRound", drones[0].transform.position);
        Hit("tank0", drones[1].transform.position);
        Hit("enemyRound", drones[2].transform.position);
        Host.Step();
        Host.RunFor(3f);
        Assert.Equal(1, training.DRONES);
        Assert.Equal(3, Host.FindAll<badDrone>().Count);
        Assert.Null(Message());

        Hit("standardround2", drones[1].transform.position);
        Hit("bouncerRound", drones[2].transform.position);
        Hit("standardRound", drones[3].transform.position);
        Host.Step();
        Host.Step();
        Assert.Equal("training4", Message());
    }

    [Fact]
    public void MessagesWaitForTheSpawnAndHideUnderThePauseMenu()
    {
        Load(5, 2, 0);
        global.PLAYERSPAWNED = false;
        Host.Step();
        Assert.Null(Message());
        Assert.True(Free());

        global.PLAYERSPAWNED = true;
        Host.Step();
        Assert.Equal("training0", Message());
        // A click near the top-left corner opens the pause menu. The message hides and the
        // training level stays 0 until Escape closes the menu.
        Input.click = new Vector2(32f, 32f);
        Host.Step();
        Host.Run(200);
        Assert.Equal(1, settingsGUI.menuLevel);
        Assert.Null(Message());
        Assert.Equal(0, training.LEVEL);

        Input.PressKey(KeyCode.Escape);
        Host.Step();
        Assert.Equal("training0", Message());
    }

    [Fact]
    public void TheRoundClockWaitsForTheTrainingAndEscapeCannotPauseIt()
    {
        Load(5, 1, 0);
        Host.RunFor(3f);
        // While the lone message is up, the round timer follows Time.time and Escape cannot pause.
        // Once the message is clicked, ROUNDTIMER stays at that moment, and half a second later
        // the countdown reads 1:59.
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
