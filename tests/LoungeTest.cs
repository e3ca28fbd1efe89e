/*
 * Checks the multiplayer lounge from both sides through MultiplayerGame's helpers. On the host
 * side it covers the slot list, the options and the launch, plus players joining, leaving and
 * readying on a dedicated server with its countdown. On the client side it covers taking, toggling
 * and leaving a slot, and being sent back on a version mismatch. Remote players are simulated by
 * feeding RPCs to the slots object with Receive and reading Network.sent.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LoungeTest : MultiplayerGame
{
    [Fact]
    public void TheHostSeesItsSlotSetsTheOptionsAndLaunchesTheRound()
    {
        global.LOCALNAME = "ace";
        global.TANKTYPE = 2;
        HostGame();
        // The host's slot shows its name, Ready, and the tank type 2 and upgrade art; three slots
        // show the waiting texture.
        Assert.True(Shows("ace"));
        Assert.True(Shows("Ready"));
        Assert.True(Drew("texTankType2"));
        Assert.True(Drew("SpeedUpgradeTex2"));
        Assert.True(Drew("platformTex0"));
        Assert.Equal(3, GUI.drawn.Count(d => d.texture != null && d.texture.name == "waitingforplayerTex"));

        Press("buttonOptions");
        Host.Step();
        // The level choice wraps: left lands on 64, right from 64 goes to 5, and right again goes
        // to 6, shown as warscape.
        Click(First("arrowLeft"));
        Host.Step();
        Assert.Equal(64, global.CURRENTLEVEL);
        Click(First("arrowRight"));
        Host.Step();
        Assert.Equal(5, global.CURRENTLEVEL);
        Click(First("arrowRight"));
        Host.Step();
        Assert.Equal(6, global.CURRENTLEVEL);
        Assert.True(Shows("warscape"));
        // Pressing arrowLeft here sets DEATHMATCH to 1 and sends SetPlayMode 1.
        Press("arrowLeft");
        Assert.Equal(1, global.DEATHMATCH);
        Assert.True(Sent("SetPlayMode", 1));
        Press("arrowRight");
        Host.Step();
        Assert.True(Shows("warscape"));
        Press("buttonBack");
        Host.Step();

        // Launch sends LaunchGame with the chosen level and loads it next frame, marking the game
        // in progress and the local player not ready.
        Press("buttonLaunch");
        Assert.True(Sent("LaunchGame", 6));
        Host.Step();
        Assert.Equal(6, Application.loadedLevel);
        Assert.True(global.GAMEINPROGRESS);
        Assert.Equal("not ready", global.LOCALSTATUS);
    }

    [Fact]
    public void PlayersJoinAndLeaveAndADedicatedServerCountsDownWhenAllAreReady()
    {
        global.DEDICATED = true;
        HostGame();
        Press("buttonOptions");
        Host.Step();
        // optionOn turns dedicated-server rendering off, and the toggle then draws optionOff.
        Press("optionOn");
        Assert.False(global.DEDICATED_SERVER_RENDER_ON);
        Host.Step();
        Assert.True(Drew("optionOff"));
        Press("buttonBack");
        Network.sent.Clear();
        // A new connection gets four ClientPlayerSlotsAdd RPCs and the current play mode.
        NetworkPlayer first = Network.ConnectPlayer("10.0.0.2");
        Assert.Equal(4, Network.sent.Count(r => r.name == "ClientPlayerSlotsAdd"));
        Assert.True(Sent("SetPlayMode", 0));
        Slots().Receive("addPlayer", first, first, "bob", "10.0.0.2", 30, 0, "not ready", 1, 1f, 1f, 2);
        NetworkPlayer second = Join("cat", "not ready");
        Assert.Equal("bob", Slot(0).username);
        Assert.Equal("cat", Slot(1).username);
        Assert.Equal(3, global.PLAYERCOUNT);

        // Disconnecting marks slot 0 free and lowers the count.
        Network.DisconnectPlayer(first);
        Assert.Equal("Disconnected", Slot(0).status);
        Assert.True(Slot(0).slotFree);
        Assert.Equal(2, global.PLAYERCOUNT);

        Slots().Receive("PlayerUpdates", second, second, "cat", 40, "Ready", 2, 3, 1f, 1f);
        Host.Step();
        Assert.Equal(2, Slot(1).score);
        // With every player ready the launch starts; one player going unready cancels it.
        Assert.Equal(1, playerslots.launchingGame);
        Slots().Receive("PlayerUpdates", second, second, "cat", 40, "not ready", 2, 3, 1f, 1f);
        Host.Step();
        Assert.Equal(0, playerslots.launchingGame);
        Slots().Receive("PlayerUpdates", second, second, "cat", 40, "Ready", 2, 3, 1f, 1f);
        // The countdown lasts 3 s: the game is still on scene 2 at 2.9 s and on scene 5 at 3.1 s.
        Host.RunFor(2.9f);
        Assert.Equal(2, Application.loadedLevel);
        Host.RunFor(0.2f);
        Assert.Equal(5, Application.loadedLevel);
    }

    [Fact]
    public void AClientTakesItsSlotFromTheServerTogglesReadyAndLeaves()
    {
        global.LOCALNAME = "bob";
        JoinServer();
        // Joining asks the server for a slot under the local name; the slot data then makes this
        // client tank1 on level 7.
        Assert.True(Sent("addPlayer", Network.player, "bob"));
        ServerSendsSlots();
        Assert.Equal(4, global.PLAYERSLOTS.length);
        Assert.Equal("tank1", global.WHOAMI);
        Assert.Equal(7, global.CURRENTLEVEL);

        Host.RunFor(1f);
        Network.sent.Clear();
        Press("buttonReady");
        Assert.Equal("Ready", global.LOCALSTATUS);
        Assert.True(Sent("PlayerUpdates", Network.player, "bob", 0, "Ready"));
        // A second press within a second is ignored; after a second the button toggles back.
        Press("buttonReady");
        Assert.Equal("Ready", global.LOCALSTATUS);
        Host.RunFor(1f);
        Press("buttonReady");
        Assert.Equal("not ready", global.LOCALSTATUS);

        // The tanks button opens the upgrades scene. Back in the lounge, disconnect returns to
        // scene 1 and removes the slots object.
        Press("buttonTanks");
        Assert.Equal("Warscape_Upgrades", Application.loadedLevelName);
        Host.LoadLevel(2);
        Host.Step();
        Press("buttonDisconnect");
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal("Disconnected", global.LOCALSTATUS);
        Assert.Empty(Host.FindAll<playerslots>());
    }

    [Fact]
    public void AServerOfAnotherVersionSendsTheClientBackToTheIntro()
    {
        JoinServer();
        ServerSendsSlots("0.9");
        Host.Step();
        // A server on version 0.9 gets the error stored, the connection dropped and the intro
        // loaded.
        Assert.Equal("Server version mismatch. Server is 0.9", global.NETWORKERROR);
        Assert.Equal(NetworkPeerType.Disconnected, Network.peerType);
        Assert.Equal(1, Application.loadedLevel);
        Assert.Empty(Host.FindAll<playerslots>());
    }
}
