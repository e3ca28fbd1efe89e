using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Enemies in a built single-player level: nodes, walls (tag wall), exits, the key orb and the player tank tank0.</summary>
public class EnemyTest : GameTest
{
    // Layers as a level holds them: 0 walls and props, 8 the players, 9 the enemies, 10 the AI nodes.
    internal const int Sight = (1 << 0) | (1 << 8), Nav = (1 << 0) | (1 << 10);

    /// <summary>Loads level 7 in single player with the scene's global object and what build makes.</summary>
    internal static void Level(Action build, int index = 7)
    {
        global.SINGLEPLAYER = true;
        global.WHOAMI = "tank0";
        global.PLAYERID = 0;
        Host.sceneBuilder = i => { Make("global", typeof(global)); build(); };
        Host.LoadLevel(index);
        Host.sceneBuilder = null;
    }

    internal static GameObject Thing(string name, string tag, Vector3 at, Vector3 size, int layer = 0, bool player = false)
    {
        GameObject go = new GameObject(name) { tag = tag, layer = layer };
        (player ? go.AddComponent<CharacterController>() : go.AddComponent<Collider>()).size = size;
        go.transform.position = at;
        return go;
    }

    internal static GameObject Wall(float x, float z, float sx, float sz) { return Thing("wall", "wall", new Vector3(x, 1f, z), new Vector3(sx, 4f, sz)); }

    internal static GameObject Player(float x, float z) { return Thing("tank", "tank0", new Vector3(x, 1f, z), Vector3.one * 2f, 8, true); }

    internal static GameObject Node(float x, float z)
    {
        GameObject node = Thing("node", "Untagged", new Vector3(x, 3f, z), Vector3.one * 0.5f, 10);
        node.GetComponent<Collider>().isTrigger = true;
        node.AddComponent<Renderer>();
        node.AddComponent<AINode>();
        return node;
    }

    internal static GameObject Orb(float x, float z)
    {
        GameObject orb = Thing("orb", "Untagged", new Vector3(x, 1f, z), Vector3.one, 2);
        orb.GetComponent<Collider>().isTrigger = true;
        orb.AddComponent<Renderer>();
        orb.AddComponent<NetworkView>();
        orb.AddComponent<orb_playscript>();
        return orb;
    }

    /// <summary>Player 0's mine as the tank drops it.</summary>
    internal static GameObject Mine()
    {
        GameObject mine = new GameObject("mine", true) { tag = "minePrefab0" };
        mine.AddComponent<Collider>().isTrigger = true;
        mine.AddComponent<NetworkView>();
        mine.AddComponent<AudioSource>();
        mine script = mine.AddComponent<mine>();
        script.whoOwnsMe = "tank0";
        script.explosionPrefab = Boom();
        return mine;
    }

    internal static Transform Boom() { return new GameObject("boom", true).transform; }

    internal static int Count(string name) { return Host.FindAll<Transform>().Count(t => t.name == name); }

    /// <summary>A round prefab as the game's: collider, rigidbody, network view, audio and its script.</summary>
    internal static Transform Round<T>(string tag) where T : MonoBehaviour, new()
    {
        GameObject round = new GameObject(typeof(T).Name, true) { tag = tag };
        round.AddComponent<Collider>().size = Vector3.one * 0.3f;
        round.AddComponent<Rigidbody>();
        round.AddComponent<NetworkView>();
        round.AddComponent<AudioSource>();
        round.AddComponent<T>();
        typeof(T).GetField(typeof(T) == typeof(standardRound) ? "explosion2" : "explosion").SetValue(round.GetComponent<T>(), Boom());
        return round.transform;
    }

    /// <summary>An enemy body prefab with its collider, rigidbody, audio and the named child points.</summary>
    internal static GameObject Body(string name, string tag, params (string, Vector3)[] points)
    {
        GameObject body = new GameObject(name, true) { tag = tag, layer = 9 };
        body.AddComponent<Collider>().size = new Vector3(2f, 1f, 2f);
        body.AddComponent<Rigidbody>();
        body.AddComponent<AudioSource>();
        foreach ((string point, Vector3 at) in points)
        {
            GameObject child = new GameObject(point);
            child.transform.parent = body.transform;
            child.transform.localPosition = at;
        }
        return body;
    }

    private static readonly (string, Vector3)[] TankPoints =
    {
        ("aimPoint1", new Vector3(-0.5f, 0f, 1f)), ("aimPoint2", new Vector3(0.5f, 0f, 1f)),
        ("aimPoint3", new Vector3(-0.5f, 0f, -1f)), ("aimPoint4", new Vector3(0.5f, 0f, -1f)),
        ("barrelSpawnPoint", new Vector3(0f, 0f, 1.5f))
    };

