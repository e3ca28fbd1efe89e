/*
 * Drives the multiplayer menus through a simulated host and checks them by what the GUI drew,
 * which RPCs went out and which level loaded: hosting, a dedicated server, connecting by address
 * and the server browser. MultiplayerGame builds the scenes and supplies the input helpers. Press
 * and Type each click and then advance one frame. Drew, First and Sent look back at last frame's
 * draws and the RPCs sent. A menu must be built and stepped once before any Press, because buttons
 * are found among the textures it drew on the previous frame.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The multiplayer scenes as the game holds them: the intro menu, the player slots it makes, a level.</summary>
public abstract class MultiplayerGame : GameTest
{
    /// <summary>
    /// Seeds five tank entries whose index, speed and fire rate all equal their position, so entry
    /// 3 reads Index 3, Speed 3 and FireRate 3, and a test can tell tanks apart by any of these
    /// fields.
    /// </summary>
    protected MultiplayerGame()
    {
        for (int i = 0; i < 5; i++) global.TANKS[i] = new TankInfo { Index = i, Speed = i, FireRate = i };
    }

    /// <summary>Gives every texture, clip and prefab field of a script placeholder art named after the field.</summary>
    protected static T Art<T>(T script) where T : Component
    {
        // Walks the script's public fields by reflection and fills each one that matches a type
        // exactly; fields of a subclass type are left alone. A texture array gets twenty textures
        // named after the field with 0 to 19 appended, so a field named icons gets icons0 to
        // icons19.
        foreach (FieldInfo f in script.GetType().GetFields())
            if (f.FieldType == typeof(Texture)) f.SetValue(script, new Texture(f.Name));
            else if (f.FieldType == typeof(Texture[])) f.SetValue(script, Enumerable.Range(0, 20).Select(i => new Texture(f.Name + i)).ToArray());
            else if (f.FieldType == typeof(AudioClip)) f.SetValue(script, new AudioClip(f.Name));
            else if (f.FieldType == typeof(Transform)) f.SetValue(script, Prefab(f.Name).transform);
        return script;
    }

    /// <summary>The intro screen's menu, behind the activation code, at the given menu level.</summary>
    protected static Connect Menu(int level)
    {
        // The soundtrack-tagged object is made before the menu script, so it is already in the
        // scene when the menu is built.
        Make("music").tag = "soundTrackObject";
        Connect menu = Art(Make("ConnectGUI", typeof(AudioSource)).AddComponent<Connect>());
        // The slots prefab carries a NetworkView and an AudioSource; Slots() later finds its
        // spawned instance through the playerslots component.
        GameObject slots = Prefab("playerslots", typeof(NetworkView), typeof(AudioSource));
        Art(slots.AddComponent<playerslots>());
        menu.playerSlotsPrefab = slots.transform;
        // menuLevel is static on Connect, so the value set here holds for any Connect, not only
        // this one.
        Connect.menuLevel = level;
        return menu;
    }

    /// <summary>
    /// The button is looked up by the texture drawn last frame, so the menu must already have drawn
    /// a frame; the step afterwards lets the GUI handle the click.
    /// </summary>
    protected static void Press(string texture)
    {
        Click(Drawn(texture));
        Host.Step();
    }

    protected static void Type(Rect field, string text)
    {
        Click(field);
        // Fifteen backspaces come before the text, so a field holding up to fifteen characters
        // ends up holding exactly the new text: typing 27020 over 27015 leaves 27020.
        Input.typed = new string('\b', 15) + text;
        Host.Step();
    }

    /// <summary>
    /// Draws without a texture are skipped, so text-only draws never reach the name check.
    /// </summary>
    protected static bool Drew(string texture) { return GUI.drawn.Any(d => d.texture != null && d.texture.name == texture); }

    /// <summary>The rect of the first thing drawn last frame with that texture.</summary>
    protected static Rect First(string texture)
    {
        // First throws when nothing matched, which fails the calling test.
        return GUI.drawn.First(d => d.texture != null && d.texture.name == texture).rect;
    }

    /// <summary>True when this peer sent the RPC to the others with arguments starting with those given.</summary>
    protected static bool Sent(string name, params object[] args)
    {
        // Only the first args.Length arguments are compared, using Equals. Sent("WhoWon", 0)
        // therefore matches a WhoWon RPC whose first argument is an int 0, whatever follows it,
        // but a boxed 0f would not match.
        return Network.sent.Any(r => r.name == name && r.args.Take(args.Length).SequenceEqual(args));
    }

    /// <summary>
    /// Single fails unless exactly one playerslots exists, so a duplicate spawned by a reload is
    /// caught.
    /// </summary>
    protected static NetworkView Slots() { return Host.FindAll<playerslots>().Single().networkView; }

    /// <summary>
    /// Entries in PLAYERSLOTS are cast to PlayerInfo; index i is the slot number.
    /// </summary>
    protected static PlayerInfo Slot(int i) { return (PlayerInfo)global.PLAYERSLOTS[i]; }

    /// <summary>This peer hosts from the multiplayer menu and is in the lounge with slot 0 filled.</summary>
    protected static void HostGame()
    {
        // One step after building the menu lets it draw the host button that Press looks for; the
        // final step lets the lounge load.
        Menu(2);
        Host.Step();
        Press("menuTexHostGame");
        Host.Step();
    }

    /// <summary>Another player joins this server and sends its details.</summary>
    protected static NetworkPlayer Join(string name, string status)
    {
        // The guest is both the RPC sender and the player being added; the remaining arguments
        // follow addPlayer's parameter order.
        NetworkPlayer guest = Network.ConnectPlayer("10.0.0.2");
        Slots().Receive("addPlayer", guest, guest, name, "10.0.0.2", 30, 0, status, 1, 1f, 1f, 2);
        return guest;
    }

    /// <summary>This peer connects from the menu to a server that takes it as player 2.</summary>
    protected static void JoinServer()
    {
        // The address is set before the menu is built at level 4, the connect screen;
        // JoinAsClient(2) then completes the connection that the connect button started.
        global.CONNECTTOIP = "127.0.0.1";
        Menu(4);
        Host.RunFor(0.6f);
        Press("menuTexConnect");
        Network.JoinAsClient(2);
    }

    /// <summary>The server (player 0) sends its four slots, this peer in slot 1.</summary>
    protected static void ServerSendsSlots(string version = "1.1")
    {
        // The slots are first cleared and then refilled. Slots 0 and 1 are Ready and slots 2 and 3
        // Disconnected; slot 1 is owned by this peer and the rest by the server. The version
        // defaults to 1.1 and a test may send another.
        NetworkPlayer server = new NetworkPlayer();
        Slots().Receive("ClearYourClientSlots", server, 2);
        for (int i = 0; i < 4; i++)
            Slots().Receive("ClientPlayerSlotsAdd", server, i == 1 ? Network.player : server, "p" + i, "", 0, 3, i < 2 ? "Ready" : "Disconnected", i, 7, version, 0, 0f, 0f, 1);
    }
}

public class MultiplayerTest : MultiplayerGame
{
    [Fact]
    public void HostGameMakesAThreePlayerServerListedUnderTheLocalNameAndLoadsTheLounge()
    {
        // Menu level 6 shows the multiplayer blurb first; pressing it sets MULTIBLURB, and the
        // host button is pressed after one more step.
        global.LOCALNAME = "ace";
        Menu(6);
        Host.RunFor(0.6f);
        Press("multiplayerblurb");
        Assert.True(global.MULTIBLURB);
        Host.Step();
        Press("menuTexHostGame");

        Assert.True(Network.isServer);
        Assert.Equal(27015, Network.port);
        Assert.Equal(3, Network.maxConnections);
        // The list is queried under the game type the server registered. playerLimit 4 is
        // maxConnections 3 plus the host itself, and the game name is the local name followed by
        // 's game.
        MasterServer.RequestHostList("Warscape Alpha");
        HostData listed = MasterServer.PollHostList().Single();
        Assert.Equal("aces game", listed.gameName);
        Assert.Equal(4, listed.playerLimit);
        Assert.Equal("tank0", global.WHOAMI);
        Assert.Single(Host.FindAll<playerslots>());
        Assert.Equal("Warscape_Lounge", Application.loadedLevelName);
    }

    [Fact]
    public void ADedicatedServerTakesItsPortFromTheFieldAndRefusesABadOne()
    {
        global.LOCALNAME = "ace";
        // Whenever level 1 loads during this test it is rebuilt with the menu at level 2.
        Host.sceneBuilder = i => { if (i == 1) Menu(2); };
        Menu(2);
        Host.Step();
        // The port field appears only after the dedicated box is ticked.
        Assert.False(Shows("port"));
        Click(Drawn(" dedicated server"));
        Host.Step();
        Assert.True(global.DEDICATED);

        // x1 fails the number check. 70000 instead surfaces as a failed network start and leaves
        // this peer not a server; only 27020 succeeds.
        Type(Drawn("27015"), "x1");
        Press("menuTexHostGame");
        Host.Step();
        Assert.True(Shows("network port must be a number between 0-65535"));

        Type(Drawn("27015"), "70000");
        Press("menuTexHostGame");
        Host.Step();
        Assert.True(Shows("failed to initialize network interface. "));
        Assert.False(Network.isServer);

        Type(Drawn("27015"), "27020");
        Press("menuTexHostGame");
        Assert.Equal(27020, Network.port);
        // A dedicated server accepts four connections, one more than the hosted game. Its WHOAMI
        // is Server, and its listing adds the *d* suffix to the local name.
        Assert.Equal(4, Network.maxConnections);
        MasterServer.RequestHostList("Warscape Alpha");
        Assert.Equal("ace *d*", MasterServer.PollHostList().Single().gameName);
        Assert.Equal("Server", global.WHOAMI);
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void ConnectToIpSavesTheAddressAndReturnsToTheIntroWhenNoServerAnswers()
    {
        Host.sceneBuilder = i => { if (i == 1) Menu(4); };
        Menu(2);
        Host.RunFor(0.6f);
        Press("menuTexConnectToIP");
        Host.RunFor(0.6f);
        Type(Drawn("enter address"), "10.0.0.300");
        Press("menuTexConnect");
        Assert.Equal("10.0.0.300", PlayerPrefs.GetString("CONNECTTOIP"));
        Host.Step();
        Assert.True(Shows("ip address must be format x.x.x.x (eg 192.168.1.1)"));

        // The field is now found by the saved text it displays.
        Type(Drawn("10.0.0.300"), "127.0.0.9");
        Press("menuTexConnect");
        Assert.Equal("127.0.0.9", PlayerPrefs.GetString("CONNECTTOIP"));
        // While the attempt is Connecting, level 2 stays loaded. The failed connection loads level
        // 1 on the next step, and on the frame after that the rebuilt menu shows the reason, with
        // no player slots left.
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal(NetworkPeerType.Connecting, Network.peerType);
        Host.Step();
        Assert.Equal(1, Application.loadedLevel);
        Host.Step();
        Assert.True(Shows("Could not connect to server: ConnectionFailed"));
        Assert.Empty(Host.FindAll<playerslots>());
    }

    private static void Register(string name, string ip, string type = "Warscape Alpha")
    {
        // Every host reports 2 of 4 players on port 27015, so each row reads as its name followed
        // by 2 / 4.
        MasterServer.Register(new HostData { gameType = type, gameName = name, ip = new[] { ip }, port = 27015, connectedPlayers = 2, playerLimit = 4 });
    }

    /// <summary>
    /// Single demands exactly one draw with that text, so a row drawn twice fails the check.
    /// </summary>
    private static Color ColorOf(string text) { return GUI.drawn.Single(d => d.text == text).color; }

    [Fact]
    public void FindServersListsTheGamesPagesFiltersLanRefreshesAndConnects()
    {
        // Nine hosts of the right game type fill two pages: no Up button shows on the first and no
        // Down button on the second. Other Game's entry never appears. The private-address row is
        // drawn green and the public ones white.
        Register("lan", "192.168.0.7");
        for (int i = 1; i < 9; i++) Register("net" + i, "203.0.113." + i);
        Register("other", "203.0.113.9", "Other Game");
        Menu(2);
        Host.RunFor(0.6f);
        Press("menuTexFindServers");
        Host.Step();
        Assert.Equal(Color.green, ColorOf("lan 2 / 4"));
        Assert.Equal(Color.white, ColorOf("net1 2 / 4"));
        Assert.False(Shows("other"));
        Assert.False(Drew("serverbrowseUp"));

        Press("serverbrowseDown");
        Host.Step();
        Assert.False(Shows("lan 2 / 4"));
        Assert.False(Drew("serverbrowseDown"));
        Press("serverbrowseUp");
        Host.Step();
        Assert.True(Shows("lan 2 / 4"));

        Host.RunFor(0.6f);
        Press("serverbrowseLAN");
        Host.Step();
        Assert.True(Shows("lan 2 / 4"));
        Assert.False(Shows("net1"));
        Assert.True(Drew("serverbrowseAll"));

        Register("lan2", "10.1.1.1");
        Host.RunFor(0.6f);
        Press("serverbrowseRefresh");
        Host.Step();
        Assert.True(Shows("lan2 2 / 4"));

        Host.RunFor(0.6f);
        // Each row's connect control is the draw right after its text, so the click at index plus
        // one joins lan2.
        Click(GUI.drawn[GUI.drawn.FindIndex(d => d.text == "lan2 2 / 4") + 1].rect);
        Host.Step();
        Assert.Equal(NetworkPeerType.Connecting, Network.peerType);
        Assert.Equal(2, Application.loadedLevel);
    }
}
