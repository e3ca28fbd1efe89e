/*
 * Plays multiplayer rounds on a simulated host: a round scene is built whenever a level above 4
 * loads, tanks spawn once every peer is ready, and the game-over, draw, clock and restart RPCs are
 * checked from the host, a client and a dedicated server. HostRound and JoinServer get this peer
 * into a round. Remote adds another peer's tank at its slot's spawn. Spawner and GameOver find the
 * single views that receive readiness and end-of-round RPCs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTest : MultiplayerGame
{
    private static readonly NetworkPlayer server = new NetworkPlayer();

    /// <summary>
    /// Slot i spawns at x = 10·i, so slot 1 is at (10, 0, 0).
    /// </summary>
    private static Vector3 Spawn(int i) { return new Vector3(i * 10f, 0f, 0f); }

    /// <summary>A tank with the parts its script switches; a scene tank belongs to the given peer.</summary>
    private static GameObject Tank(bool prefab, NetworkPlayer owner)
    {
        // The prefab flag is passed to the tank and to each of its three parts alike.
        GameObject tank = new GameObject("tank", prefab);
        tank.AddComponent<NetworkView>().owner = owner;
        tank.AddComponent<AudioSource>();
        tank.AddComponent<CharacterController>();
        tank.AddComponent<Renderer>();
        foreach (string part in new[] { "00shield", "grenMod", "barrel01" })
            new GameObject(part, prefab).transform.parent = tank.transform;
        Art(tank.AddComponent<Tank_Playerscript>());
        return tank;
    }

    private static GameObject Remote(NetworkPlayer owner, int slot)
    {
        GameObject tank = Tank(false, owner);
        tank.tag = "tank" + slot;
        tank.transform.position = Spawn(slot);
        return tank;
    }

    /// <summary>What a level holds for a round: camera, spawn points and exits, the spawner, the round's end and the clock.</summary>
    private static void Level()
    {
        Make("global", typeof(global));
        Make("camera", typeof(Camera)).tag = "MainCamera";
        for (int i = 0; i < 4; i++)
        {
            GameObject spawn = Make("spawn" + i);
            spawn.tag = "spawn" + i;
            spawn.transform.position = Spawn(i);
            Make("exit" + i).tag = "exit" + i;
        }
        Tank_Spawnscript spawner = Make("spawner", typeof(NetworkView)).AddComponent<Tank_Spawnscript>();
        // The bank holds the same tank five times, so every slot spawns an identical tank.
        spawner.tankBank = Enumerable.Repeat(Tank(true, server).transform, 5).ToArray();
        Art(Make("gameover", typeof(NetworkView), typeof(AudioSource)).AddComponent<GameOverMan>());
        Make("countdown", typeof(GUIText), typeof(AudioSource)).AddComponent<HUD_coutdown>();
    }

    private static NetworkView Spawner() { return Host.FindAll<Tank_Spawnscript>().Single().networkView; }

    private static NetworkView GameOver() { return Host.FindAll<GameOverMan>().Single().networkView; }

    /// <summary>This peer hosts, a guest joins Ready, the host launches and the level loads.</summary>
    private static NetworkPlayer HostRound()
    {
        // Levels above 4 get a round scene; the menus and the lounge do not.
        Host.sceneBuilder = i => { if (i > 4) Level(); };
        HostGame();
        NetworkPlayer guest = Join("bob", "Ready");
        Press("buttonLaunch");
        Host.Step();
        return guest;
    }

    private static readonly string[] pickups = { "rapidFirePrefab", "shieldPickupPrefab", "minePickupPrefab", "smartBombPrefab",
        "slowDownPrefab", "bouncerpickup", "turboPrefab", "grenadePrefab", "plasmaPickup" };

    [Fact]
    public void TanksSpawnAtTheirSlotOnceAllAreReadyAndInGameTypeZeroRespawnThere()
    {
        NetworkPlayer guest = HostRound();
        Host.RunFor(1f);
        // No tank appears until the guest reports ready through SetReadyMultiplayer.
        Assert.Null(GameObject.FindWithTag("tank0"));
        Spawner().Receive("SetReadyMultiplayer", guest, 1);
        Host.Step();
        GameObject tank = GameObject.FindWithTag("tank0");
        Assert.Equal(Spawn(0), tank.transform.position);

        Host.RunFor(7f);
        global.AMMO = 3;
        global.KILLED = true;
        Host.RunFor(0.2f);
        // A killed tank drops 5 below its spawn and leaves exactly one pickup. After 2 s it is
        // back at the spawn with 100 ammo and its shield up.
        Assert.Equal(Spawn(0) - new Vector3(0f, 5f, 0f), tank.transform.position);
        Assert.Single(Host.FindAll<Transform>(), t => pickups.Contains(t.name));
        Assert.False(global.SHIELD);
        Host.RunFor(2f);
        Assert.Equal(Spawn(0), tank.transform.position);
        Assert.Equal(0, global.DEAD);
        Assert.Equal(100, global.AMMO);
        Assert.True(global.SHIELD);
    }

    [Fact]
    public void InGameTypeOneTheLastTankStandingAfterTheFirstFiveSecondsWins()
    {
        global.DEATHMATCH = 1;
        NetworkPlayer guest = HostRound();
        GameObject rival = Remote(guest, 1);
        Spawner().Receive("SetReadyMultiplayer", guest, 1);
        Host.Step();
        // The rival is gone at once, but the win only comes between 4.8 and 5.1 s.
        Object.Destroy(rival);
        Host.RunFor(4.8f);
        Assert.False(global.GAMEOVERMAN);
        Host.RunFor(0.3f);
        Assert.True(global.GAMEOVERMAN);
        // WINNER 0 is the host's slot and shows as Blue; slot 1 shows as Red in a later test.
        Assert.Equal(0, global.WINNER);
        Assert.Equal(1, global.LOCALSCORE);
        Assert.True(Sent("YouveBeenKilled", "gameover"));
        Assert.True(Sent("WhoWon", 0));
        Assert.True(Shows("Blue winS!"));
    }

    [Fact]
    public void WhenNoTankIsLeftTheServerCallsADrawAndTellsTheOthers()
    {
        global.DEATHMATCH = 1;
        NetworkPlayer guest = HostRound();
        GameObject rival = Remote(guest, 1);
        Spawner().Receive("SetReadyMultiplayer", guest, 1);
        Host.RunFor(1f);
        Object.Destroy(rival);
        global.KILLED = true;
        // With both tanks gone the server sets WINNER 4, which shows as a draw, and sends
        // YouveBeenKilled on the game-over view.
        Host.Run(3);
        Assert.Null(GameObject.FindWithTag("tank0"));
        Assert.Equal(4, global.WINNER);
        Assert.True(global.GAMEOVERMAN);
        Assert.Contains(Network.sent, r => r.view == GameOver() && r.name == "YouveBeenKilled");
        Assert.True(Shows("DraW!"));
    }

    [Fact]
    public void TheServerShowsTheWinnerSendsTheClockAndAfterThreeSecondsTakesEveryoneToTheLounge()
    {
        NetworkPlayer guest = HostRound();
        GameObject rival = Remote(guest, 1);
        Spawner().Receive("SetReadyMultiplayer", guest, 1);
        Host.RunFor(2f);
        // SendState writes the time left, compared to 3 decimal places; a second call straight
        // after writes nothing.
        Assert.Equal(global.ROUNDLENGTH + global.ROUNDTIMER - Time.time, (float)Slots().SendState().Single(), 3);
        Assert.Empty(Slots().SendState());

        rival.GetComponent<NetworkView>().Receive("YouveBeenKilled", guest, "gameover");
        rival.GetComponent<NetworkView>().Receive("WhoWon", guest, 1);
        Host.Step();
        Assert.True(Shows("Red winS!"));
        // Level 5 is still loaded at 2.9 s after the win. By 3.1 s RestartGame has been sent,
        // level 2 is loaded, and CURRENTLEVEL has moved on to 6.
        Host.RunFor(2.9f);
        Assert.Equal(5, Application.loadedLevel);
        Host.RunFor(0.2f);
        Assert.True(Sent("RestartGame"));
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal(6, global.CURRENTLEVEL);
        Assert.Equal("Ready", global.LOCALSTATUS);
        // The round's group stays shut in the lounge: a late message from the guest's tank is dropped.
        Remote(guest, 1).GetComponent<NetworkView>().Receive("WhoWon", guest, 1);
        Assert.Equal(6, global.WINNER);
    }

    [Fact]
    public void AClientSpawnsAfterTwentySecondsFollowsTheServerAndHearsTheDrawAndTheRestart()
    {
        Host.sceneBuilder = i => { if (i > 4) Level(); };
        JoinServer();
        ServerSendsSlots();
        // LaunchGame with 5 makes the client load level 5.
        Slots().Receive("LaunchGame", server, 5);
        Host.Step();
        Assert.Equal(5, Application.loadedLevel);
        GameObject rival = Remote(server, 0);
        // The client reports ready by 19.5 s but spawns only between 19.5 and 20.1 s.
        Host.RunFor(19.5f);
        Assert.True(Sent("SetReadyMultiplayer", 1));
        Assert.Null(GameObject.FindWithTag("tank1"));
        Host.RunFor(0.6f);
        Assert.Equal(Spawn(1), GameObject.FindWithTag("tank1").transform.position);

        // 97.5 s left shows as 1:37: one minute plus 37 whole seconds, with the half second
        // dropped.
        Slots().ReceiveState(server, 97.5f);
        rival.GetComponent<NetworkView>().ReceiveState(server, new Vector3(3f, 0f, 40f), Vector3.one, Quaternion.identity, 0);
        Host.Step();
        Assert.Equal("1:37", Host.FindAll<GUIText>().Single().text);
        Assert.Equal(new Vector3(3f, 0f, 40f), rival.transform.position);

        GameOver().Receive("YouveBeenKilled", server, "gameover");
        Host.Step();
        Assert.True(global.GAMEOVERMAN);
        Assert.True(Shows("DraW!"));
        GameOver().Receive("RestartGame", server);
        Host.Step();
        Assert.Equal(2, Application.loadedLevel);
        // After the restart a client goes back to not ready, while the host in the earlier test
        // stays Ready.
        Assert.Equal("not ready", global.LOCALSTATUS);
    }

    [Fact]
    public void ADedicatedServerOnlyStartsTheClockAndCallsADrawWhenTimeRunsOutOrItIsLeftAlone()
    {
        Host.sceneBuilder = i => { if (i > 4) Level(); };
        global.DEDICATED = true;
        HostGame();
        NetworkPlayer guest = Join("bob", "Ready");
        // With a Ready guest, the dedicated server launches on its own within 3.1 s, without any
        // press.
        Host.RunFor(3.1f);
        Assert.Equal(5, Application.loadedLevel);
        Host.RunFor(20.1f);
        Assert.True(global.PLAYERSPAWNED);
        // By 20.1 s it counts as spawned but has no tank of its own.
        Assert.Null(GameObject.FindWithTag("tank0"));
        Host.RunFor(119.8f);
        Assert.False(global.GAMEOVERMAN);
        // Time runs out between 119.8 and 120.1 s after that and ends in a draw.
        Host.RunFor(0.3f);
        Assert.Equal(4, global.WINNER);
        Assert.True(global.GAMEOVERMAN);
        Host.RunFor(3f);
        Assert.Equal(2, Application.loadedLevel);
        // After this draw the level number stays 5, where the won round moved it on to 6.
        Assert.Equal(5, global.CURRENTLEVEL);

        Host.RunFor(3.1f);
        Assert.Equal(5, Application.loadedLevel);
        Assert.False(global.GAMEOVERMAN);
        // Once the guest leaves mid-round, the server is alone and calls a draw on the next frame.
        Network.DisconnectPlayer(guest);
        Host.Step();
        Assert.Equal(4, global.WINNER);
        Assert.True(global.GAMEOVERMAN);
    }

    [Fact]
    public void AWinOnTheLastLevelMovesToTheFirst()
    {
        // Level 64 loads as the round. A win there wraps the next level to 5, the first level
        // above 4, which gets a round scene.
        global.CURRENTLEVEL = 64;
        NetworkPlayer guest = HostRound();
        Assert.Equal(64, Application.loadedLevel);
        GameObject rival = Remote(guest, 1);
        rival.GetComponent<NetworkView>().Receive("WhoWon", guest, 1);
        rival.GetComponent<NetworkView>().Receive("YouveBeenKilled", guest, "gameover");
        Host.RunFor(3.1f);
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal(5, global.CURRENTLEVEL);
    }
}
