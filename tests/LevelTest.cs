/*
 * Builds a single-player level in code and drives it frame by frame to check the tank, pickups,
 * key, exit, coins, turrets and HUD. LevelScene's constructor makes the shared prefabs once per
 * test instance and registers Build as the host's scene builder. Each Host.LoadLevel above
 * LEVELSTART then lays out spawn points, the orb, the spawners, the HUD and any coins or turrets
 * listed in the coins and turrets arrays. Load runs two frames and returns the object tagged
 * tank0. The helpers feed axes, touches and buttons through Input, step Host, and assert on the
 * global flags, the drawn GUI, sent RPCs and played clips.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>A single-player level's objects as its scene holds them, loaded at index 6 (past LEVELSTART).</summary>
public abstract class LevelScene : GameTest
{
    /// <summary>
    /// The pickups array is built in this order, so its indices are fixed (0 rapidFire, 1 shield, 2
    /// mine, 5 bouncepickup, 6 turbo, 7 grenade, 8 plasma), and Build and Tank pick prefabs by
    /// index. Drop looks tags up here, so a tag not in the list gives index -1 and the array access
    /// throws.
    /// </summary>
    protected static readonly string[] PickupTags = { "rapidFire", "shield", "mine", "smartBomb", "slow", "bouncepickup", "turbo", "grenade", "plasma" };
    /// <summary>
    /// Body is Net plus a Rigidbody: the standard, bouncer and grenade rounds get one, while the
    /// rapid, plasma and mine prefabs do not.
    /// </summary>
    private static readonly Type[] Net = { typeof(NetworkView), typeof(AudioSource), typeof(Collider) }, Body = Net.Append(typeof(Rigidbody)).ToArray();
    /// <summary>
    /// Set in the constructor and shared by every level load within one test.
    /// </summary>
    protected readonly GameObject boom, exit;
    protected readonly Transform[] pickups, tanks;
    protected GameObject camera;
    protected Transform orb;
    /// <summary>
    /// Empty by default. A test must fill coins or turrets before Load, because Build reads them
    /// while the level loads.
    /// </summary>
    protected Vector3[] coins = new Vector3[0], turrets = new Vector3[0];

    /// <summary>Empty clip, texture and texture bar fields get placeholders named after the field; explosions get the blast.</summary>
    private Component Fill(Component script)
    {
        // Only public instance fields that are still null are filled, so values set earlier
        // survive. A Texture[] gets eleven textures named after the field plus 0 to 10. A
        // Transform is filled only when its name starts with explosion, and gets null while boom
        // is not yet made.
        foreach (FieldInfo f in script.GetType().GetFields().Where(f => !f.IsStatic && f.GetValue(script) == null))
            if (f.FieldType == typeof(AudioClip)) f.SetValue(script, new AudioClip(f.Name));
            else if (f.FieldType == typeof(Texture)) f.SetValue(script, new Texture(f.Name));
            else if (f.FieldType == typeof(Texture[])) f.SetValue(script, Enumerable.Range(0, 11).Select(i => new Texture(f.Name + i)).ToArray());
            else if (f.FieldType == typeof(Transform) && f.Name.StartsWith("explosion")) f.SetValue(script, boom?.transform);
        return script;
    }

    /// <summary>A prefab named and tagged as given, with the parts and the script.</summary>
    protected T P<T>(string name, params Type[] parts) where T : Component
    {
        // T is appended last, so the script is added after its parts.
        GameObject go = Prefab(name, parts.Append(typeof(T)).ToArray());
        // The tag equals the name, so objects can be found by it; for example, the pad's bonus is
        // picked out by the tag shield.
        go.tag = name;
        return (T)Fill(go.GetComponent<T>());
    }

    private Transform Child(Transform parent, string name, params Type[] parts)
    {
        GameObject go = new GameObject(name, true);
        go.transform.parent = parent;
        // Unlike Scene, every part added here goes through Fill.
        foreach (Type t in parts) Fill(go.AddComponent(t));
        return go.transform;
    }

    /// <summary>An object of the scene, its script's fields set before it wakes.</summary>
    protected T Scene<T>(string name, Vector3 at, Action<T> set, params Type[] parts) where T : Component, new()
    {
        // The object is created inactive so nothing on it wakes before the callback runs. The
        // extra parts are added before T and, unlike T, are not filled.
        GameObject go = new GameObject(name) { active = false };
        go.transform.position = at;
        foreach (Type t in parts) go.AddComponent(t);
        T script = (T)Fill(go.AddComponent<T>());
        // set may be null, as it is for the settings GUI and the soundtrack.
        set?.Invoke(script);
        // Activation comes last, so every field the callback set is already in place when the
        // object wakes.
        go.active = true;
        return script;
    }

    private Transform Tank(bool twin, Transform wreck)
    {
        // Each call builds its own tank prefab, tagged tank, with its own round prefabs.
        Tank_Playerscript s = P<Tank_Playerscript>("tank", typeof(NetworkView), typeof(AudioSource), typeof(CharacterController), typeof(Renderer));
        Transform tank = s.transform;
        tank.GetComponent<CharacterController>().size = new Vector3(2f, 2f, 2f);
        // The spawn points sit 1.5 ahead of the centre. The twin's second barrel point is 1.5 to
        // the right, and the fire test expects the second round there.
        Child(tank, "barrelSpawnPoint").localPosition = new Vector3(0f, 0.5f, 1.5f);
        if (twin) Child(tank, "barrelSpawnPoint2").localPosition = new Vector3(1.5f, 0.5f, 1.5f);
        Child(tank, "grenSpawnPoint").localPosition = new Vector3(0f, 1f, 1f);
        foreach (string part in new[] { "00shield", "grenMod", "barrel01" }) Child(tank, part, typeof(Renderer));
        s.bulletPrefab1 = P<standardRound>("standardRound", Body).transform;
        s.bulletPrefab2 = P<standardRound2>("rapidRound", Net).transform;
        // Four mine prefabs, minePrefab0 to minePrefab3; the hazard test uses the tags of the
        // first two.
        s.minePrefab = Enumerable.Range(0, 4).Select(i => P<mine>("minePrefab" + i, Net).transform).ToArray();
        s.bouncePrefab = P<bouncer>("bouncerRound", Body).transform;
        s.grenPrefab = P<standardRound3>("grenRound", Body).transform;
        s.plasmaPrefab = P<standardRoundPlasma>("plasmaRound", Net).transform;
        s.smartWave = Prefab("smartWave").transform;
        s.slowWave = Prefab("slowWave").transform;
        s.exitEffect = Prefab("exitEffect").transform;
        // Both tanks share the one wreck, and they take the mine pickup from pickups, so the
        // pickups must exist before Tank runs.
        s.explosion = wreck;
        s.minePickupPrefab = pickups[2];
        return tank;
    }

    protected LevelScene()
    {
        // boom is made first so every later Fill points explosion fields at it; its own Fill still
        // sees boom as null.
        TimedObjectDestroyer blast = P<TimedObjectDestroyer>("boom");
        blast.timeOut = 1f;
        boom = blast.gameObject;
        TankDestroyed wreck = P<TankDestroyed>("wreck");
        wreck.timeOut = 3f;
        // Each pickup prefab is tagged with its PickupTags name and gets a trigger collider, so
        // tanks overlap it rather than collide with it.
        pickups = PickupTags.Select(t => P<Pickup>(t, Net).transform).ToArray();
        foreach (Transform p in pickups) p.collider.isTrigger = true;
        Transform single = Tank(false, wreck.transform), twin = Tank(true, wreck.transform);
        // Indexed by tank type: types 0 to 2 get the single-barrel tank and types 3 and 4 the
        // twin. That is why the TANKTYPE 3 tests find barrelSpawnPoint2.
        tanks = new[] { single, single, single, twin, twin };
        exit = P<NetworkView>("exit0").gameObject;
        // The exit's trigger child is tagged with its own name, trigger0, and is 3 wide, 8 high
        // and 3 deep.
        Collider trigger = Child(exit.transform, "trigger0", typeof(Collider)).collider;
        trigger.tag = trigger.name;
        trigger.isTrigger = true;
        trigger.size = new Vector3(3f, 8f, 3f);
        // Each Host.LoadLevel now lays out the scene; after ResetGame a test sets this again.
        Host.sceneBuilder = Build;
    }

    protected void Build(int level)
    {
        // Levels up to LEVELSTART load with nothing in them; the tests load level 6.
        if (level <= global.LEVELSTART) return;
        Make("global", typeof(global));
        camera = Make("Main Camera", typeof(Camera), typeof(SmoothFollow));
        camera.tag = "MainCamera";
        Scene<settingsGUI>("SettingsGUI", Vector3.zero, null, typeof(AudioSource));
        for (int i = 0; i < 4; i++)
        {
            // Spawn i sits at x = 30i, y 1.7, and each exit spawn 10 further along x. So spawn0 is
            // at (0, 1.7, 0) and exit0spawn at (10, 0, 0), where the tests expect the tank and the
            // opened exit.
            new GameObject("spawn" + i) { tag = "spawn" + i }.transform.position = new Vector3(i * 30f, 1.7f, 0f);
            new GameObject("exit" + i + "spawn").transform.position = new Vector3(10f + i * 30f, 0f, 0f);
        }
        Scene<precache>("precache", Vector3.zero, p =>
        {
            p.cachePrefab = Prefab("cache").transform;
            // Only the blast and the first pickup are precached in single player; the precache
            // test expects exactly these two under cache.
            p.preCacheSP = new[] { boom.transform, pickups[0] };
            p.preCacheMP = new Transform[0];
        });
        Scene<Tank_Spawnscript>("TankSpawner", Vector3.zero, s => s.tankBank = tanks, typeof(NetworkView));
        // All four exit fields hold the same exit prefab.
        Scene<Exits>("Exits", Vector3.zero, e => e.exit0 = e.exit1 = e.exit2 = e.exit3 = exit.transform, typeof(NetworkView));
        // The key orb lies 20 ahead of spawn0 on z, so driving straight forward from the spawn
        // reaches it.
        orb = Scene<orb_playscript>("orb", new Vector3(0f, 1.7f, 20f), o => o.collider.isTrigger = true, typeof(Renderer), typeof(Collider), typeof(NetworkView)).transform;
        foreach (Vector3 at in coins) Scene<WarCoins>("coin", at, c => c.collider.isTrigger = true, typeof(AudioSource), typeof(Collider));
        // Every turret spawner gets a freshly made turret prefab.
        foreach (Vector3 at in turrets) Scene<turrets>("turrets", at, t => t.turretToSpawn = P<TurretControl>("turret", typeof(Collider), typeof(AudioSource)).transform);
        Scene<SinglePlayerPickups>("SinglePlayerPickups", Vector3.zero, s =>
        {
            // smartBomb (3) and slow (4) are not handed to this spawner.
            s.rapidFirePrefab = pickups[0]; s.shieldPickupPrefab = pickups[1]; s.minePickupPrefab = pickups[2];
            s.bouncerpickup = pickups[5]; s.turboPrefab = pickups[6]; s.grenadePrefab = pickups[7]; s.plasmaPickupPrefab = pickups[8];
        });
        Scene<soundtrack_ingame>("soundtrack", Vector3.zero, null, typeof(AudioSource));
        Transform hud = Prefab("HUDObject").transform;
        Type[] parts = { typeof(HUD_backplate), typeof(HUD_ammobar), typeof(HUD_currentweapon), typeof(HUD_enemybar), typeof(HUD_CoinRemain), typeof(HUD_Joypads), typeof(HUD_coutdown), typeof(HUD_warcoin), typeof(fpsguitext) };
        // The first six HUD scripts get a GUITexture and the last three a GUIText. Each child is
        // named after its script type, which is how lookups by name such as fpsguitext find it.
        for (int i = 0; i < parts.Length; i++) Child(hud, parts[i].Name, i < 6 ? typeof(GUITexture) : typeof(GUIText), typeof(AudioSource), parts[i]);
        // The weapon icon starts on the cannon texture.
        hud.Find("HUD_currentweapon").guiTexture.texture = new Texture("cannon");
        Scene<HUD>("HUD", Vector3.zero, h => h.HUDObject = hud);
        Scene<GameOverMan>("GameOverMan", Vector3.zero, null, typeof(NetworkView), typeof(AudioSource));
    }

    /// <summary>Loads the level and runs the frames until the tank is spawned.</summary>
    protected Transform Load(int level = 6)
    {
        Host.LoadLevel(level);
        // Two frames run before the lookup; the result is null if nothing is tagged tank0.
        Host.Run(2);
        return GameObject.FindWithTag("tank0")?.transform;
    }

    /// <summary>
    /// Passes within 0.001 units and prints both vectors on failure.
    /// </summary>
    protected static void Near(Vector3 expected, Vector3 actual) { Assert.True(Vector3.Distance(expected, actual) < 1E-3f, expected + " " + actual); }

    protected static Vector3 Moved(Transform tank, Action act)
    {
        Vector3 from = tank.position;
        act();
        // Returns the displacement over the action; for example, 9.5 units a second forward over
        // one second gives (0, 0, 9.5).
        return tank.position - from;
    }

    protected static void Axes(float vertical, float horizontal = 0f, float mouseX = 0f)
    {
        Input.SetAxis("Vertical", vertical);
        Input.SetAxis("Horizontal", horizontal);
        Input.SetAxis("Mouse X", mouseX);
    }

    /// <summary>
    /// One frame is run so the press is read.
    /// </summary>
    protected static void Fire() { Input.PressButton("Fire1"); Host.Step(); }

    /// <summary>Runs frames until the condition holds, for at most 20 s.</summary>
    protected static void Until(Func<bool> done)
    {
        // 1000 frames at the 0.02 s frame time make the 20 s limit. done is checked again
        // afterwards, so a timeout fails the test instead of passing quietly.
        for (int i = 0; i < 1000 && !done(); i++) Host.Step();
        Assert.True(done());
    }

    /// <summary>
    /// The copy is placed at the point with no rotation.
    /// </summary>
    protected Transform Drop(string tag, Vector3 at) { return (Transform)UnityEngine.Object.Instantiate(pickups[Array.IndexOf(PickupTags, tag)], at, Quaternion.identity); }

    protected Transform Take(Transform tank, string tag)
    {
        Transform pickup = Drop(tag, tank.position);
        // Dropping the pickup on the tank and running one frame lets the tank touch it. The pickup
        // is returned so the test can check whether it was taken.
        Host.Step();
        return pickup;
    }

    /// <summary>Waits out the spawn shield and drives forward into the key orb.</summary>
    protected static void TakeTheKey()
    {
        // 6.1 s outlasts the spawn shield; movement itself is frozen for only the first 3 s of it.
        Host.RunFor(6.1f);
        Axes(1f);
        Until(() => global.LOCALPLAYERKEY);
        Axes(0f);
    }

    /// <summary>With the key, drives back and strafes into the exit's trigger.</summary>
    protected static void DriveIntoTheExit(Transform tank)
    {
        // Backs up to z 0, the spawn line, then strafes right along x towards the exit at x 10
        // until the game ends.
        Axes(-1f);
        Until(() => tank.position.z <= 0f);
        Axes(0f, 1f);
        Until(() => global.GAMEOVERMAN);
        Axes(0f);
    }

    /// <summary>
    /// A bare Collider tagged as the hazard is placed where the tank is; trigger chooses between an
    /// overlap and a solid contact.
    /// </summary>
    protected void Hazard(string tag, bool trigger, Transform tank) { Scene<Collider>(tag, tank.position, c => { c.tag = tag; c.isTrigger = trigger; }); }

    /// <summary>
    /// True if any texture of that name was drawn last frame.
    /// </summary>
    protected static bool Has(string texture) { return GUI.drawn.Any(d => d.texture != null && d.texture.name == texture); }
}

public class LevelTest : LevelScene
{
    [Fact]
    public void TheSavedTankSpawnsAtSpawn0AndTheCameraFollows()
    {
        // Type 3 is the twin-barrel tank; CAMERA 12 sets the follow offset checked below.
        PlayerPrefs.SetInt("TANKTYPE", 3);
        PlayerPrefs.SetFloat("CAMERA", 12f);
        Transform tank = Load();
        Assert.Equal(new Vector3(0f, 1.7f, 0f), tank.position);
        Assert.NotNull(tank.Find("barrelSpawnPoint2"));
        // Loading starts a server, marks the player spawned and starts the round clock at the load
        // frame's time.
        Assert.True(Network.isServer && global.PLAYERSPAWNED && global.CURRENTLEVEL == 6 && global.ROUNDTIMER == Time.time);
        // The find-the-key message lasts about 3 s: it is shown at 2.9 s and gone at 3.1 s.
        Host.RunFor(2.9f);
        Assert.True(Shows("find the key!"));
        Host.RunFor(0.2f);
        Assert.False(Shows("find the key!"));
        Host.RunFor(3f);
        // In third person the camera stays 8 above and 12 behind the tank, matching the saved 12.
        Near(new Vector3(0f, 8f, -12f), camera.transform.position - tank.position);
        // In first person the camera sits 1 above the tank, pitched 10 degrees.
        global.FPS = true;
        Host.Step();
        Near(tank.position + Vector3.up, camera.transform.position);
        Assert.Equal(10f, camera.transform.eulerAngles.x, 3);
    }

    [Fact]
    public void AxesDriveAfterTheSpawnFreezeAndTrainingFlagsBlock()
    {
        PlayerPrefs.SetFloat("tankSpeed0", 3f);
        Transform tank = Load();
        Axes(1f, 0f, 1f);
        // The axes are ignored for the first 3 s after spawning.
        Assert.Equal(Vector3.zero, Moved(tank, () => Host.RunFor(2.9f)));
        Axes(1f);
        Host.RunFor(0.2f);
        // Type 0 with a saved speed upgrade of 3: 7 + 3 / 1.5 + 0.5 units a second.
        Near(new Vector3(0f, 0f, 9.5f), Moved(tank, () => Host.RunFor(1f)));
        Axes(1f, 1f);
        global.CANMOVEFWD = false;
        // With forward blocked only the strafe acts: 9.5 units a second × 0.02 s = 0.19 sideways.
        Near(new Vector3(0.19f, 0f, 0f), Moved(tank, Host.Step));
        global.CANMOVEFWD = global.CANSTEER = false;
        Axes(1f, 1f, 1f);
        // With steering blocked as well, nothing moves even with Mouse X held.
        Assert.Equal(Vector3.zero, Moved(tank, Host.Step));
        global.CANMOVEFWD = global.CANSTEER = true;
        global.CANSTRAFE = false;
        // With strafing blocked the frame moves 0.19 forward only. This is the first frame with
        // steering allowed and Mouse X at 1, and it turns the tank 3 degrees.
        Near(new Vector3(0f, 0f, 0.19f), Moved(tank, Host.Step));
        Assert.Equal(3f, tank.eulerAngles.y, 3);
        global.CANFIRE = false;
        Fire();
        // With firing blocked, the 100 rounds stay untouched.
        Assert.Equal(100, global.AMMO);
    }

    [Fact]
    public void TouchSwipesSteerATapFiresTiltDrivesAndThePadStrafes()
    {
        // Platform 2 reads touches and tilt. This acceleration is treated as level: the swipe
        // frames below move nothing with it.
        global.PLATFORM = 2;
        Vector3 level = new Vector3(-0.76f, 0f, -0.65f);
        Input.acceleration = level;
        Transform tank = Load();
        Host.RunFor(3.1f);
        Touch finger = new Touch { fingerId = 1, position = new Vector2(500f, 200f) };
        // A finger that begins, moves 30 pixels right and ends turns the tank 10 degrees. It also
        // fires one round, leaving 99.
        foreach (TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Moved, TouchPhase.Ended })
        {
            finger.phase = phase;
            Input.SetTouches(finger);
            Assert.Equal(Vector3.zero, Moved(tank, Host.Step));
            finger.position = new Vector2(530f, 200f);
        }
        Assert.Equal(10f, tank.eulerAngles.y, 3);
        Assert.Equal(99, global.AMMO);
        // Tilting from (-0.76, 0, -0.65) to (-0.6, 0, -0.8) drives the tank more than 4 units in a
        // second.
        Input.acceleration = new Vector3(-0.6f, 0f, -0.8f);
        Assert.True(Moved(tank, () => Host.RunFor(1f)).magnitude > 4f);
        global.CONTROLTYPE = 1;
        Input.acceleration = level;
        Host.RunFor(1f);
        // Half way from the left pad's centre to its edge: half speed sideways.
        Input.SetTouches(new Touch { fingerId = 2, position = new Vector2(117f, 100.8f), phase = TouchPhase.Began });
        // Base speed 7.5 (7 + 0 + 0.5, with no saved upgrade), at half deflection, over one 0.02 s
        // frame gives 0.075.
        Assert.Equal(7.5f * 0.5f * 0.02f, Moved(tank, Host.Step).magnitude, 3);
    }

    [Fact]
    public void Fire1FiresEachWeaponAtItsRateWhileAmmoLasts()
    {
        PlayerPrefs.SetInt("TANKTYPE", 3);
        Transform tank = Load();
        Host.RunFor(3.1f);
        Fire();
        // The second round of the twin's first shot leaves from barrelSpawnPoint2.
        Near(tank.Find("barrelSpawnPoint2").position, Host.FindAll<standardRound>()[1].transform.position);
        Fire();
        // Two presses take the ammo from 100 to 98.
        Assert.Equal(98, global.AMMO);
        // The smart bomb spawns its wave without spending ammo, and the weapon falls back to 0.
        Take(tank, "smartBomb");
        Fire();
        Assert.True(GameObject.Find("smartWave") && global.WEAPON == 0 && global.AMMO == 98);
        // Fifty shots 0.8 s apart run the cannon dry. The next frame shows the message, and the
        // last clip played is emptyChamber.
        for (int shot = 0; shot < 50; shot++)
        {
            Host.RunFor(0.8f);
            Fire();
        }
        Host.Step();
        Assert.True(Shows("out of ammo"));
        Assert.Equal("emptyChamber", tank.audio.played.Last().name);
        // Each entry holds the pickup tag, the round type, how many rounds of that type exist
        // after one press, and the ammo left after it.
        var weapons = new (string tag, Type round, int shots, int ammoLeft)[]
        {
            ("rapidFire", typeof(standardRound2), 2, 24), ("plasma", typeof(standardRoundPlasma), 2, 24),
            ("bouncepickup", typeof(bouncer), 2, 18), ("grenade", typeof(standardRound3), 1, 9), ("mine", typeof(mine), 1, 4)
        };
        foreach (var w in weapons)
        {
            Take(tank, w.tag);
            Host.RunFor(0.5f);
            Fire();
            Assert.Equal(w.shots, Host.FindAll<MonoBehaviour>().Count(c => c.GetType() == w.round));
            Assert.Equal(w.ammoLeft, global.AMMO);
        }
    }

    [Fact]
    public void PickupsGiveShieldSlowAndTurboAndExpireAfterGrowingAndSettling()
    {
        Transform tank = Load();
        // A mine is dropped far from the tank, 7 up. Within 2 s it grows to about 1.2 scale and
        // settles near y 2.5, and it lasts until between 44.9 s and 45.1 s of game time.
        Transform loose = Drop("mine", new Vector3(50f, 7f, 50f));
        Host.RunFor(2f);
        Assert.InRange(loose.localScale.x, 1.2f, 1.27f);
        Assert.InRange(loose.position.y, 2.44f, 2.5f);
        Host.RunFor(4.1f);
        // The shield holds for 10 s from the take: on at 9.9 s, off at 10.1 s.
        Take(tank, "shield");
        Host.RunFor(9.9f);
        Assert.True(global.SHIELD);
        Host.RunFor(0.2f);
        Assert.False(global.SHIELD);
        Take(tank, "slow");
        // Slow sends SlowMeDown over the network and spawns the slow wave.
        Assert.True(Network.sent.Last().name == "SlowMeDown" && GameObject.Find("slowWave"));
        Take(tank, "turbo");
        Axes(-1f);
        // Turbo multiplies the 7.5 base by 1.75, giving 13.125 units back in a second; 20 s after
        // the take the speed is 7.5 again.
        Near(new Vector3(0f, 0f, -7.5f * 1.75f), Moved(tank, () => Host.RunFor(1f)));
        Host.RunFor(19f);
        Near(new Vector3(0f, 0f, -7.5f), Moved(tank, () => Host.RunFor(1f)));
        // RunFor takes a duration, so subtracting Time.time runs on to the absolute time 44.9 s.
        Host.RunFor(44.9f - Time.time);
        Assert.True(loose != null);
        Host.RunFor(0.2f);
        Assert.True(loose == null);
    }

    [Fact]
    public void AnEnemyRoundKillsTheKeyHolderDropsTheKeyAndFailsTheMission()
    {
        Transform tank = Load();
        standardRoundEnemyPlasma shot = P<standardRoundEnemyPlasma>("enemyRound", typeof(NetworkView), typeof(AudioSource), typeof(Collider));
        TakeTheKey();
        Host.Step();
        // Holding the key opens the exit, which the kill removes again.
        Assert.NotNull(GameObject.FindWithTag("exit0"));
        Renderer[] parts = tank.GetComponentsInChildren(typeof(Renderer)).Cast<Renderer>().ToArray();
        Vector3 died = tank.position;
        // The round is placed 1.5 in front of the tank, facing back at it, so it hits within a few
        // frames.
        UnityEngine.Object.Instantiate(shot, died + new Vector3(0f, 0f, 1.5f), Quaternion.LookRotation(-Vector3.forward));
        Host.Run(3);
        // The tank is gone, the game is over with WINNER 5, its renderers are off, and the visible
        // key orb lies where the tank died.
        Assert.True(tank == null && global.GAMEOVERMAN && global.WINNER == 5);
        Assert.All(parts, r => Assert.False(r.enabled));
        Assert.Null(GameObject.FindWithTag("exit0"));
        Assert.Equal(died, orb.position);
        Assert.True(orb.renderer.enabled);
        // The failure screen shows 9.5 s later. 4.6 s after that, scene 4 loads with no war coins
        // saved.
        Host.RunFor(9.5f);
        Assert.True(Shows("You have Failed!") && Shows("TRY AGAIN!") && Has("cross"));
        Host.RunFor(4.6f);
        Assert.True(Application.loadedLevel == 4 && PlayerPrefs.GetInt("WARCOINS") == 0);
    }

    [Fact]
    public void BounceBotsFallsAndTheClockKillShieldedSpinnersAndMinesUnshielded()
    {
        // kills encodes the outcome: 2 ends the game on the first hit even under the spawn shield,
        // 1 only on a second hit after the shield is gone, and 0 never.
        var causes = new (Action<Transform> hit, int kills)[]
        {
            (t => Hazard("bounceBot", false, t), 2), (t => t.position = new Vector3(0f, -11f, 0f), 2), (t => Host.RunFor(global.ROUNDLENGTH), 2),
            (t => Hazard("spinnerKiller", false, t), 1), (t => Hazard("minePrefab1", true, t), 1), (t => Hazard("minePrefab0", true, t), 0)
        };
        foreach (var cause in causes)
        {
            // Each cause runs on a fresh game, and Build is registered again before loading.
            ResetGame();
            Host.sceneBuilder = Build;
            Transform tank = Load();
            cause.hit(tank);
            Host.Step();
            Assert.Equal(cause.kills == 2, global.GAMEOVERMAN);
            // 6.1 s outlasts the spawn shield before the second hit.
            Host.RunFor(6.1f);
            if (cause.kills == 2) continue;
            cause.hit(tank);
            Host.Step();
            Assert.Equal(cause.kills == 1, global.GAMEOVERMAN);
        }
    }

    [Fact]
    public void TheKeyOpensTheExitWhoseTriggerWinsAndLiftsTheTankOut()
    {
        Transform tank = Load();
        TakeTheKey();
        // Holding the key, a tank of type 0 leaves a pickup where it lies and hears the error sound.
        Transform plasma = Take(tank, "plasma");
        Assert.True(plasma && global.WEAPON == 0 && tank.audio.played.Last().name == "errorSound");
        Assert.True(Shows("get to your exit!"));
        // The opened exit stands at exit0spawn's x of 10.
        Near(new Vector3(10f, 4.7f, 0f), GameObject.FindWithTag("exit0").transform.position);
        DriveIntoTheExit(tank);
        Assert.Equal(0, global.WINNER);
        // The finish time is two 0.02 s frames before now.
        Assert.Equal(Time.time - 0.04f, global.FINISHINGTIME, 2);
        // The win goes out as WhoWon with player 0.
        Assert.Contains(Network.sent, r => r.name == "WhoWon" && (int)r.args[0] == 0);
        Host.RunFor(8f);
        // Over 8 s the exit lifts, shrinks and flashes the tank out. The tank is left flattened
        // with its script off, and the exit effect is spawned.
        Assert.Equal(new[] { "lift", "shrink", "flash" }, tank.audio.played.Select(c => c.name).TakeLast(3));
        Assert.True(tank.localScale.y <= 0.01f && !tank.GetComponent<Tank_Playerscript>().enabled && GameObject.Find("exitEffect"));
    }

    [Fact]
    public void ATypeOneTankTakesPickupsWhileHoldingTheKey()
    {
        PlayerPrefs.SetInt("TANKTYPE", 1);
        Transform tank = Load();
        TakeTheKey();
        Transform plasma = Take(tank, "plasma");
        Host.Step();
        // Unlike type 0, type 1 takes the plasma pickup while holding the key, and WEAPON becomes
        // 6.
        Assert.True(!plasma && global.WEAPON == 6);
    }

    [Fact]
    public void CoinsCountThemselvesAndShrinkAwayForAWarCoinUpTo9999()
    {
        // One short of 9999, so the two coins test the cap.
        PlayerPrefs.SetInt("WARCOINS", 9998);
        coins = new[] { new Vector3(0f, 1.7f, 8f), new Vector3(0f, 1.7f, 12f) };
        Load();
        // Coins are counted as the level loads.
        Assert.Equal(2, global.COINCOUNT);
        Transform first = Host.FindAll<WarCoins>()[0].transform;
        Host.RunFor(3.1f);
        Axes(1f);
        // The first coin starts shrinking when touched, but the war coin is added only about 0.3 s
        // later, once the coin is gone.
        Until(() => first.localScale.x < 1f);
        Assert.Equal(9998, global.WARCOINS);
        Host.RunFor(0.3f);
        Assert.True(first == null && global.WARCOINS == 9999);
        Host.RunFor(1f);
        // The second coin is collected without going past 9999, and both count as collected for
        // the level.
        Assert.True(Host.FindAll<WarCoins>().Count == 0 && global.WARCOINS == 9999 && global.COINLEVELCOLLECTED == 2);
    }

    [Fact]
    public void KillsDropABonusThePadSpawnsOneAfter15sAndTheTankOneIn7s()
    {
        // Two turrets lie in line ahead of spawn0 for the two shots.
        turrets = new[] { new Vector3(0f, 0f, 6f), new Vector3(0f, 0f, 12f) };
        Transform tank = Load();
        Transform lights = null;
        Scene<bonusEmmiter>("bonusEmmiter", new Vector3(0f, 0f, -10f), b =>
        {
            b.bonusToSpawn = pickups[1];
            // lights is reused for both children, so afterwards it holds bonusSpawnPoint; the line
            // after the callback finds lights again through the parent.
            foreach (string part in new[] { "lights", "bonusSpawnPoint" })
            {
                (lights = new GameObject(part).transform).parent = b.transform;
                lights.localPosition = Vector3.up;
            }
        });
        lights = lights.parent.Find("lights");
        // Counts how often the lights toggle over the next 50 frames, which is 1 s.
        Func<int> flashes = () => Enumerable.Range(0, 50).Count(i => { bool was = lights.gameObject.active; Host.Step(); return lights.gameObject.active != was; });
        Host.RunFor(3.1f);
        Fire();
        Host.RunFor(1f);
        Fire();
        // The kill bonus appears between 6.9 s and 7.1 s.
        Host.RunFor(6.9f - Time.time);
        Assert.Empty(Host.FindAll<Pickup>());
        Host.RunFor(0.2f);
        Assert.Single(Host.FindAll<Pickup>());
        // The lights toggle 8 times a second before the pad's bonus and 3 times once it appears at
        // 15 s. After it is taken they stay off.
        Assert.Equal(8, flashes());
        Host.RunFor(15.1f - Time.time);
        // The pad's bonus is the shield prefab, and it does not expire.
        Pickup bonus = Host.FindAll<Pickup>().Single(p => p.tag == "shield");
        Assert.True(bonus.doesNotExpire);
        Assert.Equal(3, flashes());
        // The pad lies 10 behind the spawn, so reversing drives over the bonus.
        Axes(-1f);
        Until(() => bonus == null);
        Host.Run(2);
        Assert.Equal(0, flashes());
        Assert.False(lights.gameObject.active);

        int before = Host.FindAll<Pickup>().Count;
        // Two SpawnAPickup RPCs in the same frame add only one pickup.
        tank.networkView.Receive("SpawnAPickup", new NetworkPlayer(), 3);
        tank.networkView.Receive("SpawnAPickup", new NetworkPlayer(), 3);
        Assert.Equal(before + 1, Host.FindAll<Pickup>().Count);
    }

    [Fact]
    public void PrecacheFpsBlastsWrecksAndTheSoundtrack()
    {
        turrets = new[] { new Vector3(0f, 0f, 6f) };
        // Loads directly, without Load's two frames, so the first frames can be checked.
        Host.LoadLevel(6);
        Transform cache = GameObject.Find("cache").transform;
        // The cache sits at (-25, 25, 25) and holds one copy of each preCacheSP prefab.
        Assert.Equal(new Vector3(-25f, 25f, 25f), cache.position);
        Assert.Equal(new[] { "boom", "rapidFire" }, Host.FindAll<Transform>().Where(t => t.parent == cache).Select(t => t.name));
        Host.Step();
        // On the first frame the level is precaching, with no tank yet and the loading screen
        // drawn. By the second frame the cache is gone.
        Assert.True(global.PRECACHING && !GameObject.FindWithTag("tank0") && Shows("prepare for battle") && Has("loadScreen"));
        Host.Step();
        Assert.True(!global.PRECACHING && cache == null);
        Host.RunFor(1.1f);
        // At the 0.02 s frame time the counter reads 50 frames a second.
        Assert.Equal("50.00", GameObject.Find("fpsguitext").GetComponent<GUIText>().text);
        Host.RunFor(2f);
        Fire();
        Host.RunFor(0.5f);
        // The shot kills the turret: two timed destroyers exist half a second later, and a second
        // after that both are gone.
        Assert.True(global.KILLCOUNT == 1 && Host.FindAll<TimedObjectDestroyer>().Count == 2);
        Host.RunFor(1f);
        Assert.Empty(Host.FindAll<TimedObjectDestroyer>());
        TakeTheKey();
        AudioSource music = GameObject.Find("soundtrack").GetComponent<AudioSource>();
        Host.RunFor(28.42f - Time.time);
        Host.frameTime = 0.1f; // one slow frame passes over the music's first 0.05 s slot
        Host.Step();
        Host.frameTime = 0.02f;
        // Even with that slot skipped, all three opening clips play.
        Assert.Equal(new[] { "sound1", "sound2", "sound3" }, music.played.Select(c => c.name));
        Host.RunFor(113.9f - Time.time);
        // sound4 is the latest clip by 113.9 s.
        Assert.Equal("sound4", music.played.Last().name);
        Host.RunFor(120.1f - Time.time);
        // By 120.1 s one tank wreck exists. It is gone 3 s later, and the music has faded out and
        // stopped.
        Assert.Single(Host.FindAll<TankDestroyed>());
        Host.RunFor(3f);
        Assert.Empty(Host.FindAll<TankDestroyed>());
        Assert.True(!music.isPlaying && music.volume < 0.02f);
    }
}
