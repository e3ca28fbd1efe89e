/*
 * Builds small single-player levels from plain game objects (walls, AI nodes, exits, the key orb,
 * the player tank, rounds and enemy prefabs) and runs the game's enemy scripts on the host. The
 * checks cover movement, aiming, firing and deaths. Each test makes its prefabs first, then hands
 * Level a builder that the host runs during the load, right after the global object, so everything
 * exists before the scene's scripts start. Tests then set flags on global such as PLAYERSPAWNED or
 * KEY and advance time with Host.Step, Host.RunFor or Reaches. They check positions, headings,
 * object counts and global fields.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Enemies in a built single-player level: AI nodes, walls (tag wall), exits, the key orb and the player tank tank0.</summary>
public class EnemyTest : GameTest
{
    // Layers as a level holds them: 0 walls and props, 8 players, 9 enemies, 10 AI nodes.
    internal const int Sight = (1 << 0) | (1 << 8), Nav = (1 << 0) | (1 << 10);

    /// <summary>Loads the level (7 unless given) in single player with the scene's global object and what build makes.</summary>
    internal static void Level(Action build, int index = 7)
    {
        global.SINGLEPLAYER = true;
        global.WHOAMI = "tank0";
        global.PLAYERID = 0;
        // The builder is set only around this one LoadLevel call and cleared straight after, so it
        // builds this level alone.
        Host.sceneBuilder = i => { Make("global", typeof(global)); build(); };
        Host.LoadLevel(index);
        Host.sceneBuilder = null;
    }

    internal static T Put<T>(T prefab, float x, float y, float z, float yaw = 0f) where T : Object
    {
        // Instantiates a copy turned about the vertical axis only; the prefab passed in stays as
        // it was.
        return (T)Object.Instantiate(prefab, new Vector3(x, y, z), Quaternion.Euler(0f, yaw, 0f));
    }

    internal static GameObject Thing(string name, string tag, Vector3 at, Vector3 size, int layer = 0, bool player = false)
    {
        GameObject go = new GameObject(name) { tag = tag, layer = layer };
        (player ? go.AddComponent<CharacterController>() : go.AddComponent<Collider>()).size = size;
        go.transform.position = at;
        return go;
    }

    /// <summary>
    /// Each wall is 4 high around y 1, so it spans y -1 to 3 and cuts lines at tank height. For
    /// example, Wall(6, 5, 2, 2) covers x 5 to 7 and z 4 to 6.
    /// </summary>
    internal static GameObject Wall(float x, float z, float sx, float sz) { return Thing("wall", "wall", new Vector3(x, 1f, z), new Vector3(sx, 4f, sz)); }

    /// <summary>
    /// Layer 8 puts the player in Sight, and the tag tank0 matches global.WHOAMI as set by Level.
    /// </summary>
    internal static GameObject Player(float x, float z) { return Thing("tank", "tank0", new Vector3(x, 1f, z), Vector3.one * 2f, 8, true); }

    internal static GameObject Node(float x, float z)
    {
        // Made at y 3 on layer 10 as a small trigger; the first test shows the level script lowers
        // it to y 0.75, hides its renderer and retags it.
        GameObject node = Thing("node", "Untagged", new Vector3(x, 3f, z), Vector3.one * 0.5f, 10);
        node.GetComponent<Collider>().isTrigger = true;
        node.AddComponent<Renderer>();
        node.AddComponent<AINode>();
        return node;
    }

    internal static void Orb(float x, float z)
    {
        // Layer 2 is outside Physics.DefaultRaycastLayers, so default-mask raycasts pass through
        // the orb. As a trigger, it reports a player box overlapping it through OnTriggerEnter.
        GameObject orb = Thing("orb", "Untagged", new Vector3(x, 1f, z), Vector3.one, 2);
        orb.GetComponent<Collider>().isTrigger = true;
        orb.AddComponent<Renderer>();
        orb.AddComponent<NetworkView>();
        orb.AddComponent<orb_playscript>();
    }

    internal static GameObject Mine()
    {
        GameObject mine = new GameObject("mine", true) { tag = "minePrefab0" };
        mine.AddComponent<Collider>().isTrigger = true;
        mine.AddComponent<NetworkView>();
        mine.AddComponent<AudioSource>();
        mine script = mine.AddComponent<mine>();
        // Owned by tank0, so it is a player's mine.
        script.whoOwnsMe = "tank0";
        script.explosionPrefab = Boom();
        return mine;
    }

    internal static Transform Boom() { return new GameObject("boom", true).transform; }

    /// <summary>
    /// Counts every transform whose name equals the given one exactly.
    /// </summary>
    internal static int Count(string name) { return Host.FindAll<Transform>().Count(t => t.name == name); }

    internal static Transform Round<T>(string tag) where T : MonoBehaviour, new()
    {
        GameObject round = new GameObject(typeof(T).Name, true) { tag = tag };
        round.AddComponent<Collider>().size = Vector3.one * 0.3f;
        round.AddComponent<Rigidbody>();
        round.AddComponent<NetworkView>();
        round.AddComponent<AudioSource>();
        // standardRound keeps its explosion in a field named explosion2; the other round types use
        // explosion. Reflection sets whichever applies.
        typeof(T).GetField(typeof(T) == typeof(standardRound) ? "explosion2" : "explosion").SetValue(round.AddComponent<T>(), Boom());
        return round.transform;
    }

    /// <summary>
    /// A player round (tag standardRound) placed at the point and facing the yaw. Tests put it 3
    /// units from a target, aimed at it, so it flies into the target.
    /// </summary>
    internal static void Shot(Vector3 from, float yaw = 0f) { Put(Round<standardRound>("standardRound"), from.x, from.y, from.z, yaw); }

    internal static GameObject Body(string name, string tag)
    {
        // Enemies sit on layer 9, outside both masks. Their 2×1×2 box with a Rigidbody makes them
        // take part in contacts.
        GameObject body = new GameObject(name, true) { tag = tag, layer = 9 };
        body.AddComponent<Collider>().size = new Vector3(2f, 1f, 2f);
        body.AddComponent<Rigidbody>();
        body.AddComponent<AudioSource>();
        return body;
    }

    /// <summary>Child points 1.5 ahead of the parent, 0.4 apart across and centred.</summary>
    internal static GameObject Points(GameObject parent, params string[] names)
    {
        for (int i = 0; i < names.Length; i++)
        {
            Transform point = new GameObject(names[i]).transform;
            point.parent = parent.transform;
            // Offsets are centred on zero. With five names, i − 2 gives x of -0.8, -0.4, 0, 0.4
            // and 0.8; with two names, -0.2 and 0.2. Every point sits at z 1.5.
            point.localPosition = new Vector3((i - (names.Length - 1) / 2f) * 0.4f, 0f, 1.5f);
        }
        return parent;
    }

    private static Transform BadTank()
    {
        // barrelSpawnPoint is the middle of five names, so it lands at x 0, straight ahead.
        GameObject body = Points(Body("badTank", "badGuy"), "aimPoint1", "aimPoint2", "barrelSpawnPoint", "aimPoint3", "aimPoint4");
        badTank1 ai = body.AddComponent<badTank1>();
        ai.bullitType = new[] { Round<standardRound>("enemyRound") };
        ai.explosion = Boom();
        // Sight lets the tank see walls and players; Nav lets its navigation lines hit walls and
        // nodes.
        ai.myLayerMask1 = Sight;
        ai.myLayerMask2 = Nav;
        return body.transform;
    }

    /// <summary>Runs frames until the mover is within the radius of the place, for at most the seconds.</summary>
    internal static bool Reaches(Transform mover, GameObject place, float seconds, float radius = 1.5f)
    {
        // The distance is checked before each frame. A destroyed mover tests false, so the loop
        // keeps stepping until time runs out and returns false. From Time.time 2 with 5 seconds,
        // it steps until Time.time reaches 7.
        for (float end = Time.time + seconds; Time.time < end; Host.Step())
            if (mover && Vector3.Distance(mover.position, place.transform.position) < radius) return true;
        return false;
    }

    [Fact]
    public void NodesAreFlattenedHiddenTaggedAndListedInSinglePlayer()
    {
        Level(() => Node(3f, 4f));
        Transform node = (Transform)global.AINODES[0];
        Assert.Equal(new Vector3(3f, 0.75f, 4f), node.position);
        Assert.False(node.renderer.enabled);
        Assert.Equal("AINode", node.tag);
    }

    [Fact]
    public void ATankSpawnerCountsItsEnemyAndPutsTheTankAboveItselfOnceThePlayerHasSpawned()
    {
        Transform prefab = BadTank();
        GameObject spawner = null;
        Level(() => (spawner = new GameObject("spawner")).AddComponent<badTank1Spawn>().tankToSpawn = prefab);
        // Moved only after loading; the tank later appears 2.7 above it, at y 1.7.
        spawner.transform.position = new Vector3(5f, -1f, 5f);
        Assert.Equal(1, global.NUMBEROFENEMIES);
        // Five frames without PLAYERSPAWNED produce no tank, so the spawner waits for the player.
        Host.Run(5);
        Assert.Empty(Host.FindAll<badTank1>());

        global.PLAYERSPAWNED = true;
        Host.Step();
        Assert.Equal(new Vector3(5f, 1.7f, 5f), Host.FindAll<badTank1>().Single().transform.position);
        Assert.False(spawner);
    }

    [Fact]
    public void ABadTankHeadsNodeToNodeTowardTheKeyHoldersExitSkippingTheNodeItReached()
    {
        Transform prefab = BadTank(), tank = null;
        GameObject n1 = null, n2 = null;
        Level(() =>
        {
            n1 = Node(0f, 10f);
            n2 = Node(12f, 10f);
            // This wall lies on the straight line from the start to n2 at (12, 10), so the tank
            // cannot head there directly and goes by n1.
            Wall(6f, 5f, 2f, 2f);
            Player(-30f, -30f);
            // Covers x and z from -28 to -24, across the line from the origin to the player at
            // (-30, -30), hiding the player from the tank.
            Wall(-26f, -26f, 4f, 4f);
            Thing("exit", "exit0", new Vector3(12f, 0f, 24f), Vector3.one);
            tank = Put(prefab, 0f, 1.7f, 0f);
        });
        // KEY 0 makes player 0 the key holder, so the target is exit0, near n2.
        global.KEY = 0;
        global.PLAYERSPAWNED = true;
        Assert.True(Reaches(tank, n1, 5f));
        Assert.True(Reaches(tank, n2, 6f));
        Assert.True(Reaches(tank, n1, 6f));
    }

    [Fact]
    public void AnExitGuardIdlesWithoutNodesThenHeadsForTheNodeNearestTheExitAndGoesOnWhenThePlayerItChasesIsGone()
    {
        Transform prefab = BadTank(), tank = null;
        prefab.GetComponent<badTank1>().doesGuardExit = true;
        GameObject player = null;
        Level(() =>
        {
            player = Player(-30f, -30f);
            Wall(-26f, -26f, 4f, 4f);
            Thing("exit", "exit0", new Vector3(12f, 0f, 24f), Vector3.one);
            UnityEngine.Random.generator = new System.Random(3); // its rolls come out 2: its player's exit
            tank = Put(prefab, 0f, 1.7f, 0f);
        });
        global.PLAYERSPAWNED = true;
        Host.RunFor(2f);
        // The nodes are made only after 2 s, so the guard first idles with none. byExit at (8, 12)
        // is the node nearer the exit at (12, 24).
        GameObject byExit = Node(8f, 12f), byPlayer = Node(-8f, -6f);
        Assert.True(Reaches(tank, byExit, 15f));

        // Places the player 8 units straight ahead so the guard sees and chases it, then destroys
        // it to send the guard on.
        player.transform.position = tank.position + tank.TransformDirection(Vector3.forward) * 8f;
        Host.RunFor(0.5f);
        Object.Destroy(player);
        Assert.True(Reaches(tank, byPlayer, 15f));
    }

    [Fact]
    public void ABadTankThatSeesThePlayerClosesInFiresEveryRateOfFireAndDiesToAPlayerRound()
    {
        Transform prefab = BadTank(), tank = null;
        Level(() =>
        {
            // atan2(3, 14) is about 12.1°, the heading checked after 2 s, and by then the tank has
            // moved about 3 units along that heading.
            Player(3f, 14f);
            tank = Put(prefab, 0f, 1.7f, 0f);
        });
        global.PLAYERSPAWNED = true;
        Host.RunFor(2f);
        Assert.InRange(tank.eulerAngles.y, 11f, 13f);
        Assert.InRange(new Vector3(tank.position.x, 0f, tank.position.z).magnitude, 2.9f, 3.1f);
        Assert.Empty(Host.FindAll<standardRound>());
        Host.Step();
        Assert.Equal(20f, Host.FindAll<standardRound>().Single().bullet_speed);
        // 2.1 s later the first round has killed the player, and still only one round exists.
        Host.RunFor(2.1f);
        Assert.True(global.KILLED);
        Assert.Single(Host.FindAll<standardRound>());

        Vector3 at = tank.position;
        // Three units behind the tank and facing its heading, so the round flies forward into its
        // back.
        Shot(at - tank.TransformDirection(Vector3.forward) * 3f, tank.eulerAngles.y);
        Host.RunFor(0.2f);
        Assert.False(tank);
        // The bonus spawns where the tank died.
        Assert.True(Vector3.Distance(at, global.BONUSSPAWNPOS) < 0.5f);
        Assert.Equal(1, global.KILLCOUNT);
        Assert.Equal(3, Count("boom"));
    }

    internal static GameObject Turret()
    {
        // The two spawn points sit at x -0.2 and 0.2; both fire in one volley.
        TurretControl control = Points(Body("turret", "turret"), "spawnPoint", "spawnPoint2").AddComponent<TurretControl>();
        control.myLayerMask1 = Sight;
        control.bullitPrefab = Round<standardRound>("enemyRound");
        control.explosion = Boom();
        control.powersound = new AudioClip("power");
        control.powersoundreverse = new AudioClip("powerdown", 0.5f);
        control.scanningsound = new AudioClip("scan");
        return control.gameObject;
    }

    internal static void TurretSpawner(float y, GameObject turret)
    {
        GameObject spawner = new GameObject("turretSpawn");
        spawner.transform.position = new Vector3(0f, y, 0f);
        spawner.AddComponent<turrets>().turretToSpawn = turret.transform;
    }

    [Fact]
    public void ATurretLocksOnFiresFromBothPointsReturnsToScanningAndDiesToAPlayerRound()
    {
        GameObject prefab = Turret(), player = null;
        Level(() =>
        {
            player = Player(0f, 10f);
            // This wall covers x 7 to 9 around z 0. It hides the player once the player is moved
            // to (14, 1, 0).
            Wall(8f, 0f, 2f, 2f);
            TurretSpawner(5f, prefab);
        });
        Assert.Equal(1, global.NUMBEROFENEMIES);
        Host.Step();
        TurretControl turret = Host.FindAll<TurretControl>().Single();
        Assert.Equal(new Vector3(0f, 1.8f, 0f), turret.transform.position);
        // No round by 1.9 s; by 2.1 s there is one from each point, both at speed 20.
        Host.RunFor(1.9f);
        Assert.Empty(Host.FindAll<standardRound>());
        Host.RunFor(0.2f);
        Assert.Equal(2, Host.FindAll<standardRound>().Count(r => r.bullet_speed == 20f));
        Host.RunFor(0.5f);
        Assert.True(global.KILLED);

        player.transform.position = new Vector3(14f, 1f, 0f);
        Host.RunFor(2.4f);
        // Sight is lost, and the powerdown clip is played between 2.4 s and 2.6 s after that.
        Assert.NotEqual("powerdown", turret.audio.played.Last().name);
        Host.RunFor(0.2f);
        Assert.Equal("powerdown", turret.audio.played.Last().name);
        float heading = turret.transform.eulerAngles.y;
        Host.RunFor(1f);
        // Mathf.Repeat keeps the turn positive across 360°: in one second of scanning, the turret
        // turns about 20°.
        Assert.InRange(Mathf.Repeat(turret.transform.eulerAngles.y - heading, 360f), 19f, 21f);
        Assert.Equal("scan", turret.audio.clip.name);

        // Fired from z -3 at yaw 0, so it travels along +z into the turret at the origin.
        Shot(new Vector3(0f, 1.8f, -3f));
        Host.RunFor(0.2f);
        Assert.False(turret);
        Assert.Equal(1, global.KILLCOUNT);
        Assert.Equal(new Vector3(0f, 1.8f, 0f), global.BONUSSPAWNPOS);
        Assert.True(training.TURRETDESTROYED);
    }

    /// <summary>The player tank with its own script, parts, spawn point and chase camera.</summary>
    internal static GameObject PlayerTank(float x, float z)
    {
        new GameObject("camera") { tag = "MainCamera" }.AddComponent<Camera>();
        // The spawn spot, the TANKS entry and the child parts are in place before
        // Tank_Playerscript is added and the tank is copied.
        new GameObject("spawn") { tag = "spawn0" }.transform.position = new Vector3(x, 0f, z);
        global.TANKS[0] = new TankInfo();
        GameObject tank = new GameObject("tank", true) { tag = "tank0", layer = 8 };
        tank.AddComponent<CharacterController>().size = Vector3.one * 2f;
        tank.AddComponent<NetworkView>();
        tank.AddComponent<AudioSource>();
        foreach (string part in new[] { "00shield", "grenMod", "barrel01", "barrelSpawnPoint", "grenSpawnPoint" })
            new GameObject(part).transform.parent = tank.transform;
        tank.AddComponent<Tank_Playerscript>().explosion = Boom();
        // Only the copy is placed in the level and returned.
        return Put(tank, x, 1f, z);
    }

    private static GameObject Spinner()
    {
        Spinnerkiller ai = Body("spinner", "spinnerKiller").AddComponent<Spinnerkiller>();
        ai.explosion = Boom();
        ai.myLayerMask1 = Sight;
        ai.myLayerMask2 = Nav;
        return ai.gameObject;
    }

    [Fact]
    public void ASpinnerKillerNavigatesIdlesStalksKillsAnUnshieldedTankAndDiesToAPlayerRound()
    {
        GameObject prefab = Spinner(), n1 = null, n2 = null, player = null, spinner = null;
        Level(() =>
        {
            n1 = Node(0f, 10f);
            n2 = Node(10f, 10f);
            Node(-10f, 30f).layer = 11; // off the navigation mask: no line test ends on it
            Orb(20f, 30f);
            player = PlayerTank(40f, 40f);
            // Covers x and z from 32 to 36, across the line from the origin to the player at (40,
            // 40).
            Wall(34f, 34f, 4f, 4f);
            spinner = Put(prefab, 0f, 0f, 0f);
        });
        Assert.Equal(1, global.NUMBEROFENEMIES);
        global.PLAYERSPAWNED = true;
        Assert.True(Reaches(spinner.transform, n2, 6f));
        Assert.True(Reaches(spinner.transform, n1, 5f));

        // No exit0 exists in this level, so with KEY 0 the spinner logs that its target is missing
        // and stays put.
        global.KEY = 0;
        Host.RunFor(0.1f);
        Vector3 idle = spinner.transform.position;
        Host.RunFor(2f);
        Assert.Contains("Spinner Killer - Primary Target Not Found (exit0)", Host.log);
        Assert.Equal(idle, spinner.transform.position);

        // Moving the unshielded tank close in the open lets the spinner stalk and kill it within
        // 1.5 s.
        player.transform.position = new Vector3(0f, 1f, 20f);
        Host.RunFor(1.5f);
        Assert.False(player);

        Shot(spinner.transform.position - new Vector3(0f, 0f, 3f));
        Host.RunFor(0.2f);
        Assert.False(spinner);
        Assert.Equal(1, global.KILLCOUNT);
    }

    [Fact]
    public void TwoPlayerRoundsAtOnceCountOneKillAndAPlayersMineKillsASpinnerAndGoes()
    {
        Transform prefab = BadTank(), tank = null;
        GameObject spinner = Spinner();
        Level(() =>
        {
            tank = Put(prefab, 0f, 1.7f, 0f);
            spinner = Put(spinner, 10f, 0f, 0f);
        });
        Shot(new Vector3(0f, 1.7f, -3f));
        // Two rounds from opposite sides, each aimed at the tank, arrive together, and only one
        // kill is counted.
        Shot(new Vector3(0f, 1.7f, 3f), 180f);
        Host.RunFor(0.3f);
        Assert.False(tank);
        Assert.Equal(1, global.KILLCOUNT);

        // Placed on the spinner itself, so the overlap sets off the mine in the very next frame,
        // removing both.
        GameObject mine = Put(Mine(), 10f, 1.5f, 0f);
        Host.Step();
        Assert.False(spinner);
        Assert.False(mine);
        Assert.Equal(2, global.KILLCOUNT);
    }

    private static GameObject Troll(bool ai = true)
    {
        GameObject troll = Body("troll", "badGuy");
        // Layer 2 keeps the troll out of default-mask raycasts.
        troll.layer = 2;
        if (ai) troll.AddComponent<exitTrolls>().explosion = Boom();
        GameObject turret = Points(new GameObject("trollTurret"), "spawnPoint");
        turret.transform.parent = troll.transform;
        turret.AddComponent<AudioSource>();
        ExitTrollTurretControl control = turret.AddComponent<ExitTrollTurretControl>();
        control.bullitType = new[] { Round<standardRoundEnemyPlasma>("enemyRound") };
        control.spotted = new[] { new AudioClip("spotted") };
        return troll;
    }

    [Fact]
    public void AnExitTrollComesOnceTheKeyIsTakenRunsNodeToNodeWithAFourDeepHistoryAndDies()
    {
        GameObject prefab = Troll(), a = null, b = null, c = null, d = null, player = null, spawn = null;
        Level(() =>
        {
            // Four nodes in a diamond: a (10, 0), b (20, 5), c (30, 0), d (20, -5).
            a = Node(10f, 0f);
            b = Node(20f, 5f);
            c = Node(30f, 0f);
            d = Node(20f, -5f);
            // Covers x 39 to 41 and z -10 to 20, between the player's corner at x 45 and the
            // nodes.
            Wall(40f, 5f, 2f, 30f);
            Orb(45f, 10f);
            player = Player(45f, 0f);
            spawn = new GameObject("trollSpawn") { tag = "exitTrollSpawn" };
            spawn.AddComponent<Renderer>();
            ExitTrollSpawn script = spawn.AddComponent<ExitTrollSpawn>();
            script.troll = prefab.transform;
            script.trollFX = new GameObject("trollFX", true).transform;
        });
        Assert.Equal(1, global.NUMBEROFENEMIES);
        global.PLAYERSPAWNED = true;
        Host.RunFor(1f);
        Assert.Equal(0, Count("trollFX"));
        // Moving onto the orb at (45, 10) takes the key. The next frame shows the troll effect and
        // the spawn's renderer.
        player.transform.position = new Vector3(45f, 1f, 10f);
        Host.Step();
        Assert.True(global.LOCALPLAYERKEY);
        Assert.Equal(1, Count("trollFX"));
        Assert.True(spawn.GetComponent<Renderer>().enabled);
        // The troll appears 3 s after the key is taken, at (0, 1, 0).
        Host.RunFor(2.9f);
        Assert.Empty(Host.FindAll<exitTrolls>());
        Host.RunFor(0.1f);
        Transform troll = Host.FindAll<exitTrolls>().Single().transform;
        Assert.Equal(new Vector3(0f, 1f, 0f), troll.position);

        // Reaches runs in turn, so the troll must pass c, b and d in that order, then a, then
        // return to c, all within the time each call allows.
        foreach (GameObject node in new[] { c, b, d })
            Assert.True(Reaches(troll, node, 12f, 2f));
        Assert.True(Reaches(troll, a, 4f, 2f));
        Assert.True(Reaches(troll, c, 8f, 2f));
        Assert.Single(Host.FindAll<exitTrolls>());

        // Fired from behind along the troll's heading.
        Shot(troll.position - troll.TransformDirection(Vector3.forward) * 3f, troll.eulerAngles.y);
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
            // atan2(6, 8) is about 36.9°, the turret heading checked after 1.4 s.
            Player(6f, 8f);
            Put(rig, 0f, 1.7f, 0f);
        }, 20);
        ExitTrollTurretControl turret = Host.FindAll<ExitTrollTurretControl>().Single();
        Host.RunFor(1.4f);
        Assert.InRange(turret.transform.eulerAngles.y, 36.5f, 37.2f);
        Assert.Empty(Host.FindAll<standardRoundEnemyPlasma>());
        Host.RunFor(0.2f);
        // On level 20 the plasma round flies at 26.
        Assert.Equal(26f, Host.FindAll<standardRoundEnemyPlasma>().Single().bullet_speed);
        Host.RunFor(1.5f);
        Assert.True(global.KILLED);
        Assert.Single(Host.FindAll<standardRoundEnemyPlasma>());

        // Out of sight behind a wall, it keeps its aim for the focus time, then turns back to rest.
        Wall(3f, 4f, 1f, 1f);
        // The wall at (3, 4) sits at the midpoint of the line from the turret to the player at (6,
        // 8).
        Host.RunFor(2.4f);
        Assert.InRange(turret.transform.eulerAngles.y, 36.5f, 37.2f);
        Host.RunFor(1f);
        // Adding 1 before Repeat maps a rest heading just under 360° near zero, for example 359.5
        // to 0.5, so either side of 0 passes.
        Assert.InRange(Mathf.Repeat(turret.transform.eulerAngles.y + 1f, 360f), 0f, 2f);

        global.SINGLEPLAYER = false;
        // Outside single player, a newly placed troll's turret script starts disabled.
        Assert.False(Put(rig, 0f, 1.7f, -5f).transform.Find("trollTurret").GetComponent<ExitTrollTurretControl>().enabled);
    }
}
