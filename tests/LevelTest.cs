using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A single-player level's objects as its scene holds them, loaded at index 6 (past LEVELSTART).</summary>
public abstract class LevelScene : GameTest
{
    protected GameObject[] tankBank = new GameObject[5];
    protected GameObject camera, orb, exit0, boom, wreck;
    protected GameObject[] pickupPrefabs;
    protected Vector3[] coins = new Vector3[0], turrets = new Vector3[0];
    protected static readonly string[] PickupTags = { "rapidFire", "shield", "mine", "smartBomb", "slow", "bouncepickup", "turbo", "grenade", "plasma" };

    protected static GameObject P(string name, string tag, params Type[] parts)
    {
        GameObject go = Prefab(name, parts);
        go.tag = tag;
        return go;
    }

    /// <summary>A part of a prefab.</summary>
    protected static GameObject Child(GameObject parent, string name, Vector3 at, params Type[] parts)
    {
        GameObject go = new GameObject(name, true);
        go.transform.parent = parent.transform;
        go.transform.localPosition = at;
        foreach (Type t in parts) go.AddComponent(t);
        return go;
    }

    /// <summary>An object whose script fields are set before it wakes, as a scene's saved fields are.</summary>
    protected static T Scene<T>(string name, Vector3 at, Action<T> set, params Type[] parts) where T : Component, new()
    {
        GameObject go = new GameObject(name);
        go.active = false;
        go.transform.position = at;
        foreach (Type t in parts) go.AddComponent(t);
        T script = go.AddComponent<T>();
        set?.Invoke(script);
        go.active = true;
        return script;
    }

    protected static Texture[] Bar(string name) { return Enumerable.Range(0, 11).Select(i => new Texture(name + i)).ToArray(); }

    private static readonly Type[] Net = { typeof(NetworkView), typeof(AudioSource), typeof(Collider) };

    private static GameObject Round<T>(string name, string tag, Action<T> set, params Type[] more) where T : Component
    {
        GameObject go = P(name, tag, Net.Concat(more).Concat(new[] { typeof(T) }).ToArray());
        set(go.GetComponent<T>());
        return go;
    }

    private GameObject TankPrefab(bool twin)
    {
        GameObject tank = P("tank", "Untagged", typeof(NetworkView), typeof(AudioSource), typeof(CharacterController), typeof(Renderer), typeof(Tank_Playerscript));
        tank.GetComponent<CharacterController>().size = new Vector3(2f, 2f, 2f);
        Child(tank, "barrelSpawnPoint", new Vector3(0f, 0.5f, 1.5f));
        if (twin) Child(tank, "barrelSpawnPoint2", new Vector3(1.5f, 0.5f, 1.5f));
        Child(tank, "grenSpawnPoint", new Vector3(0f, 1f, 1f));
        foreach (string part in new[] { "00shield", "grenMod", "barrel01" }) Child(tank, part, Vector3.zero, typeof(Renderer));
        Tank_Playerscript s = tank.GetComponent<Tank_Playerscript>();
        s.bulletPrefab1 = Round<standardRound>("round", "standardRound", r => r.explosion2 = boom.transform, typeof(Rigidbody)).transform;
        s.bulletPrefab2 = Round<standardRound2>("rapidRound", "Untagged", r => r.explosion = boom.transform).transform;
        s.minePrefab = Enumerable.Range(0, 4).Select(i => Round<mine>("mine", "minePrefab" + i, m => m.explosionPrefab = boom.transform).transform).ToArray();
        foreach (GameObject m in s.minePrefab.Select(t => t.gameObject)) m.GetComponent<Collider>().isTrigger = true;
        s.bouncePrefab = Round<bouncer>("bounceRound", "bouncerRound", r => r.explosion = boom.transform, typeof(Rigidbody)).transform;
        s.grenPrefab = Round<standardRound3>("grenRound", "Untagged", r => { r.explosion = boom.transform; r.groundHit = new AudioClip[3]; }, typeof(Rigidbody)).transform;
        s.plasmaPrefab = Round<standardRoundPlasma>("plasmaRound", "Untagged", r => r.explosion = boom.transform).transform;
        s.smartWave = P("smartWave", "Untagged").transform;
        s.slowWave = P("slowWave", "Untagged").transform;
        s.exitEffect = P("exitEffect", "Untagged").transform;
        s.explosion = wreck.transform;
        s.errorSound = new AudioClip("error");
        s.emptyChamber = new AudioClip("empty");
        s.powerup01 = new AudioClip("powerup");
        s.lift = new AudioClip("lift");
        s.shrink = new AudioClip("shrink");
        s.flash = new AudioClip("flash");
        Transform[] p = pickupPrefabs.Select(g => g.transform).ToArray();
        s.rapidFirePrefab = p[0]; s.shieldPickupPrefab = p[1]; s.minePickupPrefab = p[2]; s.smartBombPrefab = p[3]; s.slowDownPrefab = p[4];
        s.bouncerpickup = p[5]; s.turboPrefab = p[6]; s.grenadePrefab = p[7]; s.plasmaPickup = p[8];
        return tank;
    }