    private static Transform BadTank()
    {
        GameObject body = Body("badTank", "badGuy", TankPoints);
        badTank1 ai = body.AddComponent<badTank1>();
        ai.bullitType = new[] { Round<standardRound>("enemyRound") };
        ai.explosion = Boom();
        ai.spotted = new AudioClip("spotted");
        ai.myLayerMask1 = Sight;
        ai.myLayerMask2 = Nav;
        return body.transform;
    }

    [Fact]
    public void NodesAreFlattenedHiddenTaggedAndListedInSinglePlayerAndRemoveThemselvesInMultiplayer()
    {
        Level(() => Node(3f, 4f));
        Transform node = (Transform)global.AINODES[0];
        Assert.Equal(1, global.AINODES.length);
        Assert.Equal(new Vector3(3f, 0.75f, 4f), node.position);
        Assert.False(node.renderer.enabled);
        Assert.Equal("AINode", node.tag);

        global.SINGLEPLAYER = false;
        Node(6f, 6f);
        Host.Step();
        Assert.Single(Host.FindAll<AINode>());
        Assert.Equal(1, global.AINODES.length);
    }

    [Fact]
    public void ATankSpawnerCountsItsEnemyAndPutsTheTankAboveItselfOnceThePlayerHasSpawned()
    {
        Transform prefab = BadTank();
        GameObject spawner = null;
        Level(() =>
        {
            spawner = new GameObject("spawner");
            spawner.transform.position = new Vector3(5f, -1f, 5f);
            spawner.AddComponent<badTank1Spawn>().tankToSpawn = prefab;
        });
        Assert.Equal(1, global.NUMBEROFENEMIES);
        Host.Run(5);
        Assert.Empty(Host.FindAll<badTank1>());

        global.PLAYERSPAWNED = true;
        Host.Step();
        Assert.Equal(new Vector3(5f, 1.7f, 5f), Host.FindAll<badTank1>().Single().transform.position);
        Assert.False(spawner);

        global.SINGLEPLAYER = false;
        GameObject other = new GameObject("spawner");
        other.AddComponent<badTank1Spawn>().tankToSpawn = prefab;
        global.PLAYERSPAWNED = false;
        Host.Step();
        Assert.False(other);
    }

    [Fact]
    public void ABadTankHeadsNodeToNodeTowardTheKeyHoldersExit()
    {
        Transform prefab = BadTank();
        GameObject n1 = null, n2 = null;
        Transform tank = null;
        Level(() =>
        {
            n1 = Node(0f, 10f);
            n2 = Node(12f, 10f);
            Wall(6f, 5f, 2f, 2f);
            Player(-30f, -30f);
            Wall(-26f, -26f, 4f, 4f);
            Thing("exit", "exit0", new Vector3(12f, 0f, 24f), Vector3.one);
            tank = (Transform)UnityEngine.Object.Instantiate(prefab, new Vector3(0f, 1.7f, 0f), Quaternion.identity);
        });
        global.KEY = 0;
        global.PLAYERSPAWNED = true;
        Assert.True(Reaches(tank, n1, 5f));
        Assert.True(Reaches(tank, n2, 6f));
        Assert.True(Reaches(tank, n1, 6f));
    }

    /// <summary>Runs frames until the mover is within the radius of the place, at most the given seconds.</summary>
    internal static bool Reaches(Transform mover, GameObject place, float seconds, float radius = 1.5f)
    {
        for (float end = Time.time + seconds; Time.time < end; Host.Step())
            if (mover && Vector3.Distance(mover.position, place.transform.position) < radius) return true;
        return false;
    }

    [Fact]
    public void ABadTankThatSeesThePlayerClosesInFiresEveryRateOfFireAndDiesToAPlayerRound()
    {
        Transform prefab = BadTank();
        Transform tank = null;
        Level(() =>
        {
            Player(3f, 14f);
            tank = (Transform)UnityEngine.Object.Instantiate(prefab, new Vector3(0f, 1.7f, 0f), Quaternion.identity);
        });
        global.PLAYERSPAWNED = true;
        Host.RunFor(2f);
        Assert.InRange(tank.eulerAngles.y, 11f, 13f);
        Assert.InRange(new Vector3(tank.position.x, 0f, tank.position.z).magnitude, 2.9f, 3.1f);
        Assert.Empty(Host.FindAll<standardRound>());
        Host.Step();
        standardRound round = Host.FindAll<standardRound>().Single();
        Assert.Equal(20f, round.bullet_speed);
        Host.RunFor(0.6f);
        Assert.True(global.KILLED);
        Assert.Equal(1, Count("boom"));
        Host.RunFor(1.5f);
        Assert.Single(Host.FindAll<standardRound>());

        Vector3 at = tank.position;
        UnityEngine.Object.Instantiate(Round<standardRound>("standardRound"), at - tank.TransformDirection(Vector3.forward) * 3f, tank.rotation);
        Host.RunFor(0.2f);
        Assert.False(tank);
        Assert.True(Vector3.Distance(at, global.BONUSSPAWNPOS) < 0.5f);
        Assert.Equal(1, global.KILLCOUNT);
        Assert.Equal(3, Count("boom"));
    }

