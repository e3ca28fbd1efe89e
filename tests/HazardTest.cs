/*
 * Builds single-player levels with the EnemyTest helpers and checks how drones, sliding blocks,
 * mines, bouncers, lightning and the five round kinds move, hit and blow up. Each test builds its
 * scene inside a Level callback, advances game time with Host.RunFor or Host.Step, then checks
 * positions, destroyed objects (a destroyed GameObject tests false), played clips, the explosion
 * count from Count("boom") and static flags such as global.KILLED, global.DEAD and global.SHIELD.
 * GameTest resets the engine and statics before each test, so every count starts from zero.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static EnemyTest;

/// <summary>Hazards and rounds in a built single-player level (helpers in EnemyTest).</summary>
public class HazardTest : GameTest
{
    [Fact]
    public void ADroneDiesToAPlayerRoundWithItsFireAndCountsForTraining()
    {
        GameObject drone = null;
        // The drone is assigned from inside the builder so the test can still reach it once the
        // level has loaded.
        Level(() => (drone = Thing("drone", "drone", new Vector3(0f, 2f, 5f), Vector3.one, 9)).AddComponent<badDrone>().explosion = Boom(), 5);
        Shot(new Vector3(0f, 2f, 0f));
        Host.RunFor(0.3f);
        Assert.False(drone);
        Assert.Equal(1, training.DRONES);
        Assert.Equal(2, Count("boom"));
    }

    /// <summary>
    /// Builds a 2x2x2 block centred at height 1 on the origin, with the rigidbody, network view and
    /// audio source the Block script is given here.
    /// </summary>
    private static GameObject Block()
    {
        GameObject block = Thing("block", "block", new Vector3(0f, 1f, 0f), new Vector3(2f, 2f, 2f), 9);
        block.AddComponent<Rigidbody>();
        block.AddComponent<NetworkView>();
        block.AddComponent<AudioSource>();
        Block script = block.AddComponent<Block>();
        script.explosion = Boom();
        script.impact = new AudioClip("impact");
        return block;
    }

    [Fact]
    public void ABlockSlidesAtItsLevelSpeedTurnsAtAWallKillsTheTankItHitsAndPlayerZerosMineBlowsItUp()
    {
        GameObject block = null, player = null;
        Level(() =>
        {
            Wall(0f, 10f, 10f, 2f);
            player = PlayerTank(20f, -6f);
            block = Block();
        });
        // After 0.3 s the block has moved about 3.3 units along +z from z 0, roughly 11 units a
        // second.
        Host.RunFor(0.3f);
        Assert.InRange(block.transform.position.z, 3.2f, 3.4f);
        float far = 0f;
        // Keeps the furthest z over the next 25 frames: it peaks near 5 and ends near 1, so the
        // block turned back at the wall, and the impact clip was played then.
        for (int i = 0; i < 25; i++, Host.Step()) far = System.Math.Max(block.transform.position.z, far);
        Assert.InRange(far, 5f, 5.3f);
        Assert.InRange(block.transform.position.z, 0.5f, 1.5f);
        Assert.Equal("impact", block.GetComponent<AudioSource>().played.First().name);
        // Runs on to six seconds of game time, by which point the shield flag is expected to be
        // set.
        Host.RunFor(6f - Time.time);
        Assert.True(global.SHIELD);
        Host.Step();
        // Places the tank 3 units on the -z side of the block, the way it now travels, so the
        // block runs into it.
        player.transform.position = block.transform.position - new Vector3(0f, 0f, 3f);
        Host.RunFor(0.3f);
        Assert.False(player);
        Assert.Equal(1, global.DEAD);

        // The mine sits 1.5 units on the -z side of the block's current position.
        GameObject mine = Put(Mine(), 0f, 1f, block.transform.position.z - 1.5f);
        Host.RunFor(0.3f);
        Assert.False(block);
        Assert.False(mine);
        Assert.Equal(2, Count("boom"));
    }

    [Fact]
    public void AMineArmsAfterASecondAndAHalfSparesItsOwnerBlowsUpOnAnythingElseOrAfterAMinute()
    {
        GameObject enemy = null, player = null;
        Level(() =>
        {
            (enemy = Thing("enemy", "badGuy", new Vector3(10f, 1f, 0f), Vector3.one, 9)).AddComponent<Rigidbody>();
            player = Player(-10f, 0f);
        });
        GameObject mine = Put(Mine(), 0f, 0.5f, 0f), late = Put(Mine(), 0f, 0.5f, 30f);
        // Teleports an object to height 1 at the given x and lets the given number of seconds
        // pass.
        void To(GameObject go, float x, float seconds) { go.transform.position = new Vector3(x, 1f, 0f); Host.RunFor(seconds); }
        // The enemy sits on the mine during the first second, before it arms at 1.5 s, and is then
        // moved away. By about 2 s the mine is armed, so it survives the player and goes off under
        // the enemy.
        To(enemy, 0f, 1f);
        To(enemy, 10f, 1f);
        To(player, 0f, 0.02f);
        Assert.True(mine);
        To(enemy, 0f, 0.02f);
        Assert.False(mine);
        Assert.Equal(1, Count("boom"));

        // The untouched mine is checked either side of one minute: about 2.04 s have passed so
        // far, giving 59.94 s here and 60.14 s after the next step.
        Host.RunFor(57.9f);
        Assert.True(late);
        Host.RunFor(0.2f);
        Assert.False(late);
        Assert.Equal(2, Count("boom"));
    }

    [Fact]
    public void ABouncerLaunchesBouncesOffWallsAndBlowsUpAfterItsLifetimeOrOnAnythingElse()
    {
        Level(() =>
        {
            Wall(0f, 5f, 10f, 2f);
            Thing("enemy", "badGuy", new Vector3(20f, 1f, 3f), Vector3.one, 9);
        });
        // Passing true makes a prefab that stays out of the scene; Put places a copy of it.
        GameObject prefab = new GameObject("bouncer", true) { tag = "bouncerRound" };
        prefab.AddComponent<Collider>().size = Vector3.one * 0.5f;
        prefab.AddComponent<Rigidbody>();
        prefab.AddComponent<AudioSource>();
        new GameObject("trail").transform.parent = prefab.transform;
        bouncer script = prefab.AddComponent<bouncer>();
        script.explosion = Boom();
        script.wallBounce = new AudioClip("bounce");

        Transform bouncer = Put(prefab.transform, 0f, 1f, 0f);
        // After one second the copy is near z 6, and its last clip is the wall bounce, so it has
        // already hit the wall.
        Host.RunFor(1f);
        Assert.InRange(bouncer.position.z, 5.8f, 6.1f);
        Assert.Equal("bounce", bouncer.GetComponent<AudioSource>().played.Last().name);
        // Still present at 4.9 s and gone by 5.1 s, so the lifetime is about five seconds.
        Host.RunFor(3.9f);
        Assert.True(bouncer);
        Host.RunFor(0.2f);
        Assert.False(bouncer);
        Assert.Equal(1, Count("boom"));
        Assert.Equal(1, Count("trail"));

        // This copy starts 3 units from the enemy at (20, 1, 3) and blows up on it within half a
        // second.
        Transform other = Put(prefab.transform, 20f, 1f, 0f);
        Host.RunFor(0.5f);
        Assert.False(other);
        Assert.Equal(2, Count("boom"));
    }

    [Fact]
    public void LightningStrikesNowAndThenWithOneOfItsFirstThreeSoundsAndAShortFlash()
    {
        lightning bolt = null;
        Level(() =>
        {
            GameObject sky = new GameObject("lightning");
            sky.AddComponent<Renderer>();
            sky.AddComponent<AudioSource>();
            bolt = sky.AddComponent<lightning>();
            // Four clips are supplied, but the test expects only the first three to ever be
            // played.
            bolt.strikeSound = new[] { "strike1", "strike2", "strike3", "strike4" }.Select(n => new AudioClip(n)).ToArray();
        });
        int strikes = 0, lit = 0;
        for (int i = 0; i < 2500; i++)
        {
            Host.Step();
            if (bolt.renderer.enabled) lit++;
            // A new clip marks a strike, and the renderer must be on during the frame it plays.
            if (bolt.audio.played.Count == strikes) continue;
            strikes = bolt.audio.played.Count;
            Assert.True(bolt.renderer.enabled);
        }
        Assert.InRange(strikes, 4, 20);
        Assert.Equal(new[] { "strike1", "strike2", "strike3" }, bolt.audio.played.Select(c => c.name).Distinct().OrderBy(n => n));
        // Each strike keeps the renderer on for 4 to 6 frames in total.
        Assert.InRange(lit, strikes * 4, strikes * 6);
    }

    /// <summary>The five round kinds and where each goes in a second from a barrel facing +x (the grenade thrown at forward speed 4).</summary>
    private static (Transform, Vector3)[] Rounds()
    {
        Transform grenade = Round<standardRound3>("grenade");
        // The test further down expects one of these clips as the grenade's last sound before it
        // explodes.
        grenade.GetComponent<standardRound3>().groundHit = new[] { new AudioClip("thud"), new AudioClip("thud"), new AudioClip("thud") };
        return new[]
        {
            (Round<standardRound>("standardRound"), new Vector3(25f, 0f, 0f)),
            (Round<standardRound2>("standardround2"), new Vector3(75f, 1f, 0f)),
            (grenade, new Vector3(21f, 15f, 0f)),
            (Round<standardRoundPlasma>("plasma"), new Vector3(65f, 0f, 0f)),
            (Round<standardRoundEnemyPlasma>("enemyRound"), new Vector3(25f, -0.25f, 0f))
        };
    }

    private static Transform Fire(Transform prefab, float z = 0f)
    {
        // Every round starts at height 1 at the given z, turned 90 degrees so the barrel faces +x.
        Transform round = Put(prefab, 0f, 1f, z, 90f);
        standardRound3 grenade = round.GetComponent<standardRound3>();
        // Only the grenade carries standardRound3; every other round keeps the speed set on its
        // prefab.
        if (grenade) grenade.curSpeed = 4f;
        return round;
    }

    [Fact]
    public void EachRoundFliesFromItsBarrelAtItsSpeedKillsThisPeersTankItHitsAndExplodesOnce()
    {
        GameObject player = null;
        Level(() => player = Player(0f, 40f));
        int shots = 0;
        foreach ((Transform prefab, Vector3 perSecond) in Rounds())
        {
            global.KILLED = false;
            // Places the tank where the round should be after 0.3 s. For the standard round, (0,
            // 1, 0) + (25, 0, 0) × 0.3 gives (7.5, 1, 0).
            player.transform.position = new Vector3(0f, 1f, 0f) + perSecond * 0.3f;
            Transform round = Fire(prefab);
            Host.RunFor(0.1f);
            // After 0.1 s the round must be within 0.05 of a tenth of its per-second travel, for
            // example (2.5, 1, 0) for the standard round.
            Assert.True(Vector3.Distance(round.position, new Vector3(0f, 1f, 0f) + perSecond * 0.1f) < 0.05f, prefab.name);
            Host.RunFor(0.3f);
            Assert.True(global.KILLED, prefab.name);
            Assert.False(round);
            // Each round adds exactly one explosion.
            Assert.Equal(++shots, Count("boom"));
        }
    }

    [Fact]
    public void ARoundSparesAShieldedDeadOrOtherPeersTankExplodesOnceOnATankAndAWallAtOnceAndAGrenadeOnlyOnTime()
    {
        GameObject player = null;
        Level(() =>
        {
            player = Player(5f, 0f);
            Thing("tank", "tank1", new Vector3(5f, 1f, 10f), Vector3.one * 2f, 8, true);
            Wall(5f, -10f, 2f, 2f);
            Wall(3f, 20f, 2f, 2f);
        });
        Transform prefab = Rounds()[0].Item1;
        // The first three shots test one case each: a shielded tank, a dead tank, and the other
        // peer's tank at z 10. None of them sets KILLED.
        global.SHIELD = true;
        Fire(prefab);
        Host.RunFor(0.3f);
        global.SHIELD = false;
        global.DEAD = 1;
        Fire(prefab);
        Host.RunFor(0.3f);
        global.DEAD = 0;
        Fire(prefab, 10f);
        Host.RunFor(0.3f);
        Assert.False(global.KILLED);
        Assert.Equal(3, Count("boom"));
        // Hitting the other peer's tank sends IHitYou with that tank's name as its first argument.
        Assert.Equal("tank1", Network.sent.Last(r => r.name == "IHitYou").args[0]);

        // The tank now shares its spot with the wall at (5, -10), so one round hits both at once
        // and must explode only once.
        player.transform.position = new Vector3(5f, 1f, -10f);
        Fire(prefab, -10f);
        Host.RunFor(0.3f);
        Assert.True(global.KILLED);
        Assert.Equal(4, Count("boom"));

        Transform grenade = Fire(Rounds()[2].Item1, 20f);
        // At 2.9 s the grenade has hit the ground and thudded but not yet exploded; it does by 3.1
        // s.
        Host.RunFor(2.9f);
        Assert.Equal("thud", grenade.GetComponent<AudioSource>().played.Last().name);
        Assert.Equal(4, Count("boom"));
        Host.RunFor(0.2f);
        Assert.False(grenade);
        Assert.Equal(5, Count("boom"));
    }

    [Fact]
    public void HazardsStayOutsideTheLevelsEnemiesOutOfMultiplayerAndTurretsOffTouchPlatformsInTheNamedLevel()
    {
        // In the level built with 4, the block, troll spawn, mine and rounds are all gone within
        // one frame, leaving only the global behaviour.
        Level(() =>
        {
            Block();
            new GameObject("trollSpawn").AddComponent<Renderer>().gameObject.AddComponent<ExitTrollSpawn>();
        }, 4);
        Put(Mine(), 0f, 0f, 0f);
        foreach ((Transform prefab, Vector3 _) in Rounds().Where(r => r.Item1.name != "standardRound3"))
            Fire(prefab);
        Host.Step();
        Assert.Equal(new[] { "global" }, Host.FindAll<MonoBehaviour>().Select(m => m.name));

        GameObject turret = Turret();
        // With PLATFORM 2, the spawner in level 6 makes no turret; with PLATFORM 1, it makes
        // exactly one.
        global.PLATFORM = 2;
        Level(() => TurretSpawner(0f, turret), 6);
        Host.Step();
        Assert.Empty(Host.FindAll<TurretControl>());
        global.PLATFORM = 1;
        Level(() => TurretSpawner(0f, turret), 6);
        Host.Step();
        Assert.Single(Host.FindAll<TurretControl>());
        Level(() =>
        {
            // With SINGLEPLAYER off, the turret spawner, AI node and tank spawn are all removed,
            // and no AI node stays registered.
            global.SINGLEPLAYER = false;
            TurretSpawner(0f, turret);
            Node(0f, 0f);
            new GameObject("tankSpawn").AddComponent<badTank1Spawn>();
        });
        Host.Step();
        Assert.Equal(new[] { "global" }, Host.FindAll<MonoBehaviour>().Select(m => m.name));
        Assert.Equal(0, global.AINODES.length);
    }
}