    protected LevelScene()
    {
        boom = P("boom", "Untagged", typeof(TimedObjectDestroyer));
        boom.GetComponent<TimedObjectDestroyer>().timeOut = 1f;
        wreck = P("wreck", "Untagged", typeof(TankDestroyed));
        wreck.GetComponent<TankDestroyed>().timeOut = 3f;
        pickupPrefabs = PickupTags.Select(t => P(t, t, Net.Concat(new[] { typeof(Pickup) }).ToArray())).ToArray();
        foreach (GameObject p in pickupPrefabs) p.GetComponent<Collider>().isTrigger = true;
        GameObject single = TankPrefab(false), twin = TankPrefab(true);
        tankBank = new[] { single, single, single, twin, twin };
        exit0 = P("exit0", "exit0", typeof(NetworkView));
        Child(exit0, "trigger", Vector3.zero, typeof(Collider)).tag = "trigger0";
        exit0.transform.Find("trigger").GetComponent<Collider>().isTrigger = true;
        exit0.transform.Find("trigger").GetComponent<Collider>().size = new Vector3(3f, 8f, 3f);
        Host.sceneBuilder = Build;
    }

    /// <summary>What the level's scene holds.</summary>
    protected virtual void Build(int level)
    {
        if (level <= global.LEVELSTART) return;
        Make("global", typeof(global));
        camera = Make("Main Camera", typeof(Camera), typeof(SmoothFollow));
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0f, 10f, -10f);
        Scene<settingsGUI>("SettingsGUI", Vector3.zero, s => s.exitArena = new Texture("exitArena"), typeof(AudioSource));
        for (int i = 0; i < 4; i++)
        {
            GameObject spawn = new GameObject("spawn" + i);
            spawn.tag = "spawn" + i;
            spawn.transform.position = new Vector3(i * 30f, 1.7f, 0f);
            new GameObject("exit" + i + "spawn").transform.position = new Vector3(10f + i * 30f, 0f, 0f);
        }
        Scene<precache>("precache", Vector3.zero, p =>
        {
            p.cachePrefab = P("cache", "Untagged", typeof(Camera)).transform;
            p.preCacheSP = new[] { boom.transform, pickupPrefabs[0].transform };
            p.preCacheMP = new Transform[0];
        });
        Scene<Tank_Spawnscript>("TankSpawner", Vector3.zero, s => s.tankBank = tankBank.Select(t => t.transform).ToArray(), typeof(NetworkView));
        Scene<Exits>("Exits", Vector3.zero, e => e.exit0 = e.exit1 = e.exit2 = e.exit3 = exit0.transform, typeof(NetworkView));
        orb = Scene<orb_playscript>("orb", new Vector3(0f, 1.7f, 20f), null, typeof(Renderer), typeof(Collider), typeof(NetworkView)).gameObject;
        orb.GetComponent<Collider>().isTrigger = true;
        foreach (Vector3 at in coins) Coin(at);
        GameObject turret = P("turret", "badGuy", typeof(Collider), typeof(AudioSource), typeof(TurretControl));
        turret.GetComponent<TurretControl>().explosion = boom.transform;
        foreach (Vector3 at in turrets) Scene<turrets>("turrets", at, t => t.turretToSpawn = turret.transform);
        Scene<SinglePlayerPickups>("SinglePlayerPickups", Vector3.zero, s =>
        {
            Transform[] p = pickupPrefabs.Select(g => g.transform).ToArray();
            s.rapidFirePrefab = p[0]; s.shieldPickupPrefab = p[1]; s.minePickupPrefab = p[2]; s.bouncerpickup = p[5]; s.turboPrefab = p[6]; s.grenadePrefab = p[7]; s.plasmaPickupPrefab = p[8];
        });
        Scene<soundtrack_ingame>("soundtrack", Vector3.zero, m =>
        {
            m.sound1 = new AudioClip("layer1", 28f); m.sound2 = new AudioClip("layer2", 28f); m.sound3 = new AudioClip("layer3", 28f); m.sound4 = new AudioClip("layer4", 28f);
        }, typeof(AudioSource));
        Scene<HUD>("HUD", Vector3.zero, h => { h.HUDObject = HudPrefab().transform; h.loadScreen = new Texture("loadScreen"); });
        Scene<GameOverMan>("GameOverMan", Vector3.zero, g =>
        {
            g.tick = new Texture("tick"); g.cross = new Texture("cross"); g.warcoin = new Texture("warcoin");
            g.cupGold = new Texture("gold"); g.cupSilver = new Texture("silver"); g.cupBronze = new Texture("bronze");
        }, typeof(NetworkView), typeof(AudioSource));
    }

    private static GameObject HudPrefab()
    {
        GameObject hud = P("HUDObject", "Untagged");
        Child(hud, "backplate", Vector3.zero, typeof(GUITexture), typeof(HUD_backplate));
        Child(hud, "ammobar", Vector3.zero, typeof(GUITexture), typeof(HUD_ammobar)).GetComponent<HUD_ammobar>().ammobar = Bar("ammo");
        Child(hud, "countdown", Vector3.zero, typeof(GUIText), typeof(AudioSource), typeof(HUD_coutdown)).GetComponent<HUD_coutdown>().alarmSound = new AudioClip("alarm");
        HUD_currentweapon w = Child(hud, "weapon", Vector3.zero, typeof(GUITexture), typeof(HUD_currentweapon)).GetComponent<HUD_currentweapon>();
        string[] names = { "cannon", "rapidFire", "mine", "smartBomb", "bouncer", "grenade", "plasma" };
        Texture[] t = names.Select(n => new Texture(n)).ToArray();
        w.cannon = t[0]; w.rapidFire = t[1]; w.mine = t[2]; w.smartBomb = t[3]; w.bouncer = t[4]; w.grenade = t[5]; w.plasma = t[6];
        w.GetComponent<GUITexture>().texture = t[0];
        Child(hud, "enemybar", Vector3.zero, typeof(GUITexture), typeof(HUD_enemybar)).GetComponent<HUD_enemybar>().enemybar = Bar("enemy");
        Child(hud, "warcoin", Vector3.zero, typeof(GUIText), typeof(HUD_warcoin));
        Child(hud, "coins", Vector3.zero, typeof(GUITexture), typeof(HUD_CoinRemain)).GetComponent<HUD_CoinRemain>().coinbar = Bar("coins");
        Child(hud, "joypads", Vector3.zero, typeof(GUITexture), typeof(HUD_Joypads));
        Child(hud, "fps", Vector3.zero, typeof(GUIText), typeof(fpsguitext));
        return hud;
    }

    /// <summary>Loads the level and runs the frames until the tank is spawned.</summary>
    protected GameObject Load()
    {
        Host.LoadLevel(6);
        Host.Run(2);
        return GameObject.FindWithTag("tank0");
    }

    protected static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector3.Distance(expected, actual) < 1E-3f, "expected " + expected + ", was " + actual);
    }

    protected static void Fire()
    {
        Input.PressButton("Fire1");
        Host.Step();
    }

    /// <summary>A pickup made where the tank stands: the tank touches it in the next frame.</summary>
    protected GameObject Take(GameObject tank, string tag)
    {
        GameObject pickup = Drop(tag, tank.transform.position);
        Host.Step();
        return pickup;
    }

    protected GameObject Drop(string tag, Vector3 at)
    {
        return ((Transform)UnityEngine.Object.Instantiate(pickupPrefabs[Array.IndexOf(PickupTags, tag)].transform, at, Quaternion.identity)).gameObject;
    }

    /// <summary>Waits out the spawn shield and drives forward into the key orb.</summary>
    protected static void TakeTheKey(GameObject tank)
    {
        Host.RunFor(6.1f);
        Input.SetAxis("Vertical", 1f);
        while (!global.LOCALPLAYERKEY) Host.Step();
        Input.SetAxis("Vertical", 0f);
    }

    /// <summary>With the key, drives back and strafes into the exit's trigger.</summary>
    protected static void DriveIntoTheExit(GameObject tank)
    {
        Input.SetAxis("Vertical", -1f);
        while (tank.transform.position.z > 0f) Host.Step();
        Input.SetAxis("Vertical", 0f);
        Input.SetAxis("Horizontal", 1f);
        while (!global.GAMEOVERMAN) Host.Step();
        Input.SetAxis("Horizontal", 0f);
    }

    protected static void Hazard(string tag, bool trigger, GameObject tank)
    {
        GameObject hazard = Make(tag, typeof(Collider));
        hazard.tag = tag;
        hazard.GetComponent<Collider>().isTrigger = trigger;
        hazard.transform.position = tank.transform.position;
    }

    protected static int Count(Type script) { return Host.FindAll<MonoBehaviour>().Count(c => c.GetType() == script); }

    protected static GameObject Coin(Vector3 at)
    {
        GameObject coin = Make("coin", typeof(AudioSource), typeof(Collider), typeof(WarCoins));
        coin.GetComponent<Collider>().isTrigger = true;
        coin.transform.position = at;
        return coin;
    }
}

