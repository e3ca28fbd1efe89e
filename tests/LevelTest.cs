using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>A single-player level's objects as its scene holds them, loaded at index 6 (past LEVELSTART).</summary>
public abstract class LevelScene : GameTest
{
    protected static readonly string[] PickupTags = { "rapidFire", "shield", "mine", "smartBomb", "slow", "bouncepickup", "turbo", "grenade", "plasma" };
    private static readonly Type[] Net = { typeof(NetworkView), typeof(AudioSource), typeof(Collider) }, Body = Net.Append(typeof(Rigidbody)).ToArray();
    protected readonly GameObject boom, exit;
    protected readonly Transform[] pickups, tanks;
    protected GameObject camera, orb;
    protected Vector3[] coins = new Vector3[0], turrets = new Vector3[0];

    /// <summary>Empty clip, texture and texture bar fields get placeholders named after the field; explosions get the blast.</summary>
    private Component Fill(Component script)
    {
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
        GameObject go = Prefab(name, parts.Append(typeof(T)).ToArray());
        go.tag = name;
        return (T)Fill(go.GetComponent<T>());
    }

    private GameObject Child(GameObject parent, string name, params Type[] parts)
    {
        GameObject go = new GameObject(name, true);
        go.transform.parent = parent.transform;
        foreach (Type t in parts) Fill(go.AddComponent(t));
        return go;
    }

    /// <summary>An object of the scene, its script's fields set before it wakes.</summary>
    protected T Scene<T>(string name, Vector3 at, Action<T> set, params Type[] parts) where T : Component, new()
    {
        GameObject go = new GameObject(name) { active = false };
        go.transform.position = at;
        foreach (Type t in parts) go.AddComponent(t);
        T script = (T)Fill(go.AddComponent<T>());
        set?.Invoke(script);
        go.active = true;
        return script;
    }

    private Transform Tank(bool twin, Transform wreck)
    {
        Tank_Playerscript s = P<Tank_Playerscript>("tank", typeof(NetworkView), typeof(AudioSource), typeof(CharacterController), typeof(Renderer));
        GameObject tank = s.gameObject;
        tank.GetComponent<CharacterController>().size = new Vector3(2f, 2f, 2f);
        Child(tank, "barrelSpawnPoint").transform.localPosition = new Vector3(0f, 0.5f, 1.5f);
        if (twin) Child(tank, "barrelSpawnPoint2").transform.localPosition = new Vector3(1.5f, 0.5f, 1.5f);
        Child(tank, "grenSpawnPoint").transform.localPosition = new Vector3(0f, 1f, 1f);
        foreach (string part in new[] { "00shield", "grenMod", "barrel01" }) Child(tank, part, typeof(Renderer));
        s.bulletPrefab1 = P<standardRound>("standardRound", Body).transform;
        s.bulletPrefab2 = P<standardRound2>("rapidRound", Net).transform;
        s.minePrefab = Enumerable.Range(0, 4).Select(i => P<mine>("minePrefab" + i, Net).transform).ToArray();
        s.bouncePrefab = P<bouncer>("bouncerRound", Body).transform;
        s.grenPrefab = P<standardRound3>("grenRound", Body).transform;
        s.plasmaPrefab = P<standardRoundPlasma>("plasmaRound", Net).transform;
        s.smartWave = Prefab("smartWave").transform;
        s.slowWave = Prefab("slowWave").transform;
        s.exitEffect = Prefab("exitEffect").transform;
        s.explosion = wreck;
        s.minePickupPrefab = pickups[2];
        return tank.transform;
    }

    protected LevelScene()
    {
        boom = P<TimedObjectDestroyer>("boom").gameObject;
        boom.GetComponent<TimedObjectDestroyer>().timeOut = 1f;
        TankDestroyed wreck = P<TankDestroyed>("wreck");
        wreck.timeOut = 3f;
        pickups = PickupTags.Select(t => P<Pickup>(t, Net).transform).ToArray();
        foreach (Transform p in pickups) p.collider.isTrigger = true;
        Transform single = Tank(false, wreck.transform), twin = Tank(true, wreck.transform);
        tanks = new[] { single, single, single, twin, twin };
        exit = Prefab("exit0", typeof(NetworkView));
        exit.tag = "exit0";
        Collider trigger = Child(exit, "trigger", typeof(Collider)).GetComponent<Collider>();
        trigger.tag = "trigger0";
        trigger.isTrigger = true;
        trigger.size = new Vector3(3f, 8f, 3f);
        Host.sceneBuilder = Build;
    }