    private static GameObject Turret()
    {
        GameObject body = Body("turret", "turret", ("spawnPoint", new Vector3(-0.3f, 0f, 1.5f)), ("spawnPoint2", new Vector3(0.3f, 0f, 1.5f)));
        TurretControl control = body.AddComponent<TurretControl>();
        control.myLayerMask1 = Sight;
        control.bullitPrefab = Round<standardRound>("enemyRound");
        control.explosion = Boom();
        control.powersound = new AudioClip("power");
        control.powersoundreverse = new AudioClip("powerdown", 0.5f);
        control.scanningsound = new AudioClip("scan");
        control.turretturn = new AudioClip("turn");
        return body;
    }

    private static GameObject TurretSpawner(Vector3 at, GameObject turret)
    {
        GameObject spawner = new GameObject("turretSpawn");
        spawner.transform.position = at;
        spawner.AddComponent<turrets>().turretToSpawn = turret.transform;
        return spawner;
    }

    [Fact]
    public void ATurretLocksOnFiresFromBothPointsReturnsToScanningAndDiesToAPlayerRound()
    {
        GameObject prefab = Turret(), player = null;
        Level(() =>
        {
            player = Player(0f, 10f);
            Wall(8f, 0f, 2f, 2f);
            TurretSpawner(new Vector3(0f, 5f, 0f), prefab);
        });
        Assert.Equal(1, global.NUMBEROFENEMIES);
        global.PLAYERSPAWNED = true;
        Host.Step();
        TurretControl turret = Host.FindAll<TurretControl>().Single();
        Assert.Equal(new Vector3(0f, 1.8f, 0f), turret.transform.position);
        Assert.Equal("power", turret.audio.played[0].name);
        Host.RunFor(1.9f);
        Assert.Empty(Host.FindAll<standardRound>());
        Host.RunFor(0.2f);
        Assert.Equal(2, Host.FindAll<standardRound>().Count(r => r.bullet_speed == 20f));
        Host.RunFor(0.5f);
        Assert.True(global.KILLED);

        player.transform.position = new Vector3(14f, 1f, 0f);
        Host.Step();
        Assert.Contains(turret.audio.played, c => c.name == "powerdown");
        float heading = turret.transform.eulerAngles.y;
        Host.RunFor(1f);
        Assert.InRange(Mathf.Repeat(turret.transform.eulerAngles.y - heading, 360f), 19f, 21f);
        Assert.Equal("scan", turret.audio.clip.name);

        UnityEngine.Object.Instantiate(Round<standardRound>("standardRound"), new Vector3(0f, 1.8f, -3f), Quaternion.identity);
        Host.RunFor(0.2f);
        Assert.False(turret);
        Assert.Equal(1, global.KILLCOUNT);
        Assert.Equal(new Vector3(0f, 1.8f, 0f), global.BONUSSPAWNPOS);
        Assert.True(training.TURRETDESTROYED);
    }

    /// <summary>The player's own tank as a level spawns it: its script, view, audio, parts and the chase camera.</summary>
    internal static GameObject PlayerTank(float x, float z)
    {
        new GameObject("camera") { tag = "MainCamera" }.AddComponent<Camera>();
        new GameObject("spawn") { tag = "spawn0" }.transform.position = new Vector3(x, 0f, z);
        global.TANKS[0] = new TankInfo();
        GameObject tank = new GameObject("tank", true) { tag = "tank0", layer = 8 };
        tank.AddComponent<CharacterController>().size = Vector3.one * 2f;
        tank.AddComponent<NetworkView>();
        tank.AddComponent<AudioSource>();
        foreach (string part in new[] { "00shield", "grenMod", "barrel01", "barrelSpawnPoint", "grenSpawnPoint" })
            new GameObject(part).transform.parent = tank.transform;
        tank.AddComponent<Tank_Playerscript>().explosion = Boom();
        return (GameObject)UnityEngine.Object.Instantiate(tank, new Vector3(x, 1f, z), Quaternion.identity);
    }