public class LevelTest : LevelScene
{
    [Fact]
    public void TheLevelSpawnsTheSavedTankAtSpawn0AndTheCameraFollowsIt()
    {
        PlayerPrefs.SetInt("TANKTYPE", 3);
        PlayerPrefs.SetFloat("CAMERA", 12f);
        GameObject tank = Load();
        Assert.Equal(new Vector3(0f, 1.7f, 0f), tank.transform.position);
        Assert.NotNull(tank.transform.Find("barrelSpawnPoint2"));
        Assert.True(Network.isServer);
        Assert.Equal(6, global.CURRENTLEVEL);
        Assert.True(global.PLAYERSPAWNED);
        Assert.Equal(Time.time, global.ROUNDTIMER);
        Assert.Equal(1, global.MESSAGE);
        Host.Step();
        Assert.True(Shows("find the key!"));
        Host.RunFor(6f);
        Vector3 behind = camera.transform.position - tank.transform.position;
        Assert.Equal(0f, behind.x, 2);
        Assert.Equal(-12f, behind.z, 1);
        Assert.Equal(8f, behind.y, 1);

        global.FPS = true;
        Host.Step();
        Assert.Equal(tank.transform.position + Vector3.up, camera.transform.position);
        Assert.Equal(10f, camera.transform.eulerAngles.x, 3);
    }

