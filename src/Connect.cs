/*
 * Runs the front-end menu as a state machine keyed by the static menuLevel, and only OnGUI draws
 * and reacts to it. Awake sets up the soundtrack, the master server and NAT facilitator addresses,
 * and the starting state. Update only rotates the attract image index, while OnGUI runs every GUI
 * event: it draws the screen for the current state, reads and writes shared static fields on
 * @global and settingsGUI, and loads scenes when a game is started or joined. Two timers shape
 * input: a 0.5 s debounce after screen changes and a 60 s idle timeout from the main menu back to
 * the attract loop. OnFailedToConnect reports asynchronous connection failures into the same error
 * text.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class Connect : MonoBehaviour
{
    /// <summary>
    /// Port typed for a dedicated server and used for connect-by-IP; parsed with int.TryParse, and
    /// the text field limits it to 5 characters.
    /// </summary>
    private string connectPort = "27015";
    private bool useNat;
    /// <summary>
    /// Compared as an exact string with passWordEntry in state 99.
    /// </summary>
    private String passWord = "<activation-code>";
    private String passWordEntry = String.Empty;
    /// <summary>
    /// Index 0–3 of the attract image drawn in state 0; Update advances it and wraps it back to 0
    /// at 4.
    /// </summary>
    private int attractRotate;
    /// <summary>
    /// Seconds between attract image changes; the timer below holds the Time.time of the last
    /// change.
    /// </summary>
    private float attractDelay = 4.0F;
    private float attractDelayTimer;
    /// <summary>
    /// Idle seconds allowed on the main menu (state 1) before it drops back to the attract loop;
    /// the timer holds the time of the last reset.
    /// </summary>
    private float menuTimeOut = 60.0F;
    private float menuTimeOutTimer;
    /// <summary>
    /// Debounce window: buttons that check it ignore clicks until 0.5 s after accidentalClickTimer.
    /// Several screens draw buttons at the same rectangles, so without it the click that opens a
    /// screen could also press the button under it on the new screen.
    /// </summary>
    private float accidentalClick = 0.5F;
    private float accidentalClickTimer;
    public Font myFont;
    public Font mediumFont;
    public Font largeFont;
    public Transform playerSlotsPrefab;
    public Transform soundtrack;
    public Texture backdrop;
    public Texture menuTexSinglePlayer;
    public Texture menuTexMultiPlayer;
    public Texture menuTexSettings;
    public Texture menuTexQuit;
    public Texture menuTexBackLong;
    public Texture menuTexButtonSelect;
    public Texture menuTexHostGame;
    public Texture menuTexConnectToIP;
    public Texture menuTexFindServers;
    public Texture menuTexConnect;
    public Texture menuTexBack;
    public Texture serverbrowseRefresh;
    public Texture serverbrowseUp;
    public Texture serverbrowseDown;
    public Texture serverbrowseLAN;
    public Texture serverbrowseAll;
    /// <summary>
    /// Index of the first host row shown in the server browser (state 5); changed only by the up
    /// and down buttons.
    /// </summary>
    public int listPosition;
    /// <summary>
    /// When true, the server browser lists only hosts whose addresses match the private-range
    /// substrings checked in state 5.
    /// </summary>
    public bool lanOnly;
    public Texture attractTexPilot;
    public Texture attractTexEnemy;
    public Texture attractTexPowerUps;
    public Texture attractTexMain;
    [NonSerialized]
    public static int menuLevel;
    public AudioClip clickSound;
    /// <summary>
    /// Top-left corner that centres an 800×480 layout on screen; recomputed each OnGUI, e.g. a
    /// 1024×768 screen gives (112, 144).
    /// </summary>
    public float GuiOffsetX;
    public float GuiOffsetY;
    public Texture mainmenubackdrop;
    public Texture multiplayerblurb;
    /// <summary>
    /// Track wrong activation codes: the flag shows the error box, and more than 5 failures trigger
    /// quitting.
    /// </summary>
    private bool errorFlag;
    private int errorCount;

    public virtual void Awake()
    {
        // Lets the device sleep according to the system setting while on the menu.
        Screen.sleepTimeout = SleepTimeout.SystemSetting;

        // Creates the soundtrack only when no object with that tag exists, so reloading this scene
        // does not start a second copy.
        if (GameObject.FindWithTag("soundTrackObject") == null)
            Instantiate(soundtrack, transform.position, transform.rotation);

        // NAT NETWORKING SERVERS
        MasterServer.ipAddress = "203.0.113.10";
        // The NAT facilitator uses the same host as the master server.
        Network.natFacilitatorIP = "203.0.113.10";
        // Ports for the master server and NAT facilitator; these must be set before RegisterHost
        // and RequestHostList are called from OnGUI.
        MasterServer.port = 23466;
        Network.natFacilitatorPort = 25001;

        // The menu is mouse-driven, so the cursor is shown and released here.
        Screen.showCursor = true;
        Screen.lockCursor = false;

        // Resets the settings screen state; the settings button later sets it to 1.
        settingsGUI.menuLevel = 0;

        // Both timers start at scene load, so the first attract image and the idle timeout count
        // from here.
        attractDelayTimer = Time.time;
        menuTimeOutTimer = Time.time;

        // First launch keeps menuLevel at its static default of 0 (attract). If this scene loads
        // more than 10 s after startup, as when it is reloaded after an error, the attract loop is
        // skipped and the main menu opens.
        if (Time.realtimeSinceStartup > 10.0f)
            menuLevel = 1;

        // On PLATFORM values below 2, a missing saved activation flag sends the player to code
        // entry, overriding the choice above.
        if (@global.PLATFORM < 2)
            if (PlayerPrefs.GetString("passWordSave") == String.Empty)
                menuLevel = 99;

    }

    public virtual void Update()
    {
        // Every 4 s advances the attract image; resetting the timer to now keeps the spacing even.
        if (attractDelay + attractDelayTimer < Time.time)
        {
            attractDelayTimer = Time.time;
            attractRotate++;

            // Wraps 3 → 4 → 0 so attractRotate stays a valid image index.
            if (attractRotate == 4)
                attractRotate = 0;
        }
    }

    public virtual void OnGUI()
    {
        // Screen.width is an int, so this is integer division before conversion; a 1366-wide
        // screen gives (1366-800)/2 = 283.
        GuiOffsetX = (Screen.width - 800) / 2;
        GuiOffsetY = (Screen.height - 480) / 2;

        GUI.skin.font = myFont;
        // Bottom strip shows the last network error, set by the failure paths below and by
        // OnFailedToConnect, and cleared when single or multiplayer is chosen.
        GUI.Label(new Rect(0, Screen.height - 20, Screen.width, 20), @global.NETWORKERROR);

        GUI.color = Color.grey;
        // Grey version tag in the bottom-right corner; op_Addition concatenates "v" with the
        // version value.
        GUI.Label(new Rect(Screen.width - 50, Screen.height - 15, 200, 20), RuntimeServices.op_Addition("v", @global.VERSION));
        GUI.color = Color.white;

        switch (menuLevel)
        {
            case 0:
                // Any Fire1 press leaves the attract loop. Both timers are reset so the main menu
                // buttons stay inert for 0.5 s and the idle timeout restarts.
                if (Input.GetButtonDown("Fire1"))
			    {
                    audio.PlayOneShot(clickSound);
                    menuTimeOutTimer = Time.time;
                    accidentalClickTimer = Time.time;
                    menuLevel = 1;
			    }

                GUI.skin.font = mediumFont;

                // Chooses the full-screen attract image from the index that Update rotates.
                switch (attractRotate)
                {
                    case 0:
                        GUI.DrawTexture(new Rect(GuiOffsetX + 0, GuiOffsetY + 0, 800, 480), attractTexMain);
                        break;
                    case 1:
                        GUI.DrawTexture(new Rect(GuiOffsetX + 0, GuiOffsetY + 0, 800, 480), attractTexPilot);
                        break;
                    case 2:
                        GUI.DrawTexture(new Rect(GuiOffsetX + 0, GuiOffsetY + 0, 800, 480), attractTexEnemy);
                        break;
                    case 3:
                        GUI.DrawTexture(new Rect(GuiOffsetX + 0, GuiOffsetY + 0, 800, 480), attractTexPowerUps);
                        break;
                }
                GUI.skin.font = mediumFont;
                GUI.color = Color.white;

                break;

            case 1:
                GUI.DrawTexture(new Rect(GuiOffsetX + 0, GuiOffsetY + 0, 800, 480), mainmenubackdrop);

                // Main menu buttons are drawn only while not connected or hosting.
                if (Network.peerType == NetworkPeerType.Disconnected)
                {
                    // Each menu entry is a texture with an invisible GUIStyle.none button laid
                    // over the same rectangle, clickable only once the debounce window has passed.
                    GUI.DrawTexture(new Rect(Screen.width / 2 - 190, Screen.height / 2 - 130, 384, 64), menuTexSinglePlayer);
                    if (GUI.Button(new Rect(Screen.width / 2 - 190, Screen.height / 2 - 130, 380, 60), string.Empty, GUIStyle.none)
                       && (accidentalClickTimer + accidentalClick < Time.time))
                    {
                        GUI.skin.font = myFont;
                        audio.PlayOneShot(clickSound);
                        // Single player resets the shared game state to one local player, then
                        // starts a server with no remote connection slots so networked game code
                        // still has a server, and loads the single-player scene.
                        @global.DEDICATED = false;
                        @global.SINGLEPLAYER = true;
                        @global.PLAYERCOUNT = 1;
                        @global.PLAYERSLOTS.Clear();
                        @global.WHOAMI = "tank0";
                        @global.PLAYERID = 0;
                        @global.NETWORKERROR = String.Empty;
                        Network.InitializeServer(0, 27000, false);
                        Application.LoadLevel("Warscape_SinglePlayer");
                    }
                    GUI.DrawTexture(new Rect(Screen.width / 2 - 190, Screen.height / 2 - 50, 384, 64), menuTexMultiPlayer);
                    if (GUI.Button(new Rect(Screen.width / 2 - 190, Screen.height / 2 - 50, 380, 60), string.Empty, GUIStyle.none)
                       && (accidentalClickTimer + accidentalClick < Time.time))
                    {
                        // Multiplayer goes to state 6, which shows the blurb once per run and then
                        // forwards to state 2.
                        accidentalClickTimer = Time.time;
                        menuLevel = 6;
                        @global.NETWORKERROR = String.Empty;
                        audio.PlayOneShot(clickSound);
                    }
                    GUI.DrawTexture(new Rect(Screen.width / 2 - 190, Screen.height / 2 + 30, 384, 64), menuTexSettings);
                    if (GUI.Button(new Rect(Screen.width / 2 - 190, Screen.height / 2 + 30, 380, 60), string.Empty, GUIStyle.none)
                       && (accidentalClickTimer + accidentalClick < Time.time))
                    {
                        accidentalClickTimer = Time.time;
                        audio.PlayOneShot(clickSound);
                        // Settings hands drawing over to settingsGUI by setting its menuLevel to
                        // 1; state 3 here only keeps the timers current.
                        menuLevel = 3;
                        settingsGUI.menuLevel = 1;
                    }
                    GUI.DrawTexture(new Rect(Screen.width / 2 - 190, Screen.height / 2 + 110, 384, 64), menuTexQuit);
                    if (GUI.Button(new Rect(Screen.width / 2 - 190, Screen.height / 2 + 110, 380, 60), string.Empty, GUIStyle.none)
                        && (accidentalClickTimer + accidentalClick < Time.time))
                    {
                        audio.PlayOneShot(clickSound);
                        Application.Quit();
                    }
                    GUI.skin.font = myFont;
                }

                // The idle timeout is checked only in state 1. Resetting attractDelayTimer gives
                // the first attract image its full 4 s.
                if (menuTimeOut + menuTimeOutTimer < Time.time)
                {
                    menuLevel = 0;
                    attractDelayTimer = Time.time;
                }
                break;

            case 2:
                GUI.DrawTexture(new Rect(GuiOffsetX + 0, GuiOffsetY + 0, 800, 480), mainmenubackdrop);

                if (Network.peerType == NetworkPeerType.Disconnected)
                {
                    GUI.skin.font = myFont;

                    // The dedicated option appears only on PLATFORM values below 2, and the port
                    // field only while it is ticked.
                    if (@global.PLATFORM < 2)
                    {
                        @global.DEDICATED = GUI.Toggle(new Rect(Screen.width / 2 - 117, Screen.height / 2 - 160, 234, 20), @global.DEDICATED, " dedicated server");

                        if (@global.DEDICATED)
                        {
                            GUI.Label(new Rect(Screen.width / 2 - 70, Screen.height / 2 - 180, 70, 20), "port");
                            connectPort = GUI.TextField(new Rect(Screen.width / 2, Screen.height / 2 - 180, 70, 20), connectPort, 5);
                        }
                    }

                    GUI.DrawTexture(new Rect(Screen.width / 2 - 190, Screen.height / 2 - 130, 384, 64), menuTexHostGame);
                    // Host button; unlike the others, it has no debounce check.
                    if ((GUI.Button(new Rect(Screen.width / 2 - 190, Screen.height / 2 - 130, 384, 64), string.Empty, GUIStyle.none)))
                    {
                        accidentalClickTimer = Time.time;
                        audio.PlayOneShot(clickSound);
                        GUI.skin.font = myFont;

                        if (@global.DEDICATED)
                        {
                            // Dedicated host: flags the master server registration as dedicated,
                            // parses the typed port, and opens 4 connection slots.
                            @global.LOCALSTATUS = "Ready";
                            MasterServer.dedicatedServer = true;
                            int port;
                            if (int.TryParse(connectPort, out port))
                            {
                                if (Network.InitializeServer(4, port, false) == NetworkConnectionError.NoError)
                                {
                                    // Registers under the game type string that RequestHostList
                                    // queries, with " *d*" appended to the local name so dedicated
                                    // hosts stand out in the browser.
                                    MasterServer.RegisterHost("Warscape Alpha", RuntimeServices.op_Addition(@global.LOCALNAME, " *d*"), @global.VERSION);
                                    Debug.Log(RuntimeServices.op_Addition("Started Dedicated Server on port ", port));
                                    // The dedicated server takes part as "Server" rather than a
                                    // tank, and starts the player count at 1.
                                    @global.WHOAMI = "Server";
                                    @global.SINGLEPLAYER = false;
                                    @global.PLAYERCOUNT = 1;
                                    @global.PLAYERSLOTS.Clear();
                                    @global.LOCALSCORE = 0;
                                    // Player slot object is created before the lounge scene loads.
                                    Instantiate(playerSlotsPrefab, transform.position, transform.rotation);
                                    Application.LoadLevel("Warscape_Lounge");
                                }
                                else
                                {
                                    @global.NETWORKERROR = "failed to initialize network interface. ";
                                    Application.LoadLevel("Warscape_IntroScreen");
                                }
                            }
                            else
                            {
                                // int.TryParse fails on empty or non-numeric text; the error is
                                // shown after the intro scene reloads.
                                @global.NETWORKERROR = "network port must be a number between 0-65535";
                                Application.LoadLevel("Warscape_IntroScreen");
                            }
                        }
                        else
                        {
                            // Player-hosted game: 3 connection slots on fixed port 27015, ignoring
                            // connectPort. Only CreateSocketOrThreadFailure is treated as failure;
                            // any other result proceeds to the lounge.
                            MasterServer.dedicatedServer = false;
                            if (Network.InitializeServer(3, 27015, false) != NetworkConnectionError.CreateSocketOrThreadFailure)
                            {
                                MasterServer.RegisterHost("Warscape Alpha", RuntimeServices.op_Addition(@global.LOCALNAME, "s game"), @global.VERSION);
                                // The hosting player is "tank0" and counts as the first player.
                                @global.WHOAMI = "tank0";
                                @global.SINGLEPLAYER = false;
                                @global.PLAYERCOUNT = 1;
                                @global.PLAYERSLOTS.Clear();
                                @global.LOCALSCORE = 0;
                                Instantiate(playerSlotsPrefab, transform.position, transform.rotation);
                                Application.LoadLevel("Warscape_Lounge");
                            }
                            else
                            {
                                @global.NETWORKERROR = "failed to initialize network interface. ";
                                Application.LoadLevel("Warscape_IntroScreen");
                            }
                        }
                    }

                    GUI.DrawTexture(new Rect(Screen.width / 2 - 190, Screen.height / 2 - 50, 384, 64), menuTexConnectToIP);
                    if ((GUI.Button(new Rect(Screen.width / 2 - 190, Screen.height / 2 - 50, 384, 64), string.Empty, GUIStyle.none))
                       && (accidentalClickTimer + accidentalClick < Time.time))
                    {
                        // Connect by IP clears the dedicated choice and opens state 4.
                        @global.DEDICATED = false;
                        accidentalClickTimer = Time.time;
                        audio.PlayOneShot(clickSound);
                        menuLevel = 4;
                    }
                    GUI.DrawTexture(new Rect(Screen.width / 2 - 190, Screen.height / 2 + 30, 384, 64), menuTexFindServers);
                    if ((GUI.Button(new Rect(Screen.width / 2 - 190, Screen.height / 2 + 30, 384, 64), string.Empty, GUIStyle.none))
                       && (accidentalClickTimer + accidentalClick < Time.time))
                    {
                        @global.DEDICATED = false;
                        accidentalClickTimer = Time.time;
                        audio.PlayOneShot(clickSound);
                        // The host list is requested here so MasterServer.PollHostList has results
                        // to show in state 5.
                        menuLevel = 5;
                        MasterServer.RequestHostList("Warscape Alpha");
                    }
                    GUI.DrawTexture(new Rect(Screen.width / 2 - 190, Screen.height / 2 + 110, 384, 64), menuTexBackLong);
                    if (GUI.Button(new Rect(Screen.width / 2 - 190, Screen.height / 2 + 110, 380, 60), string.Empty, GUIStyle.none)
                       && (accidentalClickTimer + accidentalClick < Time.time))
                    {
                        // Back clears the dedicated choice and returns to the main menu with fresh
                        // timers.
                        @global.DEDICATED = false;
                        audio.PlayOneShot(clickSound);
                        menuTimeOutTimer = Time.time;
                        accidentalClickTimer = Time.time;
                        menuLevel = 1;
                    }
                }
                break;

            case 3:
                // While settings are open, both timers keep being reset, so the idle timeout
                // cannot fire and the main menu ignores clicks for 0.5 s after returning to it.
                menuTimeOutTimer = Time.time;
                accidentalClickTimer = Time.time;
                break;

            case 4: //IP BUTTON
                if (Network.peerType == NetworkPeerType.Disconnected)
                {
                    GUI.DrawTexture(new Rect(GuiOffsetX + 0, GuiOffsetY + 0, 800, 480), mainmenubackdrop);

                    GUI.skin.font = mediumFont;
                    GUI.color = Color.white;
                    GUI.Label(new Rect(Screen.width / 2 - 180, Screen.height / 2 - 90, 640, 70), "enter ip address");
                    GUI.skin.font = mediumFont;

                    // The address field accepts up to 15 characters, enough for a dotted IPv4
                    // address such as 255.255.255.255. A null value is replaced with placeholder
                    // text, and the field then appears from the next GUI event.
                    if (@global.CONNECTTOIP != null)
                        @global.CONNECTTOIP = GUI.TextField(new Rect(Screen.width / 2 - 160, Screen.height / 2 - 50, 320, 30), @global.CONNECTTOIP, 15);
                    else
                        @global.CONNECTTOIP = "enter address";

                    GUI.DrawTexture(new Rect(Screen.width / 2 - 190, Screen.height / 2 + 20, 384, 64), menuTexConnect);
                    if ((GUI.Button(new Rect(Screen.width / 2 - 190, Screen.height / 2 + 20, 384, 64), string.Empty, GUIStyle.none))
                       && (accidentalClickTimer + accidentalClick < Time.time))
                    {
                        // The typed address is saved to PlayerPrefs under "CONNECTTOIP" before
                        // connecting.
                        PlayerPrefs.SetString("CONNECTTOIP", @global.CONNECTTOIP);
                        audio.PlayOneShot(clickSound);

                        //connect
                        int port;
                        // Uses connectPort, which defaults to 27015 and so matches the
                        // player-hosted port. If parsing fails, TryParse leaves port at 0.
                        int.TryParse(connectPort, out port);
                        NetworkConnectionError error = Network.Connect(@global.CONNECTTOIP, port);
                        // Network.Connect reports only errors it finds immediately; later failures
                        // arrive through OnFailedToConnect.
                        if (error == NetworkConnectionError.NoError)
                        {
                            @global.SINGLEPLAYER = false;
                            @global.PLAYERSLOTS.Clear();
                            @global.DEDICATED = false;
                            // A joining client starts with PLAYERCOUNT 0, whereas hosts start at
                            // 1.
                            @global.PLAYERCOUNT = 0;
                            @global.LOCALSCORE = 0;
                            Instantiate(playerSlotsPrefab, transform.position, transform.rotation);
                            Application.LoadLevel("Warscape_Lounge");
                        }
                        else
                        {
                            // Every immediate connect error shows this address-format message,
                            // whatever the actual error value.
                            @global.NETWORKERROR = "ip address must be format x.x.x.x (eg 192.168.1.1)";
                            Application.LoadLevel("Warscape_IntroScreen");
                        }
                    }

                    GUI.DrawTexture(new Rect(Screen.width / 2 - 190, Screen.height / 2 + 110, 384, 64), menuTexBackLong);
                    if (GUI.Button(new Rect(Screen.width / 2 - 190, Screen.height / 2 + 110, 380, 60), string.Empty, GUIStyle.none)
                        && (accidentalClickTimer + accidentalClick < Time.time))
                    {
                        audio.PlayOneShot(clickSound);
                        menuTimeOutTimer = Time.time;
                        accidentalClickTimer = Time.time;
                        menuLevel = 2;
                    }
                }
                break;

            case 5: //LAN BUTTON
                if (Network.peerType == NetworkPeerType.Disconnected)
                {
                    GUI.DrawTexture(new Rect(GuiOffsetX - 40, GuiOffsetY - 40, 880, 560), backdrop);

                    GUI.skin.font = mediumFont;

                    // Host count drives the scroll button limits further down.
                    int numberOfGames = MasterServer.PollHostList().Length;

                    GUILayout.BeginArea(new Rect(GuiOffsetX + 50, GuiOffsetY + 48, 700, 300));
                    HostData[] data = MasterServer.PollHostList();
                    // Rows start at listPosition; the 300-pixel-high layout area clips rows beyond
                    // what fits.
                    for (int index = listPosition; index < data.Length; index++)
                    {
		                GUILayout.BeginHorizontal();
                        GUI.color = Color.white;
		                
                        if (index < data.Length)
                        {
                            HostData server = data[index];
			                var hostinfo = "[";
			
			                foreach(string host in server.ip)
				                hostinfo = hostinfo + host + ":" + server.port + " ";
			                hostinfo = hostinfo + "]";					
			
			                bool LAN = false;
			                if(hostinfo.IndexOf("192.168") != -1 || hostinfo.IndexOf("10.") != -1 || hostinfo.IndexOf("172.16.") != -1)
                            {
				                GUI.color = Color.green;
				                LAN = true;
                            }
			
			                // In LAN-only mode, non-matching hosts are skipped but still use an
			                // empty horizontal row.
			                if(!lanOnly || LAN)
                            {
                                GUILayout.Label(server.gameName + " " + server.connectedPlayers + " / " + server.playerLimit);
				
				                GUILayout.FlexibleSpace();

                                GUI.color = Color.white;
				
				                if (GUILayout.Button("Connect")
				                && (accidentalClickTimer + accidentalClick < Time.time))
                                 {
                                    audio.PlayOneShot(clickSound);
					                // Connects using the HostData entry, then resets the shared
					                // client state and loads the lounge without waiting for the
					                // connection result.
					                Network.Connect(server);
                                    @global.SINGLEPLAYER = false;
                                    @global.PLAYERSLOTS.Clear();
                                    @global.DEDICATED = false;
                                    @global.PLAYERCOUNT = 0;
                                    @global.LOCALSCORE = 0;
                                    Instantiate(playerSlotsPrefab, transform.position, transform.rotation);
                                    Application.LoadLevel("Warscape_Lounge");
                                 }
                            }
                        }
                        else
			                if(!lanOnly)
                            {
                                GUILayout.EndHorizontal();
				                break;
                            }
			
		                GUILayout.EndHorizontal();
                    }

                    GUILayout.EndArea();
			
                    // Scroll up appears once the list has moved down. It has no debounce check and
                    // does not reset accidentalClickTimer.
                    if(listPosition != 0)
                    {
                        GUI.DrawTexture(new Rect(GuiOffsetX + 336, GuiOffsetY + 0, 128, 48), serverbrowseUp);
                        if(GUI.Button(new Rect(GuiOffsetX + 336, GuiOffsetY + 0, 128, 48), string.Empty, GUIStyle.none))
                        {
                            audio.PlayOneShot(clickSound);
					        menuTimeOutTimer = Time.time;
					        listPosition--;
                        }
                    }
			
                    // Scroll down needs more than 8 hosts and stops when 8 rows remain. For
                    // example, with 10 hosts it shows while listPosition is 0 or 1, so the last
                    // view shows rows 2–9.
                    if(listPosition < numberOfGames-8 && numberOfGames > 7)
                    {
                        GUI.DrawTexture(new Rect(GuiOffsetX + 336, GuiOffsetY + 344, 128, 48), serverbrowseDown);
                        if(GUI.Button(new Rect(GuiOffsetX + 336, GuiOffsetY + 344, 128, 48), string.Empty, GUIStyle.none))
                        {
                            if(listPosition < numberOfGames-8 && numberOfGames > 7)
                            {
                                audio.PlayOneShot(clickSound);
						        menuTimeOutTimer = Time.time;
						        listPosition++; 
                            }
                        }
                    }

                    GUI.DrawTexture(new Rect(GuiOffsetX + 0, GuiOffsetY + 400, 192, 64), menuTexBack);
                    if ((GUI.Button(new Rect(GuiOffsetX + 0, GuiOffsetY + 400, 192, 64), string.Empty, GUIStyle.none))
                        && (accidentalClickTimer + accidentalClick < Time.time))
                    {
                        audio.PlayOneShot(clickSound);
					    menuTimeOutTimer = Time.time;
                        // Back returns to the multiplayer menu; listPosition and lanOnly keep
                        // their values for the next visit.
                        menuLevel = 2;
                    }
                    GUI.DrawTexture(new Rect(GuiOffsetX + 200, GuiOffsetY + 400, 192, 64), serverbrowseRefresh);
                    if ((GUI.Button(new Rect(GuiOffsetX + 200, GuiOffsetY + 400, 192, 64), string.Empty, GUIStyle.none))
                        && (accidentalClickTimer + accidentalClick < Time.time))
                    {
                        audio.PlayOneShot(clickSound);
					    menuTimeOutTimer = Time.time;
					    accidentalClickTimer = Time.time;
					    // Refresh asks the master server again; PollHostList picks up the new list
					    // on later GUI events.
					    MasterServer.RequestHostList("Warscape Alpha");
                    }

                    // The filter button shows the mode it will switch to, not the current one.
                    if(!lanOnly)
                        GUI.DrawTexture(new Rect(GuiOffsetX + 400, GuiOffsetY + 400, 192, 64), serverbrowseLAN);
                    else
                        GUI.DrawTexture(new Rect(GuiOffsetX + 400, GuiOffsetY + 400, 192, 64), serverbrowseAll);

                    if (GUI.Button(new Rect(GuiOffsetX + 400, GuiOffsetY + 400, 192, 64), string.Empty, GUIStyle.none)
                        && (accidentalClickTimer + accidentalClick < Time.time))
                    {
                        audio.PlayOneShot(clickSound);
					    menuTimeOutTimer = Time.time;
					    accidentalClickTimer = Time.time;
					    MasterServer.RequestHostList("Warscape Alpha");
                        // Toggles the filter and re-requests the list in the same click.
                        lanOnly = !lanOnly;
                    }   
                }
                break;

            case 6:
                // The blurb is a full-screen button shown until first dismissed;
                // @global.MULTIBLURB then makes later visits skip straight to state 2.
                if (!@global.MULTIBLURB)
                {
                    GUI.DrawTexture(new Rect(GuiOffsetX + 0, GuiOffsetY + 0, 800, 480), multiplayerblurb);
                    if (GUI.Button(new Rect(GuiOffsetX + 0, GuiOffsetY + 0, 800, 480), string.Empty, GUIStyle.none)
                        && (accidentalClickTimer + accidentalClick < Time.time))
                    {
                        audio.PlayOneShot(clickSound);
                        menuTimeOutTimer = Time.time;
                        @global.MULTIBLURB = true;
                        menuLevel = 2;
                    }
                }
                else
                    menuLevel = 2;
                break;

            case 99: //password
                GUI.Box(new Rect(20, 20, Screen.width - 40, Screen.height - 40), "enter activation code");
                GUI.skin.font = mediumFont;
                // Code entry is limited to 15 characters.
                passWordEntry = GUI.TextField(new Rect(Screen.width / 2 - 160, Screen.height / 2 - 200, 320, 30), passWordEntry, 15);
                // A matching code stores "yes" under passWordSave, which Awake checks for a
                // non-empty value, and opens the main menu.
                if (GUI.Button(new Rect(Screen.width / 2 - 190, Screen.height / 2 - 120, 380, 60), "CONFIRM"))
                    if (passWordEntry == passWord)
                    {
                        PlayerPrefs.SetString("passWordSave", "yes");
                        menuLevel = 1;
                    }
                    else
                    {
                        // A wrong code shows the error box, clears the field, and counts the
                        // failure.
                        errorFlag = true;
                        passWordEntry = String.Empty;
                        errorCount++;
                    }

                if (errorFlag)
                    GUI.Box(new Rect(20, 240, Screen.width - 40, 35), "code incorrect");

                // The quit button or a sixth wrong code (errorCount > 5) starts the delayed quit.
                // The one-second wait in ApplicationQuit gives the click sound time to play.
                if (GUI.Button(new Rect(Screen.width / 2 - 190, Screen.height / 2 + 150, 380, 60), "quit")
                    || errorCount > 5)
                {
                    audio.PlayOneShot(clickSound);
                    StartCoroutine(ApplicationQuit());
                }
                GUI.skin.font = myFont;
               break;
        }
    }

    /// <summary>
    /// Unity calls this when a Network.Connect attempt fails after starting. The error enum is
    /// appended to the message, which is shown in the bottom strip after the intro scene loads.
    /// </summary>
    public virtual void OnFailedToConnect(NetworkConnectionError error)
    {
        @global.NETWORKERROR = RuntimeServices.op_Addition("Could not connect to server: ", error);
        Application.LoadLevel("Warscape_IntroScreen");
    }

    /// <summary>
    /// Coroutine that waits one second before calling Application.Quit; used by the code-entry quit
    /// path.
    /// </summary>
    public virtual IEnumerator ApplicationQuit()
    {
        yield return new WaitForSeconds(1);

        Application.Quit();
    }

    public virtual void Main()
    {
    }
}