    [Fact]
    public void ASpinnerKillerIdlesNavigatesStalksKillsAnUnshieldedTankAndDiesToAPlayerRound()
    {
        GameObject prefab = Body("spinner", "spinnerKiller"), n1 = null, n2 = null, player = null, spinner = null;
        Spinnerkiller ai = prefab.AddComponent<Spinnerkiller>();
        ai.explosion = Boom();
        ai.myLayerMask1 = Sight;
        ai.myLayerMask2 = Nav;
        Level(() =>
        {
            n1 = Node(0f, 10f);
            n2 = Node(10f, 10f);
            Orb(20f, 30f);
            player = PlayerTank(40f, 40f);
            Wall(34f, 34f, 4f, 4f);
            spinner = (GameObject)UnityEngine.Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
        });
        Assert.Equal(1, global.NUMBEROFENEMIES);
        global.PLAYERSPAWNED = true;
        Assert.True(Reaches(spinner.transform, n2, 6f));
        Assert.True(Reaches(spinner.transform, n1, 5f));

        global.KEY = 0;
        Host.RunFor(0.1f);
        Vector3 idle = spinner.transform.position;
        Host.RunFor(2f);
        Assert.Contains("Spinner Killer - Primary Target Not Found (exit0)", Host.log);
        Assert.Equal(idle, spinner.transform.position);
        Assert.False(global.SHIELD);

        player.transform.position = new Vector3(0f, 1f, 20f);
        Host.RunFor(1.5f);
        Assert.False(player);
        Assert.Equal(1, global.DEAD);
        Assert.True(global.GAMEOVERMAN);

        UnityEngine.Object.Instantiate(Round<standardRound>("standardRound"), spinner.transform.position - new Vector3(0f, 0f, 3f), Quaternion.identity);
        Host.RunFor(0.2f);
        Assert.False(spinner);
        Assert.Equal(1, global.KILLCOUNT);
    }

    /// <summary>An exit troll: its body and AI, and on top its turret with a spawn point.</summary>
    private static GameObject Troll(bool ai = true)
    {
        GameObject troll = Body("troll", "badGuy");
        troll.layer = 2;
        if (ai) troll.AddComponent<exitTrolls>().explosion = Boom();
        GameObject turret = new GameObject("trollTurret");
        turret.transform.parent = troll.transform;
        new GameObject("spawnPoint").transform.parent = turret.transform;
        turret.transform.Find("spawnPoint").localPosition = new Vector3(0f, 0f, 1.5f);
        turret.AddComponent<AudioSource>();
        ExitTrollTurretControl control = turret.AddComponent<ExitTrollTurretControl>();
        control.bullitType = new[] { Round<standardRoundEnemyPlasma>("enemyRound") };
        control.spotted = new[] { new AudioClip("spotted") };
        return troll;
    }

    private static GameObject TrollSpawn(GameObject troll, float y)
    {
        GameObject spawn = new GameObject("trollSpawn") { tag = "exitTrollSpawn" };
        spawn.transform.position = new Vector3(0f, y, 0f);
        spawn.AddComponent<Renderer>();
        ExitTrollSpawn script = spawn.AddComponent<ExitTrollSpawn>();
        script.troll = troll.transform;
        script.trollFX = new GameObject("trollFX", true).transform;
        return spawn;
    }

    [Fact]
    public void AnExitTrollComesOnceTheKeyIsTakenRunsNodeToNodeWithAFourDeepHistoryAndDies()
    {
        GameObject prefab = Troll(), a = null, b = null, c = null, d = null, player = null, spawn = null;
        Level(() =>
        {
            a = Node(10f, 0f);
            b = Node(20f, 5f);
            c = Node(30f, 0f);
            d = Node(20f, -5f);
            Wall(40f, 5f, 2f, 30f);
            Orb(45f, 10f);
            player = Player(45f, 0f);
            spawn = TrollSpawn(prefab, 0f);
        });
        Assert.Equal(1, global.NUMBEROFENEMIES);
        global.PLAYERSPAWNED = true;
        Host.RunFor(1f);
        Assert.False(spawn.GetComponent<Renderer>().enabled);

        player.transform.position = new Vector3(45f, 1f, 10f);
        Host.Step();
        Assert.True(global.LOCALPLAYERKEY);
        Assert.Equal(1, Count("trollFX"));
        Assert.True(spawn.GetComponent<Renderer>().enabled);
        Host.RunFor(2.9f);
        Assert.Empty(Host.FindAll<exitTrolls>());
        Host.RunFor(0.1f);
        Transform troll = Host.FindAll<exitTrolls>().Single().transform;
        Assert.Equal(new Vector3(0f, 1f, 0f), troll.position);

        foreach (GameObject node in new[] { c, b, d })
            Assert.True(Reaches(troll, node, 12f, 2f));
        Assert.True(Reaches(troll, a, 4f, 2f));
        Assert.True(Reaches(troll, c, 8f, 2f));
        Assert.Single(Host.FindAll<exitTrolls>());
        Assert.Equal(1, Count("trollFX"));

        UnityEngine.Object.Instantiate(Round<standardRound>("standardRound"), troll.position - troll.TransformDirection(Vector3.forward) * 3f, troll.rotation);
        Host.RunFor(0.2f);
        Assert.False(troll);
        Assert.Equal(1, global.KILLCOUNT);
    }