    [Fact]
    public void AxesDriveAndSteerAfterTheSpawnFreezeAndTrainingFlagsBlockEachPart()
    {
        PlayerPrefs.SetFloat("tankSpeed0", 3f);
        GameObject tank = Load();
        Input.SetAxis("Vertical", 1f);
        Input.SetAxis("Mouse X", 1f);
        Host.RunFor(2.9f);
        Assert.Equal(new Vector3(0f, 1.7f, 0f), tank.transform.position);
        Assert.Equal(0f, tank.transform.eulerAngles.y);
        Input.SetAxis("Mouse X", 0f);
        Host.RunFor(0.2f);
        Vector3 from = tank.transform.position;
        Host.RunFor(1f);
        // Type 0 with a saved speed upgrade of 3: 7 + 3 / 1.5 + 0.5 units a second.
        Near(new Vector3(0f, 0f, 9.5f), tank.transform.position - from);

        Input.SetAxis("Horizontal", 1f);
        global.CANMOVEFWD = false;
        from = tank.transform.position;
        Host.Step();
        Near(new Vector3(0.19f, 0f, 0f), tank.transform.position - from);
        global.CANSTRAFE = false;
        global.CANMOVEFWD = true;
        from = tank.transform.position;
        Host.Step();
        Near(new Vector3(0f, 0f, 0.19f), tank.transform.position - from);
        global.CANSTEER = false;
        Input.SetAxis("Mouse X", 1f);
        from = tank.transform.position;
        Host.Step();
        Assert.Equal(from, tank.transform.position);
        Assert.Equal(0f, tank.transform.eulerAngles.y);
        global.CANSTEER = true;
        Input.SetAxis("Vertical", 0f);
        Host.Step();
        Assert.Equal(3f, tank.transform.eulerAngles.y, 3);

        global.CANFIRE = false;
        Input.PressButton("Fire1");
        Host.Step();
        Assert.Equal(100, global.AMMO);
    }