    /// <summary>What the level's scene holds.</summary>
    protected void Build(int level)
    {
        if (level <= global.LEVELSTART) return;
        Make("global", typeof(global));
        camera = Make("Main Camera", typeof(Camera), typeof(SmoothFollow));
        camera.tag = "MainCamera";
        Scene<settingsGUI>("SettingsGUI", Vector3.zero, null, typeof(AudioSource));
        for (int i = 0; i < 4; i++)
        {
            new GameObject("spawn" + i) { tag = "spawn" + i }.transform.position = new Vector3(i * 30f, 1.7f, 0f);
            new GameObject("exit" + i + "spawn").transform.position = new Vector3(10f + i * 30f, 0f, 0f);
        }
        Scene<precache>("precache", Vector3.zero, p =>
        {
            p.cachePrefab = Prefab("cache").transform;
            p.preCacheSP = new[] { boom.transform, pickups[0] };
            p.preCacheMP = new Transform[0];
        });
        Scene<Tank_Spawnscript>("TankSpawner", Vector3.zero, s => s.tankBank = tanks, typeof(NetworkView));
        Scene<Exits>("Exits", Vector3.zero, e => e.exit0 = e.exit1 = e.exit2 = e.exit3 = exit.transform, typeof(NetworkView));
        orb = Scene<orb_playscript>("orb", new Vector3(0f, 1.7f, 20f), o => o.collider.isTrigger = true, typeof(Renderer), typeof(Collider), typeof(NetworkView)).gameObject;
        foreach (Vector3 at in coins) Scene<WarCoins>("coin", at, c => c.collider.isTrigger = true, typeof(AudioSource), typeof(Collider));
        foreach (Vector3 at in turrets) Scene<turrets>("turrets", at, t => t.turretToSpawn = P<TurretControl>("turret", typeof(Collider), typeof(AudioSource)).transform);
        Scene<SinglePlayerPickups>("SinglePlayerPickups", Vector3.zero, s =>
        {
            s.rapidFirePrefab = pickups[0]; s.shieldPickupPrefab = pickups[1]; s.minePickupPrefab = pickups[2]; s.bouncerpickup = pickups[5];
            s.turboPrefab = pickups[6]; s.grenadePrefab = pickups[7]; s.plasmaPickupPrefab = pickups[8];
        });
        Scene<soundtrack_ingame>("soundtrack", Vector3.zero, null, typeof(AudioSource));
        GameObject hud = Prefab("HUDObject");
        Type[] parts = { typeof(HUD_backplate), typeof(HUD_ammobar), typeof(HUD_currentweapon), typeof(HUD_enemybar), typeof(HUD_CoinRemain), typeof(HUD_Joypads), typeof(HUD_coutdown), typeof(HUD_warcoin), typeof(fpsguitext) };
        for (int i = 0; i < parts.Length; i++) Child(hud, parts[i].Name, i < 6 ? typeof(GUITexture) : typeof(GUIText), typeof(AudioSource), parts[i]);
        hud.transform.Find("HUD_currentweapon").GetComponent<GUITexture>().texture = new Texture("cannon");
        Scene<HUD>("HUD", Vector3.zero, h => h.HUDObject = hud.transform);
        Scene<GameOverMan>("GameOverMan", Vector3.zero, null, typeof(NetworkView), typeof(AudioSource));
    }

    /// <summary>Loads the level and runs the frames until the tank is spawned.</summary>
    protected GameObject Load(int level = 6)
    {
        Host.LoadLevel(level);
        Host.Run(2);
        return GameObject.FindWithTag("tank0");
    }

    protected static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector3.Distance(expected, actual) < 1E-3f, "expected " + expected + ", was " + actual);
    }

    /// <summary>How far the tank moved while the action ran.</summary>
    protected static Vector3 Moved(GameObject tank, Action act)
    {
        Vector3 from = tank.transform.position;
        act();
        return tank.transform.position - from;
    }

    protected static void Axes(float vertical, float horizontal = 0f, float mouseX = 0f)
    {
        Input.SetAxis("Vertical", vertical);
        Input.SetAxis("Horizontal", horizontal);
        Input.SetAxis("Mouse X", mouseX);
    }

    protected static void Fire()
    {
        Input.PressButton("Fire1");
        Host.Step();
    }

    protected GameObject Drop(string tag, Vector3 at)
    {
        return ((Transform)UnityEngine.Object.Instantiate(pickups[Array.IndexOf(PickupTags, tag)], at, Quaternion.identity)).gameObject;
    }

    /// <summary>A pickup made where the tank stands, which it touches in the next frame.</summary>
    protected GameObject Take(GameObject tank, string tag)
    {
        GameObject pickup = Drop(tag, tank.transform.position);
        Host.Step();
        return pickup;
    }

    /// <summary>Waits out the spawn shield and drives forward into the key orb.</summary>
    protected static void TakeTheKey()
    {
        Host.RunFor(6.1f);
        Axes(1f);
        while (!global.LOCALPLAYERKEY) Host.Step();
        Axes(0f);
    }

    /// <summary>With the key, drives back and strafes into the exit's trigger.</summary>
    protected static void DriveIntoTheExit(GameObject tank)
    {
        Axes(-1f);
        while (tank.transform.position.z > 0f) Host.Step();
        Axes(0f, 1f);
        while (!global.GAMEOVERMAN) Host.Step();
        Axes(0f);
    }

    protected static void Hazard(string tag, bool trigger, GameObject tank)
    {
        GameObject hazard = Make(tag, typeof(Collider));
        hazard.tag = tag;
        hazard.GetComponent<Collider>().isTrigger = trigger;
        hazard.transform.position = tank.transform.position;
    }

    protected static bool Has(string texture) { return GUI.drawn.Any(d => d.texture != null && d.texture.name == texture); }
}

