/*
 * Spawns the local player's networked tank at one of four tagged spawn points once every player
 * slot reports ready or a 20-second wait runs out, and puts that tank back on its spawn point
 * after a death in team multiplayer. Awake and Start prepare the spawner. When no network session
 * exists, Start loads saved preferences through LoadSettings and opens a local server allowing one
 * connection, so single-player uses the same networking calls as multiplayer. LateUpdate, on each
 * frame until @global.PLAYERSPAWNED is set, reports readiness to the server through the
 * SetReadyMultiplayer RPC, gathers the four ready flags and then calls Spawnplayer, or on a
 * dedicated server just starts the round. State is shared through static fields on @global such as
 * PLAYERSLOTS, PLAYERID, TANKTYPE, DEAD and WHOAMI.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Tank_Spawnscript : MonoBehaviour
{
    public Transform[] tankBank;
    /// <summary>
    /// Filled by Main with the objects named "ConnectGUI" and "SettingsGUI"; escapeMenuOff
    /// dereferences both, so Main has to run before it.
    /// </summary>
    private GameObject connectMenuObject;
    private GameObject settingsMenuObject;
    /// <summary>
    /// Seconds after Awake before the spawn goes ahead even if not all four ready flags are set;
    /// for example, with Awake at Time.time 3.0 the fallback fires on the first LateUpdate after
    /// 23.0.
    /// </summary>
    private float spawnDelay = 20.0f;
    private float spawnDelayTimer;
    /// <summary>
    /// Ready flags for player slots 0 to 3, set by SetReadyMultiplayer calls arriving at this
    /// instance and by LateUpdate for slots whose status is "Disconnected"; all four are cleared
    /// just before Spawnplayer runs.
    /// </summary>
    private bool multiPlayerSync0;
    private bool multiPlayerSync1;
    private bool multiPlayerSync2;
    private bool multiPlayerSync3;
    public Font myFont;

    public Tank_Spawnscript() {
    }

    public new void Awake() {
        networkView.group = 1; // tank spawnscript spawns in group 1

        // Resetting the timer and flags here gives each level load a fresh 20-second wait with no
        // ready flags left over.
        spawnDelayTimer = Time.time;
        multiPlayerSync0 = false;
        multiPlayerSync1 = false;
        multiPlayerSync2 = false;
        multiPlayerSync3 = false;

        // Disables the spawner in every level numbered up to @global.LEVELSTART, so Start and
        // LateUpdate do not run there while the rest of Awake still does; for example, with
        // LEVELSTART 2, level 2 is disabled and level 3 runs normally.
        if (Application.loadedLevel < @global.LEVELSTART + 1) enabled = false;

        // Only the height is forced to 1.7 while x and z stay as placed; transform.position
        // returns a copy, so it is edited locally and assigned back.
        float spawnHeight = 1.7F;
        Vector3 position = transform.position;

        position.y = spawnHeight;

        transform.position = position;      


        // A dedicated build only takes the "DEDICATED SERVER" identity when it is actually the
        // server peer.
        if (@global.DEDICATED && Network.peerType == NetworkPeerType.Server) @global.WHOAMI = "DEDICATED SERVER";
    }
    public new void Start() {

        // No connection at all means offline play: settings are read from PlayerPrefs, then a
        // server is started on port 25004 with one allowed connection and NAT off, so the
        // Network.Instantiate and RPC calls later in this script work as they do online.
        if (Network.peerType == NetworkPeerType.Disconnected) {
            LoadSettings();

            Network.InitializeServer(1, 25004, false);

            @global.WHOAMI = "tank0";
            @global.SINGLEPLAYER = true;
            @global.CURRENTLEVEL = Application.loadedLevel;

            float spawnHeight = 1.7F;
            Vector3 position = transform.position;

            position.y = spawnHeight;

            transform.position = position;    
        }

        // A dedicated server has no local tank, so the camera is only aimed on player machines;
        // PLAYERID 0 to 3 picks the matching spawn tag, and any other id leaves the camera
        // untouched.
        if (!@global.DEDICATED) {
            switch (@global.PLAYERID) {
            case 0:
                Camera.main.SendMessage("SetTarget", GameObject.FindWithTag("spawn0").transform);
                break;
            case 1:
                Camera.main.SendMessage("SetTarget", GameObject.FindWithTag("spawn1").transform);
                break;
            case 2:
                Camera.main.SendMessage("SetTarget", GameObject.FindWithTag("spawn2").transform);
                break;
            case 3:
                Camera.main.SendMessage("SetTarget", GameObject.FindWithTag("spawn3").transform);
                break;
            }
        }
    }
    public new void LateUpdate() { // while in the menu or after spawning client tank

        // The spawn phase runs on every frame until PLAYERSPAWNED is set and pauses while
        // PRECACHING is true.
        if (!@global.PLAYERSPAWNED && !@global.PRECACHING) {
            // if user isn't dedicated then tell the server it's ready to be spawned
            if (!@global.DEDICATED) {
                // This RPC is sent again on each frame of the spawn phase, not just once, carrying
                // this machine's PLAYERID.
                networkView.RPC("SetReadyMultiplayer", RPCMode.Server, @global.PLAYERID); // tell server this client is loaded
			}

            PlayerInfo player;                                           
            // A slot whose status is "Disconnected" counts as ready, so nobody in it cannot block
            // the spawn; for example, with players in slots 0 and 1 and slots 2 and 3
            // disconnected, only flags 0 and 1 still need SetReadyMultiplayer.
            foreach (PlayerInfo playerloop in @global.PLAYERSLOTS) {
                player = playerloop;
                if (player.status == "Disconnected") { 
                    int playerid = player.playerID; 
					if (playerid == 0) multiPlayerSync0 = true;
					else if (playerid == 1) multiPlayerSync1 = true;	
					else if (playerid == 2) multiPlayerSync2 = true;				
					else if (playerid == 3) multiPlayerSync3 = true;	
				}
            }

            // A player machine spawns when all four flags are set or once the 20-second wait has
            // passed, and single-player spawns on the first frame of the phase. Spawnplayer sets
            // PLAYERSPAWNED, so this branch runs at most once per level load.
            if ((multiPlayerSync0 == true && multiPlayerSync1 == true && multiPlayerSync2 == true && multiPlayerSync3 == true && !@global.DEDICATED) || @global.SINGLEPLAYER || (spawnDelayTimer + spawnDelay < Time.time && !@global.DEDICATED)) { 
                multiPlayerSync0 = false;
                multiPlayerSync1 = false;
                multiPlayerSync2 = false;
                multiPlayerSync3 = false;

                Spawnplayer();
            } else if ((multiPlayerSync0 == true && multiPlayerSync1 == true && multiPlayerSync2 == true && multiPlayerSync3 == true && @global.DEDICATED) || (spawnDelayTimer + spawnDelay < Time.time && @global.DEDICATED)) {
                @global.ROUNDTIMER = Time.time;
                @global.PLAYERSPAWNED = true;
            }
        }

        // Runs on every frame, outside the spawn phase: in multiplayer with DEATHMATCH 0, a DEAD
        // value of 2 on a player machine triggers Resetplayer, which sets DEAD to 3 so the reset
        // happens once per death.
        if (@global.DEAD == 2 && !@global.DEDICATED && !@global.SINGLEPLAYER && @global.DEATHMATCH == 0 && !@global.GAMEOVERMAN) {
            Resetplayer();
        }

    }
    public void Spawnplayer() {
        // DEATHMATCH 0 selects message 1 and 1 selects message 3; any other value leaves
        // @global.MESSAGE as it was.
        int deathMatch = @global.DEATHMATCH;
        if (deathMatch == 0) {
            @global.MESSAGE = 1; // viruses
        } else if (deathMatch == 1) {
            @global.MESSAGE = 3; // arena
        }

        PlayerInfo player;
        int myPlayerID = 0;
        // Finds this machine's slot by comparing NetworkPlayer values; if none matches, myPlayerID
        // stays 0 and @global.PLAYERID keeps its earlier value, so the tank goes to spawn0.
        // Example: a match on a slot with playerID 2 spawns at "spawn2" and tags the tank "tank2".
        foreach (PlayerInfo playerloop in @global.PLAYERSLOTS) {
            player = playerloop;
            if (Network.player == player.player) {
                myPlayerID = player.playerID;
                @global.PLAYERID = myPlayerID;
                break;
            }
        }

        switch (myPlayerID) {
        case 0:
            Vector3 spawnposition_0 = GameObject.FindWithTag("spawn0").transform.position;

            // Network.Instantiate in group 1 creates the tank across the session. The "tank0" tag
            // is what Resetplayer searches for later, and WHOAMI records which tank this machine
            // owns. An object tagged "spawn0" must exist in the scene, or the lookup throws.
            Transform newTank_0 = (Transform)Network.Instantiate(tankBank[@global.TANKTYPE], spawnposition_0, GameObject.FindWithTag("spawn0").transform.rotation, 1);
            newTank_0.tag = "tank0";
            @global.WHOAMI = "tank0";
            break;
        case 1:
            Vector3 spawnposition_1 = GameObject.FindWithTag("spawn1").transform.position;

            Transform newTank_1 = (Transform)Network.Instantiate(tankBank[@global.TANKTYPE], spawnposition_1, GameObject.FindWithTag("spawn1").transform.rotation, 1);
            newTank_1.tag = "tank1";
            @global.WHOAMI = "tank1";
            break;
        case 2:
            Vector3 spawnposition_2 = GameObject.FindWithTag("spawn2").transform.position;

            Transform newTank_2 = (Transform)Network.Instantiate(tankBank[@global.TANKTYPE], spawnposition_2, GameObject.FindWithTag("spawn2").transform.rotation, 1);
            newTank_2.tag = "tank2";
            @global.WHOAMI = "tank2";
            break;
        case 3:
            Vector3 spawnposition_3 = GameObject.FindWithTag("spawn3").transform.position;

            Transform newTank_3 = (Transform)Network.Instantiate(tankBank[@global.TANKTYPE], spawnposition_3, GameObject.FindWithTag("spawn3").transform.rotation, 1);
            newTank_3.tag = "tank3";
            @global.WHOAMI = "tank3";
            break;
        }
        // The round clock starts at spawn time, and setting PLAYERSPAWNED ends LateUpdate's spawn
        // phase. This happens even for ids outside 0 to 3, where no case matches and no tank is
        // created.
        @global.ROUNDTIMER = Time.time;
        @global.PLAYERSPAWNED = true;

    }
    public void Resetplayer() {
        PlayerInfo player;
        int myPlayerID = 0;
        foreach (PlayerInfo playerloop in @global.PLAYERSLOTS) {
            player = playerloop;
            if (Network.player == player.player) {
                myPlayerID = player.playerID;
                break;
            }
        }

        switch (myPlayerID) {
        case 0:
            // The tank is found by the tag Spawnplayer gave it, and the lookup is repeated for
            // position and rotation. FindWithTag returns a single object, so only one object
            // carrying "tank0" is moved.
            GameObject.FindWithTag("tank0").transform.position = GameObject.FindWithTag("spawn0").transform.position;
            GameObject.FindWithTag("tank0").transform.rotation = GameObject.FindWithTag("spawn0").transform.rotation;
            // Moving DEAD from 2 to 3 stops LateUpdate calling Resetplayer again until DEAD is set
            // back to 2.
            @global.DEAD = 3;
            break;
        case 1:           
            GameObject.FindWithTag("tank1").transform.position = GameObject.FindWithTag("spawn1").transform.position;
            GameObject.FindWithTag("tank1").transform.rotation = GameObject.FindWithTag("spawn1").transform.rotation;
            @global.DEAD = 3;
            break;
        case 2:            
            GameObject.FindWithTag("tank2").transform.position = GameObject.FindWithTag("spawn2").transform.position;
            GameObject.FindWithTag("tank2").transform.rotation = GameObject.FindWithTag("spawn2").transform.rotation;
            @global.DEAD = 3;
            break;
        case 3:
            GameObject.FindWithTag("tank3").transform.position = GameObject.FindWithTag("spawn3").transform.position;
            GameObject.FindWithTag("tank3").transform.rotation = GameObject.FindWithTag("spawn3").transform.rotation;
            @global.DEAD = 3;
            break;
        }
    }

    /// <summary>
    /// Hides and locks the cursor and deactivates both menu objects; connectMenuObject and
    /// settingsMenuObject must already be set by Main.
    /// </summary>
    public void escapeMenuOff() {
        Screen.showCursor = false;
        Screen.lockCursor = true;
        connectMenuObject.active = false;
        settingsMenuObject.active = false;
    }
    /// <summary>
    /// Receives the readiness message LateUpdate sends to the server with the sender's PLAYERID;
    /// values outside 0 to 3 are ignored, and a set flag stays set until the next spawn clears it.
    /// </summary>
    [RPC]
    public void SetReadyMultiplayer(int whoisready)
    {
        switch (whoisready)
		{
			case 0:
				multiPlayerSync0 = true;
				break;
			case 1:
				multiPlayerSync1 = true;
				break;
			case 2:
            	multiPlayerSync2 = true;
            	break;
			case 3:
            	multiPlayerSync3 = true;
            	break;
        }
    }

    public void LoadSettings() {
        
        // OUTPUT gathers a text report next to the Debug.Log lines; appending to a null string
        // treats it as empty.
        string OUTPUT = null;

        // SP, load defaults before level has been loaded EVERY TIME CONNECTED FOR SP

        // FOR SINGLEPLAYER TANKS
        
        TankInfo tank_0 = new TankInfo();
        // Index builds the per-tank preference keys further down, such as "tankCost0".
        tank_0.Index = 0;
        tank_0.Name = "C00P-1R";
        tank_0.Cost = 0;
        tank_0.Speed = 0;
        tank_0.FireRate = 0;
        tank_0.cm = "when fully upgraded, this is the fastest of the hovertanks";
        // Indices 0 to 4 are written here, so @global.TANKS needs at least five entries.
        @global.TANKS[0] = tank_0;

        TankInfo tank_1 = new TankInfo();
        tank_1.Index = 1;
        tank_1.Name = "NA-1RN";
        tank_1.Cost = 300;
        tank_1.Speed = 1;
        tank_1.FireRate = 1;
        tank_1.cm = "this hovertank has the ability to pick up items even when it has the key!";
        @global.TANKS[1] = tank_1;

        TankInfo tank_2 = new TankInfo();
        tank_2.Index = 2;
        tank_2.Name = "HER5-11";
        tank_2.Cost = 600;
        tank_2.Speed = 2;
        tank_2.FireRate = 2;
        tank_2.cm = "rapid fire as standard!";
        @global.TANKS[2] = tank_2;

        TankInfo tank_3 = new TankInfo();
        tank_3.Index = 3;
        tank_3.Name = "M1TCH-11";
        tank_3.Cost = 900;
        tank_3.Speed = 3;
        tank_3.FireRate = 3;
        tank_3.cm = "Double Barreled Death!";
        @global.TANKS[3] = tank_3;

        TankInfo tank_4 = new TankInfo();
        tank_4.Index = 4;
        tank_4.Name = "G1-66Y";
        tank_4.Cost = 1200;
        tank_4.Speed = 4;
        tank_4.FireRate = 3;
        tank_4.cm = "double barreled plasma cannon's fitted as standard";
        @global.TANKS[4] = tank_4;

        Debug.Log("Tank Defaults Loaded");
        OUTPUT += "Tank Defaults Loaded\n";

        if (PlayerPrefs.HasKey("CAMERA")) {
            Debug.Log("CAMERA SAVE OK");
            OUTPUT += "CAMERA OK : " + PlayerPrefs.GetFloat("CAMERA") + "\n";
            @global.CAMERA = PlayerPrefs.GetFloat("CAMERA");
        } else {
            Debug.Log("*error* in CAMERA save, default set!");
            OUTPUT += "*error* in CAMERA save, default set!\n";
            PlayerPrefs.SetFloat("CAMERA", 10F);
            @global.CAMERA = 10F;
        }
        if (PlayerPrefs.HasKey("CAMERASPEED")) {
            Debug.Log("CAMERASPEED SAVE OK");
            OUTPUT += "CAMERASPEED OK : " + PlayerPrefs.GetFloat("CAMERASPEED") + "\n";
            @global.CAMERASPEED = PlayerPrefs.GetFloat("CAMERASPEED");
        } else {
            Debug.Log("*error* in CAMERASPEED save, default set!");
            OUTPUT += "*error* in CAMERASPEED save, default set!\n";
            PlayerPrefs.SetFloat("CAMERASPEED", 7.0f);
            @global.CAMERASPEED = 7.0f;
        }
        // CompLevel is only made sure to exist and is not copied into @global; the gsensor keys,
        // passWordSave, savedgameflag, VERSION and the Warscape keys are handled the same way.
        if (PlayerPrefs.HasKey("CompLevel")) {
            Debug.Log("CompLevel SAVE OK");
            OUTPUT += "CompLevel OK : " + PlayerPrefs.GetInt("CompLevel") + "\n";
        } else {
            Debug.Log("*error* in CompLevel save, default set!");
            OUTPUT += "*error* in CompLevel save, default set!\n";
            PlayerPrefs.SetInt("CompLevel", 0);
        }
        if (PlayerPrefs.HasKey("CONNECTTOIP")) {
            Debug.Log("CONNECTTOIP SAVE OK");
            OUTPUT += "CONNECTTOIP OK : " + PlayerPrefs.GetString("CONNECTTOIP") + "\n";
            @global.CONNECTTOIP = PlayerPrefs.GetString("CONNECTTOIP");
        } else {
            Debug.Log("*error* in CONNECTTOIP save, default set!");
            OUTPUT += "*error* in CONNECTTOIP save, default set!\n";
            PlayerPrefs.SetString("CONNECTTOIP", "enter address");
            @global.CONNECTTOIP = "enter address";
        }
        if (PlayerPrefs.HasKey("CONTROLTYPE")) {
            Debug.Log("CONTROLTYPE SAVE OK");
            OUTPUT += "CONTROLTYPE OK : " + PlayerPrefs.GetInt("CONTROLTYPE") + "\n";
            @global.CONTROLTYPE = PlayerPrefs.GetInt("CONTROLTYPE");
        } else {
            Debug.Log("*error* in CONTROLTYPE save, default set!");
            OUTPUT += "*error* in CONTROLTYPE save, default set!\n";
            PlayerPrefs.SetInt("CONTROLTYPE", 0);
            @global.CONTROLTYPE = 0;
        }
        if (PlayerPrefs.HasKey("FOV")) {
            Debug.Log("FOV SAVE OK");
            OUTPUT += "FOV OK : " + PlayerPrefs.GetInt("FOV") + "\n";
            @global.FOV = PlayerPrefs.GetInt("FOV");
        } else {
            Debug.Log("*error* in FOV save, default set!");
            OUTPUT += "*error* in FOV save, default set!\n";
            PlayerPrefs.SetInt("FOV", 65);
            @global.FOV = 65;
        }
        if (PlayerPrefs.HasKey("gsensor.deadZone")) {
            Debug.Log("gsensor.deadZone SAVE OK");
            OUTPUT += "gsensor.deadZone OK : " + PlayerPrefs.GetFloat("gsensor.deadZone") + "\n";
        } else {
            Debug.Log("*error* in gsensor.deadZone save, default set!");
            OUTPUT += "*error* in gsensor.deadZone save, default set!\n";
            PlayerPrefs.SetFloat("gsensor.deadZone", -0.03f);
        }
        if (PlayerPrefs.HasKey("gsensor.sensRange")) {
            Debug.Log("gsensor.sensRange SAVE OK");
            OUTPUT += "gsensor.sensRange OK : " + PlayerPrefs.GetFloat("gsensor.sensRange") + "\n";
        } else {
            Debug.Log("*error* in gsensor.sensRange save, default set!");
            OUTPUT += "*error* in gsensor.sensRange save, default set!\n";
            PlayerPrefs.SetFloat("gsensor.sensRange", 0.2f);
        }
        if (PlayerPrefs.HasKey("gsensor.smoothing")) {
            Debug.Log("gsensor.smoothing SAVE OK");
            OUTPUT += "gsensor.smoothing OK : " + PlayerPrefs.GetFloat("gsensor.smoothing") + "\n";
        } else {
            Debug.Log("*error* in gsensor.smoothing save, default set!");
            OUTPUT += "*error* in gsensor.smoothing save, default set!\n";
            PlayerPrefs.SetFloat("gsensor.smoothing", 0.3f);
        }
        if (PlayerPrefs.HasKey("gsensor.tiltPoint")) {
            Debug.Log("gsensor.tiltPoint SAVE OK");
            OUTPUT += "gsensor.tiltPoint OK : " + PlayerPrefs.GetFloat("gsensor.tiltPoint") + "\n";
        } else {
            Debug.Log("*error* in gsensor.tiltPoint save, default set!");
            OUTPUT += "*error* in gsensor.tiltPoint save, default set!\n";
            PlayerPrefs.SetFloat("gsensor.tiltPoint", 0.65f);
        }
        if (PlayerPrefs.HasKey("LOCALNAME")) {
            Debug.Log("LOCALNAME SAVE OK");
            OUTPUT += "LOCALNAME OK : " + PlayerPrefs.GetString("LOCALNAME") + "\n";
            @global.LOCALNAME = PlayerPrefs.GetString("LOCALNAME");
        } else {
            Debug.Log("*error* in LOCALNAME save, default set!");
            OUTPUT += "*error* in LOCALNAME save, default set!\n";
            PlayerPrefs.SetString("LOCALNAME", "Player");
            @global.LOCALNAME = "Player";
        }
        if (PlayerPrefs.HasKey("MUSIC")) {
            Debug.Log("MUSIC SAVE OK");
            OUTPUT += "MUSIC OK : " + PlayerPrefs.GetInt("MUSIC") + "\n";
            // Saved 0 maps to false and 1 to true; any other stored number leaves @global.MUSIC as
            // it was.
            int music = PlayerPrefs.GetInt("MUSIC");
            if (music == 0) @global.MUSIC = false;
            else if (music == 1) @global.MUSIC = true;
        } else {
            Debug.Log("*error* in MUSIC save, default set!");
            OUTPUT += "*error* in MUSIC save, default set!\n";
            PlayerPrefs.SetInt("MUSIC", 1);
            @global.MUSIC = true;
        }
        if (PlayerPrefs.HasKey("passWordSave")) {
            Debug.Log("passWordSave SAVE OK");
            OUTPUT += "passWordSave OK : " + PlayerPrefs.GetString("passWordSave") + "\n";
        } else {
            Debug.Log("*error* in passWordSave save, default set!");
            OUTPUT += "*error* in passWordSave save, default set!\n";
            PlayerPrefs.SetString("passWordSave", string.Empty);
        }
        if (PlayerPrefs.HasKey("ROTATESPEED")) {
            Debug.Log("ROTATESPEED SAVE OK");
            OUTPUT += "ROTATESPEED OK : " + PlayerPrefs.GetFloat("ROTATESPEED") + "\n";
            @global.ROTATESPEED = PlayerPrefs.GetFloat("ROTATESPEED");
        } else {
            Debug.Log("*error* in ROTATESPEED save, default set!");
            OUTPUT += "*error* in ROTATESPEED save, default set!\n";
            PlayerPrefs.SetFloat("ROTATESPEED", 3f);
            @global.ROTATESPEED = 3f;
        }
        if (PlayerPrefs.HasKey("savedgameflag")) {
            Debug.Log("savedgameflag SAVE OK");
            OUTPUT += "savedgameflag OK : " + PlayerPrefs.GetString("savedgameflag") + "\n";
        } else {
            Debug.Log("*error* in savedgameflag save, default set!");
            OUTPUT += "*error* in savedgameflag save, default set!\n";
            PlayerPrefs.SetString("savedgameflag", "true");
        }

        OUTPUT += "Level status : ";
        LevelInfo level;
        string currentPref;
        // Each level's key is "status" followed by its index, for example "status4"; a saved value
        // overwrites level.status, and a missing key stores the level's current status as the
        // default.
        foreach (LevelInfo levelLoop in @global.LEVELS) {
            level = levelLoop;
            currentPref = "status" + level.index;
            if (PlayerPrefs.HasKey(currentPref)) {
                Debug.Log(string.Empty + currentPref + " SAVE OK");
                OUTPUT += string.Empty + PlayerPrefs.GetInt(currentPref) + " ";
                level.status = PlayerPrefs.GetInt(currentPref);
            } else {
                Debug.Log("*error* in status" + currentPref + " save, default set!");
                OUTPUT += "X ";
                PlayerPrefs.SetInt(currentPref, level.status);
            }
        }
        OUTPUT += "\n";

        //tank cost
        OUTPUT += "tankCost : ";
        TankInfo tank;
        // Saved costs replace the defaults written above, and missing ones are saved from them;
        // for example, with no "tankCost2" key, 600 is stored, and with "tankCost2" saved as 450,
        // Cost becomes 450.
        foreach (TankInfo tankLoop in @global.TANKS) {
            tank = tankLoop;
            currentPref = "tankCost" + tank.Index;
            if (PlayerPrefs.HasKey(currentPref)) {
                Debug.Log(string.Empty + currentPref + " SAVE OK");
                OUTPUT += string.Empty + PlayerPrefs.GetInt(currentPref) + " ";
                tank.Cost = PlayerPrefs.GetInt(currentPref);
            } else {
                Debug.Log("*error* in " + currentPref + " save, default set!");
                OUTPUT += "X ";
                PlayerPrefs.SetInt(currentPref, tank.Cost);
            }
        }
        OUTPUT += "\n";

        //tank fire rate
        OUTPUT += "tankFireRate : ";
        // Fire rates are read and written as floats, even though the defaults above are whole
        // numbers.
        foreach (TankInfo tankLoop1 in @global.TANKS) {
            tank = tankLoop1;
            currentPref = "tankFireRate" + tank.Index;
            if (PlayerPrefs.HasKey(currentPref)) {
                Debug.Log(string.Empty + currentPref + " SAVE OK");
                OUTPUT += string.Empty + PlayerPrefs.GetFloat(currentPref) + " ";
                tank.FireRate = PlayerPrefs.GetFloat(currentPref);
            } else {
                Debug.Log("*error* in " + currentPref + " save, default set!");
                OUTPUT += "X ";
                PlayerPrefs.SetFloat(currentPref, tank.FireRate);
            }
        }
        OUTPUT += "\n";

        //tank speed
        OUTPUT += "tankSpeed : ";
        // Speeds follow the same read-or-store-default rule as cost and fire rate, also as floats.
        foreach (TankInfo tankLoop2 in @global.TANKS) {
            tank = tankLoop2;
            currentPref = "tankSpeed" + tank.Index;
            if (PlayerPrefs.HasKey(currentPref)) {
                Debug.Log(string.Empty + currentPref + " SAVE OK");
                OUTPUT += string.Empty + PlayerPrefs.GetFloat(currentPref) + " ";
                tank.Speed = PlayerPrefs.GetFloat(currentPref);
            } else {
                Debug.Log("*error* in " + currentPref + " save, default set!");
                OUTPUT += "X ";
                PlayerPrefs.SetFloat(currentPref, tank.Speed);

            }
        }
        OUTPUT += "\n";

        // TANKTYPE selects the tankBank entry Spawnplayer instantiates, defaulting to the first
        // prefab.
        if (PlayerPrefs.HasKey("TANKTYPE")) {
            Debug.Log("TANKTYPE SAVE OK");
            OUTPUT += "TANKTYPE OK : " + PlayerPrefs.GetInt("TANKTYPE") + "\n";
            @global.TANKTYPE = PlayerPrefs.GetInt("TANKTYPE");
        } else {
            Debug.Log("*error* in TANKTYPE save, default set!");
            OUTPUT += "*error* in TANKTYPE save, default set!\n";
            PlayerPrefs.SetInt("TANKTYPE", 0);
            @global.TANKTYPE = 0;
        }
        if (PlayerPrefs.HasKey("VERSION")) {
            Debug.Log("VERSION SAVE OK");
            OUTPUT += "VERSION OK : " + PlayerPrefs.GetString("VERSION") + "\n";
        } else {
            Debug.Log("*error* in VERSION save, default set!");
            OUTPUT += "*error* in VERSION save, default set!\n";
            // A missing VERSION is stored from @global.VERSION; a saved one is only logged, not
            // compared.
            PlayerPrefs.SetString("VERSION", @global.VERSION);
        }
        if (PlayerPrefs.HasKey("WARCOINS")) {
            Debug.Log("WARCOINS SAVE OK");
            OUTPUT += "WARCOINS OK : " + PlayerPrefs.GetInt("WARCOINS") + "\n";
            @global.WARCOINS = PlayerPrefs.GetInt("WARCOINS");
        } else {
            Debug.Log("*error* in WARCOINS save, default set!");
            OUTPUT += "*error* in WARCOINS save, default set!\n";
            PlayerPrefs.SetInt("WARCOINS", 0);
            @global.WARCOINS = 0;
        }
        if (PlayerPrefs.HasKey("WarscapeQuality")) {
            Debug.Log("WarscapeQuality SAVE OK");
            OUTPUT += "WarscapeQuality OK : " + PlayerPrefs.GetInt("WarscapeQuality") + "\n";
        } else {
            Debug.Log("*error* in WarscapeQuality save, default set!");
            OUTPUT += "*error* in WarscapeQuality save, default set!\n";
            PlayerPrefs.SetInt("WarscapeQuality", 2); // medium
        }
        if (PlayerPrefs.HasKey("WarscapeResolutionHeight")) {
            Debug.Log("WarscapeResolutionHeight SAVE OK");
            OUTPUT += "WarscapeResolutionHeight OK : " + PlayerPrefs.GetInt("WarscapeResolutionHeight") + "\n";
        } else {
            Debug.Log("*error* in WarscapeResolutionHeight save, default set!");
            OUTPUT += "*error* in WarscapeResolutionHeight save, default set!\n";
            // The 800 by 600 resolution defaults are only stored here and are not applied to the
            // screen in this method.
            PlayerPrefs.SetInt("WarscapeResolutionHeight", 600);
        }
        if (PlayerPrefs.HasKey("WarscapeResolutionWidth")) {
            Debug.Log("WarscapeResolutionWidth SAVE OK");
            OUTPUT += "WarscapeResolutionWidth OK : " + PlayerPrefs.GetInt("WarscapeResolutionWidth") + "\n";
        } else {
            Debug.Log("*error* in WarscapeResolutionWidth save, default set!");
            OUTPUT += "*error* in WarscapeResolutionWidth save, default set!\n";
            PlayerPrefs.SetInt("WarscapeResolutionWidth", 800);
        }

        if (PlayerPrefs.HasKey("TRANSPARENTPLANES")) {
            Debug.Log("TRANSPARENTPLANES SAVE OK");
            OUTPUT += "TRANSPARENTPLANES OK : " + PlayerPrefs.GetInt("TRANSPARENTPLANES") + "\n";
            int transparentPlanes = PlayerPrefs.GetInt("TRANSPARENTPLANES");
            // Same 0 or 1 mapping as MUSIC; other stored numbers leave @global.TRANSPARENTPLANES
            // as it was.
            if (transparentPlanes == 0) @global.TRANSPARENTPLANES = false;
            else if (transparentPlanes == 1) @global.TRANSPARENTPLANES = true;
        } else {
            Debug.Log("*error* in TRANSPARENTPLANES save, default set!");
            OUTPUT += "*error* in TRANSPARENTPLANES save, default set!\n";
            PlayerPrefs.SetInt("TRANSPARENTPLANES", 0);
            @global.TRANSPARENTPLANES = false;
        }
    }

	/// <summary>
	/// Looks up both menu objects by name; GameObject.Find returns null when no such object exists,
	/// and escapeMenuOff would then throw.
	/// </summary>
	public void Main () {
		connectMenuObject = GameObject.Find("ConnectGUI");
		settingsMenuObject = GameObject.Find("SettingsGUI");
    }
}