    [Fact]
    public void TouchSwipesSteerATapFiresTheTiltDrivesAndTheLeftPadStrafes()
    {
        global.PLATFORM = 2;
        Input.acceleration = new Vector3(-0.76f, 0f, -0.65f);
        GameObject tank = Load();
        Host.RunFor(3.1f);
        Vector3 from = tank.transform.position;
        Input.SetTouches(new Touch { fingerId = 1, position = new Vector2(500f, 200f), phase = TouchPhase.Began });
        Host.Step();
        Input.SetTouches(new Touch { fingerId = 1, position = new Vector2(530f, 200f), phase = TouchPhase.Moved });
        Host.Step();
        Assert.Equal(10f, tank.transform.eulerAngles.y, 3);
        Input.SetTouches(new Touch { fingerId = 1, position = new Vector2(530f, 200f), phase = TouchPhase.Ended });
        Host.Step();
        Assert.Equal(99, global.AMMO);
        Assert.Equal(from, tank.transform.position);

        Input.acceleration = new Vector3(-0.6f, 0f, -0.8f);
        Host.RunFor(1f);
        Assert.True(Vector3.Distance(from, tank.transform.position) > 4f);

        global.CONTROLTYPE = 1;
        Input.acceleration = new Vector3(-0.76f, 0f, -0.65f);
        Host.RunFor(1f);
        from = tank.transform.position;
        // Half way from the left pad's centre to its edge: half speed sideways.
        Input.SetTouches(new Touch { fingerId = 2, position = new Vector2(117f, 100.8f), phase = TouchPhase.Began });
        Host.Step();
        Assert.Equal(7.5f * 0.5f * 0.02f, Vector3.Distance(from, tank.transform.position), 3);
    }

    [Fact]
    public void Fire1FiresEachWeaponFromItsBarrelsAtItsRateWhileAmmoLasts()
    {
        PlayerPrefs.SetInt("TANKTYPE", 3);
        GameObject tank = Load();
        Host.RunFor(3.1f);
        Fire();
        Assert.Equal(98, global.AMMO);
        Near(tank.transform.Find("barrelSpawnPoint").position, Host.FindAll<standardRound>()[0].transform.position);
        Near(tank.transform.Find("barrelSpawnPoint2").position, Host.FindAll<standardRound>()[1].transform.position);
        Fire();
        Assert.Equal(2, Count(typeof(standardRound)));
        Host.RunFor(0.8f);
        Fire();
        Assert.Equal(96, global.AMMO);

        Take(tank, "smartBomb");
        Assert.Equal(3, global.WEAPON);
        Fire();
        Assert.Single(Host.FindAll<Transform>(), t => t.name == "smartWave");
        Assert.Equal(0, global.WEAPON);
        Assert.Equal(96, global.AMMO);

        while (global.AMMO > 0)
        {
            Host.RunFor(0.8f);
            Fire();
        }
        Host.RunFor(0.8f);
        Fire();
        Assert.Equal("empty", tank.GetComponent<AudioSource>().played.Last().name);
        Host.Step();
        Assert.True(Shows("out of ammo"));

        var weapons = new (string tag, int weapon, Type round, int shots, int ammoLeft)[]
        {
            ("rapidFire", 1, typeof(standardRound2), 2, 24), ("plasma", 6, typeof(standardRoundPlasma), 2, 24),
            ("bouncepickup", 4, typeof(bouncer), 2, 18), ("grenade", 5, typeof(standardRound3), 1, 9), ("mine", 2, typeof(mine), 1, 4)
        };
        foreach (var w in weapons)
        {
            Take(tank, w.tag);
            Assert.Equal(w.weapon, global.WEAPON);
            Host.RunFor(0.5f);
            Fire();
            Assert.Equal(w.shots, Count(w.round));
            Assert.Equal(w.ammoLeft, global.AMMO);
        }
    }