public class LevelTest : LevelScene
{
    private static int Count(Type script) { return Host.FindAll<MonoBehaviour>().Count(c => c.GetType() == script); }

    [Fact]
    public void TheLevelSpawnsTheSavedTankAtSpawn0AndTheCameraFollowsIt()
    {
        PlayerPrefs.SetInt("TANKTYPE", 3);
        PlayerPrefs.SetFloat("CAMERA", 12f);
        GameObject tank = Load();
        Assert.Equal(new Vector3(0f, 1.7f, 0f), tank.transform.position);
        Assert.NotNull(tank.transform.Find("barrelSpawnPoint2"));
        Assert.True(Network.isServer && global.PLAYERSPAWNED);
        Assert.Equal(6, global.CURRENTLEVEL);
        Assert.Equal(Time.time, global.ROUNDTIMER);
        Host.Step();
        Assert.True(Shows("find the key!"));
        Host.RunFor(6f);
        Near(new Vector3(0f, 8f, -12f), camera.transform.position - tank.transform.position);

        global.FPS = true;
        Host.Step();
        Near(tank.transform.position + Vector3.up, camera.transform.position);
        Assert.Equal(10f, camera.transform.eulerAngles.x, 3);
    }

    [Fact]
    public void AxesDriveAndSteerAfterTheSpawnFreezeAndTrainingFlagsBlockEachPart()
    {
        PlayerPrefs.SetFloat("tankSpeed0", 3f);
        GameObject tank = Load();
        Axes(1f, 0f, 1f);
        Assert.Equal(Vector3.zero, Moved(tank, () => Host.RunFor(2.9f)));
        Assert.Equal(0f, tank.transform.eulerAngles.y);
        Axes(1f);
        Host.RunFor(0.2f);
        // Type 0 with a saved speed upgrade of 3: 7 + 3 / 1.5 + 0.5 units a second.
        Near(new Vector3(0f, 0f, 9.5f), Moved(tank, () => Host.RunFor(1f)));
        Axes(1f, 1f);
        global.CANMOVEFWD = false;
        Near(new Vector3(0.19f, 0f, 0f), Moved(tank, Host.Step));
        global.CANMOVEFWD = true;
        global.CANSTRAFE = false;
        Near(new Vector3(0f, 0f, 0.19f), Moved(tank, Host.Step));
        global.CANSTEER = false;
        Axes(1f, 1f, 1f);
        Assert.Equal(Vector3.zero, Moved(tank, Host.Step));
        Assert.Equal(0f, tank.transform.eulerAngles.y);
        global.CANSTEER = true;
        Axes(0f, 0f, 1f);
        Host.Step();
        Assert.Equal(3f, tank.transform.eulerAngles.y, 3);
        global.CANFIRE = false;
        Fire();
        Assert.Equal(100, global.AMMO);
    }

    [Fact]
    public void TouchSwipesSteerATapFiresTheTiltDrivesAndTheLeftPadStrafes()
    {
        global.PLATFORM = 2;
        Vector3 level = new Vector3(-0.76f, 0f, -0.65f);
        Input.acceleration = level;
        GameObject tank = Load();
        Host.RunFor(3.1f);
        Touch finger = new Touch { fingerId = 1, position = new Vector2(500f, 200f), phase = TouchPhase.Began };
        Assert.Equal(Vector3.zero, Moved(tank, () =>
        {
            foreach (TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Moved, TouchPhase.Ended })
            {
                finger.phase = phase;
                Input.SetTouches(finger);
                Host.Step();
                finger.position = new Vector2(530f, 200f);
            }
        }));
        Assert.Equal(10f, tank.transform.eulerAngles.y, 3);
        Assert.Equal(99, global.AMMO);
        Input.acceleration = new Vector3(-0.6f, 0f, -0.8f);
        Assert.True(Moved(tank, () => Host.RunFor(1f)).magnitude > 4f);

