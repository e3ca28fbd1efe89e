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
        Level(() =>
        {
            drone = Thing("drone", "drone", new Vector3(0f, 2f, 5f), Vector3.one, 9);
            drone.AddComponent<badDrone>().explosion = Boom();
        }, 5);
        Object.Instantiate(Round<standardRound>("standardRound"), new Vector3(0f, 2f, 0f), Quaternion.identity);
        Host.RunFor(0.3f);
        Assert.False(drone);
        Assert.Equal(1, training.DRONES);
        Assert.Equal(2, Count("boom"));
    }

    private static GameObject Block()
    {
        GameObject block = Thing("block", "bounceBot", new Vector3(0f, 1f, 0f), new Vector3(2f, 2f, 2f), 9);
        block.AddComponent<Rigidbody>();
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
            player = PlayerTank(0f, -6f);
            block = Block();
        });
        Host.RunFor(0.3f);
        Assert.InRange(block.transform.position.z, 3.2f, 3.4f);
        float far = 0f;
        for (int i = 0; i < 25; i++, Host.Step()) far = Mathf.Clamp(block.transform.position.z, far, 99f);
        Assert.InRange(far, 5f, 5.3f);
        Assert.InRange(block.transform.position.z, 0.5f, 1.5f);
        Assert.Equal("impact", block.GetComponent<AudioSource>().played.First().name);
        Assert.True(player);
        Host.RunFor(0.6f);
        Assert.False(player);
        Assert.Equal(1, global.DEAD);

        GameObject mine = (GameObject)Object.Instantiate(Mine(), block.transform.position + new Vector3(0f, 0f, -1.5f), Quaternion.identity);
        Host.RunFor(0.3f);
        Assert.False(block);
        Assert.False(mine);
        Assert.Equal(2, Count("boom"));
    }

    /// <summary>Player 0's mine as the tank drops it.</summary>
    private static GameObject Mine()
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

    [Fact]
    public void AMineArmsAfterASecondAndAHalfSparesItsOwnerBlowsUpOnAnythingElseOrAfterAMinute()
    {
        GameObject enemy = null, player = null;
        Level(() =>
        {
            enemy = Thing("enemy", "badGuy", new Vector3(10f, 1f, 0f), Vector3.one, 9);
            enemy.AddComponent<Rigidbody>();
            player = Player(-10f, 0f);
        });
        GameObject mine = (GameObject)Object.Instantiate(Mine(), new Vector3(0f, 0.5f, 0f), Quaternion.identity);
        GameObject late = (GameObject)Object.Instantiate(Mine(), new Vector3(0f, 0.5f, 30f), Quaternion.identity);
        Host.RunFor(1f);
        enemy.transform.position = new Vector3(0f, 1f, 0f);
        Host.Step();
        enemy.transform.position = new Vector3(10f, 1f, 0f);
        Host.RunFor(1f);
        player.transform.position = new Vector3(0f, 1f, 0f);
        Host.Step();
        Assert.True(mine);
        enemy.transform.position = new Vector3(0f, 1f, 0f);
        Host.Step();
        Assert.False(mine);
        Assert.Equal(1, Count("boom"));

        Host.RunFor(57.9f);
        Assert.True(late);
        Host.RunFor(0.2f);
        Assert.False(late);
        Assert.Equal(2, Count("boom"));
    }

    private static Transform Bouncer()
    {
        GameObject bouncer = new GameObject("bouncer", true) { tag = "bouncerRound" };
        bouncer.AddComponent<Collider>().size = Vector3.one * 0.5f;
        bouncer.AddComponent<Rigidbody>();
        bouncer.AddComponent<AudioSource>();
        new GameObject("trail").transform.parent = bouncer.transform;
        bouncer script = bouncer.AddComponent<bouncer>();
        script.explosion = Boom();
        script.wallBounce = new AudioClip("bounce");
        return bouncer.transform;
    }

    [Fact]
    public void ABouncerLaunchesBouncesOffWallsAndBlowsUpAfterItsLifetimeOrOnAnythingElse()
    {
        GameObject enemy = null;
        Level(() =>
        {
            Wall(0f, 5f, 10f, 2f);
            enemy = Thing("enemy", "badGuy", new Vector3(20f, 1f, 3f), Vector3.one, 9);
        });
        Transform bouncer = (Transform)Object.Instantiate(Bouncer(), new Vector3(0f, 1f, 0f), Quaternion.identity);
        Host.RunFor(1f);
        Assert.InRange(bouncer.position.z, 5.8f, 6.1f);
        Assert.Equal("bounce", bouncer.GetComponent<AudioSource>().played.Last().name);
        Host.RunFor(3.9f);
        Assert.True(bouncer);
        Host.RunFor(0.2f);
        Assert.False(bouncer);
        Assert.Equal(1, Count("boom"));
        Assert.Equal(1, Count("trail"));

        Transform other = (Transform)Object.Instantiate(Bouncer(), new Vector3(20f, 1f, 0f), Quaternion.identity);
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
            bolt.strikeSound = new[] { new AudioClip("strike1"), new AudioClip("strike2"), new AudioClip("strike3"), new AudioClip("strike4") };
        });
        Assert.False(bolt.renderer.enabled);
        int strikes = 0, lit = 0;
        for (int i = 0; i < 2500; i++)
        {
            Host.Step();
            if (bolt.renderer.enabled) lit++;
            if (bolt.audio.played.Count == strikes) continue;
            strikes = bolt.audio.played.Count;
            Assert.True(bolt.renderer.enabled);
        }
        Assert.InRange(strikes, 4, 20);
        Assert.DoesNotContain(bolt.audio.played, c => c.name == "strike4");
        Assert.Equal(3, bolt.audio.played.Select(c => c.name).Distinct().Count());
        Assert.InRange(lit, strikes * 4, strikes * 6);
    }
}