    [Fact]
    public void PickupsGiveAShieldASlowWaveAndTurboAndAPickupGrowsSettlesAndExpires()
    {
        GameObject tank = Load();
        GameObject loose = Drop("mine", new Vector3(50f, 7f, 50f));
        Host.RunFor(1f);
        Assert.InRange(loose.transform.localScale.x, 1.2f, 1.27f);
        Assert.Equal(7f - 3f, loose.transform.position.y, 1);
        Host.RunFor(1f);
        Assert.InRange(loose.transform.position.y, 2.44f, 2.5f);

        Host.RunFor(4.1f);
        Assert.False(global.SHIELD);
        Take(tank, "shield");
        Host.RunFor(9.9f);
        Assert.True(global.SHIELD);
        Host.RunFor(0.2f);
        Assert.False(global.SHIELD);

        Take(tank, "slow");
        Assert.Contains(Network.sent, r => r.name == "SlowMeDown" && r.mode == RPCMode.Others);
        Assert.Single(Host.FindAll<Transform>(), t => t.name == "slowWave");
        Take(tank, "turbo");
        Input.SetAxis("Vertical", -1f);
        Vector3 from = tank.transform.position;
        Host.RunFor(1f);
        Near(new Vector3(0f, 0f, -7.5f * 1.75f), tank.transform.position - from);
        Input.SetAxis("Vertical", 0f);
        Host.RunFor(19f);
        Input.SetAxis("Vertical", -1f);
        from = tank.transform.position;
        Host.RunFor(1f);
        Near(new Vector3(0f, 0f, -7.5f), tank.transform.position - from);
        Host.RunFor(45f - Time.time - 0.1f);
        Assert.True(loose != null);
        Host.RunFor(0.2f);
        Assert.True(loose == null);
    }

    [Fact]
    public void WhileHoldingTheKeyOnlyTankType1TakesPickupsAndTheOthersHearTheErrorSound()
    {
        foreach (int type in new[] { 0, 1 })
        {
            ResetGame();
            Host.sceneBuilder = Build;
            PlayerPrefs.SetInt("TANKTYPE", type);
            GameObject tank = Load();
            Host.RunFor(6.1f);
            Input.SetAxis("Vertical", 1f);
            Host.RunFor(3f);
            Input.SetAxis("Vertical", 0f);
            Assert.True(global.LOCALPLAYERKEY);
            GameObject plasma = Take(tank, "plasma");
            Host.Step();
            Assert.Equal(type == 1, plasma == null);
            Assert.Equal(type == 1 ? 6 : 0, global.WEAPON);
            Assert.Equal(type == 1 ? "powerup" : "error", tank.GetComponent<AudioSource>().played.Last().name);
        }
    }

    [Fact]
    public void AnEnemyRoundDestroysTheUnshieldedTankAndFailsTheMission()
    {
        GameObject tank = Load();
        GameObject shot = P("enemyRound", "Untagged", typeof(NetworkView), typeof(AudioSource), typeof(Collider), typeof(standardRoundEnemyPlasma));
        shot.GetComponent<standardRoundEnemyPlasma>().explosion = boom.transform;
        Host.RunFor(6.1f);
        Renderer[] parts = tank.transform.GetComponentsInChildren(typeof(Renderer)).Cast<Renderer>().ToArray();
        UnityEngine.Object.Instantiate(shot, new Vector3(0f, 1.7f, 10f), Quaternion.LookRotation(-Vector3.forward));
        Host.RunFor(0.5f);
        Assert.True(tank == null);
        Assert.All(parts, r => Assert.False(r.enabled));
        Assert.Single(Host.FindAll<TankDestroyed>());
        Assert.True(global.GAMEOVERMAN);
        Assert.Equal(5, global.WINNER);
    }