    [Fact]
    public void ATrollTurretTurnsToThePlayerInSightFiresAtItsLevelRateAndIsOffOnClients()
    {
        GameObject rig = Troll(false);
        Level(() =>
        {
            Player(6f, 8f);
            UnityEngine.Object.Instantiate(rig, new Vector3(0f, 1.7f, 0f), Quaternion.identity);
        }, 20);
        ExitTrollTurretControl turret = Host.FindAll<ExitTrollTurretControl>().Single();
        Host.RunFor(1.4f);
        Assert.InRange(turret.transform.eulerAngles.y, 36.5f, 37.2f);
        Assert.Empty(Host.FindAll<standardRoundEnemyPlasma>());
        Host.RunFor(0.2f);
        Assert.Equal(26f, Host.FindAll<standardRoundEnemyPlasma>().Single().bullet_speed);
        Host.RunFor(0.5f);
        Assert.True(global.KILLED);
        Assert.Empty(Host.FindAll<standardRoundEnemyPlasma>());
        Host.RunFor(1f);
        Assert.Single(Host.FindAll<standardRoundEnemyPlasma>());

        global.SINGLEPLAYER = false;
        GameObject client = (GameObject)UnityEngine.Object.Instantiate(rig, new Vector3(0f, 1.7f, -5f), Quaternion.identity);
        Assert.False(client.transform.Find("trollTurret").GetComponent<ExitTrollTurretControl>().enabled);
    }

    [Fact]
    public void TurretsStayOffTouchPlatformsInTheNamedLevelAndOutOfMultiplayer()
    {
        GameObject prefab = Turret();
        global.PLATFORM = 2;
        Level(() => TurretSpawner(Vector3.zero, prefab), 6);
        Host.Step();
        Assert.Empty(Host.FindAll<TurretControl>());
        Assert.Equal(0, global.NUMBEROFENEMIES);
        global.PLATFORM = 1;
        Level(() => TurretSpawner(Vector3.zero, prefab), 6);
        Host.Step();
        Assert.Single(Host.FindAll<TurretControl>());
        Level(() => { global.SINGLEPLAYER = false; TurretSpawner(Vector3.zero, prefab); });
        Host.Step();
        Assert.Empty(Host.FindAll<TurretControl>());
        Assert.Equal(1, global.NUMBEROFENEMIES);
    }

    [Fact]
    public void TwoPlayerRoundsAtOnceCountOneKillAndAPlayersMineKillsASpinnerAndGoes()
    {
        Transform tank = BadTank();
        GameObject spinner = Body("spinner", "spinnerKiller");
        spinner.AddComponent<Spinnerkiller>().explosion = Boom();
        Level(() =>
        {
            tank = (Transform)UnityEngine.Object.Instantiate(tank, new Vector3(0f, 1.7f, 0f), Quaternion.identity);
            spinner = (GameObject)UnityEngine.Object.Instantiate(spinner, new Vector3(10f, 0f, 0f), Quaternion.identity);
        });
        Transform round = Round<standardRound>("standardRound");
        UnityEngine.Object.Instantiate(round, new Vector3(0f, 1.7f, -3f), Quaternion.identity);
        UnityEngine.Object.Instantiate(round, new Vector3(0f, 1.7f, 3f), Quaternion.Euler(0f, 180f, 0f));
        Host.RunFor(0.3f);
        Assert.False(tank);
        Assert.Equal(1, global.KILLCOUNT);

        GameObject mine = (GameObject)UnityEngine.Object.Instantiate(Mine(), new Vector3(10f, 1.5f, 0f), Quaternion.identity);
        Host.Step();
        Assert.False(spinner);
        Assert.False(mine);
        Assert.Equal(2, global.KILLCOUNT);
    }
}