        global.CONTROLTYPE = 1;
        Input.acceleration = level;
        Host.RunFor(1f);
        // Half way from the left pad's centre to its edge: half speed sideways.
        Input.SetTouches(new Touch { fingerId = 2, position = new Vector2(117f, 100.8f), phase = TouchPhase.Began });
        Assert.Equal(7.5f * 0.5f * 0.02f, Moved(tank, Host.Step).magnitude, 3);
    }

    [Fact]
    public void Fire1FiresEachWeaponFromItsBarrelsAtItsRateWhileAmmoLasts()
    {
        PlayerPrefs.SetInt("TANKTYPE", 3);
        GameObject tank = Load();
        Host.RunFor(3.1f);
        Fire();
        Near(tank.transform.Find("barrelSpawnPoint2").position, Host.FindAll<standardRound>()[1].transform.position);
        Fire();
        Assert.Equal(98, global.AMMO);
        Take(tank, "smartBomb");
        Fire();
        Assert.Single(Host.FindAll<Transform>(), t => t.name == "smartWave");
        Assert.Equal(98, global.AMMO);
        while (global.AMMO > 0)
        {
            Host.RunFor(0.8f);
            Fire();
        }
        Host.RunFor(0.8f);
        Fire();
        Assert.Equal("emptyChamber", tank.GetComponent<AudioSource>().played.Last().name);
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
        Host.RunFor(1f);
        Assert.InRange(loose.transform.position.y, 2.44f, 2.5f);

        Host.RunFor(4.1f);
        Take(tank, "shield");
        Host.RunFor(9.9f);
        Assert.True(global.SHIELD);
        Host.RunFor(0.2f);
        Assert.False(global.SHIELD);
        Take(tank, "slow");
        Assert.Contains(Network.sent, r => r.name == "SlowMeDown" && r.mode == RPCMode.Others);
        Assert.Single(Host.FindAll<Transform>(), t => t.name == "slowWave");
        Take(tank, "turbo");
        Axes(-1f);
        Near(new Vector3(0f, 0f, -7.5f * 1.75f), Moved(tank, () => Host.RunFor(1f)));
        Axes(0f);
        Host.RunFor(19f);
        Axes(-1f);
        Near(new Vector3(0f, 0f, -7.5f), Moved(tank, () => Host.RunFor(1f)));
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
            TakeTheKey();
            GameObject plasma = Take(tank, "plasma");
            Host.Step();
            Assert.Equal(type == 1, plasma == null);
            Assert.Equal(type == 1 ? 6 : 0, global.WEAPON);
            Assert.Equal(type == 1 ? "powerup01" : "errorSound", tank.GetComponent<AudioSource>().played.Last().name);
        }
    }

    [Fact]
    public void AnEnemyRoundDestroysTheTankThatHoldsTheKeySoTheMissionFailsTheExitClosesAndTheOrbStandsWhereItDied()
    {
        GameObject tank = Load();
        standardRoundEnemyPlasma shot = P<standardRoundEnemyPlasma>("enemyRound", typeof(NetworkView), typeof(AudioSource), typeof(Collider));
        TakeTheKey();
        Host.Step();
        Assert.NotNull(GameObject.FindWithTag("exit0"));
        Renderer[] parts = tank.transform.GetComponentsInChildren(typeof(Renderer)).Cast<Renderer>().ToArray();
        Vector3 died = tank.transform.position;
        UnityEngine.Object.Instantiate(shot, died + new Vector3(0f, 0f, 1.5f), Quaternion.LookRotation(-Vector3.forward));
        Host.Run(3);
        Assert.True(tank == null);
        Assert.All(parts, r => Assert.False(r.enabled));
        Assert.Single(Host.FindAll<TankDestroyed>());
        Assert.True(global.GAMEOVERMAN);
        Assert.Equal(5, global.WINNER);
        Assert.Null(GameObject.FindWithTag("exit0"));
        Assert.Equal(died, orb.transform.position);
        Assert.True(orb.GetComponent<Renderer>().enabled);
    }

    [Fact]
    public void BounceBotsFallsAndTheClockKillEvenShieldedSpinnersAndOtherMinesOnlyUnshieldedOwnMinesNever()
    {
        var causes = new (Action<GameObject> hit, int kills)[]
        {
            (t => Hazard("bounceBot", false, t), 2), (t => t.transform.position = new Vector3(0f, -11f, 0f), 2), (t => Host.RunFor(global.ROUNDLENGTH), 2),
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
        TakeTheKey();
        Assert.Equal(0, global.KEY);
        Host.Step();
        Assert.True(Shows("get to your exit!"));
        Near(new Vector3(10f, 4.7f, 0f), GameObject.FindWithTag("exit0").transform.position);
        DriveIntoTheExit(tank);
        Assert.Equal(0, global.WINNER);
        Assert.Equal(Time.time - 0.04f, global.FINISHINGTIME, 2);
        Assert.Contains(Network.sent, r => r.name == "WhoWon" && (int)r.args[0] == 0);
        Host.RunFor(8f);
        Assert.Equal(new[] { "lift", "shrink", "flash" }, tank.GetComponent<AudioSource>().played.Select(c => c.name).TakeLast(3));
        Assert.True(tank.transform.localScale.y <= 0.01f);
        Assert.False(tank.GetComponent<Tank_Playerscript>().enabled);
        Assert.Single(Host.FindAll<Transform>(), t => t.name == "exitEffect");
    }

    [Fact]
    public void EachCoinCountsItselfAndATouchingTankShrinksItAwayForAWarCoinUpTo9999()
    {
        PlayerPrefs.SetInt("WARCOINS", 9998);
        coins = new[] { new Vector3(0f, 1.7f, 8f), new Vector3(0f, 1.7f, 12f) };
        Load();
        Assert.Equal(2, global.COINCOUNT);
        GameObject first = Host.FindAll<WarCoins>()[0].gameObject;
        Host.RunFor(3.1f);
        Axes(1f);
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
    public void KillsDropABonusThePadSpawnsOneAfter15sAndTheTankSpawnsAtMostOneIn7s()
    {
        turrets = new[] { new Vector3(0f, 0f, 6f), new Vector3(0f, 0f, 12f) };
        GameObject tank = Load();
        GameObject pad = new GameObject("bonusEmmiter") { active = false };
        pad.transform.position = new Vector3(0f, 0f, -10f);
        foreach (string part in new[] { "lights", "groundlightGreen", "bonusSpawnPoint" })
        {
            GameObject child = new GameObject(part);
            child.transform.parent = pad.transform;
            child.transform.localPosition = new Vector3(0f, 1.5f, 0f);
        }
        pad.AddComponent<bonusEmmiter>().bonusToSpawn = pickups[1];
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
        Axes(-1f);
        while (bonus != null) Host.Step();
        Axes(0f);
        Host.Run(2);
        Assert.Equal(0, flashes());
        Assert.False(lights.active);

        NetworkView view = tank.GetComponent<NetworkView>();
        Func<int> spawned = () => Host.FindAll<Pickup>().Count(p => p.transform.position.y > tank.transform.position.y + 6.9f);
        view.Receive("SpawnAPickup", new NetworkPlayer(), 3);
        view.Receive("SpawnAPickup", new NetworkPlayer(), 3);
        Assert.Equal(1, spawned());
        Host.RunFor(6.9f);
        view.Receive("SpawnAPickup", new NetworkPlayer(), 3);
        Assert.Equal(0, spawned());
        Host.RunFor(0.2f);
        view.Receive("SpawnAPickup", new NetworkPlayer(), 3);
        Assert.Equal(1, spawned());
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
        Host.RunFor(1.1f);
        Assert.Equal("50.00", GameObject.Find("fpsguitext").GetComponent<GUIText>().text);

        Host.RunFor(2f);
        Fire();
        Host.RunFor(0.5f);
        Assert.Equal(1, global.KILLCOUNT);
        Assert.NotEmpty(Host.FindAll<TimedObjectDestroyer>());
        Host.RunFor(1f);
        Assert.Empty(Host.FindAll<TimedObjectDestroyer>());
        TakeTheKey();
        AudioSource music = GameObject.Find("soundtrack").GetComponent<AudioSource>();
        Host.RunFor(28.5f - Time.time);
        Assert.Equal(new[] { "sound1", "sound2", "sound3" }, music.played.Select(c => c.name));
        Host.RunFor(113.9f - Time.time);
        Assert.Equal("sound4", music.played.Last().name);
        Host.RunFor(120.1f - Time.time);
        Assert.Single(Host.FindAll<TankDestroyed>());
        Host.RunFor(3f);
        Assert.Empty(Host.FindAll<TankDestroyed>());
        Assert.False(music.isPlaying);
        Assert.True(music.volume < 0.02f);
    }
}