    [Fact]
    public void BounceBotsFallsAndTheClockKillEvenShieldedSpinnersAndOtherMinesOnlyUnshieldedOwnMinesNever()
    {
        Action<GameObject> fall = t => t.transform.position = new Vector3(0f, -11f, 0f);
        var causes = new (Action<GameObject> hit, int kills)[]
        {
            (t => Hazard("bounceBot", false, t), 2), (fall, 2), (t => Host.RunFor(global.ROUNDLENGTH), 2),
            (t => Hazard("spinnerKiller", false, t), 1), (t => Hazard("minePrefab1", true, t), 1), (t => Hazard("minePrefab0", true, t), 0)
        };
        foreach (var cause in causes)
        {
            ResetGame();
            Host.sceneBuilder = Build;
            GameObject tank = Load();
            cause.hit(tank);
            Host.Step();
            Assert.Equal(cause.kills == 2, global.GAMEOVERMAN);
            if (cause.kills == 2) continue;
            Host.RunFor(6.1f);
            cause.hit(tank);
            Host.Step();
            Assert.Equal(cause.kills == 1, global.GAMEOVERMAN);
        }
    }

    [Fact]
    public void TheKeyOpensTheExitAndTouchingItsTriggerWinsAndLiftsTheTankOut()
    {
        GameObject tank = Load();
        TakeTheKey(tank);
        Assert.Equal(0, global.KEY);
        Host.Step();
        Assert.True(Shows("get to your exit!"));
        Near(new Vector3(10f, 4.7f, 0f), GameObject.FindWithTag("exit0").transform.position);

        DriveIntoTheExit(tank);
        Assert.Equal(0, global.WINNER);
        Assert.Equal(Time.time - 0.04f, global.FINISHINGTIME, 2);
        Assert.Contains(Network.sent, r => r.name == "WhoWon" && (int)r.args[0] == 0);
        Host.RunFor(8f);
        Assert.Equal(new[] { "lift", "shrink", "flash" }, tank.GetComponent<AudioSource>().played.Select(c => c?.name).Where(n => n == "lift" || n == "shrink" || n == "flash"));
        Assert.True(tank.transform.localScale.y <= 0.01f);
        Assert.False(tank.GetComponent<Tank_Playerscript>().enabled);
        Assert.Single(Host.FindAll<Transform>(), t => t.name == "exitEffect");
    }

    [Fact]
    public void LosingTheKeyClosesTheExitAndTheOrbStandsWhereTheHolderDied()
    {
        GameObject tank = Load();
        TakeTheKey(tank);
        Host.Step();
        Vector3 died = tank.transform.position;
        Hazard("bounceBot", false, tank);
        Host.Step();
        Host.Step();
        Assert.Equal(4, global.KEY);
        Assert.Null(GameObject.FindWithTag("exit0"));
        Assert.Equal(died, orb.transform.position);
        Assert.True(orb.GetComponent<Renderer>().enabled);
    }

    [Fact]
    public void EachCoinCountsItselfAndATouchingTankShrinksItAwayForAWarCoinUpTo9999()
    {
        PlayerPrefs.SetInt("WARCOINS", 9998);
        coins = new[] { new Vector3(0f, 1.7f, 8f), new Vector3(0f, 1.7f, 12f) };
        GameObject tank = Load();
        Assert.Equal(2, global.COINCOUNT);
        GameObject first = Host.FindAll<WarCoins>()[0].gameObject;
        Host.RunFor(3.1f);
        Input.SetAxis("Vertical", 1f);
        while (first.transform.localScale.x == 1f) Host.Step();
        Assert.Equal(9998, global.WARCOINS);
        Host.RunFor(0.3f);
        Assert.True(first == null);
        Assert.Equal(9999, global.WARCOINS);
        Host.RunFor(1f);
        Assert.Empty(Host.FindAll<WarCoins>());
        Assert.Equal(9999, global.WARCOINS);
        Assert.Equal(2, global.COINLEVELCOLLECTED);
    }

    [Fact]
    public void KillsDropABonusAndThePadSpawnsOneAfter15sAndTheTankSpawnsAtMostOneIn7s()
    {
        turrets = new[] { new Vector3(0f, 0f, 6f), new Vector3(0f, 0f, 12f) };
        GameObject tank = Load();
        GameObject pad = new GameObject("bonusEmmiter");
        pad.active = false;
        pad.transform.position = new Vector3(0f, 0f, -10f);
        foreach (string part in new[] { "lights", "groundlightGreen", "bonusSpawnPoint" })
        {
            GameObject child = new GameObject(part);
            child.transform.parent = pad.transform;
            child.transform.localPosition = new Vector3(0f, 1.5f, 0f);
        }
        pad.AddComponent<bonusEmmiter>().bonusToSpawn = pickupPrefabs[1].transform;
        pad.active = true;
        GameObject lights = pad.transform.Find("lights").gameObject;
        Func<int> flashes = () => Enumerable.Range(0, 50).Count(i => { bool was = lights.active; Host.Step(); return lights.active != was; });

        Host.RunFor(3.1f);
        Fire();
        Host.RunFor(1f);
        Fire();
        Host.RunFor(6.9f - Time.time);
        Assert.Equal(2, global.KILLCOUNT);
        Assert.Empty(Host.FindAll<Pickup>());
        Host.RunFor(0.2f);
        Assert.Single(Host.FindAll<Pickup>());
        Assert.Equal(8, flashes());
        Host.RunFor(15.1f - Time.time);
        Pickup bonus = Host.FindAll<Pickup>().Single(p => p.tag == "shield");
        Assert.True(bonus.doesNotExpire);
        Assert.Equal(3, flashes());
        Input.SetAxis("Vertical", -1f);
        while (bonus != null) Host.Step();
        Input.SetAxis("Vertical", 0f);
        Host.Run(2);
        Assert.Equal(0, flashes());
        Assert.False(lights.active);

        NetworkView view = tank.GetComponent<NetworkView>();
        Func<int> fresh = () => Host.FindAll<Pickup>().Count(p => p.transform.position.y > tank.transform.position.y + 6.9f);
        view.Receive("SpawnAPickup", new NetworkPlayer(), 3);
        view.Receive("SpawnAPickup", new NetworkPlayer(), 3);
        Assert.Equal(1, fresh());
        Host.RunFor(6.9f);
        view.Receive("SpawnAPickup", new NetworkPlayer(), 3);
        Assert.Equal(0, fresh());
        Host.RunFor(0.2f);
        view.Receive("SpawnAPickup", new NetworkPlayer(), 3);
        Assert.Equal(1, fresh());
    }

    [Fact]
    public void ThePrecacheHoldsTheSpawnAFrameTheFpsReadoutCountsBlastsAndWrecksGoAndTheSoundtrackLayersAndFades()
    {
        turrets = new[] { new Vector3(0f, 0f, 6f) };
        Host.LoadLevel(6);
        Transform cache = GameObject.Find("cache").transform;
        Assert.Equal(new Vector3(-25f, 25f, 25f), cache.position);
        Assert.Equal(new[] { "boom", "rapidFire" }, cache.Cast<Transform>().Select(t => t.name));
        Host.Step();
        Assert.True(global.PRECACHING);
        Assert.Null(GameObject.FindWithTag("tank0"));
        Host.Step();
        Assert.False(global.PRECACHING);
        Assert.True(cache == null);
        GameObject tank = GameObject.FindWithTag("tank0");
        Host.RunFor(1.1f);
        Assert.Equal("50.00", GameObject.Find("fps").GetComponent<GUIText>().text);

        Host.RunFor(2f);
        Fire();
        Host.RunFor(0.5f);
        Assert.Equal(1, global.KILLCOUNT);
        Assert.NotEmpty(Host.FindAll<TimedObjectDestroyer>());
        Host.RunFor(1f);
        Assert.Empty(Host.FindAll<TimedObjectDestroyer>());
        TakeTheKey(tank);
        AudioSource music = GameObject.Find("soundtrack").GetComponent<AudioSource>();
        Host.RunFor(28.5f - Time.time);
        Assert.Equal(new[] { "layer1", "layer2", "layer3" }, music.played.Select(c => c.name));
        Host.RunFor(113.9f - Time.time);
        Assert.Equal("layer4", music.played.Last().name);
        Host.RunFor(120.1f - Time.time);
        Assert.True(global.GAMEOVERMAN);
        Assert.Single(Host.FindAll<TankDestroyed>());
        Host.RunFor(3f);
        Assert.Empty(Host.FindAll<TankDestroyed>());
        Assert.False(music.isPlaying);
        Assert.True(music.volume < 0.02f);
    }
}
